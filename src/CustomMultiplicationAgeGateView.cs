/*
 * Keeps shadow TextMesh copies of the age gate's code text and typed-input text matched to the
 * originals.
 */
using UnityEngine;

public class CustomMultiplicationAgeGateView : MultiplicationAgeGateView {

	[SerializeField]
	private TextMesh[] m_CodeTextShadows;

	[SerializeField]
	private TextMesh[] m_InputTextShadows;

	private string m_CurrentInputText = string.Empty;

	// Update is called once per frame
	protected void Update () {		
		// Rewrites the shadows only when the input text differs from the cached copy, not every
		// frame.
		if  (m_InputTextShadows != null && m_InputText.text.CompareTo(m_CurrentInputText) != 0) {
			m_CurrentInputText = m_InputText.text;
			GenericFunctions.UpdateTextAndShadowMeshes(m_InputTextShadows, m_CurrentInputText);
		}
	}
	
	protected override void Reset() {
		base.Reset();
		GenericFunctions.UpdateTextAndShadowMeshes(m_CodeTextShadows, m_CodeText.text);
	}
}
