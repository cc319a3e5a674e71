using UnityEngine;

/// <summary>
/// A pointing hand that shows the player what to do: a tap (the hand presses down and lifts), an
/// aim (the hand slides out from an anchor along the anchor's up direction) or a slice (the hand
/// swipes across its own position). A hint repeats pass after pass until StopHint; the done
/// delegate is called at the end of every pass.
/// </summary>
public class HintController : MonoBehaviour
{
	#region Types
	public delegate void OnHintDone();

	public enum eHintType
	{
		NONE,
		TAP,
		AIMING,
		SLICING
	}
	#endregion

	#region Inspector Members
	/// <summary>
	/// The hand drawn for the hint; hidden while no hint plays.
	/// </summary>
	[SerializeField]
	protected GameObject m_Hand;

	[SerializeField]
	protected float m_PassDuration = 1.0f;

	/// <summary>
	/// Scale of the hand at the bottom of a tap, relative to its normal scale.
	/// </summary>
	[SerializeField]
	protected float m_TapPressScale = 0.8f;

	[SerializeField]
	protected float m_AimDistance = 150.0f;

	[SerializeField]
	protected float m_SliceDistance = 200.0f;
	#endregion

	#region Members
	/// <summary>
	/// Called at the end of each pass of a hint.
	/// </summary>
	public OnHintDone OnHintDoneDelegate;

	protected eHintType m_HintType = eHintType.NONE;
	protected float m_PassTimer = 0f;
	protected Transform m_AimAnchor;
	protected Vector3 m_HandNormalScale = Vector3.one;
	protected Vector3 m_HandStartPosition;
	protected bool m_HasHandScale = false;
	#endregion

	#region Properties
	public bool IsHinting { get { return m_HintType != eHintType.NONE; } }

	protected Transform Hand { get { return m_Hand != null ? m_Hand.transform : transform; } }
	#endregion

	#region Public Methods
	public void StartTapHint()
	{
		StartHint(eHintType.TAP);
	}

	/// <summary>
	/// Slides the hand out from the anchor, along the anchor's up direction.
	/// </summary>
	public void StartAimingHint(Transform anchor)
	{
		m_AimAnchor = anchor;
		StartHint(eHintType.AIMING);
		m_HandStartPosition = anchor != null ? anchor.position : Hand.position;
	}

	/// <summary>
	/// Swipes the hand across the hint's position, from left to right.
	/// </summary>
	public void StartSlicingHint()
	{
		StartHint(eHintType.SLICING);
		m_HandStartPosition = transform.position;
	}

	public void StopHint()
	{
		if (m_HintType == eHintType.NONE)
		{
			return;
		}

		m_HintType = eHintType.NONE;
		Hand.localScale = m_HandNormalScale;
		if (m_Hand != null)
		{
			m_Hand.SetActive(false);
		}
	}
	#endregion

	#region Mono
	protected void Update()
	{
		if (m_HintType == eHintType.NONE)
		{
			return;
		}

		m_PassTimer += Time.deltaTime;
		bool passDone = m_PassTimer >= m_PassDuration;
		float ratio = passDone ? 1f : m_PassTimer / m_PassDuration;

		PlacePass(ratio);

		if (passDone)
		{
			m_PassTimer = 0f;
			if (m_HintType == eHintType.AIMING && m_AimAnchor != null)
			{
				m_HandStartPosition = m_AimAnchor.position;
			}
			PlacePass(0f);

			if (OnHintDoneDelegate != null)
			{
				OnHintDoneDelegate();
			}
		}
	}
	#endregion

	#region Helpers
	protected void StartHint(eHintType hintType)
	{
		if (!m_HasHandScale)
		{
			m_HandNormalScale = Hand.localScale;
			m_HasHandScale = true;
		}
		else
		{
			Hand.localScale = m_HandNormalScale;
		}

		m_HintType = hintType;
		m_PassTimer = 0f;
		if (m_Hand != null)
		{
			m_Hand.SetActive(true);
		}
	}

	/// <summary>
	/// Puts the hand where it stands at this point (0..1) of a pass.
	/// </summary>
	protected void PlacePass(float ratio)
	{
		float eased = InterpolationAnimation.GetInterpolationRatio(0f, 1f, ratio, InterpolationAnimation.EaseInOutType.Quad);

		switch (m_HintType)
		{
		case eHintType.TAP:
			// Down in the first half, back up in the second.
			float press = ratio < 0.5f ? ratio * 2f : (1f - ratio) * 2f;
			Hand.localScale = m_HandNormalScale * Mathf.Lerp(1f, m_TapPressScale, press);
			break;
		case eHintType.AIMING:
			Vector3 direction = m_AimAnchor != null ? m_AimAnchor.up : Vector3.up;
			Hand.position = m_HandStartPosition + direction * (m_AimDistance * eased);
			break;
		case eHintType.SLICING:
			Hand.position = m_HandStartPosition + Vector3.right * (m_SliceDistance * (eased - 0.5f));
			break;
		}
	}
	#endregion
}
