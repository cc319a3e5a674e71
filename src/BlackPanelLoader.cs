/*
 * Runs once at Start. It builds the blocker prefab name from the current character, loads it as a
 * child of the SliceToFillStepView on this object, hides it and sets it as that view's
 * ViewBlocker.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(ResourceAssetLoader.Loader))]
public class BlackPanelLoader : MonoBehaviour
{
    private ResourceAssetLoader.Loader m_Loader = null;
    private SliceToFillStepView m_SliceToFillStepView = null;

    private static readonly Dictionary<GameEnums.eCharacter, string> CHARACTER_NAMES = new Dictionary<GameEnums.eCharacter, string>()
    {
        {GameEnums.eCharacter.SPECTRA_VONDERGEIST, "Spectra"},
        {GameEnums.eCharacter.LAGOONA_BLUE, "Lagoona"}
    };

    private const string PREFIX         = "SliceToFillViewBlocker";

    private void Start()
    {
        m_Loader = this.GetComponent<ResourceAssetLoader.Loader>();
        m_SliceToFillStepView = this.GetComponent<SliceToFillStepView>();
        LoadAndAssignBackPanel();
    }

    private void LoadAndAssignBackPanel()
    {
        GameEnums.eCharacter currentCharacter = StepManager.Instance.GameFlow.Character;
        // For Lagoona this gives "SliceToFillViewBlockerLagoona".
        string name = PREFIX + CHARACTER_NAMES[currentCharacter];

        GameObject go = m_Loader.LoadAndAssignAssetAsChildren(name, m_SliceToFillStepView.transform, false, false, false);
        // The loaded prefab must carry a BlackPanel at its root, or the Hide call below fails.
        BlackPanel blackPanel = go.GetComponent<BlackPanel>();

        //hide the panel so that iPad users (which only load at level start) don't see an invisible panel
        blackPanel.Hide();
        
        m_SliceToFillStepView.ViewBlocker = blackPanel;
    }
}
