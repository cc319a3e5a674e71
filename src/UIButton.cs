using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A touch button. It takes the touches that land on its collider from the TouchManager; a touch
/// pressed and then released over it fires it once: OnButtonFire notifies the observers with
/// ButtonState.CLICK and then eObserverEvent.UIBUTTON_FIRE_PRESS, and calls ButtonFiredResponse.
/// Its sprite shows the up, down or disabled sprite name; a disabled button takes no touches.
/// </summary>
public class UIButton : ButtonComponent, ITouchable
{
	#region Constants
	protected const float DEFAULT_FADE_OUT_TIME = 0.3f;
	#endregion

	#region Delegates and Events
	public delegate void ButtonFiredResponseDelegate();

	/// <summary>
	/// Called each time the button fires, after the observers are notified.
	/// </summary>
	public event ButtonFiredResponseDelegate ButtonFiredResponse;
	#endregion

	#region Inspector Members
	/// <summary>
	/// Number the observers tell the buttons apart by.
	/// </summary>
	public int m_UIButtonID;

	/// <summary>
	/// Name the observers tell the buttons apart by.
	/// </summary>
	public string m_ActionKey;

	public string m_ButtonUpSpriteName;
	public string m_ButtonDownSpriteName;
	public string m_ButtonDisableSpriteName;

	/// <summary>
	/// The button's face; the first sprite among its children when left empty.
	/// </summary>
	[SerializeField]
	protected BudgeSprite m_Sprite;

	/// <summary>
	/// An icon drawn over the face, switched with SwitchIconSprite.
	/// </summary>
	[SerializeField]
	protected BudgeSprite m_IconSprite;

	[SerializeField]
	protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.High;

	[SerializeField]
	protected float m_FadeOutTime = DEFAULT_FADE_OUT_TIME;
	#endregion

	#region Members
	protected bool m_IsEnabled = true;
	protected TouchableComponent m_TouchableComponent;
	protected Coroutine m_FadeOutCoroutine;
	#endregion

	#region Properties
	/// <summary>
	/// The sprite shown while the button is enabled and not held down.
	/// </summary>
	protected virtual string UpSpriteName { get { return m_ButtonUpSpriteName; } }
	#endregion

	#region Mono
	protected virtual void Awake()
	{
		if (m_Sprite == null)
		{
			m_Sprite = GetComponentInChildren<BudgeSprite>();
		}

		m_TouchableComponent = new TouchableComponent(this);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		// A touch taken by a button is not handed on to what lies under it.
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = true;
	}

	protected override void OnDestroy()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
		ButtonFiredResponse = null;

		base.OnDestroy();
	}

	protected virtual void OnDisable()
	{
		// A button turned off mid-press does not stay down, and a fade-out cut short does not
		// leave it half transparent.
		if (m_ButtonState == ButtonState.DOWN)
		{
			m_ButtonState = ButtonState.UP;
			SwitchSprite(UpSpriteName);
		}

		m_FadeOutCoroutine = null;
	}
	#endregion

	#region Firing
	/// <summary>
	/// Fires the button: observers get ButtonState.CLICK, then eObserverEvent.UIBUTTON_FIRE_PRESS,
	/// then ButtonFiredResponse is called.
	/// </summary>
	public virtual void OnButtonFire()
	{
		m_ButtonState = ButtonState.CLICK;
		NotifyObservers(ButtonState.CLICK);
		NotifyObservers(eObserverEvent.UIBUTTON_FIRE_PRESS);

		if (m_ButtonState == ButtonState.CLICK)
		{
			m_ButtonState = m_IsEnabled ? ButtonState.UP : ButtonState.DISABLED;
		}

		if (ButtonFiredResponse != null)
		{
			ButtonFiredResponse();
		}
	}

	/// <summary>
	/// True when this notification is this button firing.
	/// </summary>
	public bool IsFired(ISubject subject, object args)
	{
		return ReferenceEquals(subject, this)
			&& args is eObserverEvent
			&& (eObserverEvent)args == eObserverEvent.UIBUTTON_FIRE_PRESS;
	}
	#endregion

	#region State
	/// <summary>
	/// Turns the button on or off; off shows the disabled sprite and takes no touches.
	/// </summary>
	public virtual void SetEnabled(bool enabled)
	{
		m_IsEnabled = enabled;
		m_ButtonState = enabled ? ButtonState.UP : ButtonState.DISABLED;
		SwitchSprite(enabled ? UpSpriteName : m_ButtonDisableSpriteName);
	}

	public void Show()
	{
		StopFadeOut();
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		StopFadeOut();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Stops taking touches, fades the button's renderers out, then turns the button off with its
	/// renderers back at their first alpha, ready to be shown again.
	/// </summary>
	public void FadeOut()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		StopFadeOut();
		m_FadeOutCoroutine = StartCoroutine(FadeOutRoutine(m_FadeOutTime));
	}

	protected IEnumerator FadeOutRoutine(float fadeTime)
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		Dictionary<Renderer, float> startAlphas = new Dictionary<Renderer, float>();
		foreach (Renderer renderer in renderers)
		{
			startAlphas[renderer] = renderer.material.color.a;
		}

		Collider buttonCollider = GetComponent<Collider>();
		if (buttonCollider != null)
		{
			buttonCollider.enabled = false;
		}

		float elapsed = 0f;
		while (elapsed < fadeTime)
		{
			elapsed += Time.deltaTime;
			float ratio = Mathf.Clamp01(1f - elapsed / fadeTime);
			foreach (KeyValuePair<Renderer, float> pair in startAlphas)
			{
				SetAlpha(pair.Key, pair.Value * ratio);
			}
			yield return null;
		}

		m_FadeOutCoroutine = null;
		foreach (KeyValuePair<Renderer, float> pair in startAlphas)
		{
			SetAlpha(pair.Key, pair.Value);
		}
		if (buttonCollider != null)
		{
			buttonCollider.enabled = true;
		}
		gameObject.SetActive(false);
	}

	protected void StopFadeOut()
	{
		if (m_FadeOutCoroutine != null)
		{
			StopCoroutine(m_FadeOutCoroutine);
			m_FadeOutCoroutine = null;
		}
	}

	protected static void SetAlpha(Renderer renderer, float alpha)
	{
		if (renderer == null)
		{
			return;
		}
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
	}
	#endregion

	#region Sprites
	public void SwitchSprite(string spriteName)
	{
		if (m_Sprite != null && !string.IsNullOrEmpty(spriteName))
		{
			m_Sprite.SwitchSprite(spriteName);
		}
	}

	public void SwitchIconSprite(string spriteName)
	{
		if (m_IconSprite != null && !string.IsNullOrEmpty(spriteName))
		{
			m_IconSprite.SwitchSprite(spriteName);
		}
	}
	#endregion

	#region ITouchable
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		if (!m_IsEnabled || m_FadeOutCoroutine != null)
		{
			return false;
		}

		m_ButtonState = ButtonState.DOWN;
		SwitchSprite(m_ButtonDownSpriteName);
		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if (m_ButtonState != ButtonState.DOWN)
		{
			return;
		}

		// The down face follows the finger on and off the button.
		SwitchSprite(m_TouchableComponent.HitTest(evt.position) ? m_ButtonDownSpriteName : UpSpriteName);
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		if (m_ButtonState != ButtonState.DOWN)
		{
			return;
		}

		bool released = m_TouchableComponent.m_TouchComponentState != TouchableComponent.TouchableComponentState.TouchCancel
			&& m_TouchableComponent.HitTest(evt.position);

		m_ButtonState = m_IsEnabled ? ButtonState.UP : ButtonState.DISABLED;
		SwitchSprite(m_IsEnabled ? UpSpriteName : m_ButtonDisableSpriteName);

		if (released && m_IsEnabled)
		{
			OnButtonFire();
		}
	}
	#endregion
}
