/*
 * Shared context for the main-menu states. It holds zoom constants, a static flag for the intro
 * voice-over, the currently selected ghoul item, the location screen and the movable container.
 * Its helpers flip the map back button, show or hide listed items and the parents button, and fade
 * the map renderers through coroutines started on this component.
 */
using TelraTia.Extensions;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuContext : Context
{
    public static readonly Vector3 CAMERA_ZOOM_IN_POSITION = new Vector3(-1.8f, 111f, -1000);
    public static readonly Vector3 CONTAINER_ZOOM_IN_SCALE = new Vector3(2f, 2f, 1f);
    public static readonly Vector3 DEFAULT_CONTAINER_ZOOM_IN_POSITION = new Vector3(0, -383f, 0);
    public const float ZOOM_TIME = 0.25f;
    public const float CAMERA_ZOOM_IN_SIZE = 295f;

    /// <summary>
    /// Static, so it keeps its value across context instances for the whole run. The
    /// character-select state clears it after the intro plays once.
    /// </summary>
    public static bool SHOULD_PLAY_INTRO_VO = true;

    private GhoulSelectionScrollDataItem m_CurrentGhoulSelectionScrollDataItem;

    [Header("Map")]
    [SerializeField]
    private LocationSelectionScreen m_LocationSelectionScreen;

    [SerializeField]
    [Header("Moveable Container")]
    private GameObject m_Container;

    [Header("Items To Toggle")]
    [SerializeField]
    private List<GameObject> m_ItemsToToggle;
    [SerializeField]
    private GameObject m_ParentsNewButton;
    [SerializeField]
    private UIButton m_MapBackButton;

    [Header("Renderers To Fade")]
    [SerializeField]
    private List<MeshRenderer> m_MapRenderers = new List<MeshRenderer>();

    public GhoulSelectionScrollDataItem CurrentGhoulSelectionScrollDataItem { get { return m_CurrentGhoulSelectionScrollDataItem; } set { m_CurrentGhoulSelectionScrollDataItem = value; } }

    public LocationSelectionScreen LocationSelectionScreen { get { return m_LocationSelectionScreen; } }

    public GameObject Container { get { return m_Container; } }

    public void ToggleMapBackButton()
    {
        // This flips the current state rather than setting one, so an odd number of calls leaves
        // the button in the opposite state.
        if (m_MapBackButton.gameObject.activeSelf)
        {
            m_MapBackButton.gameObject.SetActive(false);
        }
        else
        {
            m_MapBackButton.gameObject.SetActive(true);
        }
    }

    public void ToggleItems(bool isActive = true)
    {
        foreach (GameObject item in m_ItemsToToggle)
        {
            // SetActive is only called on items whose state differs from the requested one.
            if (item.activeSelf != isActive)
            {
                item.SetActive(isActive);
            }
        }

        if (m_ParentsNewButton != null)
        {
            // The button is shown only when items are being shown and the internet is reachable.
            // When hiding, reachability does not matter.
            m_ParentsNewButton.SetActive(isActive && BudgeInternetReachability.Instance.IsInternetReachable);
        }
    }

    /// <summary>
    /// Fades every listed map renderer, skipping null entries.
    /// </summary>
    public void FadeMapRenderers(float targetAlpha, float duration = ZOOM_TIME)
    {
        foreach (MeshRenderer mr in m_MapRenderers)
        {
            if (mr != null)
            {
                this.StartStoppableCoroutine(GenericFunctions.FadeRenderer(mr, targetAlpha, duration));
            }
        }
    }
}
