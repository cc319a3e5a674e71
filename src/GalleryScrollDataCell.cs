using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GalleryScrollData cell.
/// </summary>
public class GalleryScrollDataCell : ScrollDataItem
{
	#region Members
	List< GalleryScrollDataCellItem > m_CellItems = new List< GalleryScrollDataCellItem >();
	#endregion // Members

	public GalleryScrollDataCell()
	{
	}

	public IList< GalleryScrollDataCellItem > CellItems
	{
		get { return m_CellItems.AsReadOnly(); }
	}

	#region Custom functions
	/// <summary>
	/// Loads the cell items.
	/// </summary>
	/// <param name="cellIndex">Cell index.</param>
	/// <param name="bounds">Bounds.</param>
	/// <param name="isTrayVertical">If set to <c>true</c> the tray is vertical.</param>
	/// <param name="cellItemPrefab">Cell item prefab.</param>
	/// <param name="nbItems">Nb items.</param>
	/// <param name="fromLastToNewest">If set to <c>true</c> from last to newest.</param>
	public void LoadCellItems( int cellIndex, BoxCollider bounds, bool isTrayVertical, GameObject cellItemPrefab, int nbItems, bool fromLastToNewest )
	{
		// Clearing first keeps a reload from duplicating slots.
		UnloadCellItems();
		
		if ( bounds != null )
		{
			for (int i = 0; i < nbItems; ++i)
			{
				// The current item index within the collection component list
				int currentTrayItemIndex = ( cellIndex * nbItems ) + i;
				// A vertical tray spreads a cell's items along X, starting at the left edge and
				// centered in each slot. A width of 6 with 3 items gives x = -2, 0, 2.
				if ( isTrayVertical )
				{
					// Position item
					float itemWidth = bounds.bounds.size.x / (float)nbItems;
					// Notice the 0.5 on X to center the logo whithin the given tray item space
					Vector3 itemPosition = new Vector3( -bounds.bounds.extents.x + (itemWidth * i) + (itemWidth * 0.5f), 0f, 0f );
					
					LoadCellItem(cellIndex, currentTrayItemIndex, itemPosition, cellItemPrefab, fromLastToNewest);
				}
				else
				{
					// Position item
					float itemHeight = bounds.bounds.size.y / (float)nbItems;
					// Notice the 0.5 on Y to center the logo whithin the given tray item space
					Vector3 itemPosition = new Vector3(0f, bounds.bounds.extents.y - (itemHeight * i) - (itemHeight * 0.5f), 0f);
					
					LoadCellItem(cellIndex, currentTrayItemIndex, itemPosition, cellItemPrefab, fromLastToNewest);
				}
			}
		}
	}

	/// <summary>
	/// Unloads the cell items.
	/// </summary>
	private void UnloadCellItems()
	{
		if ( m_CellItems != null )
		{
			// Destroy All items
			foreach (GalleryScrollDataCellItem slot in m_CellItems)
			{
				if (slot != null)
				{
					GameObject.Destroy(slot.gameObject);
				}
			}
			
			m_CellItems.Clear();
		}
	}

	/// <summary>
	/// Loads the cell item.
	/// </summary>
	/// <param name="cellIndex">Cell index.</param>
	/// <param name="cellItemIndex">Cell item index.</param>
	/// <param name="cellItemPosition">Cell item position.</param>
	/// <param name="cellItemPrefab">Cell item prefab.</param>
	/// <param name="fromLastToNewest">If set to <c>true</c> from last to newest.</param>
	private void LoadCellItem(int cellIndex, int cellItemIndex, Vector3 cellItemPosition, GameObject cellItemPrefab, bool fromLastToNewest)
	{
		IList< GalleryItemData > listOfGalleryItems = GalleryItemManager.Instance.GalleryItems;
		if ( fromLastToNewest )
		{
			// New photos are appended, so inverting puts the newest first. With 10 photos, tray
			// index 0 maps to list index 9.
			cellItemIndex = ( listOfGalleryItems.Count - 1 ) - cellItemIndex;
		}
		
		// Indices past the list, as in a last partial cell, create no item, so a cell may hold
		// fewer than nbItems.
		if (cellItemIndex >= 0 && cellItemIndex < listOfGalleryItems.Count)
		{
			GalleryItemData galleryItemData = listOfGalleryItems[cellItemIndex];
			if (galleryItemData != null )
			{
				GameObject newGalleryItemGameObject = GameObject.Instantiate( cellItemPrefab );
				GalleryScrollDataCellItem newSlot = newGalleryItemGameObject.GetComponent<GalleryScrollDataCellItem>();
				if (newSlot != null)
				{
					// Items go under m_ToBeDisplayed when it is set, otherwise under the cell
					// itself.
					newGalleryItemGameObject.transform.parent = ( m_ToBeDisplayed != null ? m_ToBeDisplayed.transform : transform );
					newGalleryItemGameObject.transform.localPosition = cellItemPosition;
					// The name uses the list index after any inversion, not the tray index.
					newGalleryItemGameObject.name = ("GalleryItem_" + cellItemIndex);
					
					newSlot.SetGalleryItem(galleryItemData);

					// Finally add slot...
					m_CellItems.Add(newSlot);
				}
				else
				{
					// A prefab without GalleryScrollDataCellItem is discarded, so that slot stays
					// empty.
					Destroy(newGalleryItemGameObject);
					newGalleryItemGameObject = null;
				}

			}
		}
	}
	#endregion // Custom functions
}
