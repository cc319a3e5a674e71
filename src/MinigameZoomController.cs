using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Zooms a minigame's scene in and out: each object given to Initialize is matched with the zoom
/// values whose key its name contains, and zooming in moves it by their position offset and scales
/// it by their scale for the device's screen ratio; zooming out puts it back.
/// </summary>
public class MinigameZoomController : MonoBehaviour
{
	#region Fields
	[Header("Zoom Values")]
	[SerializeField]
	protected List<ZoomValues> m_ZoomValues = new List<ZoomValues>();
	[SerializeField]
	protected float m_ZoomTime = 1f;

	protected int m_RunningAnimations;
	protected InterpolationAnimation.InterpolationCompleteDelegate m_OnZoomComplete;
	#endregion

	#region Public Methods
	/// <summary>
	/// Keeps the objects to zoom, each with its current place as the zoomed-out one.
	/// </summary>
	public void Initialize(List<GameObject> objectsToZoom)
	{
		foreach (ZoomValues zoomValues in m_ZoomValues)
		{
			GameObject affected = objectsToZoom.Find(go => go != null && go.name.Contains(zoomValues.Key));
			if (affected != null)
			{
				zoomValues.Inititalize(affected);
			}
		}
	}

	public void ZoomIn(InterpolationAnimation.EaseInOutType easeType, InterpolationAnimation.InterpolationCompleteDelegate onZoomComplete = null)
	{
		Zoom(true, easeType, onZoomComplete);
	}

	public void ZoomOut(InterpolationAnimation.EaseInOutType easeType, InterpolationAnimation.InterpolationCompleteDelegate onZoomComplete = null)
	{
		Zoom(false, easeType, onZoomComplete);
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Animates every initialized object at once; the callback is told once, when the last one
	/// arrives (at once when there is nothing to zoom).
	/// </summary>
	protected void Zoom(bool zoomIn, InterpolationAnimation.EaseInOutType easeType, InterpolationAnimation.InterpolationCompleteDelegate onZoomComplete)
	{
		m_OnZoomComplete = onZoomComplete;
		m_RunningAnimations = 0;

		List<InterpolationAnimation> animations = new List<InterpolationAnimation>();
		foreach (ZoomValues zoomValues in m_ZoomValues)
		{
			if (!zoomValues.IsInitialized || zoomValues.GameObjectAffected == null)
			{
				continue;
			}

			Transform affected = zoomValues.GameObjectAffected.transform;
			Vector3 position = zoomIn ? zoomValues.StartPosition + zoomValues.GetPositionOffset() : zoomValues.StartPosition;
			Vector3 scale = zoomIn ? Vector3.Scale(zoomValues.StartScale, zoomValues.GetScale()) : zoomValues.StartScale;
			InterpolationAnimation animation = InterpolationAnimation.InterpolateObject(affected.gameObject, position, affected.localEulerAngles, scale, m_ZoomTime, easeType, OnObjectZoomed);
			animation._IsLocal = true;
			animations.Add(animation);
		}

		m_RunningAnimations = animations.Count;
		if (m_RunningAnimations == 0)
		{
			OnZoomFinished();
			return;
		}

		foreach (InterpolationAnimation animation in animations)
		{
			animation.StartAnimation();
		}
	}

	protected void OnObjectZoomed(GameObject zoomedObject)
	{
		m_RunningAnimations--;
		if (m_RunningAnimations == 0)
		{
			OnZoomFinished();
		}
	}

	protected void OnZoomFinished()
	{
		InterpolationAnimation.InterpolationCompleteDelegate onZoomComplete = m_OnZoomComplete;
		m_OnZoomComplete = null;
		if (onZoomComplete != null)
		{
			onZoomComplete(gameObject);
		}
	}
	#endregion
}
