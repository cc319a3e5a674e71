using System.Collections.Generic;
using System.Reflection;
using SlicingMinigameEngine;
using UnityEngine;
using Xunit;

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

	/// <summary>
	/// Sets a serialized field, as the scene would.
	/// </summary>
	private static void SetField(object target, string name, object value)
	{
		System.Type type = target.GetType();
		while (type != null)
		{
			FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (field != null)
			{
				field.SetValue(target, value);
				return;
			}
			type = type.BaseType;
		}
		throw new System.ArgumentException("No field " + name);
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
	/// The slicing trail, drawn with the mouse.
	/// </summary>
	private static TrailObject MakeTrail()
	{
		GameObject trailObject = new GameObject("Trail");
		trailObject.AddComponent<TrailRenderer>();
		trailObject.AddComponent<BoxCollider2D>().size = new Vector2(20f, 20f);
		return trailObject.AddComponent<TrailObject>();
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
		SetField(gauge, "m_GlowEffect", glow.AddComponent<AlriLix>());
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

	private static void RunUntil(System.Func<bool> condition)
	{
		for (int i = 0; i < 200 && !condition(); i++)
		{
			EngineHost.RunFrame();
		}
		Assert.True(condition());
	}

	/// <summary>
	/// Starts the character's game flow and goes on to its step of the given type, whose view is
	/// registered as a plain view (the step's prefab is not shipped). The request items' icon
	/// atlases are registered where the game loads them.
	/// </summary>
	private static void LoadFlowAtStep(GameEnums.eCharacter character, string flowName, string stepType, string viewKey)
	{
		FlowManager.Init();
		GameObject view = new GameObject(viewKey);
		view.SetActive(false);
		view.AddComponent<View>();
		FlowManager.Instance.RegisterView(viewKey, view);
		StepManager.Init();
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("CharacterType", character);
		parameters.Add("SelectedLocation", GameEnums.eLocation.MONSTER_HIGH);
		parameters.Add("FreePlayMode", false);
		StepManager.Instance.LoadGameFlow(flowName, parameters);
		for (int i = 0; i < 20 && StepManager.Instance.GetCurrentStep().GetType().Name != stepType; i++)
		{
			StepManager.Instance.GoToNextStep();
			EngineHost.RunFrame();
		}
		EngineHost.RunFrames(3);
		Assert.Equal(stepType, StepManager.Instance.GetCurrentStep().GetType().Name);

		foreach (RequestItem item in StepManager.Instance.GameFlow.CurrentRequest.RequestItems)
		{
			GameObject atlas = new GameObject(item.ItemPath);
			atlas.SetActive(false);
			atlas.AddComponent<BudgeSpriteAtlasData>();
			EngineHost.RegisterResource(item.ItemPath, atlas);
		}
	}

	private static Animation MakeAnimation(string name, Transform parent, params string[] clips)
	{
		GameObject animationObject = new GameObject(name);
		animationObject.transform.SetParent(parent, false);
		Animation animation = animationObject.AddComponent<Animation>();
		foreach (string clip in clips)
		{
			animation.AddClip(new AnimationClip { name = clip, length = 0.2f }, clip);
		}
		return animation;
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
	/// A request bubble of the mentor with one chain, as its prefab holds it.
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
		SetField(bubble, "m_MentorSkullet", skullet.AddComponent<MentorSkullet>());
		GameObject line = new GameObject("Line");
		line.transform.SetParent(bubbleObject.transform, false);
		SetField(bubble, "m_BubbleLine", line.AddComponent<RequestBubbleLine>());
		RequestBubbleChainWithLock chainLock = MakeChain<RequestBubbleChainWithLock>("Lock", bubbleObject.transform);
		SetField(chainLock, "m_Mentor", mentor);
		SetField(bubble, "m_Lock", chainLock);
		SetField(bubble, "m_Chains", new List<RequestBubbleChain> { MakeChain<RequestBubbleChain>("Chain", bubbleObject.transform) });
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
	/// The shoot-to-blow launcher as its prefab holds it, aiming from an arm pivot at the origin.
	/// </summary>
	private static ProjectileLauncher MakeLauncher(RequestBubbleController controller, out Transform arm)
	{
		GameObject launcherObject = new GameObject("ProjectileLauncher");
		ProjectileLauncher launcher = launcherObject.AddComponent<ProjectileLauncher>();
		SetField(launcher, "m_RequestBubbleController", controller);
		GameObject touchObject = new GameObject("Touch");
		touchObject.transform.parent = launcherObject.transform;
		touchObject.AddComponent<BoxCollider>();
		SetField(launcher, "m_TouchController", touchObject.AddComponent<ProjectileLauncherTouchController>());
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
	/// their chains, and the launcher, on the current step; difficulty 1 gives one chain of one
	/// hit per bubble.
	/// </summary>
	private static ProjectileLauncher MakeShootToBlow(List<RequestBubble> revealed, List<string> allRevealed, out RequestBubble cleoBubble, out RequestBubble bloodgoodBubble)
	{
		ShootToBlowBubbleContainer cleo = MakeBubbleLane(GameEnums.eMentor.CLEO_DE_NILE, 400f, out cleoBubble);
		ShootToBlowBubbleContainer bloodgood = MakeBubbleLane(GameEnums.eMentor.HEADMISTRESS_BLOODGOOD, -400f, out bloodgoodBubble);
		RequestBubbleController controller = new GameObject("RequestBubbleController").AddComponent<RequestBubbleController>();
		SetField(controller, "m_RequestBubbles", new List<RequestBubble> { cleoBubble, bloodgoodBubble });
		SetField(controller, "m_CenterRevealAnchors", new List<Transform> { MakePoint("Center0", Vector3.zero), MakePoint("Center1", Vector3.zero) });
		SetField(controller, "m_BubbleContainers", new List<RequestBubbleContainer> { cleo, bloodgood });
		Transform arm;
		ProjectileLauncher launcher = MakeLauncher(controller, out arm);
		EngineHost.RunFrame();

		controller.Initialize(1, onBubbleRevealed: revealed.Add, onAllBubblesRevealed: () => allRevealed.Add("all"));
		cleo.Initialize(1f);
		bloodgood.Initialize(1f);
		cleoBubble.ChangeState(RequestBubble.eBubbleState.MENTOR_WITH_LINE);
		bloodgoodBubble.ChangeState(RequestBubble.eBubbleState.MENTOR_WITH_LINE);
		controller.ActivateAllBubbleChains();
		EngineHost.RunFrames(10);
		Assert.Equal(RequestBubble.eBubbleState.MENTOR_LOCKED_WTIH_LINE, cleoBubble.BubbleState);

		launcher.Initialize(arm, null, null, arm, 1f);
		launcher.StartGame();
		return launcher;
	}
	#endregion

	#region Slice to fill
	[Fact]
	public void SliceToFill_ScenarioThrowsItsObjects_AndSlicingReportsTheGoodOne()
	{
		EngineHost.Reset();
		SliceableObject good, bad;
		TrailObject trail;
		SliceableObjectDispatcher dispatcher = MakeDispatcher(1f, 0f, out good, out bad, out trail);
		List<SliceableObject> sliced = new List<SliceableObject>();
		dispatcher.Initialize(sliced.Add, null);
		EngineHost.RunFrame();

		dispatcher.StartSpawning();
		RunUntilPeak(good);
		Assert.True(good.gameObject.activeSelf);
		Assert.False(bad.gameObject.activeSelf);
		Assert.InRange(good.transform.position.y, 150f, 210f);

		SwipeAt(good.transform.position);

		Assert.Equal(new[] { good }, sliced);
		Assert.False(good.gameObject.activeSelf);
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
	public void Slicing_DespawnAndPause_BurstsObjectsInPlayAndThrowsNothingUntilRestarted()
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
		dispatcher.StartSpawning();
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
	#endregion


	#region Shoot to blow
	[Fact]
	public void ShootToBlow_ProjectileLaunchedAtABubble_BurstsItAndCountsTowardTheRequest()
	{
		EngineHost.Reset();
		MakeMainCamera();
		LoadFlowAtStep(GameEnums.eCharacter.FRANKIE_STEIN, "FrankieSteinGameFlow", "ShootToBlowStep", "SHOOT_TO_BLOW_STEP");
		List<RequestBubble> revealed = new List<RequestBubble>();
		List<string> allRevealed = new List<string>();
		RequestBubble cleoBubble, bloodgoodBubble;
		ProjectileLauncher launcher = MakeShootToBlow(revealed, allRevealed, out cleoBubble, out bloodgoodBubble);

		launcher.Fire((cleoBubble.transform.parent.position - Vector3.zero).normalized);
		EngineHost.RunFrames(5);

		Assert.Equal(new[] { cleoBubble }, revealed);
		Assert.Equal(RequestBubble.eBubbleState.REVEALED_IN_PANEL, cleoBubble.BubbleState);
		Assert.Equal(0, cleoBubble.NumberOfChainsLeft);
		Assert.Equal(1, bloodgoodBubble.NumberOfChainsLeft);
		Assert.Empty(allRevealed);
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
