/*
 * Mirrors the dialog's title, message, single message and yes/no button texts into their
 * drop-shadow TextMesh copies once the base view has loaded, so each shadow shows the same string
 * as its source.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomDialogView : DialogView {

	[SerializeField]
	private TextMesh[] m_TitleShadows;

	[SerializeField]
	private TextMesh[] m_MessageShadows;

	[SerializeField]
	private TextMesh[] m_SingleMessageShadows;

	[SerializeField]
	private TextMesh[] m_YesButtonShadows;

	[SerializeField]
	private TextMesh[] m_NoButtonShadows;

	// Use this for initialization
	public override void OnViewLoaded(Dictionary<string, object> parameters) {
		// The base load runs first, so the texts copied below are whatever it leaves in the
		// fields.
		base.OnViewLoaded(parameters);

		// Each block is skipped when its source is missing or when no shadows are assigned.
		if(m_Title != null && m_TitleShadows.Length > 0) {
			GenericFunctions.UpdateTextAndShadowMeshes(m_TitleShadows, m_Title.text);
		}
		
		if(m_Message != null && m_MessageShadows.Length > 0) {
			GenericFunctions.UpdateTextAndShadowMeshes(m_MessageShadows, m_Message.text);
		}
		
		if(m_SingleMessage != null && m_SingleMessageShadows.Length > 0) {
			GenericFunctions.UpdateTextAndShadowMeshes(m_SingleMessageShadows, m_SingleMessage.text);
		}
		
		if(m_YesButton != null && m_YesButtonShadows.Length > 0) {
			GenericFunctions.UpdateTextAndShadowMeshes(m_YesButtonShadows, m_YesButton.text);
		}
		
		if(m_NoButton != null && m_NoButtonShadows.Length > 0) {
			GenericFunctions.UpdateTextAndShadowMeshes(m_NoButtonShadows, m_NoButton.text);
		}
	}
}
