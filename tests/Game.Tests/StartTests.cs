using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestSupport;

/// <summary>
/// The start: the start-up gate, the launcher the "Scenes/AppLauncher" scene holds, and the map's
/// locations launching a character's game flow, through the game's own classes on the engine
/// stand-in.
/// </summary>
public class StartTests
{
	#region Constants
	private const string LAUNCHER_SCENE = "Scenes/AppLauncher";
	#endregion

	#region Helpers
	/// <summary>
	/// Resets the engine and drops the plain singletons the engine does not own, so the launcher
	/// builds them anew as a new start of the game does. "Scenes/AppLauncher" holds the launcher.
	/// </summary>
	private static void Start()
	{
		EngineHost.Reset();
		foreach (Type type in new[] { typeof(RequestManager), typeof(CharacterProgressionManager), typeof(GalleryItemManager), typeof(PersistentData.DataManager) })
		{
			FieldInfo instance = type.GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic);
			// A finalizer may clear m_Instance: a dropped instance must not clear the next one.
			if (instance.GetValue(null) != null)
			{
				GC.SuppressFinalize(instance.GetValue(null));
			}
			instance.SetValue(null, null);
		}
		EngineHost.RegisterScene(LAUNCHER_SCENE, () => new GameObject("AppLauncher", typeof(AppLauncher)));
	}

	/// <summary>
	/// Starts the game with the launcher, the splash, main menu (a plain view, or the one built as
	/// its prefab holds it) and selection step views given in place of their prefabs, and runs its
	/// first frame.
	/// </summary>
	private static void StartAtTheMainMenu(bool builtMainMenu = false)
	{
		Start();
		RegisterView<CustomVideoView>("SPLASH");
		RegisterView<View>("MAIN_MENU");
		if (builtMainMenu)
		{
			FlowManager.Instance.RegisterView("MAIN_MENU", MakeMainMenu().gameObject);
		}
		RegisterView<View>("SELECTION_STEP");
		new GameObject("AppLauncher", typeof(AppLauncher));
		EngineHost.RunFrame();
	}

	/// <summary>
	/// Gives FlowManager an inactive GameObject holding the view, in place of the view's prefab.
	/// </summary>
	private static void RegisterView<T>(string viewKey) where T : View
	{
		GameObject template = new GameObject(viewKey);
		template.SetActive(false);
		template.AddComponent<T>();
		FlowManager.Instance.RegisterView(viewKey, template);
	}

	/// <summary>
	/// Does the action, then runs two frames, with the console captured throughout.
	/// </summary>
	private static string RunFramesLoggedAfter(Action action)
	{
		TextWriter output = Console.Out;
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Console.SetError(log);
		try
		{
			action();
			EngineHost.RunFrames(2);
		}
		finally
		{
			Console.SetOut(output);
			Console.SetError(error);
		}
		return log.ToString();
	}

	/// <summary>
	/// A slow swipe to the left across the main menu's carousel, one character on, and the frames
	/// its snap takes.
	/// </summary>
	private static void SwipeCarouselLeft()
	{
		for (int i = 0; i <= 15; i++)
		{
			EngineHost.SetMouse(new Vector3(512f - 10f * i, 284f, 0f), true);
			EngineHost.RunFrame();
		}
		EngineHost.SetMouse(new Vector3(362f, 284f, 0f), false);
		EngineHost.RunFrames(40);
	}
	#endregion

	#region Jobs
	[Fact]
	public void Launcher_CreatesTheManagers_AndTakesTheFirstActionToTheSplashThenTheMainMenu()
	{
		StartAtTheMainMenu();

		// The splash movie ends at once (no movie player) and its view goes on to the main menu.
		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Equal("SPLASH", FlowManager.Instance.FromViewKey);
		Assert.Equal("SPLASH", FlowManager.Instance.CurrentView.Parameters["FROM"]);
		Assert.True(FlowManager.Instance.CurrentView.IsOpened);
		Assert.NotEmpty(RequestManager.Instance.ItemCategories);
		Assert.Equal(GameEnums.eLocation.MONSTER_HIGH, CharacterProgressionManager.Instance.GetCurrentLocation(GameEnums.eCharacter.DRACULAURA));
	}

	[Fact]
	public void StartUpGate_RefusedQuitsThroughThePopup_GrantedDownloadFailsAndQuits_FileOnDiskLoadsTheLauncher()
	{
		// Refused: phone, then storage are asked; the native popup says why and closing it quits.
		Start();
		Permissions.SetPermissionGranted(Permissions.eMediaType.PHONE, false);
		string log = RunFramesLoggedAfter(() => new GameObject("OBBPreDownloader", typeof(OBBPreDownloader)));
		Assert.Contains("PHONE requested, denied", log);
		Assert.True(log.IndexOf("PHONE requested") < log.IndexOf("STORAGE requested"));
		Assert.Contains("Native popup: Not All Required Permissions Are Enabled", log);
		Assert.DoesNotContain("OBBDownloader", log);
		Assert.True(EngineHost.QuitRequested);

		// Granted: the download starts, the licence server refuses it and the app quits.
		Start();
		log = RunFramesLoggedAfter(() => new GameObject("OBBPreDownloader", typeof(OBBPreDownloader)));
		Assert.Contains("licence server cannot be reached", log);
		Assert.True(EngineHost.QuitRequested);
		Assert.True(GameObject.Find("AppLauncher") == null);

		// The main expansion file already on disk: the launcher scene loads in place of the gate.
		Start();
		File.WriteAllText(OBBDownloader.Instance.GetMainOBBPath(), "expansion");
		new GameObject("OBBPreDownloader", typeof(OBBPreDownloader));
		EngineHost.RunFrames(2);
		Assert.False(EngineHost.QuitRequested);
		Assert.True(GameObject.Find("OBBPreDownloader") == null);
		Assert.NotNull(GameObject.Find("AppLauncher").GetComponent<AppLauncher>());
	}

	[Fact]
	public void ChoosingALocation_LaunchesTheCharactersNormalFlowAtTheCurrentLocation_FreePlayElsewhere()
	{
		StartAtTheMainMenu();

		// Three rewards finish the first location: the second one becomes current.
		GameEnums.eCharacter character = GameEnums.eCharacter.FRANKIE_STEIN;
		for (int i = 0; i < CharacterProgressionManager.NUMBER_OF_REWARDS_PER_LOCATION; i++)
		{
			CharacterProgressionManager.Instance.OnRewardEarned(character, null);
		}
		MapLocation first = Location(GameEnums.eLocation.MONSTER_HIGH);
		MapLocation current = Location(GameEnums.eLocation.HAUNTLYWOOD);
		first.Initialize(character, 0, true, null);
		current.Initialize(character, 1, true, null);

		current.LocationButton.OnButtonFire();
		EngineHost.RunFrame();
		Assert.Equal("FrankieSteinGameFlow", StepManager.Instance.GameFlow.GameFlowName);
		Assert.False(StepManager.Instance.GameFlow.IsInFreePlayMode);
		Assert.Equal(GameEnums.eLocation.HAUNTLYWOOD, StepManager.Instance.GameFlow.Location);
		Assert.Equal("SELECTION_STEP", FlowManager.Instance.CurrentViewNode.Key);

		first.LocationButton.OnButtonFire();
		EngineHost.RunFrame();
		Assert.Equal("FrankieSteinFreePlayGameFlow", StepManager.Instance.GameFlow.GameFlowName);
		Assert.True(StepManager.Instance.GameFlow.IsInFreePlayMode);
		Assert.Equal(GameEnums.eLocation.MONSTER_HIGH, StepManager.Instance.GameFlow.Location);
	}

	[Fact]
	public void MainMenu_SwipingTheCarouselToEachCharacterShowsItsNamePlateLockAndStamps()
	{
		StartAtTheMainMenu(true);
		MakeCamera();

		// Lagoona Blue has finished her first location and its stamp payoff has been seen.
		for (int i = 0; i < CharacterProgressionManager.NUMBER_OF_REWARDS_PER_LOCATION; i++)
		{
			CharacterProgressionManager.Instance.OnRewardEarned(GameEnums.eCharacter.LAGOONA_BLUE, null);
		}
		CharacterProgressionManager.Instance.OnStampPayoffStarted(GameEnums.eCharacter.LAGOONA_BLUE);
		EngineHost.RunFrames(2);
		GameObject stamps = GameObject.Find("Stamps");

		// Five slow swipes to the left go round the carousel, one character each.
		GameEnums.eCharacter[] order = { GameEnums.eCharacter.DRACULAURA, GameEnums.eCharacter.CLAWDEEN_WOLF, GameEnums.eCharacter.LAGOONA_BLUE, GameEnums.eCharacter.SPECTRA_VONDERGEIST, GameEnums.eCharacter.FRANKIE_STEIN };
		foreach (GameEnums.eCharacter character in order)
		{
			SwipeCarouselLeft();

			Assert.Equal(LocalizationManager.Instance.GetLocalizedString("CHAR_NAME_" + character), stamps.transform.Find("Name").GetComponent<TextMesh>().text);
			// Only Frankie Stein's pack is free: the others show the lock.
			Assert.Equal(character != GameEnums.eCharacter.FRANKIE_STEIN, stamps.transform.Find("Lock").gameObject.activeSelf);
			Assert.Equal(character == GameEnums.eCharacter.LAGOONA_BLUE, stamps.transform.Find("Stamp0/Icon").gameObject.activeSelf);
		}
	}

	[Fact]
	public void InfoMenu_ItsButtonsTakeTheirFlowActions_AndBackReturnsToTheCharacterItWasOpenedFrom()
	{
		StartAtTheMainMenu(true);
		MakeCamera();
		// The info menu has no class of its own: its prefab holds a plain view observing its
		// buttons, the FAQ tab's (a key no action has) and the back button.
		View infoMenu = MakeTemplate<View>("InfoMenu");
		UIButton faq = MakeButton<UIButton>("FAQ", infoMenu.transform, new Vector2(0f, 0f));
		faq.m_ActionKey = "FAQ";
		UIButton back = MakeButton<UIButton>("Back", infoMenu.transform, new Vector2(400f, 300f));
		back.m_ActionKey = "GO_TO_MAIN_MENU";
		SetField(infoMenu, "m_SubjectsList", new List<Subject> { faq, back });
		FlowManager.Instance.RegisterView("INFO_MENU", infoMenu.gameObject);
		EngineHost.RunFrames(2);

		// A swipe to Draculaura, then the info button.
		SwipeCarouselLeft();
		Tap(new Vector2(400f, 300f), new Vector2(400f, 300f));
		EngineHost.RunFrames(40);
		Assert.Equal("INFO_MENU", FlowManager.Instance.CurrentViewNode.Key);

		string log = RunFramesLoggedAfter(() => Tap(Vector2.zero, Vector2.zero));
		Assert.Equal("INFO_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Equal(string.Empty, log);

		Tap(new Vector2(400f, 300f), new Vector2(400f, 300f));
		EngineHost.RunFrames(40);
		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Equal(LocalizationManager.Instance.GetLocalizedString("CHAR_NAME_DRACULAURA"), GameObject.Find("Stamps").transform.Find("Name").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void ChoosingALocation_AfterTheMapOpensAgain_LaunchesTheFlowOnce()
	{
		StartAtTheMainMenu(true);
		MakeCamera();
		Vector2 character = new Vector2(0f, -100f);
		Vector2 location = new Vector2(0f, 100f);
		Vector2 closeMap = new Vector2(400f, -300f);

		// The map opens from the character, closes, and opens again.
		Tap(character, character);
		EngineHost.RunFrames(60);
		Tap(closeMap, closeMap);
		EngineHost.RunFrames(30);
		Tap(character, character);
		EngineHost.RunFrames(60);

		Tap(location, location);
		Assert.Equal("FrankieSteinGameFlow", StepManager.Instance.GameFlow.GameFlowName);
		Assert.Equal("SELECTION_STEP", FlowManager.Instance.CurrentViewNode.Key);
		// Launched once: the step was reached from the main menu, not opened again over itself.
		Assert.Equal("MAIN_MENU", FlowManager.Instance.FromViewKey);
	}

	[Fact]
	public void MainMenu_AfterThePhotoshootPayoff_ScrollsBackToTheLastUsedCharacter()
	{
		StartAtTheMainMenu(true);
		MakeCamera();
		foreach (string key in new[] { "COLORING_STEP", "SCREAM_TO_BURST_STEP", "JUDGING_EVALUATION_STEP", "PHOTO_TAKING_STEP" })
		{
			RegisterView<View>(key);
		}
		// The payoff's prefabs: the white flash (hidden until used), the photo material, and a
		// container of one photo anchor.
		GameObject Prefab(string path, bool active = true)
		{
			GameObject prefab = new GameObject(path);
			prefab.SetActive(active);
			EngineHost.RegisterResource(path, prefab);
			return prefab;
		}
		Prefab("Prefabs/PhotoshootPayoff/FadeToWhite", false).AddComponent<Flash>();
		EngineHost.RegisterResource("Materials/PhotoShoot/PhotoMaterial", new Material(Shader.Find("Unlit/Transparent")));
		GameObject anchor = Prefab("Prefabs/PhotoshootPayoff/PhotoshootPhotoAnchor");
		PhotoShootPhoto photo = anchor.AddComponent<PhotoShootPhoto>();
		SetField(photo, "m_PhotoMeshRenderer", anchor.AddComponent<MeshRenderer>());
		SetField(anchor.AddComponent<PhotoshootPhotoAnchor>(), "m_Photo", photo);
		PhotoShootAnchorContainer container = Prefab("Prefabs/PhotoshootPayoff/PhotoAnchorContainer").AddComponent<PhotoShootAnchorContainer>();
		SetField(container, "m_PhotoshootCamera", new GameObject("PhotoCamera").AddComponent<Camera>());
		SetField(container, "m_AnchorValues", new List<PhotoShootAnchorContainer.AnchorValues> { new PhotoShootAnchorContainer.AnchorValues() });

		// Draculaura's flow played to its photo step, whose view fades the judging's flash out and
		// reveals the photo of her posed character.
		StepManager.Instance.LoadGameFlow("DraculauraGameFlow", new Dictionary<string, object> { { "CharacterType", GameEnums.eCharacter.DRACULAURA }, { "SelectedLocation", GameEnums.eLocation.MONSTER_HIGH }, { "FreePlayMode", false } });
		StepItem character = new GameObject("Character").AddComponent<StepItem>();
		MakeAnimation("Model", character.transform, "PhotoPose1-1", "PhotoPose2-1", "PhotoPose3-1", "PhotoPose4-1");
		character.gameObject.AddComponent<Character>();
		StepManager.Instance.PersistentObjects["Character"] = character;
		while (!StepManager.Instance.IsLastStep())
		{
			StepManager.Instance.GoToNextStep();
		}
		PhotoshootPayoffManager.Instance.FadeFlashIn(null);
		EngineHost.RunFrames(40);
		PhotoshootPayoffManager.Instance.FadeFlashOut(PhotoshootPayoffManager.Instance.StartPhotoSequence);
		EngineHost.RunFrames(90);

		// Back on the main menu the photos fly to the gallery, then the carousel scrolls back.
		StepManager.Instance.GoToNextStep();
		EngineHost.RunFrames(150);

		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Equal(LocalizationManager.Instance.GetLocalizedString("CHAR_NAME_DRACULAURA"), GameObject.Find("Stamps").transform.Find("Name").GetComponent<TextMesh>().text);
	}
	#endregion

	#region Rules the jobs rest on
	[Fact]
	public void PlaytestOnlyObjects_AreShownOrHiddenAsChosen()
	{
		StartAtTheMainMenu();
		PlaytestOnly shown = new GameObject("Shown").AddComponent<PlaytestOnly>();
		PlaytestOnly hidden = new GameObject("Hidden").AddComponent<PlaytestOnly>();
		hidden.m_PlaytestVisibleState = PlaytestOnly.eVisibleState.HIDE;
		EngineHost.RunFrame();

		Assert.True(shown.gameObject.activeSelf);
		Assert.False(hidden.gameObject.activeSelf);
	}

	[Fact]
	public void ChoosingALocation_AtTheCurrentOneWithAllRewardsEarnedLaunchesFreePlay_ALockedOneIsTurnedOff()
	{
		StartAtTheMainMenu();

		// A locked location hides its button and panel: there is nothing to tap.
		MapLocation locked = Location(GameEnums.eLocation.BOO_YORK);
		locked.Initialize(GameEnums.eCharacter.DRACULAURA, 2, true, null);
		EngineHost.RunFrames(30);
		Assert.False(locked.LocationButton.gameObject.activeSelf);
		Assert.False(locked.InfoPanel.gameObject.activeSelf);

		// Every reward earned: the last location stays current, but only free play is left.
		GameEnums.eCharacter character = GameEnums.eCharacter.LAGOONA_BLUE;
		for (int i = 0; i < GameConstants.NUMBER_OF_LOCATIONS * CharacterProgressionManager.NUMBER_OF_REWARDS_PER_LOCATION; i++)
		{
			CharacterProgressionManager.Instance.OnRewardEarned(character, null);
		}
		MapLocation last = Location(GameEnums.eLocation.SCARIS);
		last.Initialize(character, 0, true, null);
		Assert.Equal(GameEnums.eLocation.SCARIS, CharacterProgressionManager.Instance.GetCurrentLocation(character));

		last.LocationButton.OnButtonFire();
		EngineHost.RunFrame();
		Assert.Equal("LagoonaBlueFreePlayGameFlow", StepManager.Instance.GameFlow.GameFlowName);
		Assert.True(StepManager.Instance.GameFlow.IsInFreePlayMode);
		Assert.Equal("SELECTION_STEP", FlowManager.Instance.CurrentViewNode.Key);
	}
	#endregion
}
