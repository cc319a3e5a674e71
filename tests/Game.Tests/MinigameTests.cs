using System.Collections.Generic;
using System.Reflection;
using SlicingMinigameEngine;
using UnityEngine;
using Xunit;
using static TestSupport;

/// <summary>
/// The minigames of the activity steps: slice-to-fill, shoot-to-blow and scratch-to-catch,
/// scream-to-burst, then the rules they rest on.
/// </summary>
public class MinigameTests
{
	#region Helpers
	/// <summary>
	/// Keeps what a subject tells it.
	/// </summary>
	private class RecordingObserver : SubjectObserver
	{
		public readonly List<object> Notifications = new List<object>();

		public override void OnNotify(ISubject subject, object args)
		{
			base.OnNotify(subject, args);
			Notifications.Add(args);
		}
	}

	private static Transform MakePoint(string name, Vector3 position, Transform parent = null)
	{
		Transform point = new GameObject(name).transform;
		point.parent = parent;
		point.position = position;
		return point;
	}

	/// <summary>
	/// The main camera, orthographic, one world unit per screen pixel, world (0,0) at the screen
	/// centre (512, 384).
	/// </summary>
	private static Camera MakeMainCamera()
	{
		GameObject cameraObject = new GameObject("MainCamera");
		cameraObject.tag = "MainCamera";
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 384f;
		cameraObject.transform.position = new Vector3(0f, 0f, -10f);
		return camera;
	}

	/// <summary>
	/// The slicing trail, drawn with the mouse, with its looping sound (the trail stops slicing
	/// when the button is let go and its sound ends).
	/// </summary>
	private static TrailObject MakeTrail()
	{
		GameObject trailObject = new GameObject("Trail");
		trailObject.AddComponent<TrailRenderer>();
		trailObject.AddComponent<BoxCollider2D>().size = new Vector2(20f, 20f);
		TrailObject trail = trailObject.AddComponent<TrailObject>();
		trail.LoopingSound = AudioClip.Create("SlicesLoop", 44100, 1, 44100, false);
		return trail;
	}

	/// <summary>
	/// A bubble of the type, 100 units wide, in a scenario, thrown from below the view to peak at
	/// the peek point.
	/// </summary>
	private static SliceableObject MakeBubble(string name, string type, Transform scenario, float x, Transform peek)
	{
		GameObject bubbleObject = new GameObject(name);
		bubbleObject.transform.parent = scenario;
		bubbleObject.transform.position = new Vector3(x, -400f, 0f);
		bubbleObject.AddComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
		SliceableObject bubble = bubbleObject.AddComponent<SliceableObject>();
		SetField(bubble, "m_ObjectType", type);
		bubble.PeekDestinations.Add(peek);
		return bubble;
	}

	private static SliceableObjectDispatcher.sControlledDispatchingScenario Scenario(GameObject scenario, float rate)
	{
		SliceableObjectDispatcher.sControlledDispatchingScenario dispatching = new SliceableObjectDispatcher.sControlledDispatchingScenario();
		dispatching.Scenario = scenario;
		dispatching.ScenarioRate = rate;
		return dispatching;
	}

	/// <summary>
	/// A dispatcher with a good scenario (one green bubble peaking at (0, 200)) and a bad one
	/// (one bad bubble peaking at (300, 200)), at the given rates, gravity as the slice-to-fill
	/// generator sets it.
	/// </summary>
	private static SliceableObjectDispatcher MakeDispatcher(float goodRate, float badRate, out SliceableObject good, out SliceableObject bad, out TrailObject trail)
	{
		MakeMainCamera();
		Physics2D.gravity = new Vector2(0f, -900f);
		trail = MakeTrail();
		GameObject goodScenario = new GameObject("Good");
		GameObject badScenario = new GameObject("Bad");
		good = MakeBubble("BubbleGreen", GameConstants.BUBBLE_GREEN_NAME, goodScenario.transform, 0f, MakePoint("GoodPeek", new Vector3(0f, 200f, 0f)));
		bad = MakeBubble("BubbleBad", "BAD", badScenario.transform, 300f, MakePoint("BadPeek", new Vector3(300f, 200f, 0f)));
		SliceableObjectDispatcher dispatcher = new GameObject("Dispatcher").AddComponent<SliceableObjectDispatcher>();
		SetField(dispatcher, "m_Scenarios", new List<SliceableObjectDispatcher.sControlledDispatchingScenario> { Scenario(goodScenario, goodRate), Scenario(badScenario, badRate) });
		SetField(dispatcher, "m_Cursor", trail);
		return dispatcher;
	}

	/// <summary>
	/// Runs frames until the object is near the top of its curve.
	/// </summary>
	private static void RunUntilPeak(SliceableObject sliceableObject)
	{
		for (int i = 0; i < 120 && sliceableObject.transform.position.y < 150f; i++)
		{
			EngineHost.RunFrame();
		}
	}

	/// <summary>
	/// Holds the mouse down over a world point for a few frames, then lets go.
	/// </summary>
	private static void SwipeAt(Vector3 world)
	{
		EngineHost.SetMouse(new Vector3(world.x + 512f, world.y + 384f, 0f), true);
		EngineHost.RunFrames(3);
		EngineHost.SetMouse(new Vector3(world.x + 512f, world.y + 384f, 0f), false);
		EngineHost.RunFrame();
	}

	/// <summary>
	/// The scream-to-burst controller as its prefab holds it: the precision gauge (two intakes
	/// needed, zone 0.2, needle swinging between -1 and 1), the scream button and the gauge
	/// panel.
	/// </summary>
	private static ScreamToBurstMinigameController MakeScreamGame(out PrecisionGauge gauge, out FadeableUIButton screamButton)
	{
		GameObject root = new GameObject("ScreamToBurst");
		ScreamToBurstMinigameController controller = root.AddComponent<ScreamToBurstMinigameController>();

		GameObject gaugeObject = new GameObject("Gauge");
		gaugeObject.transform.parent = root.transform;
		GameObject needle = new GameObject("Needle");
		needle.transform.parent = gaugeObject.transform;
		GameObject glow = new GameObject("Glow");
		glow.transform.parent = gaugeObject.transform;
		gauge = gaugeObject.AddComponent<PrecisionGauge>();
		SetField(gauge, "m_GaugeIndicator", needle);
		SetField(gauge, "m_Center", MakePoint("Center", Vector3.zero, gaugeObject.transform));
		SetField(gauge, "m_Right", MakePoint("Right", new Vector3(100f, 0f, 0f), gaugeObject.transform));
		SetField(gauge, "m_GlowEffect", glow.AddComponent<ButtonSprite>());
		SetField(gauge, "m_NbAirIntakesRequired", 2);
		SetField(gauge, "m_MaxRange", 0.2f);
		SetField(gauge, "m_MinRange", 0.2f);

		GameObject buttonObject = new GameObject("ScreamButton");
		buttonObject.transform.parent = root.transform;
		buttonObject.AddComponent<BoxCollider>();
		screamButton = buttonObject.AddComponent<FadeableUIButton>();
		screamButton.m_ActionKey = "Scream";
		SetField(controller, "m_ScreamButton", screamButton);

		GameObject panelObject = new GameObject("GaugePanel");
		panelObject.transform.parent = root.transform;
		SetField(controller, "m_GaugePanel", panelObject.AddComponent<UIPanel>());
		return controller;
	}

	private static void RunUntil(System.Func<bool> condition, int frames = 200)
	{
		for (int i = 0; i < frames && !condition(); i++)
		{
			EngineHost.RunFrame();
		}
		Assert.True(condition());
	}

	/// <summary>
	/// A new start of the game: the engine is reset, the plain singletons it does not own are
	/// dropped, and the managers are set up as the launcher does.
	/// </summary>
	private static void Start()
	{
		EngineHost.Reset();
		foreach (System.Type type in new[] { typeof(RequestManager), typeof(CharacterProgressionManager), typeof(GalleryItemManager) })
		{
			FieldInfo instance = type.GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic);
			if (instance.GetValue(null) != null)
			{
				System.GC.SuppressFinalize(instance.GetValue(null));
			}
			instance.SetValue(null, null);
		}
		MakeMainCamera();
		FlowManager.Init();
		StepManager.Init();
		AchievementManager.Init();
		PersistentData.DataManager.Instance.Initialize();
		RequestManager.Instance.Initialize();
		CharacterProgressionManager.Instance.Initialize();
		GalleryItemManager.Instance.Initialize();
	}

	/// <summary>
	/// Starts the character's game flow from the main menu and goes on to its step of the given
	/// type, whose view is a plain view (the views' prefabs are not shipped). The request items' icon atlases are registered where the game loads them,
	/// and the step items stand for the flow's persistent objects (a bare background without
	/// one).
	/// </summary>
	private static void LoadFlowAtStep(GameEnums.eCharacter character, string flowName, string stepType, string viewKey, params StepItem[] persistentObjects)
	{
		GameObject viewTemplate = new GameObject(viewKey);
		viewTemplate.SetActive(false);
		viewTemplate.AddComponent<View>();
		GameObject mainMenu = new GameObject("MAIN_MENU");
		mainMenu.SetActive(false);
		mainMenu.AddComponent<View>();
		FlowManager.Instance.RegisterView("MAIN_MENU", mainMenu);
		FlowManager.Instance.RegisterView(viewKey, viewTemplate);
		Assert.True(FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU"));
		EngineHost.RunFrames(3);

		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("CharacterType", character);
		parameters.Add("SelectedLocation", GameEnums.eLocation.MONSTER_HIGH);
		parameters.Add("FreePlayMode", false);
		StepManager.Instance.LoadGameFlow(flowName, parameters);
		foreach (RequestItem item in StepManager.Instance.GameFlow.CurrentRequest.RequestItems)
		{
			GameObject atlas = new GameObject(item.ItemPath);
			atlas.SetActive(false);
			atlas.AddComponent<BudgeSpriteAtlasData>();
			EngineHost.RegisterResource(item.ItemPath, atlas);
		}
		List<StepItem> items = new List<StepItem>(persistentObjects);
		if (!items.Exists(item => item.ItemID == "Background"))
		{
			BackgroundStepItem background = new GameObject("Background").AddComponent<BackgroundStepItem>();
			SetField(background, "m_ItemID", "Background");
			items.Add(background);
		}
		foreach (StepItem item in items)
		{
			StepManager.Instance.PersistentObjects[item.ItemID] = item;
			item.transform.parent = StepManager.Instance.transform;
		}

		for (int i = 0; i < 20 && StepManager.Instance.GetCurrentStep().GetType().Name != stepType; i++)
		{
			StepManager.Instance.GoToNextStep();
			EngineHost.RunFrames(3);
		}
		Assert.Equal(stepType, StepManager.Instance.GetCurrentStep().GetType().Name);
	}

	/// <summary>
	/// A chain (or the lock chain) of a request bubble, with its clips and burst particles.
	/// </summary>
	private static T MakeChain<T>(string name, Transform bubble) where T : RequestBubbleChain
	{
		GameObject chainObject = new GameObject(name);
		chainObject.transform.SetParent(bubble, false);
		T chain = chainObject.AddComponent<T>();
		SetField(chain, "m_Animation", MakeAnimation("Anim", chainObject.transform, "apprearing", "dissapearing"));
		SetField(chain, "m_ParticleParent", chainObject.transform);
		GameObject particles = new GameObject("Particles");
		particles.transform.SetParent(chainObject.transform, false);
		SetField(chain, "m_ParticleSystem", particles.AddComponent<ParticleSystem>());
		return chain;
	}

	/// <summary>
	/// A request bubble of the mentor with three chains, as its prefab holds it.
	/// </summary>
	private static RequestBubble MakeRequestBubble(GameEnums.eMentor mentor, Transform parent)
	{
		GameObject bubbleObject = new GameObject("RequestBubble" + mentor);
		bubbleObject.transform.SetParent(parent, false);
		RequestBubble bubble = bubbleObject.AddComponent<RequestBubble>();
		BoxCollider2D collider = bubbleObject.AddComponent<BoxCollider2D>();
		collider.size = new Vector2(100f, 100f);
		SetField(bubble, "m_BoxCollider2D", collider);
		SetField(bubble, "m_Animation", MakeAnimation("Bubble", bubbleObject.transform, "bubble end", "bubble start", "apprearing", "dissapearing"));
		GameObject icon = new GameObject("Icon");
		icon.transform.SetParent(bubbleObject.transform, false);
		SetField(bubble, "m_RequestSprite", icon.AddComponent<BudgeSprite>());
		GameObject skullet = new GameObject("Skullet");
		skullet.transform.SetParent(bubbleObject.transform, false);
		MentorSkullet mentorSkullet = skullet.AddComponent<MentorSkullet>();
		SetField(mentorSkullet, "m_Sprite", skullet.AddComponent<BudgeSprite>());
		SetField(bubble, "m_MentorSkullet", mentorSkullet);
		GameObject line = new GameObject("Line");
		line.transform.SetParent(bubbleObject.transform, false);
		RequestBubbleLine bubbleLine = line.AddComponent<RequestBubbleLine>();
		Animation lineBubbleAnimation = MakeAnimation("LineBubble", line.transform, "LineBubbleShow", "LineBubbleIdle", "LineBubblePop");
		LineBubble lineBubble = lineBubbleAnimation.gameObject.AddComponent<LineBubble>();
		SetField(lineBubble, "m_Animation", lineBubbleAnimation);
		SetField(bubbleLine, "m_LineBubbles", new List<LineBubble> { lineBubble });
		SetField(bubble, "m_BubbleLine", bubbleLine);
		RequestBubbleChainWithLock chainLock = MakeChain<RequestBubbleChainWithLock>("Lock", bubbleObject.transform);
		SetField(chainLock, "m_Mentor", mentor);
		SetField(bubble, "m_Lock", chainLock);
		SetField(bubble, "m_Chains", new List<RequestBubbleChain> { MakeChain<RequestBubbleChain>("Chain1", bubbleObject.transform), MakeChain<RequestBubbleChain>("Chain2", bubbleObject.transform), MakeChain<RequestBubbleChain>("Chain3", bubbleObject.transform) });
		SetField(bubble, "m_ChainSFXs", new List<AudioClip>());
		return bubble;
	}

	/// <summary>
	/// A moving lane of the shoot-to-blow scene at x: the bubble container (its lagging collider
	/// is what shots hit) holding the mentor's request bubble.
	/// </summary>
	private static ShootToBlowBubbleContainer MakeBubbleLane(GameEnums.eMentor mentor, float x, out RequestBubble bubble)
	{
		GameObject lane = new GameObject("Lane" + mentor);
		lane.transform.position = new Vector3(x, 0f, 0f);
		GameObject containerObject = new GameObject("Container");
		containerObject.transform.SetParent(lane.transform, false);
		BoxCollider2D lagging = containerObject.AddComponent<BoxCollider2D>();
		lagging.size = new Vector2(100f, 100f);
		ShootToBlowBubbleContainer container = containerObject.AddComponent<ShootToBlowBubbleContainer>();
		SetField(container, "m_LaggingBoxCollider", lagging);
		SetField(container, "m_EndHeightAnchor", MakePoint("EndHeight", new Vector3(x, 300f, 0f)));
		SetField(container, "m_Mentor", mentor);
		bubble = MakeRequestBubble(mentor, containerObject.transform);
		return container;
	}

	/// <summary>
	/// The shoot-to-blow launcher as its prefab holds it, aiming from an arm pivot at the origin,
	/// with its touch area.
	/// </summary>
	private static ProjectileLauncher MakeLauncher(RequestBubbleController controller, out Transform arm)
	{
		GameObject launcherObject = new GameObject("ProjectileLauncher");
		ProjectileLauncher launcher = launcherObject.AddComponent<ProjectileLauncher>();
		SetField(launcher, "m_RequestBubbleController", controller);
		GameObject touchObject = new GameObject("Touch");
		touchObject.transform.parent = launcherObject.transform;
		BoxCollider touchArea = touchObject.AddComponent<BoxCollider>();
		touchArea.size = new Vector3(2000f, 2000f, 1f);
		ProjectileLauncherTouchController touch = touchObject.AddComponent<ProjectileLauncherTouchController>();
		SetField(touch, "m_Collider", touchArea);
		SetField(touch, "m_ProjectileLauncher", launcher);
		SetField(launcher, "m_TouchController", touch);
		GameObject vfx = new GameObject("VFXIdle");
		vfx.transform.parent = launcherObject.transform;
		SetField(launcher, "m_VFXIdle", vfx.AddComponent<BudgeAnimatedSprite>());
		GameObject projectile = new GameObject("Projectile");
		projectile.transform.parent = launcherObject.transform;
		SetField(launcher, "m_Projectile", projectile.AddComponent<Projectile>());
		GameObject hint = new GameObject("Hint");
		hint.transform.parent = launcherObject.transform;
		SetField(launcher, "m_Hint", hint.AddComponent<HintController>());
		SetField(launcher, "m_AimAssistSpawner", launcherObject.AddComponent<ShootToBlowAimAssistSpawner>());
		arm = MakePoint("Arm", Vector3.zero);
		return launcher;
	}

	/// <summary>
	/// Two shoot-to-blow lanes (Cleo's at x 400, Bloodgood's at x -400) whose bubbles have shown
	/// their chains, and the launcher, on the current step; difficulty 1 gives two chains of one
	/// hit per bubble, difficulty 2 two chains of two hits.
	/// </summary>
	private static ProjectileLauncher MakeShootToBlow(List<RequestBubble> hit, List<RequestBubble> revealed, List<string> allRevealed, out RequestBubble cleoBubble, out RequestBubble bloodgoodBubble, int difficulty = 1)
	{
		ShootToBlowBubbleContainer cleo = MakeBubbleLane(GameEnums.eMentor.CLEO_DE_NILE, 400f, out cleoBubble);
		ShootToBlowBubbleContainer bloodgood = MakeBubbleLane(GameEnums.eMentor.HEADMISTRESS_BLOODGOOD, -400f, out bloodgoodBubble);
		RequestBubbleController controller = new GameObject("RequestBubbleController").AddComponent<RequestBubbleController>();
		SetField(controller, "m_RequestBubbles", new List<RequestBubble> { cleoBubble, bloodgoodBubble });
		SetField(controller, "m_CenterRevealAnchors", new List<Transform> { MakePoint("Center0", new Vector3(-150f, 200f, 0f)), MakePoint("Center1", new Vector3(150f, 200f, 0f)) });
		SetField(controller, "m_BubbleContainers", new List<RequestBubbleContainer> { cleo, bloodgood });
		Transform arm;
		ProjectileLauncher launcher = MakeLauncher(controller, out arm);
		EngineHost.RunFrame();

		controller.Initialize(difficulty, onBubbleHit: hit.Add, onBubbleRevealed: revealed.Add, onAllBubblesRevealed: () => allRevealed.Add("all"));
		cleo.Initialize(1f);
		bloodgood.Initialize(1f);
		cleoBubble.ChangeState(RequestBubble.eBubbleState.MENTOR_WITH_LINE);
		bloodgoodBubble.ChangeState(RequestBubble.eBubbleState.MENTOR_WITH_LINE);
		controller.ActivateAllBubbleChains();
		EngineHost.RunFrames(20);
		Assert.Equal(RequestBubble.eBubbleState.MENTOR_LOCKED_WTIH_LINE, cleoBubble.BubbleState);

		launcher.Initialize(arm, null, null, MakePoint("Hand", new Vector3(100f, 0f, 0f), arm), 1f);
		launcher.StartGame();
		return launcher;
	}

	private static System.Security.SecurityElement Xml(string xml)
	{
		Mono.Xml.SecurityParser parser = new Mono.Xml.SecurityParser();
		parser.LoadXml(xml);
		return parser.ToXml();
	}

	/// <summary>
	/// The slice-to-fill step view as its prefab holds it: Bloodgood's and Cleo's request
	/// bubbles, the request panel, the dispatcher with one scenario throwing a green and a blue
	/// bubble (their explosions send particles to the request bubbles) and a bad one, the bubble
	/// generator (it sets the bubbles' gravity), the slicing trail, the mind-reading timer, the
	/// tutorial and the zoom.
	/// </summary>
	private static GameObject MakeSliceToFillTemplate()
	{
		GameObject viewObject = new GameObject("SLICE_TO_FILL_STEP");
		viewObject.SetActive(false);
		viewObject.AddComponent<StepLayout.SceneLayout>();
		Transform layout = new GameObject("minigame").transform;
		layout.parent = viewObject.transform;
		new GameObject("Minigame").transform.parent = layout;
		SliceToFillStepView view = viewObject.AddComponent<SliceToFillStepView>();
		UIButton nextButton = AddChild<UIButton>("NextButton", viewObject.transform);
		nextButton.gameObject.AddComponent<BoxCollider>();
		SetField(view, "m_NextButton", nextButton);

		RequestBubbleController controller = AddChild<RequestBubbleController>("RequestBubbleController", viewObject.transform);
		RequestBubblePanel panel = AddChild<RequestBubblePanel>("RequestPanel", viewObject.transform);
		SetField(panel, "m_RequestBubbleController", controller);
		GameObject scenario = new GameObject("Trio");
		List<RequestBubble> bubbles = new List<RequestBubble>();
		List<RequestBubbleContainer> containers = new List<RequestBubbleContainer>();
		List<BudgeSprite> slots = new List<BudgeSprite>();
		foreach (GameEnums.eMentor mentor in new[] { GameEnums.eMentor.HEADMISTRESS_BLOODGOOD, GameEnums.eMentor.CLEO_DE_NILE })
		{
			RequestBubbleContainer container = AddChild<RequestBubbleContainer>("Mentor" + mentor, viewObject.transform);
			SetField(container, "m_Mentor", mentor);
			containers.Add(container);
			bubbles.Add(MakeRequestBubble(mentor, controller.transform));
			slots.Add(AddChild<BudgeSprite>("Slot" + mentor, panel.transform));
			float x = -300f * (bubbles.Count - 1);
			string colour = GenericFunctions.MentorToBubbleColor(mentor);
			SliceableObject good = MakeBubble(colour, colour, scenario.transform, x, MakePoint(colour + "Peek", new Vector3(x, 200f, 0f), viewObject.transform));
			good.ExplosionFX = AddChild<ParticleSystem>("Explosion", good.transform);
			good.ExplosionFX.gameObject.AddComponent<SliceToFillParticleController>();
		}
		SetField(controller, "m_RequestBubbles", bubbles);
		SetField(controller, "m_CenterRevealAnchors", new List<Transform> { MakePoint("Center", Vector3.zero, viewObject.transform), MakePoint("Center2", Vector3.zero, viewObject.transform) });
		SetField(controller, "m_BubbleContainers", containers);
		SetField(view, "m_RequestBubbleController", controller);
		SetField(panel, "m_SlotItems", slots);
		SetField(view, "m_RequestPanel", panel);

		SliceToFillDispatcher dispatcher = AddChild<SliceToFillDispatcher>("Dispatcher", viewObject.transform);
		scenario.transform.parent = dispatcher.transform;
		MakeBubble("BubbleBad", "BAD", scenario.transform, 300f, MakePoint("BadPeek", new Vector3(300f, 200f, 0f), viewObject.transform));
		SetField(dispatcher, "m_Scenarios", new List<SliceableObjectDispatcher.sControlledDispatchingScenario> { Scenario(scenario, 1f) });
		TrailObject trail = MakeTrail();
		trail.transform.parent = viewObject.transform;
		SetField(dispatcher, "m_Cursor", trail);
		SetField(view, "m_BubbleDispatcher", dispatcher);
		// Sets the bubbles' gravity for the difficulty.
		AddChild<SliceToFillBubbleGenerator>("Generator", viewObject.transform);

		SetField(view, "m_MindReadingTimer", AddChild<CircularUITimer>("MindReadingTimer", viewObject.transform));
		SetField(view, "m_TutorialController", AddChild<SliceToFillTutorialController>("Tutorial", viewObject.transform));
		SetField(view, "m_ZoomController", AddChild<MinigameZoomController>("Zoom", viewObject.transform));
		return viewObject;
	}

	/// <summary>
	/// Starts Lagoona's flow at the second challenge level (a 60 second round, two chains of three
	/// hits per bubble, no tutorial) and opens the slice-to-fill view built by
	/// MakeSliceToFillTemplate.
	/// </summary>
	private static SliceToFillStepView OpenSliceToFillStep()
	{
		Start();
		RequestManager.Instance.CompleteNextChallengeLevel("LagoonaBlue");
		RequestManager.Instance.CompleteNextChallengeLevel("LagoonaBlue");
		LoadFlowAtStep(GameEnums.eCharacter.LAGOONA_BLUE, "LagoonaBlueGameFlow", "SliceToFillStep", "SLICE_TO_FILL_STEP", MakeCharacterItem<SliceToFillStepComponent>("SliceToFill"));
		// The view is opened on a step naming only the character: the flow's own step also places the
		// background, which this scene does not build.
		SliceToFillStep step = new SliceToFillStep(Xml("<SliceToFill componentType=\"SliceToFill\" sceneLayout=\"minigame\"><StepObjects><StepObject name=\"Character\" primaryComponent=\"true\" activeOnStart=\"true\" anchorId=\"Minigame\"/></StepObjects></SliceToFill>"));
		FlowManager.Instance.RegisterView("SLICE_TO_FILL_STEP", MakeSliceToFillTemplate());
		Assert.True(FlowManager.Instance.TriggerAction("GO_TO_SLICE_TO_FILL_STEP", new Dictionary<string, object> { { "STEP", step }, { "STEP_NAVIGATION_KEY", "NEXT_STEP" } }));
		EngineHost.RunFrames(3);
		return (SliceToFillStepView)FlowManager.Instance.CurrentView;
	}

	/// <summary>
	/// The character the step works on: its model, its customizer and the step's component.
	/// </summary>
	private static StepItem MakeCharacterItem<T>(string componentId) where T : StepComponent
	{
		StepItem item = new GameObject("Character").AddComponent<StepItem>();
		SetField(item, "m_ItemID", "Character");
		MakeAnimation("Model", item.transform, "IdleNormal");
		item.gameObject.AddComponent<Character>();
		AddChild<CharacterCustomization.Customizer>("Customizer", item.transform);
		T component = AddChild<T>("Component", item.transform);
		SetField(component, "m_ID", componentId);
		SetField(component, "m_VisibleOnStart", true);
		return item;
	}
	#endregion

	#region Slice to fill step
	[Fact]
	public void SliceToFillStep_ScenarioIsThrown_GoodSlicesFillEveryRequestBubble_ABadOneDoesNot_ThenTheRoundEndsAndNextGoesToJudging()
	{
		SliceToFillStepView view = OpenSliceToFillStep();
		Assert.Equal(2, GenericFunctions.GetDifficultyForActivity(GameEnums.eActivities.SLICE_TO_FILL, RequestManager.Instance.GetNextChallengeLevel("LagoonaBlue")));
		RequestBubble[] bubbles = view.GetComponentsInChildren<RequestBubble>(true);
		SliceableObject[] thrown = view.GetComponentsInChildren<SliceableObject>(true);
		SliceableObject green = thrown[0], blue = thrown[1], bad = thrown[2];
		GameObject timer = view.GetComponentInChildren<CircularUITimer>(true).gameObject;

		// The intro: the bubbles' lines and chains are shown, the game zooms in and the scenario
		// is thrown.
		RunUntil(() => green.IsSpawned);
		Assert.True(blue.IsSpawned && bad.IsSpawned);
		Assert.Equal(RequestBubble.eBubbleState.MENTOR_LOCKED_WTIH_LINE, bubbles[1].BubbleState);
		Assert.Equal(2, bubbles[0].NumberOfChainsLeft);

		// Good slices send their particles to their bubbles, a hit each: three break a chain.
		// The first slice starts the timer; a sliced bubble is thrown again once its particles land.
		for (int i = 0; i < 3; i++)
		{
			RunUntilPeak(green);
			SwipeAt(green.transform.position);
			SwipeAt(blue.transform.position);
			Assert.True(timer.activeSelf);
			RunUntil(() => green.IsSpawned && blue.IsSpawned, 400);
		}
		Assert.Equal(1, bubbles[0].NumberOfChainsLeft);
		Assert.Equal(1, bubbles[1].NumberOfChainsLeft);

		// A bad slice bursts the good bubbles away without filling, and play stops for a moment.
		RunUntilPeak(bad);
		SwipeAt(bad.transform.position);
		Assert.False(green.IsSpawned || blue.IsSpawned || bad.IsSpawned);
		EngineHost.RunFrames(30);
		Assert.False(green.IsSpawned || blue.IsSpawned || bad.IsSpawned);
		Assert.Equal(2, bubbles[0].NumberOfChainsLeft + bubbles[1].NumberOfChainsLeft);

		// Three more good slices of each reveal both bubbles before the timer is up: the round
		// ends and Next goes on to the judging.
		for (int i = 0; i < 3; i++)
		{
			RunUntil(() => green.IsSpawned && blue.IsSpawned, 400);
			RunUntilPeak(green);
			SwipeAt(green.transform.position);
			SwipeAt(blue.transform.position);
		}
		UIButton next = view.GetComponentInChildren<UIButton>(true);
		RunUntil(() => next.gameObject.activeSelf, 400);
		Assert.Equal(0, bubbles[0].NumberOfChainsLeft + bubbles[1].NumberOfChainsLeft);
		Assert.False(green.IsSpawned || blue.IsSpawned || bad.IsSpawned);
		Assert.False(timer.activeSelf);
		SwipeAt(next.transform.position);
		EngineHost.RunFrames(3);
		Assert.IsType<JudgingEvaluationStep>(StepManager.Instance.GetCurrentStep());
	}

	[Fact]
	public void SliceToFillStep_ABubbleOfAColourNoMentorAsksFor_IsPutAwayOnceSliced()
	{
		SliceToFillStepView view = OpenSliceToFillStep();
		SliceableObject green = view.GetComponentsInChildren<SliceableObject>(true)[0];
		RunUntil(() => green.IsSpawned);
		// Neither Bloodgood nor Cleo asks for red.
		SliceableObject red = MakeBubble("BubbleRed", GameConstants.BUBBLE_RED_NAME, view.transform, 150f, MakePoint("RedPeek", new Vector3(150f, 200f, 0f)));
		red.ExplosionFX = AddChild<ParticleSystem>("Explosion", red.transform);
		red.ExplosionFX.gameObject.AddComponent<SliceToFillParticleController>();
		red.Spawn();
		RunUntilPeak(red);
		SwipeAt(red.transform.position);
		Assert.False(red.IsSpawned);
		Assert.False(red.gameObject.activeSelf);
	}

	#endregion

	#region Slicing rules
	[Fact]
	public void Slicing_NextScenarioComesAfterTheLastObjectLeaves_AndDeprecatedTypesStayOut()
	{
		EngineHost.Reset();
		SliceableObject good, bad;
		TrailObject trail;
		SliceableObjectDispatcher dispatcher = MakeDispatcher(1f, 0f, out good, out bad, out trail);
		dispatcher.Initialize();
		dispatcher.StartSpawning();
		RunUntilPeak(good);
		SwipeAt(good.transform.position);
		Assert.False(good.gameObject.activeSelf);

		// The delay between scenarios (1 s) brings the same scenario back.
		EngineHost.RunFrames(35);
		Assert.True(good.gameObject.activeSelf);

		// Once deprecated, the green bubble is not thrown again, until spawning restarts.
		dispatcher.DeprecateSliceableObjectOfType(GameConstants.BUBBLE_GREEN_NAME);
		RunUntilPeak(good);
		SwipeAt(good.transform.position);
		EngineHost.RunFrames(60);
		Assert.False(good.gameObject.activeSelf);

		dispatcher.StartSpawning();
		EngineHost.RunFrame();
		Assert.True(good.gameObject.activeSelf);
	}

	[Fact]
	public void Slicing_DespawnAndPause_BurstsObjectsInPlayAndThrowsNothingUntilResumed()
	{
		EngineHost.Reset();
		SliceableObject good, bad;
		TrailObject trail;
		SliceableObjectDispatcher dispatcher = MakeDispatcher(1f, 0f, out good, out bad, out trail);
		List<SliceableObject> despawned = new List<SliceableObject>();
		dispatcher.Initialize(null, despawned.Add);
		dispatcher.StartSpawning();
		EngineHost.RunFrames(5);

		dispatcher.DespawnAndPause();
		EngineHost.RunFrames(60);

		Assert.Equal(new[] { good }, despawned);
		Assert.False(good.gameObject.activeSelf);

		// The next scenario comes the delay (1 s) after play resumes.
		dispatcher.ResumeGame();
		EngineHost.RunFrames(25);
		Assert.False(good.gameObject.activeSelf);
		EngineHost.RunFrames(10);
		Assert.True(good.gameObject.activeSelf);
	}

	[Fact]
	public void Slicing_ObjectFallingPastTheMarginsDespawns_AndUnsliceableOrCursorOffIsNotSliced()
	{
		EngineHost.Reset();
		SliceableObject good, bad;
		TrailObject trail;
		SliceableObjectDispatcher dispatcher = MakeDispatcher(1f, 0f, out good, out bad, out trail);
		List<SliceableObject> sliced = new List<SliceableObject>();
		List<SliceableObject> despawned = new List<SliceableObject>();
		dispatcher.Initialize(sliced.Add, despawned.Add);
		dispatcher.StartSpawning();
		RunUntilPeak(good);

		good.m_CanBeSliced = false;
		SwipeAt(good.transform.position);
		good.m_CanBeSliced = true;
		dispatcher.Cursor.Enabled = false;
		SwipeAt(good.transform.position);
		Assert.Empty(sliced);

		// Falls from the peak to below the view (y -384) and its margin (100).
		EngineHost.RunFrames(60);
		Assert.Empty(sliced);
		Assert.Equal(new[] { good }, despawned);
		Assert.False(good.gameObject.activeSelf);
	}

	[Fact]
	public void Slicing_TrailTurnedOffMidDragStopsFollowing_AndLettingGoWithoutALoopingSoundStopsSlicing()
	{
		EngineHost.Reset();
		SliceableObject good, bad;
		TrailObject trail;
		SliceableObjectDispatcher dispatcher = MakeDispatcher(1f, 0f, out good, out bad, out trail);
		List<SliceableObject> sliced = new List<SliceableObject>();
		dispatcher.Initialize(sliced.Add);
		BoxCollider2D trailCollider = trail.GetComponent<BoxCollider2D>();

		// Turned off while held, as a bad slice does, the trail neither follows the finger nor
		// slices.
		EngineHost.SetMouse(new Vector3(212f, 384f, 0f), true);
		EngineHost.RunFrames(2);
		trail.Enabled = false;
		EngineHost.SetMouse(new Vector3(812f, 384f, 0f), true);
		EngineHost.RunFrame();
		Assert.False(trailCollider.enabled);
		Assert.Equal(-300f, trail.transform.position.x);
		EngineHost.SetMouse(new Vector3(812f, 384f, 0f), false);
		EngineHost.RunFrame();
		trail.Enabled = true;

		// With no looping sound, letting go still ends the slicing: a bubble thrown through the
		// spot afterwards is not sliced.
		trail.LoopingSound = null;
		SwipeAt(Vector3.zero);
		Assert.False(trailCollider.enabled);
		dispatcher.StartSpawning();
		RunUntilPeak(good);
		Assert.Empty(sliced);
	}

	[Fact]
	public void Slicing_ASequenceSetWithoutACompletionCallback_EndsAfterItsPauseWithoutAnError()
	{
		EngineHost.Reset();
		SliceableObjectMinigameController controller = new GameObject("Controller").AddComponent<SliceableObjectMinigameController>();
		controller.Initialize();
		System.IO.StringWriter errors = new System.IO.StringWriter();
		System.IO.TextWriter console = System.Console.Error;
		System.Console.SetError(errors);
		try
		{
			// 10 s of spawning, then 2 s of pause.
			controller.SetSequence(new Sequence(), null);
			EngineHost.RunFrames(400);
		}
		finally
		{
			System.Console.SetError(console);
		}
		Assert.Equal(string.Empty, errors.ToString());
	}
	#endregion

	#region Zoom
	[Fact]
	public void Zoom_MovesAndScalesEachKeyedObjectByItsValues_ThenPutsThemBack_TellingOnceWhenDone()
	{
		EngineHost.Reset();
		GameObject character = new GameObject("Character");
		character.transform.localPosition = new Vector3(10f, 0f, 0f);
		GameObject other = new GameObject("Other");
		MinigameZoomController zoom = new GameObject("Zoom").AddComponent<MinigameZoomController>();
		ZoomValues values = AddChild<ZoomValues>("CharacterZoom", zoom.transform);
		SetField(values, "m_Key", "Character");
		SetField(values, "m_iPadPositionOffset", new Vector3(100f, -50f, 0f));
		SetField(values, "m_iPadScale", new Vector3(2f, 2f, 1f));
		SetField(zoom, "m_ZoomValues", new List<ZoomValues> { values });
		zoom.Initialize(new List<GameObject> { other, character });
		List<GameObject> done = new List<GameObject>();

		zoom.ZoomIn(InterpolationAnimation.EaseInOutType.Linear, done.Add);
		EngineHost.RunFrames(40);
		Assert.Equal(new Vector3(110f, -50f, 0f), character.transform.localPosition);
		Assert.Equal(new Vector3(2f, 2f, 1f), character.transform.localScale);
		Assert.Equal(Vector3.zero, other.transform.localPosition);
		Assert.Single(done);

		zoom.ZoomOut(InterpolationAnimation.EaseInOutType.Quad, done.Add);
		EngineHost.RunFrames(40);
		Assert.Equal(new Vector3(10f, 0f, 0f), character.transform.localPosition);
		Assert.Equal(Vector3.one, character.transform.localScale);
		Assert.Equal(2, done.Count);
	}
	#endregion

	#region Request panel
	[Fact]
	public void RequestPanel_EachBubblesItemFliesToItsSlot_TheFullPanelIsToldOnce_AndRefreshEmptiesIt()
	{
		Start();
		LoadFlowAtStep(GameEnums.eCharacter.FRANKIE_STEIN, "FrankieSteinGameFlow", "ShootToBlowStep", "SHOOT_TO_BLOW_STEP");
		RequestBubbleController controller = new GameObject("RequestBubbleController").AddComponent<RequestBubbleController>();
		RequestBubble first = AddChild<RequestBubble>("First", controller.transform);
		RequestBubble second = AddChild<RequestBubble>("Second", controller.transform);
		second.transform.position = new Vector3(300f, 0f, 0f);
		SetField(controller, "m_RequestBubbles", new List<RequestBubble> { first, second });
		RequestBubblePanel panel = new GameObject("RequestPanel").AddComponent<RequestBubblePanel>();
		BudgeSprite firstSlot = AddChild<BudgeSprite>("Slot1", panel.transform);
		BudgeSprite secondSlot = AddChild<BudgeSprite>("Slot2", panel.transform);
		secondSlot.transform.localPosition = new Vector3(0f, -100f, 0f);
		SetField(panel, "m_RequestBubbleController", controller);
		SetField(panel, "m_SlotItems", new List<BudgeSprite> { firstSlot, secondSlot });
		List<string> events = new List<string>();
		panel.OnMoveToSlotDoneDelegate += () => events.Add("slot");
		panel.OnAllMoveToSlotDoneDelegate += () => events.Add("all");
		panel.Initialize();
		Assert.False(secondSlot.gameObject.activeSelf);

		// The revealed item shows over its bubble for a moment before it flies.
		panel.StartPanelSequence(second);
		EngineHost.RunFrames(10);
		Assert.True(secondSlot.gameObject.activeSelf);
		Assert.Equal(new Vector3(300f, 0f, 0f), secondSlot.transform.position);
		EngineHost.RunFrames(40);
		Assert.Equal(new Vector3(0f, -100f, 0f), secondSlot.transform.localPosition);
		Assert.Equal(new[] { "slot" }, events);

		panel.MoveToSlot(first);
		EngineHost.RunFrames(20);
		Assert.Equal(new[] { "slot", "slot", "all" }, events);

		panel.RefreshPanel();
		Assert.False(firstSlot.gameObject.activeSelf);
		panel.MoveToSlot(first);
		EngineHost.RunFrames(20);
		Assert.Equal(new[] { "slot", "slot", "all", "slot" }, events);
	}

	[Fact]
	public void RequestBubbleLine_OfASingleBubble_SetsItOnTheBottomAnchor()
	{
		EngineHost.Reset();
		RequestBubbleLine line = new GameObject("Line").AddComponent<RequestBubbleLine>();
		LineBubble lineBubble = AddChild<LineBubble>("LineBubble", line.transform);
		SetField(line, "m_TopAnchor", MakePoint("Top", new Vector3(0f, 100f, 0f)));
		SetField(line, "m_BottomAnchor", MakePoint("Bottom", new Vector3(0f, -100f, 0f)));
		SetField(line, "m_LineBubbles", new List<LineBubble> { lineBubble });
		EngineHost.RunFrame();
		Assert.Equal(-100f, lineBubble.transform.position.y);
	}
	#endregion

	#region Shoot to blow
	[Fact]
	public void ShootToBlow_ProjectileLaunchedAtABubble_BurstsItAndCountsTowardTheRequest()
	{
		Start();
		LoadFlowAtStep(GameEnums.eCharacter.FRANKIE_STEIN, "FrankieSteinGameFlow", "ShootToBlowStep", "SHOOT_TO_BLOW_STEP");
		List<RequestBubble> hit = new List<RequestBubble>();
		List<RequestBubble> revealed = new List<RequestBubble>();
		List<string> allRevealed = new List<string>();
		RequestBubble cleoBubble, bloodgoodBubble;
		ProjectileLauncher launcher = MakeShootToBlow(hit, revealed, allRevealed, out cleoBubble, out bloodgoodBubble);
		Assert.Equal(2, cleoBubble.NumberOfChainsLeft);

		launcher.Fire(cleoBubble.transform.parent.position.normalized);
		EngineHost.RunFrames(5);
		Assert.Equal(new[] { cleoBubble }, hit);
		Assert.Equal(1, cleoBubble.NumberOfChainsLeft);

		launcher.Fire(cleoBubble.transform.parent.position.normalized);
		EngineHost.RunFrames(5);
		Assert.Equal(new[] { cleoBubble }, revealed);
		Assert.Equal(RequestBubble.eBubbleState.REVEALED_IN_PANEL, cleoBubble.BubbleState);
		Assert.Equal(2, bloodgoodBubble.NumberOfChainsLeft);
		Assert.Empty(allRevealed);

		// The revealed bubble then comes to rest on its centre anchor.
		Object.FindObjectsOfType<RequestBubbleController>()[0].MoveNextBubbleToCenter();
		EngineHost.RunFrames(40);
		Assert.Equal(RequestBubble.eBubbleState.CENTER, cleoBubble.BubbleState);
		Assert.Equal(new Vector3(-150f, 200f, 0f), cleoBubble.transform.position);
	}

	[Fact]
	public void ShootToBlow_ChainsOfTwoHits_BurstParticlesComeBackToTheirChain_AndAResetBubbleTakesEveryHitAgain()
	{
		Start();
		LoadFlowAtStep(GameEnums.eCharacter.FRANKIE_STEIN, "FrankieSteinGameFlow", "ShootToBlowStep", "SHOOT_TO_BLOW_STEP");
		List<RequestBubble> revealed = new List<RequestBubble>();
		RequestBubble cleoBubble, bloodgoodBubble;
		ProjectileLauncher launcher = MakeShootToBlow(new List<RequestBubble>(), revealed, new List<string>(), out cleoBubble, out bloodgoodBubble, 2);
		Transform lastChain = cleoBubble.transform.Find("Chain2");
		Transform particles = lastChain.Find("Particles");

		// Two quick hits break the last chain; its burst particles play under the view, then
		// come back.
		for (int i = 0; i < 2; i++)
		{
			launcher.Fire(cleoBubble.transform.parent.position.normalized);
			EngineHost.RunFrames(5);
		}
		Assert.Equal(1, cleoBubble.NumberOfChainsLeft);
		EngineHost.RunFrames(180);
		Assert.Same(lastChain, particles.parent);

		for (int i = 0; i < 2; i++)
		{
			launcher.Fire(cleoBubble.transform.parent.position.normalized);
			EngineHost.RunFrames(5);
		}
		Assert.Equal(new[] { cleoBubble }, revealed);

		// Reset for reuse, the bubble has both chains back, each taking two hits again.
		cleoBubble.ResetBubble();
		Assert.Equal(2, cleoBubble.NumberOfChainsLeft);
		cleoBubble.ChangeState(RequestBubble.eBubbleState.MENTOR_LOCKED_WTIH_LINE);
		cleoBubble.InflateBubble();
		Assert.Equal(2, cleoBubble.NumberOfChainsLeft);
	}

	[Fact]
	public void ShootToBlow_AMissHitsNothing_OneShotFliesAtATime_AndNoneAfterTheGameIsOff()
	{
		Start();
		LoadFlowAtStep(GameEnums.eCharacter.FRANKIE_STEIN, "FrankieSteinGameFlow", "ShootToBlowStep", "SHOOT_TO_BLOW_STEP");
		List<RequestBubble> hit = new List<RequestBubble>();
		RequestBubble cleoBubble, bloodgoodBubble;
		ProjectileLauncher launcher = MakeShootToBlow(hit, new List<RequestBubble>(), new List<string>(), out cleoBubble, out bloodgoodBubble);
		Vector3 atCleo = cleoBubble.transform.parent.position.normalized;

		// A shot down the middle meets no bubble; while it flies, firing at a bubble does nothing.
		launcher.Fire(Vector3.down);
		launcher.Fire(atCleo);
		EngineHost.RunFrames(20);
		Assert.Empty(hit);
		Assert.Equal(2, cleoBubble.NumberOfChainsLeft);

		launcher.TurnOffGame();
		launcher.Fire(atCleo);
		EngineHost.RunFrames(20);
		Assert.Empty(hit);
		Assert.Equal(2, cleoBubble.NumberOfChainsLeft);
	}

	[Fact]
	public void ShootToBlow_AShotMeetingAColliderWithoutABubble_FliesOnAsAMiss_AndTheNextShotHits()
	{
		Start();
		LoadFlowAtStep(GameEnums.eCharacter.FRANKIE_STEIN, "FrankieSteinGameFlow", "ShootToBlowStep", "SHOOT_TO_BLOW_STEP");
		List<RequestBubble> hit = new List<RequestBubble>();
		RequestBubble cleoBubble, bloodgoodBubble;
		ProjectileLauncher launcher = MakeShootToBlow(hit, new List<RequestBubble>(), new List<string>(), out cleoBubble, out bloodgoodBubble);
		// A wall below the launcher, with no bubble on it.
		BoxCollider2D wall = new GameObject("Wall").AddComponent<BoxCollider2D>();
		wall.size = new Vector2(100f, 100f);
		wall.transform.position = new Vector3(0f, -300f, 0f);

		launcher.Fire(Vector3.down);
		EngineHost.RunFrames(20);
		launcher.Fire(cleoBubble.transform.parent.position.normalized);
		EngineHost.RunFrames(5);
		Assert.Equal(new[] { cleoBubble }, hit);
	}

	[Fact]
	public void ShootToBlow_ATouchOnTheTouchAreaAimsTheArm_AndLettingGoFiresAtTheBubbleAimedAt()
	{
		Start();
		LoadFlowAtStep(GameEnums.eCharacter.FRANKIE_STEIN, "FrankieSteinGameFlow", "ShootToBlowStep", "SHOOT_TO_BLOW_STEP");
		List<RequestBubble> hit = new List<RequestBubble>();
		RequestBubble cleoBubble, bloodgoodBubble;
		MakeShootToBlow(hit, new List<RequestBubble>(), new List<string>(), out cleoBubble, out bloodgoodBubble);
		// The touch area sits in front of the scene.
		GameObject.Find("Touch").transform.position = new Vector3(0f, 0f, -5f);

		Vector3 atCleo = cleoBubble.transform.parent.position;
		Tap(new Vector2(atCleo.x, atCleo.y), new Vector2(atCleo.x, atCleo.y));
		EngineHost.RunFrames(5);
		Assert.Equal(new[] { cleoBubble }, hit);
	}
	#endregion

	#region Countdown
	[Fact]
	public void CountDown_StoppedBeforeGo_ThenStartedAgain_RunsOnlyTheNewCallbackAtGo()
	{
		EngineHost.Reset();
		CountDown countDown = new GameObject("CountDown").AddComponent<CountDown>();
		SetField(countDown, "m_CountDownTextMesh", countDown.gameObject.AddComponent<TextMesh>());
		List<string> done = new List<string>();
		countDown.StartCountDown(() => done.Add("first"));
		EngineHost.RunFrames(30);
		countDown.StopCountDown();

		countDown.StartCountDown(() => done.Add("second"));
		EngineHost.RunFrames(100);
		Assert.Equal(new[] { "second" }, done);
	}
	#endregion

	#region Scream to burst
	[Fact]
	public void ScreamToBurst_GaugeFillsWithTaps_AndOnlyTapsInThePrecisionZoneTriggerTheScream()
	{
		EngineHost.Reset();
		PrecisionGauge gauge;
		FadeableUIButton screamButton;
		ScreamToBurstMinigameController controller = MakeScreamGame(out gauge, out screamButton);
		RecordingObserver observer = new GameObject("Observer").AddComponent<RecordingObserver>();
		EngineHost.RunFrame();
		controller.Initialize();
		controller.RegisterObserver(observer);
		controller.StartMiniGame();

		RunUntil(() => !gauge.IsInZone());
		screamButton.OnButtonFire();
		Assert.Equal(0f, controller.GetRatio());
		Assert.DoesNotContain(ScreamToBurstMinigameController.eAction.TRIGGER_SCREAM, observer.Notifications);

		RunUntil(() => gauge.IsInZone());
		screamButton.OnButtonFire();
		Assert.Equal(0.5f, controller.GetRatio());
		Assert.Contains(ScreamToBurstMinigameController.eAction.TRIGGER_SCREAM, observer.Notifications);

		// Right after a good tap the needle races on and cannot score until it bounces back.
		screamButton.OnButtonFire();
		Assert.Equal(0.5f, controller.GetRatio());

		RunUntil(() => gauge.IsInZone());
		screamButton.OnButtonFire();
		Assert.Equal(1f, controller.GetRatio());
		Assert.True(gauge.CanScream());
		Assert.Equal(2, observer.Notifications.FindAll(n => n.Equals(ScreamToBurstMinigameController.eAction.TRIGGER_SCREAM)).Count);
	}
	#endregion
}
