using UnityEngine;

/// <summary>
/// StepPulsingHintAnimation gives the ability to attach an idle animation to an StepHint item.
/// </summary>
public class StepPulsingHintAnimation : BaseHintAnimation
{
	[SerializeField]
	protected Animation m_Animation;

	// Methods
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// The hint cycle length follows the clip, so a null clip or missing Animation throws here
		// during Awake.
		m_AnimationDuration = m_Animation.clip.length;
	}

	/// <summary>
	/// Hides the items.
	/// </summary>
	/// <param name="hideImmediatly">If set to <c>true</c> hide immediatly.</param>
	protected override void HideItems(bool hideImmediatly = false)
	{
		base.HideItems(hideImmediatly);

		// The animation is stopped before its object is deactivated, so the next Play starts from
		// the beginning.
		m_Animation.Stop();
		m_Animation.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the items.
	/// </summary>
	protected override void ShowItems()
	{
		base.ShowItems();

		m_Animation.gameObject.SetActive(true);
		m_Animation.Play();
	}
}
