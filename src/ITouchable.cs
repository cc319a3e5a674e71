/// <summary>
/// Anything that takes touches from the TouchManager through a TouchableComponent. OnTouchBegan
/// returns true to claim the touch; only a claimed touch is followed by OnTouchMoved and
/// OnTouchEnded. A cancelled touch ends with OnTouchEnded while the component's state is
/// TouchCancel.
/// </summary>
public interface ITouchable
{
	bool OnTouchBegan(TouchEvent evt);
	void OnTouchMoved(TouchEvent evt);
	void OnTouchEnded(TouchEvent evt);
}
