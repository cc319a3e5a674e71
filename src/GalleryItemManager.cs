/*
 * Keeps the gallery's photo entries in one lazily created shared instance, whose constructor loads
 * an entry for each slot up to the GetNbTotalItems capacity and keeps only those whose Exist() is
 * true. Adds go to the end and evict position 0 once the capacity is passed. Removals go through
 * RemoveFromGallery, which cleans and deletes the entry and then renumbers ItemIndex to match list
 * position, which the newest-photo lookup depends on. The last used photo id is saved through
 * SaveManager under "LastUsedPhotoId", while the last used character stays in memory and is
 * rederived by Initialize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// Gallery item manager.
/// </summary>
public class GalleryItemManager
{
	#region Members
	/// <summary>
	/// Only the starting value passed to the private overload of GetNbTotalItems, which overwrites
	/// it, so it never decides the capacity.
	/// </summary>
	private const int DEFAULT_NB_ITEMS = 25;

	private GameEnums.eCharacter m_LastUsedCharacter;
	private string m_LastUsedPhotoId;
	private List<GalleryItemData> m_GalleryItemsData = new List<GalleryItemData>();
	#endregion // Members

	#region Methods
	/// <summary>
	/// Initializes a new instance of the <see cref="GalleryItemManager"/> class.
	/// </summary>
	private GalleryItemManager()
	{
		// Load values
		Load();
	}

	// Instance member
	private static GalleryItemManager m_Instance = null;
	/// <summary>
	/// Created on first access; the constructor runs Load, so that first access reads every stored
	/// entry.
	/// </summary>
	public static GalleryItemManager Instance
	{
		get
		{
			// Null check, create a new instance
			if (m_Instance == null)
			{
				m_Instance = new GalleryItemManager();
			}
			
			return m_Instance;
		}
	}

	public IList<GalleryItemData> GalleryItems
	{
		// Read-only wrapper over the live list, so it reflects later adds and removals but cannot
		// change the list itself.
		get { return m_GalleryItemsData.AsReadOnly(); }
	}

	~GalleryItemManager()
	{
	}

	/// <summary>
	/// Gets the nb total items.
	/// </summary>
	/// <returns>The nb total items.</returns>
	public int GetNbTotalItems()
	{
		int numberOfItems = GalleryItemManager.DEFAULT_NB_ITEMS;
		GetNbTotalItems(ref numberOfItems);

		return numberOfItems;
	}

	public bool AddToGallery(Texture2D thumbnail, Dictionary<string, System.Object> parameters)
	{
		// The new entry gets the current count as its index, which is its position after the add.
		m_GalleryItemsData.Add(new GalleryItemData(m_GalleryItemsData.Count, thumbnail, parameters));

		// Overflow evicts position 0, the earliest added or loaded entry; e.g. with a cap of 60
		// the 61st add removes the first entry and renumbers the rest 0..59.
		if ( m_GalleryItemsData.Count > GetNbTotalItems())
		{
			RemoveFromGallery(0);
		}

		return true;
	}

	public void ResetGallery()
	{
		// Reset to Empty
		for (int i = m_GalleryItemsData.Count - 1; i >= 0; --i)
		{
			// Walks backwards so each removal does not shift entries not yet visited.
			RemoveFromGallery(i);
		}
	}

	public bool RemoveFromGallery(int itemIndex)
	{
		// An index at or past the end is ignored, yet ReorderItems still runs and true is
		// returned.
		if ( itemIndex < m_GalleryItemsData.Count )
		{
			m_GalleryItemsData[itemIndex].CleanItem();
			m_GalleryItemsData[itemIndex].DeleteItem();
			m_GalleryItemsData[itemIndex] = null;
			m_GalleryItemsData.RemoveAt(itemIndex);
		}

		ReorderItems();

		return true;
	}

	public GalleryItemData GetGalleryItem(int itemIndex)
	{
		// Returns null instead of throwing for an index past the end.
		if (itemIndex < m_GalleryItemsData.Count)
		{
			return m_GalleryItemsData[itemIndex];
		}

		return null;
	}

	public void CleanGallery()
	{
		// Only cleans each entry; the entries stay in the list.
		foreach( GalleryItemData item in m_GalleryItemsData )
		{
			if ( item != null )
			{
				item.CleanItem();
			}
		}
	}

	private void ReorderItems()
	{
		// First drops null entries, then renumbers the rest 0..n-1 so ItemIndex equals list
		// position.
		for (int i = m_GalleryItemsData.Count - 1; i >= 0; --i)
		{
			if ( m_GalleryItemsData[i] == null)
			{
				m_GalleryItemsData.RemoveAt(i);
			}
		}
		
		for (int i = 0; i < m_GalleryItemsData.Count; ++i)
		{
			m_GalleryItemsData[i].ItemIndex = i;
		}
	}

	private void Load()
	{
		for (int i = 0; i < GetNbTotalItems(); ++i)
		{
			// Passes the current count rather than the loop counter, so kept entries get
			// contiguous indexes even when earlier slots do not exist.
			GalleryItemData newItem = new GalleryItemData(m_GalleryItemsData.Count);
			if (newItem.Exist())
			{
				m_GalleryItemsData.Add(newItem);
			}
			else
			{
				newItem.CleanItem();
				newItem = null;
			}
		}
	}

	#endregion // Methods

	#region Custom functions

	private void GetNbTotalItems(ref int nbItems)
	{
		// Capacity is characters times locations times 3; e.g. 4 characters and 5 locations give
		// 60.
		nbItems = GameConstants.NUMBER_OF_CHARACTERS * GameConstants.NUMBER_OF_LOCATIONS * 3;
	}

	public string LastUsedPhotoId
	{
		get { return m_LastUsedPhotoId; }
	}

	public GameEnums.eCharacter LastUsedCharacter
	{
		get { return m_LastUsedCharacter; }
	}


	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		FindLastUsedCharacter();
		// Falls back to an empty id when nothing has been saved.
		m_LastUsedPhotoId = SaveManager.Instance.Load("LastUsedPhotoId", string.Empty);
	}

	public void ResetGallery(string partialPhotoId)
	{
		// Delete succesively all items belonging to photoId
		for( int i = m_GalleryItemsData.Count - 1; i >= 0; --i )
		{
			// Substring match, so every entry whose id contains the fragment is removed; the
			// backward walk keeps unvisited indexes valid.
			if (m_GalleryItemsData[i].PhotoId.Contains( partialPhotoId ) )
			{
				RemoveFromGallery(i);
			}
		}
	}

	/// <summary>
	/// Gets the last photo taken.
	/// </summary>
	/// <param name="mostRecentPhotoTexture">Most recent photo texture.</param>
	public void GetLastPhotoTaken(ref Texture2D mostRecentPhotoTexture)
	{
		// The ref texture is left untouched when the gallery is empty.
		GalleryItemData mostRecentItem = GetItemWithMostRecentPhoto();
		if ( mostRecentItem != null ) 
		{
			mostRecentItem.GetCopyOfFullResTexture(ref mostRecentPhotoTexture);	
		}
	}

	public void GetLastPhotoTaken(ref string mostRecentPhotoId)
	{
		GalleryItemData mostRecentItem = GetItemWithMostRecentPhoto();
		if (mostRecentItem != null)
		{
			mostRecentPhotoId = mostRecentItem.PhotoId;
		}
	}

	public void FindLastUsedCharacter()
	{
		GalleryItemData mostRecentItem = GetItemWithMostRecentPhoto();
		if (mostRecentItem != null)
		{
			// Enum.Parse throws if CharacterEnum is not a member name; with an empty gallery the
			// previous value is kept.
			m_LastUsedCharacter = (GameEnums.eCharacter) Enum.Parse(typeof(GameEnums.eCharacter), mostRecentItem.CharacterEnum);
		}
	}

	private GalleryItemData GetItemWithMostRecentPhoto()
	{
		// The newest entry is the one with the smallest age (now minus TimeStamp); ties keep the
		// earlier entry, and an empty list gives null.
		int mostRecentItemID = -1;
		DateTime nowDateTime = System.DateTime.UtcNow; 
		TimeSpan minTimeSpan = TimeSpan.Zero;
		foreach (GalleryItemData item in m_GalleryItemsData)
		{
			if (mostRecentItemID == -1) // Get the fisrt as the index can be different
			{
				minTimeSpan = nowDateTime.Subtract(item.TimeStamp);
				mostRecentItemID = item.ItemIndex;
			}
			else // Compare the rest of the photos
			{
				if ( nowDateTime.Subtract(item.TimeStamp) < minTimeSpan )
				{
					minTimeSpan = nowDateTime.Subtract(item.TimeStamp);
					mostRecentItemID = item.ItemIndex;
				}
			} 
		}

		if (mostRecentItemID != -1)
		{
			// Uses ItemIndex as a list position, which holds because ReorderItems renumbers after
			// every removal.
			return m_GalleryItemsData[mostRecentItemID];
		}

		return null;
	}

	public GalleryItemData GetMagazineCoverGalleryDataItem(string photoID = "") 
	{
		if (string.IsNullOrEmpty(photoID))
		{
			// A null or empty argument means the saved last used photo id.
			photoID = m_LastUsedPhotoId;
		}

		foreach (GalleryItemData item in m_GalleryItemsData)
		{
			// Exact match, unlike the substring tests elsewhere; the first match wins.
			if (item.PhotoId.CompareTo(photoID) == 0)
			{
				return item;
			}
		}
	
		return null;
	}

	public void SaveLastUsedCharacter(GameEnums.eCharacter character, string lastUsedPhotoId)
	{
		// Only the photo id is saved; the character lives in memory until Initialize rederives it
		// from the newest entry.
		m_LastUsedCharacter = character;
		m_LastUsedPhotoId = lastUsedPhotoId;
		SaveManager.Instance.Save("LastUsedPhotoId", lastUsedPhotoId);
	}

	public void OnNewestPhotoViewed()
	{
		m_LastUsedPhotoId = string.Empty;
		SaveManager.Instance.Save("LastUsedPhotoId", m_LastUsedPhotoId);
	}

	public bool IsCharacterPhotoPageEmpty(GameEnums.eCharacter character)
	{
		string characterName = character.ToString().EnumToAssetName();
		bool characterPhotoPageIsEmpty = true;

		foreach (GalleryItemData item in m_GalleryItemsData)
		{
			// Substring test against the asset-style name built from the enum name.
			if (item.PhotoId.Contains(characterName))
			{
				characterPhotoPageIsEmpty = false;
				break;
			}
		}

		return characterPhotoPageIsEmpty;
	}
	 
	public int GetOldestCharacterPhotoLocationIndex(string partialPhotoId)
	{
		int locationIndex = -1;
		int nbOfPhotos = 0;
		DateTime nowDateTime = System.DateTime.UtcNow; 
		TimeSpan minTimeSpan = TimeSpan.Zero;
		// Among entries whose id contains the fragment, tracks the oldest one (largest age) and
		// keeps its LocationProgression before the adjustments below.
		foreach (GalleryItemData item in m_GalleryItemsData)
		{
			if (item.PhotoId.Contains(partialPhotoId) )
			{
				++nbOfPhotos;

				if (locationIndex == -1) // Get the fisrt as the index can be different
				{
					locationIndex = item.LocationProgression;
					minTimeSpan = nowDateTime.Subtract(item.TimeStamp);
				}
				else // Compare the rest of the photos
				{
					if ( nowDateTime.Subtract(item.TimeStamp) > minTimeSpan )
					{
						minTimeSpan = nowDateTime.Subtract(item.TimeStamp);
						locationIndex = item.LocationProgression;
					}
				} 
			}
		}

		// Unlocked or empty gallery
		if ( locationIndex < 0 )
		{
			// With no matching entry the index is still negative, giving 0.
			locationIndex = 0;
		}
		else if ( nbOfPhotos < 3 )
		{
			// Fewer than three matches return the match count instead; e.g. two matching photos
			// give 2, while three or more give the oldest one's location.
			locationIndex = nbOfPhotos;
		}

		return locationIndex;
	}

	#endregion // Custom functions
}
