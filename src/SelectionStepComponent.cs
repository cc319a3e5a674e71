using System;
using UnityEngine;

/// <summary>
/// Provides a basic component that represents a rendered object in a step.
/// </summary>
public class SelectionStepComponent : TintingStepComponent
{
	/// <summary>
	/// Particle systems attached to this selection step component
	/// </summary>
	[SerializeField]
	protected ParticleSystem[] m_SelectionParticleSystems;
	
	/// <summary>
	/// The game object that represents the item placed in this component.
	/// </summary>
	[SerializeField]
	protected GameObject m_Item;
    public GameObject Item { get { return m_Item; } }
    
	/// <summary>
	/// The id of the item placed in this component.
	/// </summary>
	[SerializeField]
	protected string m_ItemId;
    public string ItemId { get { return m_ItemId; } }
    
	/// <summary>
	/// The type of the area where this selection item should be placed in (used for feather idle
	/// animation purposes).
	/// </summary>
	[SerializeField]
	protected string m_AnchorType = string.Empty;
    public string AnchorType { get { return m_AnchorType; } }
    
	/// <summary>
	/// Indicates whether this component is available to recieve an item.
	/// </summary>
	[SerializeField]
	protected bool m_Available = true;
    public bool IsAvailable { get { return m_Available; } }

	/// <summary>
	/// The asset path used to load the item when copying from another component.
	/// </summary>
	[SerializeField]
	protected string m_CopyPath = string.Empty;

	/// <summary>
	/// The type name of the item asset loaded when copying from another component.
	/// </summary>
	[SerializeField]
	protected string m_ClassType = string.Empty;

    public BoxCollider DragZone 
    { 
        get { return GetComponent<BoxCollider>(); }
    }
    
    #region StepComponent methods
    
	/// <summary>
	/// Any previous item is removed first, so the step count drops before the new id is added.
	/// </summary>
	public virtual void SetItem(string id, GameObject item)
	{
		RemoveItem();
		
		m_Available = false;
		
		m_Item = item;
		m_ItemId = id;
		
		// A null item still marks the slot taken and reports the id as selected.
		if (item != null)
		{
			m_Item.transform.parent = transform;
			m_Item.transform.localPosition = Vector3.zero;
			m_Item.transform.localEulerAngles = Vector3.zero;
			m_Item.transform.localScale = Vector3.one;
		}
		
		OnItemSelected();
	}
	
	public virtual void RemoveItem()
	{
		// A slot taken by SetItem with a null item is freed too, and its id removed.
		if (m_Item != null || !m_Available)
		{
			if (m_Item != null)
			{
				// Reparented before Destroy because Destroy only takes effect at frame end.
				m_Item.transform.parent = StepManager.Instance.transform;
				UnityEngine.Object.Destroy(m_Item.gameObject);
			}
			
			m_Available = true;
			
			m_Item = null;
			// The id is cleared after OnItemRemoved so the step removes the right id.
			OnItemRemoved();
			
			m_ItemId = string.Empty;
		}
	}

	/// <summary>
	/// Clones the source item directly, or loads it by id from m_CopyPath as m_ClassType. Assumes
	/// copyFrom is a SelectionStepComponent; a loaded asset that is neither GameObject nor
	/// Component throws.
	/// </summary>
	public override void Copy(StepComponent copyFrom, bool activateComponent = true)
	{
		base.Copy(copyFrom, activateComponent);
		SelectionStepComponent sc = copyFrom as SelectionStepComponent;
		
		if (sc.Item != null)
		{
			m_SelectedColor = sc.SelectedColor;

			if (string.IsNullOrEmpty(m_CopyPath))
			{
                GameObject go = GameObject.Instantiate(sc.Item);
				if (go != null)
				{
					SetItem(sc.ItemId, go);
				}
			}
			else
			{
				System.Object o = GameAssetLoader.LoadAssetItem(Type.GetType(m_ClassType), sc.ItemId, m_CopyPath);
				if (o is GameObject)
				{
					SetItem(sc.ItemId, o as GameObject);
				}
				else
				{
					SetItem(sc.ItemId, (o as Component).gameObject);
				}
			}

		}
	}

	/// <summary>
	/// The id is counted only when the current step is a SelectionStep; the stored colour is then
	/// reapplied to the new item.
	/// </summary>
	protected virtual void OnItemSelected()
	{
		Step currentStep = StepManager.Instance.GetCurrentStep();
		if (currentStep != null && currentStep is SelectionStep)
		{
			((SelectionStep)currentStep).AddItem(m_ItemId);
		}
		
		// Playing particle systems
		foreach (ParticleSystem ps in m_SelectionParticleSystems)
		{
			if (ps != null)
			{
				ps.Play();
			}
		}

		OnColorChanged(m_SelectedColor);
	}
	
	protected virtual void OnItemRemoved()
	{
		Step currentStep = StepManager.Instance.GetCurrentStep();
		if (currentStep != null && currentStep is SelectionStep)
		{
            ((SelectionStep)currentStep).RemoveItem(m_ItemId);
		}
	}
	
	#endregion
}
