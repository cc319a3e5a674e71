using UnityEngine;

/// <summary>
/// Base of the idle hints attached to step items: the hint items stay hidden for a while, show
/// for m_AnimationDuration seconds, hide again, and so on while the hint is active. Subclasses
/// say what showing and hiding the items means.
/// </summary>
public class BaseHintAnimation : MonoBehaviour
{
	#region Inspector Members
	/// <summary>
	/// How long the items stay hidden between two showings.
	/// </summary>
	[SerializeField]
	protected float m_TimeBetweenHints = 3.0f;
	#endregion

	#region Members
	/// <summary>
	/// How long the items stay shown each time.
	/// </summary>
	protected float m_AnimationDuration = 1.0f;
	protected bool m_IsShowing = false;
	protected float m_Timer = 0f;
	#endregion

	#region Mono
	protected virtual void Awake()
	{
		m_IsShowing = false;
		m_Timer = m_TimeBetweenHints;
	}

	protected virtual void Start()
	{
		HideItems(true);
	}

	protected virtual void OnDisable()
	{
		if (m_IsShowing)
		{
			HideItems(true);
		}
		m_Timer = m_TimeBetweenHints;
	}

	protected virtual void Update()
	{
		m_Timer -= Time.deltaTime;
		if (m_Timer > 0f)
		{
			return;
		}

		if (m_IsShowing)
		{
			HideItems();
		}
		else
		{
			ShowItems();
		}
	}
	#endregion

	#region Show and Hide
	/// <summary>
	/// Hides the hint items until the next showing.
	/// </summary>
	protected virtual void HideItems(bool hideImmediatly = false)
	{
		m_IsShowing = false;
		m_Timer = m_TimeBetweenHints;
	}

	/// <summary>
	/// Shows the hint items for m_AnimationDuration seconds.
	/// </summary>
	protected virtual void ShowItems()
	{
		m_IsShowing = true;
		m_Timer = m_AnimationDuration;
	}
	#endregion
}
