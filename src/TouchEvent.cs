using UnityEngine;

/// <summary>
/// One touch (or the mouse) as the TouchManager hands it to a touchable: its position in screen
/// pixels. The same finger keeps the same event object from began to ended.
/// </summary>
public class TouchEvent
{
	#region Members
	/// <summary>
	/// Current position in screen pixels (z is 0).
	/// </summary>
	public Vector3 position;
	#endregion

	#region Constructor
	public TouchEvent(Vector3 position)
	{
		this.position = position;
	}
	#endregion

	#region Methods
	/// <summary>
	/// Moves the touch to a new screen position.
	/// </summary>
	public void MoveTo(Vector3 newPosition)
	{
		position = newPosition;
	}
	#endregion
}
