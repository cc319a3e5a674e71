/*
 * Holds the request to show and opens or closes an assigned SidePanel; Show and HideImmediate do
 * nothing when no SidePanel is assigned.
 */
using UnityEngine;

public class RequestPanel : SubjectObserver
{
	#region Fields
	protected Request m_CurrentRequest;
	
	[SerializeField]
	protected SidePanel m_SidePanel;
	#endregion
	
	#region Methods
	public virtual void Initialize(Request request)
	{
		m_CurrentRequest = request;
	}
	public virtual void Show()
	{
		if (m_SidePanel != null)
		{
			m_SidePanel.Open();
		}
	}
	public virtual void HideImmediate()
	{
		if (m_SidePanel != null)
		{
			// The duration is zeroed only for this Close and restored right after, so the panel
			// shuts at once without changing later transitions.
			float currentTransitionDuration = m_SidePanel.CurrentTransitionDuration;
			m_SidePanel.CurrentTransitionDuration = 0f;
			m_SidePanel.Close();
			m_SidePanel.CurrentTransitionDuration = currentTransitionDuration;
		}
	}
	public virtual void Close()
	{
		if (m_SidePanel.State == SidePanel.eState.OPENED ||
		    m_SidePanel.State == SidePanel.eState.OPENING)
		{
			m_SidePanel.Close();
		}
	}
	
	public virtual void UpdateRequestVisual()
	{
	}
	#endregion
}
