using UnityEngine;

/// <summary>
/// Pops an object in: its scale grows from zero past its normal size, settles back to it, and the
/// done delegate is called. Initialize puts the scale at zero; StartBounce plays the bounce.
/// </summary>
public class BouncyScale : MonoBehaviour
{
	#region Delegates
	public delegate void OnBounceDone();

	/// <summary>
	/// Called each time a bounce ends.
	/// </summary>
	public OnBounceDone OnBounceDoneDelegate;
	#endregion

	#region Inspector Members
	[SerializeField]
	protected float m_BounceDuration = 0.4f;

	/// <summary>
	/// Peak scale, relative to the normal scale, reached part way through the bounce.
	/// </summary>
	[SerializeField]
	protected float m_OvershootScale = 1.2f;

	/// <summary>
	/// Share of the duration spent growing to the peak; the rest settles back to the normal scale.
	/// </summary>
	[SerializeField]
	protected float m_PeakRatio = 0.6f;
	#endregion

	#region Members
	protected Vector3 m_NormalScale = Vector3.one;
	protected bool m_HasNormalScale = false;
	protected bool m_IsBouncing = false;
	protected float m_Elapsed = 0f;
	#endregion

	#region Public Methods
	/// <summary>
	/// Puts the object at zero scale, ready to bounce in. The normal scale is the one the object
	/// had the first time this was called.
	/// </summary>
	public void Initialize()
	{
		KeepNormalScale();
		m_IsBouncing = false;
		m_Elapsed = 0f;
		transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Plays the bounce from zero scale to the normal scale.
	/// </summary>
	public void StartBounce()
	{
		KeepNormalScale();
		m_Elapsed = 0f;
		m_IsBouncing = true;
		transform.localScale = Vector3.zero;
	}
	#endregion

	#region Mono
	protected void Update()
	{
		if (!m_IsBouncing)
		{
			return;
		}

		m_Elapsed += Time.deltaTime;
		if (m_Elapsed >= m_BounceDuration)
		{
			m_IsBouncing = false;
			transform.localScale = m_NormalScale;
			if (OnBounceDoneDelegate != null)
			{
				OnBounceDoneDelegate();
			}
			return;
		}

		float ratio = m_Elapsed / m_BounceDuration;
		float factor;
		if (ratio < m_PeakRatio)
		{
			factor = m_OvershootScale * InterpolationAnimation.GetInterpolationRatio(0f, m_PeakRatio, ratio, InterpolationAnimation.EaseInOutType.Quad);
		}
		else
		{
			factor = Mathf.Lerp(m_OvershootScale, 1f, InterpolationAnimation.GetInterpolationRatio(m_PeakRatio, 1f, ratio, InterpolationAnimation.EaseInOutType.Quad));
		}
		transform.localScale = m_NormalScale * factor;
	}
	#endregion

	#region Helpers
	protected void KeepNormalScale()
	{
		if (!m_HasNormalScale)
		{
			m_NormalScale = transform.localScale;
			m_HasNormalScale = true;
		}
	}
	#endregion
}
