/*
 * Exercises UI buttons, popups, the parents' gate, the rate prompt, the gallery and small
 * animation and timer components by building each view by hand, registering it with FlowManager
 * under a key, triggering flow actions and simulating taps at screen points. EngineHost, imported
 * statically through TestSupport, resets the engine, runs frames and serves registered objects as
 * loadable resources. Each test first resets the host, or calls StartGame, so no singleton or view
 * from an earlier test survives. The helpers build views with their private fields set by
 * reflection. Assertions then read FlowManager's current view and the managers' state after a
 * counted number of frames.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Security;
using UnityEngine;
using TelraTia.Extensions;
using Xunit;
using static TestSupport;

/// <summary>
/// UI kit, popups and parents' screens: a button firing, the pause popup, the parents' gate, the
/// rate prompt, the multiple-choice popup, the intro video, the gallery and the no-internet popup,
/// then the rules they rest on.
/// </summary>
public class UiKitTests
{
	#region Helpers
	/// <summary>
	/// A multiple-choice popup whose choice buttons are built in place of the prefabs the game
	/// loads (no prefabs are shipped); the rest is the game's own popup.
	/// </summary>
	private class BuiltChoicesPopup : MultipleChoicePopup
	{
		/// <summary>
		/// For each choice, creates a GameObject named after the choice id holding a
		/// MultipleChoiceUIButton, copies the id and action onto it, and parents it under the popup
		/// so GetComponentsInChildren on the popup finds the buttons in choice order. The popup
		/// registers as the button's observer, which is what lets a fired button reach the popup in
		/// MultipleChoicePopup_HandsTheChosenActionBack.
		/// </summary>
		protected override void CreateButtons()
		{
			foreach (MultipleChoice choice in m_MultipleChoices)
			{
				MultipleChoiceUIButton button = new GameObject(choice.Id).AddComponent<MultipleChoiceUIButton>();
				button.Id = choice.Id;
				button.Action = choice.Action;
				button.transform.parent = transform;
				button.RegisterObserver(this);
			}
		}
	}

	/// <summary>
	/// A new start of the game on a new device, with the plain singletons RequestManager and
	/// CharacterProgressionManager built anew and initialized as AppLauncher does.
	/// </summary>
	private static void StartGame()
	{
		// Resets the host before touching the singletons, so the fields are cleared on a fresh
		// engine.
		EngineHost.Reset();
		foreach (System.Type type in new[] { typeof(RequestManager), typeof(CharacterProgressionManager) })
		{
			// Reads each type's private static m_Instance field. If a type lacked that field,
			// GetField would return null and the next line would throw.
			FieldInfo instance = type.GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic);
			// RequestManager's finalizer clears m_Instance: a dropped one must not clear the next.
			if (instance.GetValue(null) != null)
			{
				System.GC.SuppressFinalize(instance.GetValue(null));
			}
			// With the field null, the Instance accesses below work on new objects, so Initialize
			// runs against no leftover state from an earlier test.
			instance.SetValue(null, null);
		}
		RequestManager.Instance.Initialize();
		CharacterProgressionManager.Instance.Initialize();
	}

	/// <summary>
	/// The label becomes a child of the given parent. Tests later read labels back by index from
	/// GetComponentsInChildren, so the order in which MakeText is called decides which index a
	/// label has.
	/// </summary>
	private static TextMesh MakeText(string name, Transform parent)
	{
		GameObject textObject = new GameObject(name);
		textObject.transform.parent = parent;
		return textObject.AddComponent<TextMesh>();
	}

	/// <summary>
	/// Starts the flow on a plain view registered under the key, reached from the launcher.
	/// </summary>
	private static View OpenPlainView(string viewKey, string actionKey)
	{
		// Init is called on every use, so callers register their extra views either after the last
		// OpenPlainView or accept what Init does to earlier registrations.
		FlowManager.Init();
		FlowManager.Instance.RegisterView(viewKey, MakeTemplate<View>(viewKey).gameObject);
		// Fails the test at once if the action key does not lead anywhere. The single frame
		// afterwards lets the transition finish before CurrentView is read.
		Assert.True(FlowManager.Instance.TriggerAction(actionKey));
		EngineHost.RunFrame();
		return FlowManager.Instance.CurrentView;
	}

	/// <summary>
	/// The rate popup as its prefab would hold it: the rate button (id 0) and remind-me-later.
	/// </summary>
	private static void RegisterRatePopup()
	{
		CustomRateThisAppView rateView = MakeTemplate<CustomRateThisAppView>("RateThisAppPopup");
		// Created first, so the rate button is index 0 in the popup's
		// GetComponentsInChildren<UIButton>(). The tests fire [0] for rate and [1] for
		// remind-me-later.
		MakeButton<UIButton>("Rate", rateView.transform, new Vector2(-100f, 0f)).m_UIButtonID = 0;
		UIButton remindLater = MakeButton<UIButton>("RemindLater", rateView.transform, new Vector2(100f, 0f));
		remindLater.m_UIButtonID = 1;
		SetField(rateView, "m_RemindLater", remindLater);
		FlowManager.Instance.RegisterView("RATE_THIS_APP_POPUP", rateView.gameObject);
	}

	/// <summary>
	/// The parents' gate as its prefab would hold it: code and input labels, a keypad, a close button.
	/// </summary>
	private static void RegisterAgeGate()
	{
		CustomMultiplicationAgeGateView gate = MakeTemplate<CustomMultiplicationAgeGateView>("AgeGatePopup");
		SetField(gate, "m_CodeText", MakeText("Code", gate.transform));
		SetField(gate, "m_InputText", MakeText("Input", gate.transform));
		// The shadow arrays are given as empty arrays rather than left unset.
		SetField(gate, "m_CodeTextShadows", new TextMesh[0]);
		SetField(gate, "m_InputTextShadows", new TextMesh[0]);
		List<UIButton> digits = new List<UIButton>();
		// The buttons are added in digit order, so the list index equals the digit, which
		// TypeOnGate relies on. Positions run from x -500 for digit 0 to x 490 for digit 9 (9 *
		// 110 - 500).
		for (int digit = 0; digit <= 9; digit++)
		{
			digits.Add(MakeButton<UIButton>("Digit" + digit, gate.transform, new Vector2(digit * 110f - 500f, -200f)));
		}
		SetField(gate, "m_DigitButtons", digits);
		SetField(gate, "m_CloseButton", MakeButton<UIButton>("Close", gate.transform, new Vector2(400f, 300f)));
		FlowManager.Instance.RegisterView("AGE_GATE_POPUP", gate.gameObject);
	}

	/// <summary>
	/// Types a number on the open gate's keypad.
	/// </summary>
	private static void TypeOnGate(MultiplicationAgeGateView gate, int number)
	{
		// Reads the keypad list back from the private field. It is declared on
		// MultiplicationAgeGateView, so it is found whatever subclass the gate is.
		List<UIButton> digits = (List<UIButton>)typeof(MultiplicationAgeGateView).GetField("m_DigitButtons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gate);
		// Each character of the decimal form picks its button, so 42 fires button 4 and then
		// button 2. A negative number's '-' would give a negative index and throw, so only numbers
		// of zero or more can be typed.
		foreach (char digit in number.ToString())
		{
			digits[digit - '0'].OnButtonFire();
		}
	}
	#endregion

	#region Jobs
	[Fact]
	public void UIButton_FiresOncePerPressAndRelease_AndNotWhenDisabled()
	{
		EngineHost.Reset();
		MakeCamera();
		UIButton button = MakeButton<UIButton>("Button", null, Vector2.zero);
		int fired = 0;
		button.ButtonFiredResponse += () => fired++;

		// Press and release are different points, but both fall on the button, so the tap still
		// counts as exactly one fire.
		Tap(new Vector2(10f, 10f), new Vector2(-10f, 20f));
		EngineHost.RunFrames(3);
		Assert.Equal(1, fired);

		// Released away from the button: no fire.
		Tap(new Vector2(10f, 10f), new Vector2(300f, 300f));
		// No frames are run after this tap, so the count is checked straight after the release.
		Assert.Equal(1, fired);

		button.SetEnabled(false);
		Tap(new Vector2(10f, 10f), new Vector2(10f, 10f));
		Assert.Equal(1, fired);
		// Disabling both blocks the fire and leaves the button in its DISABLED state.
		Assert.Equal(ButtonComponent.ButtonState.DISABLED, button.State);
	}

	[Fact]
	public void PauseButton_PausesTheStep_ATapResumes_PreviousGoesBack_VoiceOverToggles_HomeEndsTheFlow()
	{
		// StartGame rebuilds the request and progression singletons, because the game flow loaded
		// below uses them.
		StartGame();
		MakeCamera();
		OpenPlainView("MAIN_MENU", "GO_TO_MAIN_MENU");
		foreach (string key in new[] { "SELECTION_STEP", "COLORING_STEP" })
		{
			// The step view with its scene layout (anchors of the flow's step objects) and next button.
			StepView stepView = MakeTemplate<StepView>(key);
			// The "default" layout holds the Center and Background anchors the flow's step objects
			// are placed under.
			GameObject layout = new GameObject("default");
			layout.transform.parent = stepView.transform;
			new GameObject("Center").transform.parent = layout.transform;
			new GameObject("Background").transform.parent = layout.transform;
			SetField(stepView, "m_NextButton", MakeButton<UIButton>("Next", stepView.transform, new Vector2(400f, -300f)));
			FlowManager.Instance.RegisterView(key, stepView.gameObject);
		}
		// The flow's character (with its hair component) and background.
		foreach (string itemId in new[] { "Character", "Background" })
		{
			// The flow's persistent items are put in place before the flow loads, keyed by their
			// item ids.
			StepItem item = new GameObject(itemId).AddComponent<StepItem>();
			SetField(item, "m_ItemID", itemId);
			StepManager.Instance.PersistentObjects[itemId] = item;
		}
		Transform character = StepManager.Instance.PersistentObjects["Character"].transform;
		MakeAnimation("Model", character, "IdleNormal");
		character.gameObject.AddComponent<Character>();
		// The hair is a StepComponent with id "Hair", which matches the key of the selection
		// passed to GoToNextStep below.
		SetField(AddChild<StepComponent>("Hair", character), "m_ID", "Hair");

		// The pause button's container, an active prefab (kept under an inactive holder).
		GameObject container = new GameObject("PauseButtonContainer");
		container.transform.parent = new GameObject("Prefabs").transform;
		container.transform.parent.gameObject.SetActive(false);
		MakeButton<UIButton>("Pause", container.transform, new Vector2(-450f, 330f));
		EngineHost.RegisterResource("Prefabs/GameScene/PauseButtonContainer", container);

		// The pause popup: its panel slides in from the right with the home, previous and
		// voice-over buttons, over an overlay covering the screen.
		PausePopupView popup = MakeTemplate<PausePopupView>("PausePopup");
		PausePanel panel = AddChild<PausePanel>("Panel", popup.transform);
		// Starts at x 700, the same as m_ClosedPosition, so the panel begins closed.
		panel.transform.localPosition = new Vector3(700f, 0f, 0f);
		// The overlay sits at z 5 with a collider covering a 1024 by 768 screen, so a tap that
		// misses the panel's buttons lands on it.
		UIButton overlay = MakeButton<UIButton>("Overlay", popup.transform, Vector2.zero);
		overlay.transform.localPosition = new Vector3(0f, 0f, 5f);
		overlay.GetComponent<BoxCollider>().size = new Vector3(1024f, 768f, 1f);
		// MakeButton's points are given while the panel sits at x 700, so the taps below treat the
		// buttons as offsets of -75, 0 and +75 from the panel. Opened at 300, previous is at 225,
		// home at 300 and voice-over at 375. Opened at 375 on the first step, home is at 375 and
		// voice-over at 450.
		UIButton home = MakeButton<UIButton>("Home", panel.transform, new Vector2(700f, 250f));
		UIButton previous = MakeButton<UIButton>("Previous", panel.transform, new Vector2(625f, 250f));
		UIButton voiceOver = MakeButton<UIButton>("VoiceOver", panel.transform, new Vector2(775f, 250f));
		SetField(panel, "m_ClosedPosition", new Vector2(700f, 0f));
		SetField(panel, "m_OpenedPosition", new Vector2(300f, 0f));
		SetField(panel, "m_Overlay", overlay.gameObject);
		SetField(panel, "m_HomeButton", home);
		SetField(panel, "m_PreviousButton", previous);
		SetField(panel, "m_VoiceOverButton", voiceOver);
		// The panel observes all four buttons, the overlay included. The popup itself observes
		// only the voice-over button.
		SetField(panel, "m_SubjectsList", new List<Subject> { overlay, home, previous, voiceOver });
		SetField(popup, "m_PausePanel", panel);
		SetField(popup, "m_VoiceOverButton", voiceOver);
		SetField(popup, "m_SubjectsList", new List<Subject> { voiceOver });
		FlowManager.Instance.RegisterView("PAUSE_POPUP", popup.gameObject);

		// The hair is picked on the first step; the second is the hair colouring.
		StepManager.Instance.LoadGameFlow("FrankieSteinGameFlow", new Dictionary<string, object> { { "CharacterType", GameEnums.eCharacter.FRANKIE_STEIN }, { "SelectedLocation", GameEnums.eLocation.MONSTER_HIGH }, { "FreePlayMode", false } });
		EngineHost.RunFrames(20);
		// The selection key "Hair" names the StepComponent under the character, and "Hair2" is the
		// picked option.
		StepManager.Instance.GoToNextStep(new Dictionary<string, object> { { "Hair", new List<string> { "Hair2" } } });
		EngineHost.RunFrames(20);
		View coloring = FlowManager.Instance.CurrentView;
		// The assertion requires two steps, with the colouring step second.
		Assert.Equal("COLORING_STEP", FlowManager.Instance.CurrentViewNode.Key);

		// The pause button pauses and opens the panel; a tap anywhere closes it and play resumes.
		Tap(new Vector2(-450f, 330f), new Vector2(-450f, 330f));
		EngineHost.RunFrames(20);
		Assert.IsType<PausePopupView>(FlowManager.Instance.CurrentView);
		Assert.True(PauseManager.Instance.IsPaused);
		// Checked to three decimal places, since the slide may stop close to, rather than exactly
		// at, 300.
		Assert.Equal(300f, FlowManager.Instance.CurrentView.GetComponentInChildren<PausePanel>().transform.localPosition.x, 3);
		// This point misses every panel button, so only the full-screen overlay takes the tap.
		Tap(new Vector2(-100f, -200f), new Vector2(-100f, -200f));
		EngineHost.RunFrames(20);
		Assert.Same(coloring, FlowManager.Instance.CurrentView);
		Assert.False(PauseManager.Instance.IsPaused);

		// The previous button goes back to the hair step.
		Tap(new Vector2(-450f, 330f), new Vector2(-450f, 330f));
		EngineHost.RunFrames(20);
		// The point 225 is the previous button's spot once the panel has opened to x 300.
		Tap(new Vector2(225f, 250f), new Vector2(225f, 250f));
		EngineHost.RunFrames(40);
		Assert.Equal("SELECTION_STEP", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Equal(0, StepManager.Instance.CurrentStepIndex);
		Assert.False(PauseManager.Instance.IsPaused);

		// On the first step there is no previous button; the voice-over button turns the
		// voice-over off, and home ends the flow on the main menu.
		Tap(new Vector2(-450f, 330f), new Vector2(-450f, 330f));
		EngineHost.RunFrames(20);
		PausePanel openPanel = FlowManager.Instance.CurrentView.GetComponentInChildren<PausePanel>();
		// On the first step the panel opens to 375 rather than 300.
		Assert.Equal(375f, openPanel.transform.localPosition.x, 3);
		// GetComponentsInChildren skips inactive objects by default, so this holds whether the
		// previous button is deactivated or removed.
		Assert.DoesNotContain(openPanel.GetComponentsInChildren<UIButton>(), b => b.name == "Previous");
		Tap(new Vector2(450f, 250f), new Vector2(450f, 250f));
		// No frame is run between the tap and this check, so the voice-over switch must take
		// effect within the tap.
		Assert.False(AudioManager.Instance.IsVOEnabled);
		Tap(new Vector2(375f, 250f), new Vector2(375f, 250f));
		EngineHost.RunFrames(40);
		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.False(PauseManager.Instance.IsPaused);
	}

	[Fact]
	public void PauseButton_UnderAStepManagerAwayFromTheOrigin_ShowsWhereItsPrefabPutsIt_AndHidesAbove()
	{
		EngineHost.Reset();
		// Moves the StepManager 100 units up, so the test shows the pause button's position does
		// not follow that offset.
		StepManager.Instance.transform.position = new Vector3(0f, 100f, 0f);
		GameObject container = new GameObject("PauseButtonContainer");
		container.transform.parent = new GameObject("Prefabs").transform;
		container.transform.parent.gameObject.SetActive(false);
		MakeButton<UIButton>("Pause", container.transform, new Vector2(-450f, 330f));
		EngineHost.RegisterResource("Prefabs/GameScene/PauseButtonContainer", container);
		PausePanelController pause = PausePanelController.Instance;
		// includeInactive is true so the button is found even while hidden.
		Transform pauseButton = StepManager.Instance.GetComponentInChildren<UIButton>(true).transform;

		Assert.True(pause.IsHidden());
		pause.Show();
		EngineHost.RunFrames(20);
		Assert.False(pause.IsHidden());
		// The shown position is the prefab's point, with no 100-unit shift from the StepManager.
		Assert.Equal(new Vector3(-450f, 330f, 0f), pauseButton.position);

		pause.Hide();
		EngineHost.RunFrames(20);
		Assert.True(pause.IsHidden());
		// Hidden, the button sits 150 units above its shown spot, at 330 + 150 = 480.
		Assert.Equal(new Vector3(-450f, 480f, 0f), pauseButton.position);
	}

	[Fact]
	public void AgeGate_OpensTheStorePageOnTheRightAnswer()
	{
		EngineHost.Reset();
		// AGE_GATE_ENABLED is a static setting, so the finally block puts it back to false for
		// every later test even when an assertion fails.
		GameConstants.AGE_GATE_ENABLED = true;
		try
		{
			View mainMenu = OpenPlainView("MAIN_MENU", "GO_TO_MAIN_MENU");
			RegisterRatePopup();
			RegisterAgeGate();
			FlowManager.Instance.TriggerAction("GO_TO_RATE_THIS_APP_POPUP");
			EngineHost.RunFrame();

			// The rate button goes through the parents' gate first.
			FlowManager.Instance.CurrentView.GetComponentsInChildren<UIButton>()[0].OnButtonFire();
			EngineHost.RunFrame();
			MultiplicationAgeGateView gate = Assert.IsAssignableFrom<MultiplicationAgeGateView>(FlowManager.Instance.CurrentView);
			Assert.False(RateThisAppManager.Instance.HasRated);

			// The gate's own Answer property is typed on its keypad.
			TypeOnGate(gate, gate.Answer);
			EngineHost.RunFrame();

			Assert.True(RateThisAppManager.Instance.HasRated);
			// Passing the gate closes both the gate and the rate popup, back to the main menu.
			Assert.Same(mainMenu, FlowManager.Instance.CurrentView);
		}
		finally
		{
			GameConstants.AGE_GATE_ENABLED = false;
		}
	}

	[Fact]
	public void RateThisApp_AsksAfterEnoughLoops_AndRemembersLater()
	{
		EngineHost.Reset();
		View mainMenu = OpenPlainView("MAIN_MENU", "GO_TO_MAIN_MENU");
		RegisterRatePopup();

		// One loop short of the first threshold does not open the popup. The very next increment
		// reaching LOOPS_BEFORE_FIRST_ASK does.
		RateThisAppManager.Instance.GameLoopsCompleted = RateThisAppManager.LOOPS_BEFORE_FIRST_ASK - 1;
		Assert.False(RateThisAppManager.Instance.TriggerPopup());

		RateThisAppManager.Instance.GameLoopsCompleted++;
		Assert.True(RateThisAppManager.Instance.TriggerPopup());
		EngineHost.RunFrame();
		CustomRateThisAppView rateView = Assert.IsType<CustomRateThisAppView>(FlowManager.Instance.CurrentView);

		// Index 1 is remind-me-later.
		rateView.GetComponentsInChildren<UIButton>()[1].OnButtonFire();
		EngineHost.RunFrame();
		Assert.Same(mainMenu, FlowManager.Instance.CurrentView);
		// Straight after "later" the popup does not show again at the same loop count.
		Assert.False(RateThisAppManager.Instance.TriggerPopup());

		// "Later" is kept across a restart: the next ask waits for another round of loops.
		EngineHost.Reset(true);
		OpenPlainView("MAIN_MENU", "GO_TO_MAIN_MENU");
		RegisterRatePopup();
		// Adds to the count kept across the restart. For example, starting from the count at the
		// first ask, LOOPS_BEFORE_REMINDER - 1 more loops is not enough and one more is.
		RateThisAppManager.Instance.GameLoopsCompleted += RateThisAppManager.LOOPS_BEFORE_REMINDER - 1;
		Assert.False(RateThisAppManager.Instance.TriggerPopup());
		RateThisAppManager.Instance.GameLoopsCompleted++;
		Assert.True(RateThisAppManager.Instance.TriggerPopup());
	}

	[Fact]
	public void MultipleChoicePopup_HandsTheChosenActionBack()
	{
		EngineHost.Reset();
		OpenPlainView("MAIN_MENU", "GO_TO_MAIN_MENU");
		// The second OpenPlainView makes the selection step current. That step is the view the
		// popup must hand its result back to.
		View step = OpenPlainView("SELECTION_STEP", "GO_TO_SELECTION_STEP");
		FlowManager.Instance.RegisterView("MULTIPLE_CHOICE_POPUP", MakeTemplate<BuiltChoicesPopup>("MultipleChoicePopup").gameObject);

		List<MultipleChoice> choices = new List<MultipleChoice>();
		foreach (string[] attributes in new[] { new[] { "Skip", "SkipStep" }, new[] { "Pick", "Select" } })
		{
			// Each choice is built from an XML element with name and action attributes, as
			// MultipleChoice's constructor reads them. "Pick" with action "Select" is expected to
			// map to eActionType.SELECT.
			SecurityElement element = new SecurityElement("Choice");
			element.AddAttribute("name", attributes[0]);
			element.AddAttribute("action", attributes[1]);
			choices.Add(new MultipleChoice(element));
		}
		FlowManager.Instance.TriggerAction("GO_TO_MULTIPLE_CHOICE_POPUP", new Dictionary<string, object> { { "MultipleChoices", choices } });
		EngineHost.RunFrame();

		MultipleChoiceUIButton[] buttons = FlowManager.Instance.CurrentView.GetComponentsInChildren<MultipleChoiceUIButton>();
		Assert.Equal(2, buttons.Length);
		// Buttons are created in choice order, so index 1 is "Pick".
		buttons[1].OnButtonFire();
		EngineHost.RunFrame();

		Assert.Same(step, FlowManager.Instance.CurrentView);
		// The chosen id and its action arrive as parameters on the step view once the popup
		// closes.
		Assert.Equal("Pick", step.Parameters["MultipleChoiceChosenId"]);
		Assert.Equal(MultipleChoice.eActionType.SELECT, step.Parameters["MultipleChoiceAction"]);
	}

	[Fact]
	public void IntroVideo_GoesOnToTheNextViewWhenNoAdShows()
	{
		EngineHost.Reset();
		// Not the first game: the view asks for an interstitial, which never comes.
		GenericFunctions.IncrementPlayedCountForActivity(GameEnums.eActivities.SHOOT_TO_BLOW);
		FlowManager.Init();
		CustomChartboostIntroVideo video = MakeTemplate<CustomChartboostIntroVideo>("ChartboostIntroVideo");
		// m_ActionKey is the action the video view triggers once it is done. Here it leads to the
		// main menu.
		SetField(video, "m_ActionKey", "GO_TO_MAIN_MENU");
		FlowManager.Instance.RegisterView("CHARTBOOST_INTRO_VIDEO", video.gameObject);
		FlowManager.Instance.RegisterView("MAIN_MENU", MakeTemplate<View>("MainMenu").gameObject);

		FlowManager.Instance.TriggerAction("GO_TO_CHARTBOOST_INTRO_VIDEO");
		EngineHost.RunFrames(2);

		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		// FromViewKey records that the main menu was reached from the video view.
		Assert.Equal("CHARTBOOST_INTRO_VIDEO", FlowManager.Instance.FromViewKey);
	}

	[Fact]
	public void Gallery_ShowsEachCharactersCover_RevealsTheNewOneOnce_SelectsThePlayedFlowsPhoto_AndGoesBack()
	{
		EngineHost.Reset();
		// Clears the gallery singleton so no photos from an earlier test are counted. Photos added
		// next become items 0 and 1 in photoIds order.
		typeof(GalleryItemManager).GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		MakeCamera();
		// Frankie's photo was seen before; the flow just played took Draculaura's.
		string[] photoIds = { "FrankieStein_MonsterHigh_0", "Draculaura_MonsterHigh_0" };
		foreach (string photoId in photoIds)
		{
			GalleryItemManager.Instance.AddToGallery(new Texture2D(2, 2), new Dictionary<string, object> { { GalleryItemData.PHOTO_ID_PARAM, photoId }, { GalleryItemData.FULL_RESOLUTION_PARAM, new Texture2D(4, 4) } });
		}
		// Item 0 is marked as already revealed, so only item 1 counts as new.
		GalleryItemManager.Instance.GetGalleryItem(0).HasBeenRevealed = true;
		GalleryItemManager.Instance.SaveLastUsedCharacter(GameEnums.eCharacter.DRACULAURA, photoIds[1]);

		// The view as its prefab holds it: a page per character, each page's covers prefab with one
		// cover (photo, shadows, pulse and reveal), and the back button.
		GhoulleryView template = MakeTemplate<GhoulleryView>("Ghoullery");
		GameObject prefabs = new GameObject("Prefabs");
		// The holder is inactive so the cover templates registered under it stay inert until the
		// gallery loads copies of them.
		prefabs.SetActive(false);
		List<GalleryPage> pages = new List<GalleryPage>();
		foreach (GameEnums.eCharacter character in System.Enum.GetValues(typeof(GameEnums.eCharacter)))
		{
			GalleryPage page = AddChild<GalleryPage>(character.ToString(), template.transform);
			// Pages are laid out at x = count * 200 - 400, so the first page sits at -400 and the
			// second at -200. A later tap at (-400, 0) lands on the first page's cover.
			page.transform.position = new Vector3(pages.Count * 200f - 400f, 0f, 0f);
			pages.Add(page);
			GameObject covers = new GameObject(character + "Covers");
			covers.transform.parent = prefabs.transform;
			GalleryMagazineCover cover = MakeButton<GalleryMagazineCover>("Cover", covers.transform, Vector2.zero);
			MeshRenderer photo = AddChild<MeshRenderer>("Photo", cover.transform);
			photo.material = new Material(Shader.Find("Unlit/Transparent"));
			SetField(cover, "m_PhotoRenderer", photo);
			SetField(cover, "m_PulseObject", cover.gameObject.AddComponent<PulseObject>());
			AddChild<MeshRenderer>("MissingPhotoShadow", AddChild<MeshRenderer>("MissingPhotoShadowAnchor", cover.transform).transform);
			MakeAnimation("Reveal", cover.transform, "Hide", "Reveal").gameObject.AddComponent<GhoulleryReveal>();
			// The resource path is built from the enum name through EnumToAssetName plus
			// "MagazineCovers", one prefab per character.
			EngineHost.RegisterResource("Prefabs/Ghoullery/" + character.ToString().EnumToAssetName() + "MagazineCovers", covers);
		}
		SetField(template, "m_GalleryPages", pages.ToArray());
		SetField(template, "m_BackButton", MakeButton<UIButton>("Back", template.transform, new Vector2(400f, 300f)));
		FlowManager.Init();
		FlowManager.Instance.RegisterView("GHOULLERY", template.gameObject);
		// The cover popup as its prefab holds it: one layout with the photo, the names and the icon,
		// the save button, and the back button (CLOSE) it observes.
		GhoulleryPopupView popup = MakeTemplate<GhoulleryPopupView>("MagazineCoverPopup");
		GameObject layout = new GameObject("Layout");
		layout.transform.parent = popup.transform;
		SetField(popup, "m_Layouts", new[] { layout });
		MeshRenderer popupPhoto = AddChild<MeshRenderer>("Photo", layout.transform);
		popupPhoto.material = new Material(Shader.Find("Unlit/Transparent"));
		SetField(popup, "m_AlbumPhotoAnchor", popupPhoto);
		// There are no off-screen anchors, which is given as an empty array.
		SetField(popup, "m_OffscreenPhotoAnchors", new MeshRenderer[0]);
		SetField(popup, "m_CharacterName", new[] { MakeText("Name", layout.transform) });
		SetField(popup, "m_LocationName", new[] { MakeText("Location", layout.transform) });
		SetField(popup, "m_CharacterIcon", new[] { AddChild<BudgeSprite>("Icon", layout.transform) });
		SetField(popup, "m_SaveButton", MakeButton<GalleryActionButton>("Save", popup.transform, new Vector2(-400f, -300f)));
		UIButton popupBack = MakeButton<UIButton>("Back", popup.transform, new Vector2(-400f, 300f));
		// The back button carries the CLOSE action key, and the popup observes it through its
		// subjects list.
		popupBack.m_ActionKey = "CLOSE";
		SetField(popup, "m_BackButtonPulse", popupBack.gameObject.AddComponent<PulseObject>());
		SetField(popup, "m_SubjectsList", new List<Subject> { popupBack });
		FlowManager.Instance.RegisterView("MAGAZINE_COVER_POPUP", popup.gameObject);
		OpenPlainView("MAIN_MENU", "GO_TO_MAIN_MENU");
		OpenPlainView("SELECTION_STEP", "GO_TO_SELECTION_STEP");
		GameObject flash = new GameObject("FadeToWhite");
		flash.SetActive(false);
		flash.AddComponent<Flash>();
		EngineHost.RegisterResource("Prefabs/PhotoshootPayoff/FadeToWhite", flash);
		// Starts the white flash the played flow ends on. The 40 frames let it fade in before the
		// gallery action.
		PhotoshootPayoffManager.Instance.FadeFlashIn(null, true);
		EngineHost.RunFrames(40);

		// The played flow ends on the gallery, on the white flash: once it fades out, the flow's
		// photo opens in the popup.
		Assert.True(FlowManager.Instance.TriggerAction("GO_TO_GHOULLERY_LOOP_COMPLETED"));
		EngineHost.RunFrame();
		Assert.Equal("GHOULLERY", FlowManager.Instance.CurrentViewNode.Key);
		// Each photo is on its character's page, and only the new one is being revealed.
		GalleryMagazineCover[] shown = FlowManager.Instance.CurrentView.GetComponentsInChildren<GalleryMagazineCover>();
		for (int i = 0; i < photoIds.Length; i++)
		{
			Assert.Equal(photoIds[i], shown[i].PhotoId);
			Assert.Equal(pages[i].name, shown[i].GetComponentInParent<GalleryPage>().name);
			Assert.NotNull(shown[i].transform.Find("Photo").GetComponent<MeshRenderer>().material.mainTexture);
			// Only the cover of item 1, the one not yet revealed, plays its Reveal clip.
			Assert.Equal(i == 1, shown[i].GetComponentInChildren<Animation>().IsPlaying("Reveal"));
		}

		// Once the flash has faded out, the popup opens on the last used photo: gallery index 1,
		// with the localized character name in its layout.
		EngineHost.RunFrames(40);
		Assert.Equal("MAGAZINE_COVER_POPUP", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Equal(1, FlowManager.Instance.CurrentView.Parameters[GalleryItemData.GALLERY_ITEM_DATA_INDEX_PARAM]);
		Assert.Equal(LocalizationManager.Instance.GetLocalizedString("CHAR_NAME_DRACULAURA"), FlowManager.Instance.CurrentView.transform.Find("Layout/Name").GetComponent<TextMesh>().text);
		// No frame is run after this tap. The popup's back button, at (-400, 300), returns focus
		// to the gallery view.
		Tap(new Vector2(-400f, 300f), new Vector2(-400f, 300f));
		Assert.True(FlowManager.Instance.CurrentView.HasFocus);

		// The gallery's own back button, at (400, 300), leads to the main menu.
		Tap(new Vector2(400f, 300f), new Vector2(400f, 300f));
		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);

		// Viewing it in the popup cleared its new flag; set again, as a photo step does, it is the
		// newest photo not viewed yet. From the main menu nothing is revealed again and no popup
		// opens; that photo pulses, and a tapped cover opens its popup.
		Assert.Equal(string.Empty, GalleryItemManager.Instance.LastUsedPhotoId);
		// Sets the last used photo again so it counts as new on the next visit.
		GalleryItemManager.Instance.SaveLastUsedCharacter(GameEnums.eCharacter.DRACULAURA, photoIds[1]);
		Assert.True(FlowManager.Instance.TriggerAction("GO_TO_GHOULLERY"));
		EngineHost.RunFrames(3);
		shown = Assert.IsType<GhoulleryView>(FlowManager.Instance.CurrentView).GetComponentsInChildren<GalleryMagazineCover>();
		Assert.All(shown, cover => Assert.False(cover.GetComponentInChildren<Animation>().IsPlaying("Reveal")));
		// The pulse on the newest unseen photo shows as a scale above 1.
		Assert.True(shown[1].transform.localScale.x > 1f);
		// This point is the first page's cover, so the popup opens with gallery index 0.
		Tap(new Vector2(-400f, 0f), new Vector2(-400f, 0f));
		Assert.Equal(0, FlowManager.Instance.CurrentView.Parameters[GalleryItemData.GALLERY_ITEM_DATA_INDEX_PARAM]);
		EngineHost.RunFrame();
		Tap(new Vector2(-400f, 300f), new Vector2(-400f, 300f));
		Assert.Equal("GHOULLERY", FlowManager.Instance.CurrentViewNode.Key);
		Assert.True(FlowManager.Instance.CurrentView.HasFocus);
	}

	[Fact]
	public void GalleryPage_ReloadedBeforeItsReveals_RevealsEachNewCoverOnce_AndItsSpritesShowAgain()
	{
		EngineHost.Reset();
		// Clears the gallery singleton so only the two photos added here exist. Both belong to the
		// same character and share one page.
		typeof(GalleryItemManager).GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		foreach (string photoId in new[] { "FrankieStein_MonsterHigh_0", "FrankieStein_MonsterHigh_1" })
		{
			GalleryItemManager.Instance.AddToGallery(new Texture2D(2, 2), new Dictionary<string, object> { { GalleryItemData.PHOTO_ID_PARAM, photoId }, { GalleryItemData.FULL_RESOLUTION_PARAM, new Texture2D(4, 4) }, { GalleryItemData.PHOTO_TIME_STAMP_PARAM, System.DateTime.UtcNow.ToString() } });
		}

		// The covers prefab: two covers whose reveal animations share the prefab's clips, each with
		// a sprite revealed without a clip.
		GameObject covers = new GameObject("FrankieSteinMagazineCovers");
		covers.transform.parent = new GameObject("Prefabs").transform;
		covers.transform.parent.gameObject.SetActive(false);
		// Both covers' Animation components get these same two clip objects, each 0.2 s long.
		AnimationClip hide = new AnimationClip { name = "Hide", length = 0.2f };
		AnimationClip reveal = new AnimationClip { name = "Reveal", length = 0.2f };
		for (int i = 0; i < 2; i++)
		{
			GalleryMagazineCover cover = MakeButton<GalleryMagazineCover>("Cover" + i, covers.transform, Vector2.zero);
			MeshRenderer photo = AddChild<MeshRenderer>("Photo", cover.transform);
			photo.material = new Material(Shader.Find("Unlit/Transparent"));
			SetField(cover, "m_PhotoRenderer", photo);
			AddChild<MeshRenderer>("MissingPhotoShadow", AddChild<MeshRenderer>("MissingPhotoShadowAnchor", cover.transform).transform);
			Animation animation = AddChild<Animation>("Reveal", cover.transform);
			animation.AddClip(hide, "Hide");
			animation.AddClip(reveal, "Reveal");
			animation.gameObject.AddComponent<GhoulleryReveal>();
			AddChild<BudgeSprite>("Sprite", cover.transform).gameObject.AddComponent<GhoulleryRevealSprite>();
		}
		EngineHost.RegisterResource("Prefabs/Ghoullery/FrankieSteinMagazineCovers", covers);

		// The page is closed before its new covers are revealed (and a late photo selection finds
		// none), then opened again: only its covers of now are revealed, each completes once, and
		// its hidden sprites are seen again.
		GalleryPage page = new GameObject("Page").AddComponent<GalleryPage>();
		page.Load("FrankieStein");
		// Right after loading, a cover's sprite is hidden at alpha 0 until its reveal.
		Assert.Equal(0f, page.GetComponentInChildren<BudgeSprite>().Alpha);
		page.Unload();
		// Photo selection runs after the unload and finds no covers. The frame run next lets any
		// pending work from the first load finish before the page loads again.
		page.AutoSelectCharacterPhoto();
		EngineHost.RunFrame();
		page.Load("FrankieStein");
		List<string> completed = new List<string>();
		foreach (Animation animation in page.GetComponentsInChildren<Animation>())
		{
			// Records the cover's name as each reveal completes. The animation sits on the cover's
			// "Reveal" child, so its parent is the cover.
			animation.GetComponent<GhoulleryReveal>().m_RevealCompleteDelegate = objectId => completed.Add(animation.transform.parent.name);
		}
		Assert.True(page.RevealNextPhoto());
		Assert.True(page.RevealNextPhoto());
		// Two covers give exactly two reveals. A third call finds nothing left to reveal.
		Assert.False(page.RevealNextPhoto());
		EngineHost.RunFrames(10);
		// Sorted because the test checks only that each cover completes once, not the order of
		// completion.
		completed.Sort();
		Assert.Equal(new List<string> { "Cover0", "Cover1" }, completed);
		Assert.All(page.GetComponentsInChildren<BudgeSprite>(), sprite => Assert.Equal(1f, sprite.Alpha));
	}

	[Fact]
	public void PrivacyButton_WithoutInternet_ShowsTheUnreachablePopup_WhoseButtonClosesIt()
	{
		EngineHost.Reset();
		MakeCamera();
		// The saved progress the main menu reads, loaded as the launcher does.
		CharacterProgressionManager.Instance.Initialize();
		FlowManager.Init();
		FlowManager.Instance.RegisterView("MAIN_MENU", MakeMainMenu().gameObject);
		CustomDialogView popup = MakeTemplate<CustomDialogView>("InternetUnreachablePopup");
		SetField(popup, "m_SingleMessage", MakeText("Message", popup.transform));
		UIButton ok = MakeButton<UIButton>("Ok", popup.transform, new Vector2(0f, 250f));
		TextMesh okLabel = MakeText("OkLabel", ok.transform);
		okLabel.text = "OK";
		// The yes label and the yes button are set separately: a TextMesh and the UIButton it sits
		// on.
		SetField(popup, "m_YesButton", okLabel);
		SetField(popup, "m_YesUIButton", ok);
		SetField(popup, "m_SingleMessageShadows", new TextMesh[0]);
		SetField(popup, "m_YesButtonShadows", new TextMesh[0]);
		FlowManager.Instance.RegisterView("INTERNET_UNREACHABLE_POPUP", popup.gameObject);
		FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU");
		EngineHost.RunFrame();
		View mainMenu = FlowManager.Instance.CurrentView;

		// The test expects the privacy button to sit at (-400, 300) in the menu MakeMainMenu
		// builds, with no internet available.
		Tap(new Vector2(-400f, 300f), new Vector2(-400f, 300f));
		View shown = Assert.IsType<CustomDialogView>(FlowManager.Instance.CurrentView);
		// The message label is created before the OK label, so they are indices 0 and 1. Inactive
		// labels are included, so activeSelf is checked separately.
		TextMesh[] labels = shown.GetComponentsInChildren<TextMesh>(true);
		Assert.Equal("The internet cannot be reached. Please check your connection.", labels[0].text);
		Assert.True(labels[0].gameObject.activeSelf);
		Assert.Equal("OK", labels[1].text);

		Tap(new Vector2(0f, 250f), new Vector2(0f, 250f));
		Assert.Same(mainMenu, FlowManager.Instance.CurrentView);
		// Unity's overloaded == makes a destroyed view compare equal to null, so this checks the
		// popup was destroyed on close.
		Assert.True(shown == null);
	}
	#endregion

	#region Rules
	/// <summary>
	/// The expected values fit the usual ease-in-out curves. Quad gives 2 * 0.25^2 = 0.125 and,
	/// mirrored, 1 - 0.125 = 0.875. Cubique gives 4 * 0.25^3 = 0.0625. Expo gives 0.5 * 2^(20 *
	/// 0.25 - 10) = 0.015625. Inputs of 1.5 and -0.5 clamp to 1 and 0.
	/// </summary>
	[Theory]
	[InlineData(InterpolationAnimation.EaseInOutType.Linear, 0.25f, 0.25f)]
	[InlineData(InterpolationAnimation.EaseInOutType.Quad, 0.25f, 0.125f)]
	[InlineData(InterpolationAnimation.EaseInOutType.Quad, 0.75f, 0.875f)]
	[InlineData(InterpolationAnimation.EaseInOutType.Cubique, 0.25f, 0.0625f)]
	[InlineData(InterpolationAnimation.EaseInOutType.Expo, 0.25f, 0.015625f)]
	[InlineData(InterpolationAnimation.EaseInOutType.Expo, 0f, 0f)]
	[InlineData(InterpolationAnimation.EaseInOutType.Cubique, 1.5f, 1f)]
	[InlineData(InterpolationAnimation.EaseInOutType.Quad, -0.5f, 0f)]
	public void InterpolationRatio_EasesAndClamps(InterpolationAnimation.EaseInOutType ease, float value, float expected)
	{
		EngineHost.Reset();
		Assert.Equal(expected, InterpolationAnimation.GetInterpolationRatio(0f, 1f, value, ease), 4);
		// Another range gives the same ratio for the same share of it.
		Assert.Equal(expected, InterpolationAnimation.GetInterpolationRatio(100f, 300f, 100f + value * 200f, ease), 4);
	}

	[Fact]
	public void InterpolateObject_ReachesTheTargetThenCallsBack()
	{
		EngineHost.Reset();
		GameObject target = new GameObject("Target");
		List<GameObject> done = new List<GameObject>();
		// Moves to x 100, rotates to 90 degrees on z and scales to 2 over 1 s with the Quad curve.
		// done.Add records the GameObject passed to the callback.
		InterpolationAnimation animation = InterpolationAnimation.InterpolateObject(target, new Vector3(100f, 0f, 0f), new Vector3(0f, 0f, 90f), Vector3.one * 2f, 1f, InterpolationAnimation.EaseInOutType.Quad, done.Add);
		animation.StartAnimation();

		EngineHost.RunFrames(15);
		// Midway, the object is strictly between its start and the target, and no callback has
		// fired yet.
		Assert.InRange(target.transform.position.x, 1f, 99f);
		Assert.Empty(done);

		EngineHost.RunFrames(20);
		Assert.Equal(100f, target.transform.position.x, 3);
		Assert.Equal(90f, target.transform.eulerAngles.z, 2);
		Assert.Equal(2f, target.transform.localScale.x, 3);
		Assert.Equal(new[] { target }, done);
		// The animation component is gone once done, which Unity's overloaded == reports as null.
		Assert.True(animation == null);
	}

	[Fact]
	public void HintController_CallsBackAtTheEndOfEachPass_UntilStopped()
	{
		EngineHost.Reset();
		HintController hint = new GameObject("Hint").AddComponent<HintController>();
		int passes = 0;
		hint.OnHintDoneDelegate += () => passes++;

		hint.StartSlicingHint();
		EngineHost.RunFrames(65);
		// 65 frames cover two full passes, and the callback fires once at the end of each.
		Assert.Equal(2, passes);

		hint.StopHint();
		EngineHost.RunFrames(60);
		Assert.Equal(2, passes);
		// After StopHint, no further passes finish and IsHinting is false.
		Assert.False(hint.IsHinting);
	}

	[Fact]
	public void CircularUITimer_EndsOnce_AndNotWhilePaused()
	{
		EngineHost.Reset();
		CircularUITimer timer = new GameObject("Timer").AddComponent<CircularUITimer>();
		int done = 0;
		// The one-second duration is set before the callback is subscribed and the timer started.
		timer.InitTimer(1f);
		timer.OnMindReadingTimerDoneDelegate += () => done++;
		timer.StartTimer();

		EngineHost.RunFrames(15);
		timer.PauseTimer();
		// While paused, 60 frames pass without the timer finishing, even though 15 frames had
		// already run.
		EngineHost.RunFrames(60);
		Assert.Equal(0, done);

		timer.ResumeTimer();
		EngineHost.RunFrames(60);
		// Resumed, the timer finishes and fires exactly once.
		Assert.Equal(1, done);
		// Resuming a finished timer does not start it again.
		timer.ResumeTimer();
		EngineHost.RunFrames(10);
		Assert.Equal(1, done);
	}

	[Fact]
	public void SidePanel_OpensOnItsButton_AndATapOnItsTouchBlockerClosesIt()
	{
		EngineHost.Reset();
		MakeCamera();
		GameObject panelObject = new GameObject("Panel");
		// The object stays inactive while its fields are set. Unity defers a component's Awake and
		// OnEnable on an inactive object until it is activated, so they run with the fields
		// already in place.
		panelObject.SetActive(false);
		SidePanel panel = panelObject.AddComponent<SidePanel>();
		UIButton open = MakeButton<UIButton>("Open", null, new Vector2(-400f, 300f));
		UIButton blocker = MakeButton<UIButton>("TouchBlocker", null, Vector2.zero);
		blocker.transform.position = new Vector3(0f, 0f, 5f);
		// The blocker sits at z 5 and covers the screen, so a tap away from the open button hits
		// it.
		blocker.GetComponent<BoxCollider>().size = new Vector3(1024f, 768f, 1f);
		SetField(panel, "m_OpenButton", open);
		SetField(panel, "m_TouchBlocker", blocker);
		SetField(panel, "m_OpenedPosition", new Vector2(300f, 0f));
		SetField(panel, "m_SubjectsList", new List<Subject> { open, blocker });
		panelObject.SetActive(true);

		Tap(new Vector2(-400f, 300f), new Vector2(-400f, 300f));
		EngineHost.RunFrames(20);
		Assert.Equal(SidePanel.eState.OPENED, panel.State);
		Tap(new Vector2(0f, -200f), new Vector2(0f, -200f));
		EngineHost.RunFrames(20);
		Assert.Equal(SidePanel.eState.CLOSED, panel.State);
		// Closing also deactivates the touch blocker.
		Assert.False(blocker.gameObject.activeSelf);
	}

	[Fact]
	public void ScaleToDevice_OnAScreenRatioWithoutAnEntry_KeepsTheTextsBaseSize()
	{
		EngineHost.Reset();
		ScaleToDevice label = new GameObject("Label").AddComponent<ScaleToDevice>();
		// Set up for wide screens only; the screen is 4:3.
		SetField(label, "m_ScreenRatioTransforms", new List<ScaleToDevice.ScreenRatioTransform> { new ScaleToDevice.ScreenRatioTransform(ScaleToDevice.eScreenRatio.iPhone_16_9) });
		TextMesh text = MakeText("Text", label.transform);
		text.gameObject.AddComponent<ScaleToDeviceTextMeshFontSizeKeeper>().FontSize = 30;

		EngineHost.RunFrame();
		// With no entry, the text keeps the keeper's base font size of 30.
		Assert.Equal(30, text.fontSize);
	}

	[Fact]
	public void AgeGate_WrongAnswerAsksAgain_AndClosingDoesNotPass()
	{
		EngineHost.Reset();
		View mainMenu = OpenPlainView("MAIN_MENU", "GO_TO_MAIN_MENU");
		RegisterAgeGate();
		FlowManager.Instance.TriggerAction("GO_TO_AGE_GATE_POPUP");
		EngineHost.RunFrame();
		MultiplicationAgeGateView gate = Assert.IsAssignableFrom<MultiplicationAgeGateView>(FlowManager.Instance.CurrentView);

		// A wrong answer as long as the right one.
		TypeOnGate(gate, gate.Answer % 10 == 9 ? gate.Answer - 1 : gate.Answer + 1);
		EngineHost.RunFrame();
		Assert.Same(gate, FlowManager.Instance.CurrentView);
		Assert.Equal(1, gate.WrongAnswerCount);
		// Index 1 is the input label, made after the code label. It is cleared after the wrong
		// answer.
		Assert.Equal(string.Empty, gate.GetComponentsInChildren<TextMesh>()[1].text);

		((UIButton)typeof(MultiplicationAgeGateView).GetField("m_CloseButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gate)).OnButtonFire();
		EngineHost.RunFrame();
		Assert.Same(mainMenu, FlowManager.Instance.CurrentView);
		// Closing returns to the main menu without the gate counting as passed on that view's
		// parameters.
		Assert.False(MultiplicationAgeGateView.IsPassed(mainMenu.Parameters));
	}
	#endregion
}
