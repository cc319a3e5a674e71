/*
 * Builds the gallery tray as a scroll list: each cell is a child object holding up to
 * m_NbItemsPerCell entries from the gallery manager. Awake builds the cells, and RefreshCells
 * resets the base state before rebuilding. Each build destroys the old cells, registers new ones
 * in both m_Cells and the base m_ComponentList, then hands itself to the scroll controller and
 * resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class used to create the tray effect ...
/// </summary>
public class GalleryScrollData : ScrollData
{
	#region Members
	public ScrollItemController m_ScrollItemController;
	public GameObject m_CellItemPrefab;
	public BoxCollider m_Bounds;
	public int m_NbItemsPerCell = 1;
	public bool m_InvertedOrder = true;
	protected List< GalleryScrollDataCell > m_Cells = new List< GalleryScrollDataCell >();
	#endregion // Members
	
	#region Methods
	public GalleryScrollData()
		: base()
	{
	}

	public IList< GalleryScrollDataCell > Cells
	{
		get { return m_Cells.AsReadOnly(); }
	}

	protected override void Awake()
	{
		base.Awake ();

		// Cells are built on Awake, so the gallery contents at that moment decide the first
		// layout.
		InitializeCells();
	}

	/// <summary>
	/// Refreshs the cells.
	/// </summary>
	public void RefreshCells()
	{
		// Reset to original value
		Initialization(true);
		
		// Load cells again
		InitializeCells();
	}
	#endregion // Methods
	
	#region Custom functions
	/// <summary>
	/// Loads the cells.
	/// </summary>
	private void LoadCells()
	{
		// Clears earlier cells first so repeated loads do not stack duplicates.
		UnloadCells();
		
		if ( m_ScrollItemController != null )
		{
			// One cell per m_NbItemsPerCell entries, rounded up; e.g. 7 entries with 3 per cell
			// give 3 cells.
			int nbCells = Mathf.CeilToInt((float)GalleryItemManager.Instance.GalleryItems.Count / (float)m_NbItemsPerCell);

			for (int i = 0; i < nbCells; ++i)
			{
				// Create a new game object
				GameObject newCellGameObject = new GameObject("GalleryItem_Cell_" + i.ToString("000"));
				GalleryScrollDataCell newCell = newCellGameObject.AddComponent<GalleryScrollDataCell>();
				if ( newCell != null )
				{
					# region Custom code
					newCellGameObject.transform.parent = transform;
					newCellGameObject.transform.localPosition = Vector3.zero;
					
					// The cell's items are parented under this child object.
					newCell.m_ToBeDisplayed = new GameObject((newCellGameObject.name));
					newCell.m_ToBeDisplayed.transform.parent = newCellGameObject.transform;
					newCell.m_ToBeDisplayed.transform.localPosition = Vector3.zero;
					
					newCell.LoadCellItems(i, m_Bounds, m_ScrollItemController.IsVertical, m_CellItemPrefab, m_NbItemsPerCell, m_InvertedOrder);
					// A cell that ended up with no items is destroyed and not registered.
					if ( newCell.CellItems.Count > 0 )
					{
						m_Cells.Add( newCell );
						m_ComponentList.Add( newCell );
					}
					else
					{
						Destroy(newCellGameObject);
						newCellGameObject = null;
					}
					#endregion // Custom code
				}
				else
				{
					Destroy(newCellGameObject);
					newCellGameObject = null;
				}
			}
		}
	}

	/// <summary>
	/// Unloads the cells.
	/// </summary>
	private void UnloadCells()
	{
		if ( m_Cells != null )
		{
			// Destroy All items
			foreach (GalleryScrollDataCell cell in m_Cells)
			{
				if (cell != null)
				{
					GameObject.Destroy(cell.gameObject);
				}
			}
			
			// Both lists are cleared so neither keeps references to destroyed cells.
			m_Cells.Clear();
		}
		
		if ( m_ComponentList != null )
		{
			m_ComponentList.Clear();
		}
	}

	/// <summary>
	/// Initializes the cells.
	/// </summary>
	private void InitializeCells()
	{
		// Load cells
		LoadCells();
		
		// Finally update controller
		if ( m_ScrollItemController != null )
		{
			// Assigned after loading so the controller resets against the new cells.
			m_ScrollItemController.ScrollData = this;
			m_ScrollItemController.ResetScrollController();
		}
	}
	#endregion // Custom functions
}
