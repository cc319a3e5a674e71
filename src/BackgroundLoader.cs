/*
 * On Awake, loads the asset named after the current game flow location as children of this object,
 * through the required loader component.
 */
using UnityEngine;
using TelraTia.Extensions;

[RequireComponent (typeof(ResourceAssetLoader.Loader))]
public class BackgroundLoader : MonoBehaviour 
{
	protected ResourceAssetLoader.Loader m_Loader;

	public virtual void Awake()
	{
		m_Loader = GetComponent<ResourceAssetLoader.Loader>();
		m_Loader.LoadAndAssignAssetAsChildren(StepManager.Instance.GameFlow.Location.ToString().EnumToAssetName(), transform, true, false, false);
	}
}
