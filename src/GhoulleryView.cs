using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// The gallery screen (node GHOULLERY): one page of covers per character. Opening it reveals the
/// new covers; arriving at the end of a played flow opens the popup of that flow's photo, otherwise
/// the newest photo not yet viewed pulses. A tapped cover opens its popup by itself; the back button
/// returns to the main menu.
/// </summary>
public class GhoulleryView : View
{
    #region Constants
    private const string FLOW_ACTION_GO_TO_MAIN_MENU = "GO_TO_MAIN_MENU";
    #endregion

    #region Inspector Members
    /// <summary>
    /// One page per character, in the order of GameEnums.eCharacter.
    /// </summary>
    [SerializeField]
    private GalleryPage[] m_GalleryPages = new GalleryPage[0];

    [SerializeField]
    private UIButton m_BackButton = null;
    #endregion

    #region View
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        for (int i = 0; i < m_GalleryPages.Length; i++)
        {
            m_GalleryPages[i].Load(((GameEnums.eCharacter)i).ToString().EnumToAssetName());
        }

        m_BackButton.ButtonFiredResponse += OnBackButtonFired;
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        bool isFromPlayedFlow = FlowManager.Instance.PreviousActionKey == GameConstants.LOOP_COMPLETED_GHOULLERY;

        foreach (GalleryPage page in m_GalleryPages)
        {
            // Each call reveals the next new cover of the page, the newest first.
            while (page.RevealNextPhoto())
            {
            }

            if (!isFromPlayedFlow)
            {
                page.StartHintOnMostRecentPhoto();
            }
        }

        if (isFromPlayedFlow)
        {
            // The played flow ended on the white flash: it fades out, then the flow's photo opens.
            PhotoshootPayoffManager.Instance.PlayGhoulleryPayoffSequence(AutoSelectCharacterPhoto);
        }
    }

    protected override void OnViewClosed()
    {
        base.OnViewClosed();

        foreach (GalleryPage page in m_GalleryPages)
        {
            page.Unload();
        }
    }
    #endregion

    #region Private functions
    private void AutoSelectCharacterPhoto()
    {
        foreach (GalleryPage page in m_GalleryPages)
        {
            page.AutoSelectCharacterPhoto();
        }
    }
    #endregion

    #region Buttons
    private void OnBackButtonFired()
    {
        FlowManager.Instance.TriggerAction(FLOW_ACTION_GO_TO_MAIN_MENU);
    }
    #endregion
}
