/*
 * Runs the main menu screen: a scroller of character items plus one gallery item, a zoomed-in
 * location map that opens when a character is picked, and the menu's buttons, ambient audio and
 * ads. On load it reads the flow manager's previous view key and previous action key. These decide
 * where the scroller snaps, which payoff sequence plays and which interstitial placement is
 * requested. The menu context's state machine moves between character select, zoom in, location
 * select and zoom out, and the back key and auto-scroll check that state before acting. Two
 * stoppable coroutines, one for the delayed interstitial and one for the post-payoff auto-scroll,
 * are kept in fields so a new start or a zoom-in can cancel the run still pending.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using TelraTia;
using TelraTia.Extensions;
using ChartboostSDK;

public class MainMenuView : View
{
    private const float TIMER_BEFORE_SCROLL = 0.50f;
    private Timer m_ScrollToCharacterTimer = new Timer(0.0f);

    /// <summary>
    /// Kept in a field so that the same delegate instance registered in Awake can be unregistered
    /// in OnDestroy.
    /// </summary>
    private InternetReachability.OnReacheabiltyChanged m_InternetReachabilityCallback;

    /// <summary>
    /// Public item id of the gallery entry in the scroller; it is the snap target, the id checked
    /// in OnNotify, and the value InfoButtonFired passes when the gallery is selected.
    /// </summary>
    public const string GALLERY_SCROLL_DATA_ITEM_ID = "Ghoullery";

    /// <summary>
    /// State ids passed to MainMenuContext.SetCurrentState and compared with CurrentState.StateId
    /// in Update and ScrollToLastUsedCharacter.
    /// </summary>
    private const string CHARACTER_SELECT_STATE = "CHARACTER_SELECT_STATE";
    private const string LOCATION_SELECT_STATE = "LOCATION_SELECT_STATE";

	/// <summary>
	/// The zoom states are set by StartZoomIn and StartZoomOut; the location-select state is only
	/// compared here, never set by this class.
	/// </summary>
	private const string ZOOM_IN_STATE = "ZOOM_IN_STATE";
    private const string ZOOM_OUT_STATE = "ZOOM_OUT_STATE";

    /// <summary>
    /// Compared with FlowManager.FromViewKey to tell which view the menu was reached from.
    /// </summary>
    private const string FROM_PHOTO_TAKING_VIEW_KEY = "PHOTO_TAKING_STEP";
    private const string FROM_GHOULLERY_VIEW_KEY = "GHOULLERY";

    private const string FLOW_ACTION_GO_TO_GHOULLERY = "GO_TO_GHOULLERY";

    private const string FROM_SETTINGS_VIEW_KEY = "INFO_MENU";
    private const string FROM_CHARTBOOST_INTRO_VIDEO_VIEW_KEY = "CHARTBOOST_INTRO_VIDEO";

    private const float SCROLL_TO_VELOCITY = 5000f;

    [Header("Context")]
    [SerializeField] private MainMenuContext m_MainMenuContext = null;

    [Header("Map")]
    [SerializeField] private LocationSelectionScreen m_LocationSelectionScreen = null;

    [Header("Scroller")]
    [SerializeField] private MainMenuScrollItemController m_ScrollItemController = null;
    [SerializeField] private MainMenuStampController m_StampController = null;

    [Header("Buttons")]
    [SerializeField] private UIButton m_ParentsNewsButton = null;
    [SerializeField] private UIButton m_PrivacyPolicyButton = null;
    [SerializeField] private UIButton m_CloseMapButton = null;
    [SerializeField] private UIButton m_InfoMenuButton = null;

    [Header("Renderers To Fade")]
    [SerializeField] private List<MeshRenderer> m_MainMenuRenderers = new List<MeshRenderer>();

    [SerializeField] private SkullLightsController m_SkullLightsController = null;

    [Header("Gold Album Reveal Controller")]
    [SerializeField] private GhoulleryPayoffSequence m_AlbumCompletePayoffSequence = null;

    //SFX
    private const string AMBIENT_SFX_TAG = "AmbientSFX";

    [Header("SFX")]
	[SerializeField] private AudioClip m_AmbienceStartSFX = null;
	[SerializeField] private AudioClip m_AmbienceLoopingSFX = null;
    [SerializeField] private AudioClip m_AmbienceEndSFX = null;

    /// <summary>
    /// Filled only in the ghoullery branch of SetupScrollItemController, giving
    /// "GHOULERY_PAYOFF_COMPLETED_MAIN_MENU_VIEW"; it stays empty otherwise.
    /// </summary>
    private string m_SaveManagerKey = string.Empty;

    /// <summary>
    /// Prefix and source are joined into one save key, so the album-complete payoff is recorded
    /// separately for this view.
    /// </summary>
    private const string PAYOFF_COMPLETED_KEY = "GHOULERY_PAYOFF_COMPLETED_";
    private const string PAYOFF_CURRENT_SOURCE = "MAIN_MENU_VIEW";

    /// <summary>
    /// Pending WaitBeforeShowingInterstitials run; cleared by the coroutine itself when done, or
    /// stopped by StartZoomIn or a newer payoff completion.
    /// </summary>
    private StoppableCoroutine m_InterstitialCoroutine = null;

    /// <summary>
    /// Pending WaitForTerminatedVOAndScrollToLastUsedCharacter run, cancelled and replaced in the
    /// same way.
    /// </summary>
    private StoppableCoroutine m_PayoffCoroutine = null;

    /// <summary>
    /// Set to true once the delayed interstitials fire and never reset here, so
    /// WaitBeforeShowingInterstitials shows them at most once for each instance of this view.
    /// </summary>
    private bool m_InterstitialsShown = false;

	public MainMenuView()
	{
	}

	public void Awake()
	{
        m_InternetReachabilityCallback = OnInternetStatusChanged;
        // Parents' news button visibility follows reachability changes for as long as this object
        // lives.
        InternetReachability.Instance.RegisterCallback(m_InternetReachabilityCallback);
	}

	public void Update()
	{
        if (!PauseManager.Instance.IsPaused)
        {
            // The scroll timer does not advance while the game is paused.
            m_ScrollToCharacterTimer.Update();
        }

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Back key is handled only while the main menu is the current flow node; during zoom
			// transitions neither branch matches, so the key does nothing.
			if (FlowManager.Instance.CurrentViewNode.Name == "MainMenu")
			{
                // On character select the app is sent to the background unless an ad view is on
                // screen; on the location map the key zooms back out instead.
                if (m_MainMenuContext.CurrentState.StateId == CHARACTER_SELECT_STATE && !Chartboost.isAnyViewVisible())
				{
                    ExitToAndroidHomeScreen();
                }
                else if (m_MainMenuContext.CurrentState.StateId == LOCATION_SELECT_STATE)
				{
                    StartZoomOut();
                }
			}
		}
	}

    protected override void OnDestroy()
	{
        // The instance is checked first, so the callback is removed only while the reachability
        // singleton still exists during teardown.
        if (!InternetReachability.IsInstanceNull)
        {
            InternetReachability.Instance.UnRegisterCallback(m_InternetReachabilityCallback);
        }

        base.OnDestroy();
	}

    public override void GainFocus(Dictionary<string, object> parameters)
    {
        base.GainFocus(parameters);

        // The lock icon is refreshed every time the view regains focus, for example after
        // returning from the store.
        if (m_StampController != null)
        {
            m_StampController.UpdateLockIcon();
        }
    }

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
        base.OnViewLoaded(parameters);

        // The character timer is ended unless the menu is being reopened from the gallery,
        // settings or intro video, the views that do not end a character session.
        if (parameters.ContainsKey("FROM"))
        {
            string fromViewKey = parameters["FROM"].ToString();
            if (!fromViewKey.Equals(FROM_GHOULLERY_VIEW_KEY) && !fromViewKey.Equals(FROM_SETTINGS_VIEW_KEY) && !fromViewKey.Equals(FROM_CHARTBOOST_INTRO_VIDEO_VIEW_KEY))
            {
                Telemetry.Timer_Character_End_Timer();
            }
        }

		// Reached from the launch sequence: starts the first-IAP-served timer and records the
		// session as Paid or Free from past purchases.
		if( FlowManager.Instance.FromViewKey.CompareTo( "INTRO" ) == 0
			|| FlowManager.Instance.FromViewKey.CompareTo( "SPLASH" ) == 0
			|| FlowManager.Instance.FromViewKey.CompareTo( "TITLE_LOGO" ) == 0
            || FlowManager.Instance.FromViewKey.CompareTo("NATIVE_MOVIE_PLAYER") == 0
            || FlowManager.Instance.FromViewKey.CompareTo(FROM_CHARTBOOST_INTRO_VIDEO_VIEW_KEY) == 0)
        {
            Telemetry.Timer_IAPFirstServed_Start_Timer();
            Telemetry.Session_UserType(InAppStoreController.Instance.HasUserPurchasedProducts() ? "Paid" : "Free");
        }

        Telemetry.Timer_MainMenu_Start_Timer();

		// Menu music is not restarted while a photoshoot payoff is still playing;
		// OnMainMenuPayoffCompleted starts it afterwards.
		if( PhotoshootPayoffManager.IsInstanceNull || !PhotoshootPayoffManager.Instance.PayoffSequenceIsPlaying )
		{
        	AudioManager.Instance.PlayMainMenuMusic( false );
		}

        // Items are initialized and any payoff is started before the snap branches below, and
        // stamps come after them so that they read the final selected item.
        SetupScrollItemController();
        SetupButtonPresses();

        //We need to refresh our lock state every time the MainMenu is activated
        SwrveComponent.m_OnSwrveInitialized += ((MainMenuScrollData)m_ScrollItemController.ScrollData).RefreshLockState;

        // The map gets TurnOffCloseMapButton as its callback.
        m_LocationSelectionScreen.Initialize( TurnOffCloseMapButton );

		// Every load starts in character select, whatever state the previous visit ended in.
		m_MainMenuContext.SetCurrentState( CHARACTER_SELECT_STATE );

        // Snap priority: an explicit MainMenuCharacter parameter, then the InfoToMainMenu value
        // set by InfoButtonFired, then the gallery when coming back from it (except after a
        // completed loop), then the game-flow character after the home action; otherwise the
        // scroller keeps the position from SetupScrollItemController.
        if (parameters.ContainsKey("MainMenuCharacter"))
        {
            SnapScrollItemControllerTo(parameters["MainMenuCharacter"].ToString());
        }
        else if(parameters.ContainsKey("InfoToMainMenu"))
        {
            SnapScrollItemControllerTo(parameters["InfoToMainMenu"].ToString());
        }
        else if(FlowManager.Instance.FromViewKey == FROM_GHOULLERY_VIEW_KEY && FlowManager.Instance.PreviousActionKey != "GO_TO_MAIN_MENU_LOOP_COMPLETED")
        {
            SnapScrollItemControllerTo(GALLERY_SCROLL_DATA_ITEM_ID);
        }
        else if(FlowManager.Instance.PreviousActionKey == "GO_TO_MAIN_MENU_HOME")
        {
            // The character enum name is converted with EnumToAssetName so that it matches the
            // scroll item ids.
            SnapScrollItemControllerTo(StepManager.Instance.GameFlow.Character.ToString().EnumToAssetName());
        }

        SetupStamps();

        // Hidden at load when offline; OnInternetStatusChanged shows or hides it later as
        // reachability changes.
        if (!InternetReachability.Instance.IsInternetReachable)
        {
            m_ParentsNewsButton.gameObject.SetActive(false);
        }
    }

    public void OnInternetStatusChanged(bool isReachable)
    {
        if(m_ParentsNewsButton != null)
        {
            // The callback can fire at any time after Awake, so the button reference is checked
            // before use.
            m_ParentsNewsButton.gameObject.SetActive(isReachable);
        }
    }

	protected override void OnViewOpened()
	{
		base.OnViewOpened();

        MoreAppsManager.Instance.ShowMoreAppsButton( "MainMenu", "Prefabs/MoreApps/MainMenu_MoreAppsAnchor" );

		// Ambient start, loop and end clips run under one tag so that OnViewClosed can stop them
		// by that tag.
		AudioManager.Instance.PlayLoopingSFX( AMBIENT_SFX_TAG, m_AmbienceStartSFX, m_AmbienceLoopingSFX, m_AmbienceEndSFX, 1.0f, false );
	}

	protected override void OnViewClosed()
	{
        base.OnViewClosed();

        Telemetry.Timer_MainMenu_End_Timer();

        // Removes the lock-state subscription added in OnViewLoaded; each load and close pair adds
        // and removes one handler.
        SwrveComponent.m_OnSwrveInitialized -= ((MainMenuScrollData)m_ScrollItemController.ScrollData).RefreshLockState;

        if ( !MoreAppsManager.IsInstanceNull )
        {
            MoreAppsManager.Instance.HideMoreAppsButtonImmediately();
        }

        if ( !VOController.IsInstanceNull )
        {
            VOController.Instance.StopVO( true );
        }

		AudioManager.Instance.StopLoopingSFX( AMBIENT_SFX_TAG, false );
	}

	public override void OnNotify( ISubject subject, object args )
	{
		base.OnNotify( subject, args );

		// Item activations come from the item manager: the gallery item opens the gallery flow,
		// and any other item goes through the lock check in CharacterSelected.
		if( subject is MainMenuItemManager && args is ScrollDataItem )
        {
            ScrollDataItem item = args as ScrollDataItem;
            if (item.ItemId == GALLERY_SCROLL_DATA_ITEM_ID)
            {
                Telemetry.Gallery("MainMenu");
                FlowManager.Instance.TriggerAction(FLOW_ACTION_GO_TO_GHOULLERY, null, null);
            }
            else
            {
                CharacterSelected(item);
            }
        }
    }

    private void SetupStamps()
    {
        // The cast gives null when the gallery item is selected, and then the stamps use their
        // default initialization.
        GhoulSelectionScrollDataItem selectionItem = m_ScrollItemController.GetSelectedComponent() as GhoulSelectionScrollDataItem;
        if(selectionItem == null)
        {
            m_StampController.Initialize();
        }
        else
        {
            m_StampController.Initialize(selectionItem.Character, selectionItem.NameForBackplate);
        }
	}

	private void SetupScrollItemController()
	{    
		// Only the ghoul item that matches the currently selected component gets Initialize(true);
		// the other ghoul items get false, and gallery items take no argument.
		foreach( ScrollDataItem scrollItem in m_ScrollItemController.ScrollData.ComponentList )
		{
			if( scrollItem is GhoulSelectionScrollDataItem )
			{
				if( scrollItem.ItemId == m_ScrollItemController.GetSelectedComponent().ItemId )
				{
					((GhoulSelectionScrollDataItem)scrollItem).Initialize( true );
				}
				else
				{
					((GhoulSelectionScrollDataItem)scrollItem).Initialize( false );
				}
			}
            else if(scrollItem is GhoulleryScrollDataItem)
            { 

                ((GhoulleryScrollDataItem)scrollItem).Initialize();
            }
		}

		// Three paths: from photo taking, snap to the gallery and start the main-menu payoff once
		// the flash fades; from the gallery, check the saved flag and the running payoff;
		// otherwise only set the gold material and request interstitials.
		if( FlowManager.Instance.FromViewKey.CompareTo( FROM_PHOTO_TAKING_VIEW_KEY ) == 0 )
		{
			m_ScrollItemController.SnapToItem( GALLERY_SCROLL_DATA_ITEM_ID );

            PhotoshootPayoffManager.Instance.FadeFlashOut(StartMainMenuPayoff);
		}
		else if( FlowManager.Instance.FromViewKey.CompareTo( FROM_GHOULLERY_VIEW_KEY ) == 0 )
		{
            m_SaveManagerKey = PAYOFF_COMPLETED_KEY + PAYOFF_CURRENT_SOURCE;
            // Defaults to false when the key was never saved, so the album-complete payoff is
            // treated as not yet shown.
            bool isPayoffPrevioslyCompleted = SaveManager.Instance.Load(m_SaveManagerKey, false);

			if( PhotoshootPayoffManager.Instance.PayoffSequenceIsPlaying )
			{
				m_ScrollItemController.SnapToItem( GALLERY_SCROLL_DATA_ITEM_ID );

                // Example: all rewards earned and the flag false gives save true, VO, then the
                // gold reveal; on the next return the flag is true and the else branch only sets
                // the material and finishes the payoff with a scroll.
                if(CharacterProgressionManager.Instance.AreAllRewardsEarned() && !isPayoffPrevioslyCompleted)
                {
                    //set key to later tell you if we remove the need for this payoff
                    if(!string.IsNullOrEmpty(m_SaveManagerKey))
                    {
                        SaveManager.Instance.Save(m_SaveManagerKey, true);
                    }
                    VOController.Instance.PlayVO(new VOController.sVOInfo(VOConstants.PAYOFF_WINNING_ALL_CHARACTERS_COMPLETE_GHOULLERY, false, true));
                    // The completion lambda passes no argument, so OnPhotoshootPayoffCompleted
                    // takes its non-scrolling path and shows interstitials at once.
                    m_AlbumCompletePayoffSequence.StartPayoffSequence(() => OnPhotoshootPayoffCompleted());
                }
                else
                {
                    m_AlbumCompletePayoffSequence.EnableGoldMaterial(CharacterProgressionManager.Instance.AreAllRewardsEarned());
                    OnPhotoshootPayoffCompleted(true);
                }
			}
            else
			{
                m_AlbumCompletePayoffSequence.EnableGoldMaterial(CharacterProgressionManager.Instance.AreAllRewardsEarned());
                ShowInterstitials();
			}
		}
		else
		{
            m_AlbumCompletePayoffSequence.EnableGoldMaterial(CharacterProgressionManager.Instance.AreAllRewardsEarned());
            ShowInterstitials();
		}

        // The scale-and-move behaviour is installed here only if the scroller is idle; a snap
        // already in motion is left alone.
        if (!m_ScrollItemController.IsScrolling)
        {
			InitializeScrollBehaviour();
        }
	}

    private void SnapScrollItemControllerTo(string itemId)
    {
        // A snap runs under a one-slide behaviour, then InitializeScrollBehaviour installs the
        // normal scale-and-move behaviour again.
        m_ScrollItemController.ScrollBehaviour = new OneSlideScrollBehaviour(m_ScrollItemController);
        m_ScrollItemController.SnapToItem(itemId);
        InitializeScrollBehaviour();
    }

	private void InitializeScrollBehaviour()
    {
        // The same thresholds and behaviour are reapplied every time, so any snap or payoff path
        // ends with identical scroller settings.
        m_ScrollItemController.VelocityThreshold = 500.0f;
        m_ScrollItemController.ScrollThreshold = 0.05f;

        m_ScrollItemController.ScrollBehaviour = new ScaleAndMoveScrollBehaviour( m_ScrollItemController, 400 );
	}

	private void StartMainMenuPayoff()
	{
        VOController.Instance.PlayRandomVO( VOConstants.MAINMENU_GHOULLERY_NEW_COVER_ALL, false, true );
        // When the payoff sequence finishes it calls OnMainMenuPayoffCompleted, which either opens
        // the gallery or finishes the payoff here.
        PhotoshootPayoffManager.Instance.PlayMainMenuPayoffSequence( OnMainMenuPayoffCompleted );
	}

	private void OnMainMenuPayoffCompleted()
	{
		AudioManager.Instance.PlayMainMenuMusic( false );

        // The progression manager decides from the current character whether the payoff leads
        // straight into the gallery.
        if (CharacterProgressionManager.Instance.OpenGhoulleryOnMainMenuPayoff(StepManager.Instance.GameFlow.Character))
        {
            Telemetry.Gallery("Payoff");
            FlowManager.Instance.TriggerAction(FLOW_ACTION_GO_TO_GHOULLERY, null, null);
        }
        else 
        {
            OnPhotoshootPayoffCompleted(true);
        }
    }

    private void OnPhotoshootPayoffCompleted(bool scrollTo = false)
    {
        // The payoff is finished first on both paths, before any scroll or interstitial.
        PhotoshootPayoffManager.Instance.FinishPhotoShootPayoff();

        // true: auto-scroll to the last character and show interstitials once scrolling stops;
        // false: show interstitials at once.
        if (scrollTo)
        {
            //If we scroll the view here it means this method was called by our success flash. Which also means the game view is closed
            //This fact means we reset the scroll behaviour so that when the game view opens EVERYTHING is moved and scalled correctly
            InitializeScrollBehaviour();
            ScrollToLastUsedCharacter();

            // A pending delayed-interstitial run is stopped before a new one starts, so only one
            // waits at a time.
            if (m_InterstitialCoroutine != null)
            {
                m_InterstitialCoroutine.Stop();
            }
            m_InterstitialCoroutine = StartStoppableCoroutine(WaitBeforeShowingInterstitials());
        }
        else
        {
            ShowInterstitials();
        }
    }

    /// <summary>
    /// Scrolls back to the game-flow character, but only when a game flow exists and the menu is in
    /// character select, zoom out or no state.
    /// </summary>
    private void ScrollToLastUsedCharacter()
    {
        //If we don't have a GameFlow at this point we can assume they're are off this "BRANCH" of the application. 
        if(StepManager.Instance.GameFlow != null)
        {
            // A null state counts as zoomed out; the auto-scroll only runs on character select
            // or while zooming out, so it never moves the scroller behind the location map.
            if(m_MainMenuContext.CurrentState == null ||
               m_MainMenuContext.CurrentState.StateId == CHARACTER_SELECT_STATE ||
               m_MainMenuContext.CurrentState.StateId == ZOOM_OUT_STATE)
            {
                // As with the interstitial coroutine, any earlier auto-scroll is stopped before a
                // new one is started.
                if (m_PayoffCoroutine != null)
                {
                    m_PayoffCoroutine.Stop();
                }
                m_PayoffCoroutine = StartStoppableCoroutine(WaitForTerminatedVOAndScrollToLastUsedCharacter());
            }
        }
    }

    private IEnumerator WaitForTerminatedVOAndScrollToLastUsedCharacter()
    {
        // Polls every 0.3 seconds, so the scroll starts after the voice-over ends and not during
        // it.
        while (VOController.Instance.IsVOPlaying)
        {
            yield return new WaitForSeconds(0.3f);
        }

        // Touch input on the scroller is turned off before the programmatic scroll at velocity
        // 1500; nothing in this class turns it back on.
        m_ScrollItemController.ScrollTouchController.gameObject.SetActive(false);
        m_ScrollItemController.ScrollTo(1500f, StepManager.Instance.GameFlow.Character.ToString().EnumToAssetName());

        // Clearing the field lets later code treat the auto-scroll as finished.
        m_PayoffCoroutine = null;
    }

	private void CharacterSelected( ScrollDataItem dataItem )
	{
        if (dataItem != null)
        {
            // Main-menu time ends and location time starts on any tap on a character; StartZoomOut
            // reverses this pair.
            Telemetry.Timer_MainMenu_End_Timer();
            Telemetry.Timer_Locations_Start_Timer();

            // Items without a lock component are always open; a locked pack goes to the store with
            // its pack name as the Product parameter.
            MainMenuLockableItem itemLock = dataItem.GetComponent<MainMenuLockableItem>();

            if (itemLock == null || MainMenuLockableItem.IsPackUnlocked(itemLock.PackName))
            {
                m_StampController.UnpressButton();
                OpenMap(dataItem);
			}
			else
			{
                Dictionary<string, object> parameters = new Dictionary<string,object>();
                parameters.Add("Product", itemLock.PackName);

				FlowManager.Instance.TriggerAction( "GO_TO_STORE", parameters, null );
			}
		}
    }

    private void OpenMap(ScrollDataItem dataItem)
    {
        if (dataItem != null)
        {
            // The selected ghoul item is stored in the context before zooming, for use once the
            // map is open.
            m_MainMenuContext.CurrentGhoulSelectionScrollDataItem = FindCurrentGhoulSelecionScrollDataItem();
            StartZoomIn();
        }
    }

	private void StartZoomIn()
	{
        // Pending interstitial and auto-scroll runs are cancelled so that neither fires or moves
        // the scroller while the map is opening.
        if (m_InterstitialCoroutine != null)
        {
            m_InterstitialCoroutine.Stop();
            m_InterstitialCoroutine = null;
        }

        if (m_PayoffCoroutine != null)
        {
            m_PayoffCoroutine.Stop();
            m_PayoffCoroutine = null;
        }

        AudioManager.Instance.ResumeAll();

		// Each menu renderer fades to alpha 0 over 0.25 seconds; null entries in the list are
		// skipped.
		foreach( MeshRenderer meshRenderer in m_MainMenuRenderers )
		{
            if (meshRenderer != null)
            {
                StartStoppableCoroutine(GenericFunctions.FadeRenderer(meshRenderer, 0f, 0.25f));
            }
		}

		if( m_SkullLightsController != null )
		{
			m_SkullLightsController.ZoomIn();
		}

        MoreAppsManager.Instance.HideMoreAppsButton();

        m_MainMenuContext.SetCurrentState(ZOOM_IN_STATE);
	}

	/// <summary>
	/// Mirrors StartZoomIn: swaps the telemetry timers back, fades renderers to 1, zooms the skull
	/// lights out and shows the more-apps button again.
	/// </summary>
	private void StartZoomOut()
	{
        Telemetry.Timer_Locations_End_Timer();
        Telemetry.Timer_MainMenu_Start_Timer();

        foreach ( MeshRenderer meshRenderer in m_MainMenuRenderers )
		{
            if (meshRenderer != null)
            {
                StartStoppableCoroutine(GenericFunctions.FadeRenderer(meshRenderer, 1f, 0.25f ));
            }
		}

		if( m_SkullLightsController != null )
		{
			m_SkullLightsController.ZoomOut();
		}

        MoreAppsManager.Instance.ShowMoreAppsButton( "MainMenu", "Prefabs/MoreApps/MainMenu_MoreAppsAnchor" );

        m_MainMenuContext.SetCurrentState( ZOOM_OUT_STATE );
	}

	/// <summary>
	/// Handlers are added each time the view loads; the close-map button zooms out from the
	/// location map.
	/// </summary>
	private void SetupButtonPresses()
	{
		m_CloseMapButton.ButtonFiredResponse += StartZoomOut;
		m_PrivacyPolicyButton.ButtonFiredResponse += PrivacyButtonFired;
        m_InfoMenuButton.ButtonFiredResponse += InfoButtonFired;
	}

	/// <summary>
	/// Disabling the box collider stops the close-map button from receiving presses while leaving
	/// it visible.
	/// </summary>
	private void TurnOffCloseMapButton()
	{
        if (m_CloseMapButton != null)
        {
            BoxCollider closeMapButtonCollider = m_CloseMapButton.GetComponent<BoxCollider>();
            if (closeMapButtonCollider != null)
            {
                closeMapButtonCollider.enabled = false;
            }
        }
	}

	private GhoulSelectionScrollDataItem FindCurrentGhoulSelecionScrollDataItem()
	{
        // Gives null when the selected item is the gallery entry.
        return m_ScrollItemController.GetSelectedComponent() as GhoulSelectionScrollDataItem;
	}

    private IEnumerator WaitBeforeShowingInterstitials()
    {
        // Waits frame by frame until the scroller stops, so that an ad never covers a scroll still
        // in progress.
        if (!m_InterstitialsShown)
        {
            while (m_ScrollItemController.IsScrolling)
            {
                yield return null;
            }
            m_InterstitialsShown = true;
            ShowInterstitials();
        }

        m_InterstitialCoroutine = null;
    }

    private void ShowInterstitials()
    {
        // The placement depends on how the menu was reached: launch views and the home action need
        // at least one played activity, and after a completed loop the rate popup takes priority,
        // with the interstitial shown only when no popup is triggered.
        if( FlowManager.Instance.FromViewKey.CompareTo( "INTRO" ) == 0
           || FlowManager.Instance.FromViewKey.CompareTo( "SPLASH" ) == 0
           || FlowManager.Instance.FromViewKey.CompareTo( "TITLE_LOGO" ) == 0
           || FlowManager.Instance.FromViewKey.CompareTo("NATIVE_MOVIE_PLAYER") == 0
           || FlowManager.Instance.FromViewKey.CompareTo(FROM_CHARTBOOST_INTRO_VIDEO_VIEW_KEY) == 0)
		{
            if (GenericFunctions.GetPlayedCountForAllActivities() > 0)
            {
                CBWrapper.ShowInterstitial("Launch");
            }
		}
        else if (FlowManager.Instance.PreviousActionKey == "GO_TO_MAIN_MENU_HOME")
		{
            if (GenericFunctions.GetPlayedCountForAllActivities() > 0)
            {
                CBWrapper.ShowInterstitial("HomeButton");
            }
		}
        else if (FlowManager.Instance.PreviousActionKey == "GO_TO_MAIN_MENU_LOOP_COMPLETED")
		{
            if(!RateThisAppManager.Instance.TriggerPopup())
            {
                CBWrapper.ShowInterstitial( "MainMenu" );
            }
		}
		// The more-apps button is shown at the end whichever branch ran.
		MoreAppsManager.Instance.ShowMoreAppsButton( "MainMenu", "Prefabs/MoreApps/MainMenu_MoreAppsAnchor" );
    }

    private void PrivacyButtonFired()
    {
        Telemetry.MainMenu_PrivacyPolicy();
        // The policy page opens in a native web view only when online; otherwise the offline popup
        // is shown.
        if(InternetReachability.Instance.IsInternetReachable)
        {
            NativeWebViewManager.NativeWebViewShowView("http://www.privacy-site.example/?p=privacy&hide_topbar=yes");
        }
        else
        {
            GenericFunctions.ShowInternetUnreachablePopup();
        }

    }

    private void InfoButtonFired()
    {
        // The current index is read straight from the scroll data; the resulting id comes back as
        // InfoToMainMenu so that OnViewLoaded can snap back to it.
        ScrollDataItem dataItem = m_ScrollItemController.ScrollData.ComponentList[m_ScrollItemController.CurrentDataItemIndex];
        string infoToMainMenu = string.Empty;
        if (dataItem is GhoulSelectionScrollDataItem)
        {
            infoToMainMenu = ((GhoulSelectionScrollDataItem)dataItem).Character.ToString().EnumToAssetName();
        }
        else
        {
            infoToMainMenu = MainMenuView.GALLERY_SCROLL_DATA_ITEM_ID;
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("InfoToMainMenu", infoToMainMenu);
        FlowManager.Instance.TriggerAction("GO_TO_INFO_MENU", parameters, null);
    }

    private void ExitToAndroidHomeScreen()
    {
        // Uses the Android Java bridge to get the current Unity activity and move its task to the
        // background, so the app is not quit.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call<bool>("moveTaskToBack", false);
    }
}
