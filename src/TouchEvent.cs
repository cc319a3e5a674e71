using UnityEngine;

/// <summary>
/// One touch (or the mouse) as the TouchManager hands it to a touchable: the finger id and its
/// position in screen pixels. The same finger keeps the same event object from began to ended.
/// </summary>
public class TouchEvent
{
	#region Members
	/// <summary>
	/// The engine's finger id, or TouchManager.MOUSE_FINGER_ID for the mouse.
	/// </summary>
	public int fingerId;

	/// <summary>
	/// Current position in screen pixels (z is 0).
	/// </summary>
	public Vector3 position;

	/// <summary>
	/// Position at which the touch began, in screen pixels.
	/// </summary>
	public Vector3 startPosition;

	/// <summary>
	/// Position of the previous event of this touch, in screen pixels.
	/// </summary>
	public Vector3 previousPosition;
	#endregion

	#region Constructor
	public TouchEvent(int fingerId, Vector3 position)
	{
		this.fingerId = fingerId;
		this.position = position;
		this.startPosition = position;
		this.previousPosition = position;
	}
	#endregion

	#region Methods
	/// <summary>
	/// Moves the touch to a new screen position, keeping the old one as previousPosition.
	/// </summary>
	public void MoveTo(Vector3 newPosition)
	{
		previousPosition = position;
		position = newPosition;
	}
	#endregion
}
