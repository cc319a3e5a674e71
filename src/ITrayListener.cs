/// <summary>
/// Told by a TrayController what happens to its items: taps, drags and drops on an item, and the
/// item the scroller selected.
/// </summary>
public interface ITrayListener
{
	void OnItemTouchTap(string trayName, ItemContainer itemContainer);
	void OnItemTouchDrag(string trayName, ItemContainer itemContainer);
	void OnItemTouchDrop(string trayName, ItemContainer itemContainer);
	void OnTrayItemSelected(string trayName, ScrollDataItem dataItem);
}
