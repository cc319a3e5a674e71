using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class define a prototype for components of step items and their behavior. All step items
/// must derive from this class
/// </summary>
public class StepItem : SubjectObserver
{
	// Exposed variables
	[SerializeField]
	protected string m_ItemID = string.Empty;
	
	// Store the reference to all the step components that are children of this step item
	// Each step component can be stored a list since there can be mulitple parts with the same name match
	// in a step item
	protected Dictionary<string, List<StepComponent>> m_Components = new Dictionary<string, List<StepComponent>>();

	// To use for the cross fading
	protected List<Renderer> m_CrossFadeRenderers = new List<Renderer>();

	// Properties
	public string ItemID
	{
		get
		{
			return m_ItemID;
		}
	}

	public Dictionary<string, List<StepComponent>> Components
	{
		get
		{
			return m_Components;
		}
	}

	/// <summary>
	/// This method is use to refresh the external variable that we use to interact with this step item
	/// This method populates our collection of StepComponent based on what is present as child under this object
	/// </summary>
	public virtual void RefreshComponentList()
	{
		m_Components.Clear();

		// Inactive children are included so hidden parts can still be found and copied.
		StepComponent[] stepComponents = GetComponentsInChildren<StepComponent>(true);
		foreach (StepComponent sc in stepComponents)
		{
			// IDs can repeat, so each key keeps every matching component in hierarchy order.
			if (m_Components.ContainsKey(sc.ID))
			{
				m_Components[sc.ID].Add(sc);
			}
			else
			{
				m_Components.Add(sc.ID, new List<StepComponent>() { sc });
			}
			sc.ParentStepItem = this;
			// The parent is assigned before Init so Init can use it.
			sc.Init();
		}
	}

	/// <summary>
	/// Sets the customization of the step item given a list of component parameters representing the different and 
	/// customizable pieces of a step items. 
	/// </summary>
	/// <param name="componentParameters">The customization of a step item, where the key is the name of a customizable item
	/// and the value is the material name</param>
	public virtual void SetCustomization(Dictionary<string, object> componentParameters)
	{
	}

	#region CROSS FADING
	
	/// <summary>
	/// This method is use to populate a list containing all the renderer that are to be faded in or out when
	/// this step item is to be faded
	/// </summary>
	public virtual void InitCrossFade()
	{
		m_CrossFadeRenderers.Clear();
		// Only active renderers are gathered, so parts hidden when this runs are never faded.
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers)
		{
			m_CrossFadeRenderers.Add(renderer);
		}
	}

	/// <summary>
	/// This method is use to fade the renderers that were registered when InitCrossFade was called
	/// Overriden classes can choose to alter this method by overriding it
	/// </summary>
	/// <param name="ratio">The new opcaity of the renderers being faded</param>
	public virtual void CrossFade(float ratio)
	{
		// The item is activated first so a fade-in from hidden is visible.
		if (gameObject.activeInHierarchy == false)
		{
			gameObject.SetActive(true);
		}

		foreach (Renderer r in m_CrossFadeRenderers)
		{
			// Mask-layer renderers are skipped to keep their alpha. Reading .material gives each
			// renderer its own material instance.
			if (r != null && r.gameObject.layer != LayerMask.NameToLayer("Mask") && r.material != null && r.material.HasProperty("_Color"))
			{
				Color color = r.material.color;
				color.a = ratio;
				r.material.color = color;
			}
		}
	}

	#endregion
	#region NOTIFICATIONS
	/// <summary>
	/// Takes an StepAction object and triggers the behavior related to the action
	/// </summary>
	/// <param name="action">The StepAction</param>
	public virtual void ExecuteAction(StepAction action)
	{
		// Action types without a case here are ignored.
		switch (action.ActionType)
		{
			case StepAction.eActionType.COPY_FROM:
				CopyFrom(action.CopyFrom, action.CopyType);
				break;
			case StepAction.eActionType.COPY_TO:
				CopyTo(action.CopyTo, action.CopyType);
				break;
			case StepAction.eActionType.UNLOAD:
				Unload();
				break;
		}
	}
	
	/// <summary>
	/// Unloads the step items from the stage
	/// </summary>
	protected virtual void Unload()
	{
		StepManager.Instance.UnloadStepItem(this);
	}
	
	/// <summary>
	/// This method is used to copy the CharacterPart of another StepItem current StepItem.
	/// </summary>
	/// <param name="copyFrom">Part ID of the source StepItem</param>
	protected virtual void CopyFrom(string copyFrom, string copyType)
	{
		StepItem copyFromItem = StepManager.Instance.LoadPersistentObject(copyFrom);
		if (copyFromItem != null
		    && copyFromItem.Components.ContainsKey(copyType))
		{
			List<StepComponent> copyFromComponents = copyFromItem.Components[copyType];
			// The indexer throws if this item has no components of copyType.
			List<StepComponent> copyToComponents = Components[copyType];
			for (int i = 0; i < copyToComponents.Count; i++)
			{
				// When this item has more parts than the source, the extra ones reuse the last
				// source part. With 2 sources and 3 targets, the indexes are 0, 1, 1.
				int index = i >= copyFromComponents.Count ? copyFromComponents.Count - 1 : i;
				copyToComponents[i].Copy(copyFromComponents[index], true);
			}
		}
		else
		{
			Debug.LogError("Could not retrieve the characterPart named : " + copyType);
		}
	}
	
	/// <summary>
	/// This method is use to copy the current StepItem CharacterPart with the specified StepComponent identifier.
	/// </summary>
	/// <param name="copyTo">Part ID of the StepItem to copy to</param>
	protected virtual void CopyTo(string copyTo, string copyType)
	{
		StepItem copyToItem = StepManager.Instance.LoadPersistentObject(copyTo);
		if (copyToItem != null
		    && copyToItem.Components.ContainsKey(copyType))
		{
			// This list belongs to the other item and receives the copies from this item.
			List<StepComponent> copyToComponents = copyToItem.Components[copyType];
			List<StepComponent> copyFromComponents = Components[copyType];
			for (int i = 0; i < copyToComponents.Count; i++)
			{
				// The same clamping applies with the roles reversed, and the last local part fills
				// any extra target parts.
				int index = i >= copyFromComponents.Count ? copyFromComponents.Count - 1 : i;
				copyToComponents[i].Copy(copyFromComponents[index], true);
			}
		}
		else
		{
			Debug.LogError("Could not retrieve the characterPart named : " + copyType);
		}
	}
	#endregion
}
