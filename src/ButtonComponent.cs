using UnityEngine;

/// <summary>
/// Base of the touch buttons: a subject with the state of the button. A button notifies its
/// observers with ButtonState.CLICK when it is pressed and released over it.
/// </summary>
public class ButtonComponent : Subject
{
	#region Types
	public enum ButtonState
	{
		UP,
		DOWN,
		CLICK,
		DISABLED
	}
	#endregion

	#region Members
	protected ButtonState m_ButtonState = ButtonState.UP;
	#endregion

	#region Properties
	/// <summary>
	/// UP when idle, DOWN while a touch holds it, CLICK while it notifies a click, DISABLED when
	/// it takes no touches.
	/// </summary>
	public ButtonState State { get { return m_ButtonState; } }
	#endregion
}
