/*
 * Sends an object in a straight line at constant speed, either to a bubble container's predicted
 * position or far off in a given direction, through an iTween move; on arrival it runs a
 * registered callback and hides itself.
 */
using UnityEngine;
using System;

/// <summary>
/// Object that moves on the screen.
/// Used by the shoot to blow minigame.
/// </summary>
public class Projectile : MonoBehaviour 
{
	public delegate void OnTargetReached();

	public const float SPEED = 2500f;

	private OnTargetReached m_OnTargetReached;

    [SerializeField]
    private AudioClip m_ShootSFX;
    
	public OnTargetReached OnTargetReachedDelegate 
    {
		get { return m_OnTargetReached; }
		set { m_OnTargetReached = value; }
	}
	
	public void FireToTarget(ShootToBlowBubbleContainer bubbleContainer)
	{
		gameObject.SetActive(true);

        // Get target info
		float laggingTime = bubbleContainer.LaggingBoxColliderTimeOffset;
		// The container's lag offset serves as the travel time, and the target is the position the
		// container reports.
		Vector3 targetPosition = bubbleContainer.FindPositionAtTime();

        // Fire
		GoToTarget(targetPosition, laggingTime);
	}
	
	public void FireOffTarget(Vector3 direction)
	{
		gameObject.SetActive(true);
		gameObject.transform.right = direction;
		// Travel time is distance over SPEED: for a unit direction the target is 1000 units away,
		// which gives 0.4 seconds.
		Vector3 targetPosition = gameObject.transform.position + direction * 1000f;
		float travelTimeToScreenEdge = Vector3.Distance(targetPosition, gameObject.transform.position) / SPEED;
		GoToTarget(targetPosition, travelTimeToScreenEdge);
	}

	public void TurnOffProjectile()
	{
		gameObject.SetActive(false);
	}

	private void GoToTarget(Vector3 targetPosition, float timeToReachTarget)
	{
		AudioManager.Instance.PlaySFX(m_ShootSFX);
		// The projectile is reparented to the current view before it moves; the tween uses a
		// linear ease and calls TargetReached on this object when it ends.
		transform.parent = FlowManager.Instance.CurrentView.gameObject.transform;
		gameObject.SetActive(true);
		iTween.MoveTo(gameObject, iTween.Hash("position", targetPosition, 
		                                      "time", timeToReachTarget, 
		                                      "oncomplete", "TargetReached", 
		                                      "oncompletetarget", gameObject,
		                                      "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// The callback runs before the object is hidden, so it still sees the object active.
	/// </summary>
	private void TargetReached()
	{
		if (m_OnTargetReached != null)
		{
			m_OnTargetReached();
		}

		gameObject.SetActive(false);
	}
}
