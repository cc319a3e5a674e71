/*
 * Unity component giving store tab views a handler for named events with optional data.
 */
using UnityEngine;

public class StoreTabListener : MonoBehaviour {

	public void OnStoreEvent(StoreTabView storeView, string eventName, object parameter = null)
	{
		
	}

}
