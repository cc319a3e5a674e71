/*
 * Shows or hides its own GameObject according to m_PlaytestVisibleState, applying that choice at
 * Start and again whenever Reset is called or IsPlaytestActive is assigned.
 */
using UnityEngine;

public class PlaytestOnly : MonoBehaviour {

	public enum eVisibleState
	{
		HIDE,
		SHOW,
	}

	public eVisibleState	m_PlaytestVisibleState = eVisibleState.SHOW;
	private bool m_IsPlaytestActive = true;
	public bool IsPlaytestActive
	{
		get { return m_IsPlaytestActive; }
		set
		{
			m_IsPlaytestActive = value;
			Reset();
		}
	}

	// Use this for initialization
	void Start ()
	{
		Reset();
	}
	
	public void Reset()
	{
		switch(m_PlaytestVisibleState)
		{
			case eVisibleState.HIDE:
			{
				Hide();
				break;
			}
			case eVisibleState.SHOW:
			{
				Show();
				break;
			}
		}
	}

	void Show()
	{
		gameObject.SetActive(true);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
