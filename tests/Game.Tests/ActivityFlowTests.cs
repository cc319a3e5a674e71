/*
 * Runs the app flow and its helpers end to end: FlowManager actions that open, close and refocus
 * views and popups, Context handing one State to the next, Subject notifying observers,
 * AchievementManager completing and saving achievements, and whole activity flows driven through
 * StepManager. Every test starts with Setup, or StartOnMainMenu, which calls it, so the engine and
 * the shared logs start empty. Views are registered as inactive template GameObjects in place of
 * prefabs. The logging subclasses write each life-cycle call to one static list that asserts
 * compare in order. EngineHost.RunFrame advances frames between steps so updates and destruction
 * take effect.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The app flow (FlowManager between views and popups), the states of a context, observers and
/// achievements, on the engine stand-in with the app flow and achievements data of src/Resources.
/// </summary>
public class ActivityFlowTests
{
    #region Test views
    /// <summary>
    /// Logs its life cycle as "name:Event" so a test can see what FlowManager called.
    /// </summary>
    private class LoggingView : View
    {
        /// <summary>
        /// Static, so every LoggingView and subclass writes to the same list and a test sees the
        /// order of calls across several views; tests clear it again after setup navigation so only
        /// the calls under test remain.
        /// </summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>
        /// Each override calls the base first, so FlowManager's own handling runs before the entry
        /// is logged; the entry uses the view's object name, which the asserts expect to be the
        /// node name ("MainMenu"), not the key the template was registered under ("MAIN_MENU").
        /// </summary>
        public override void OnViewLoaded(Dictionary<string, object> parameters)
        {
            base.OnViewLoaded(parameters);
            Log.Add(name + ":Loaded");
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Log.Add(name + ":Opened");
        }

        /// <summary>
        /// Logged after the base call; in the popup test this entry comes before the popup's Loaded
        /// entry, which shows focus is taken before the popup loads.
        /// </summary>
        protected override void StartFocusLosingSequence()
        {
            base.StartFocusLosingSequence();
            Log.Add(name + ":FocusLost");
        }

        protected override void OnFocusGain()
        {
            base.OnFocusGain();
            Log.Add(name + ":FocusGained");
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Log.Add(name + ":Closed");
        }
    }

    /// <summary>
    /// A popup that, like PausePopupView, adds a navigation key to its own parameters while closing.
    /// </summary>
    private class NavigatingPopup : LoggingView
    {
        /// <summary>
        /// The key is added before the base call so it is already among the popup's parameters
        /// while closing continues; the popup test then finds it on the view that regains focus.
        /// </summary>
        protected override void StartClosingSequence()
        {
            m_Parameters.Add("STEP_NAVIGATION_KEY", "PREVIOUS_STEP");
            base.StartClosingSequence();
        }
    }

    /// <summary>
    /// A view whose opening animation ends only when the test says so.
    /// </summary>
    private class AnimatedView : LoggingView
    {
        /// <summary>
        /// Skipping the base call leaves the opening unfinished, so FlowManager stays busy until
        /// EndAnimation runs the base sequence.
        /// </summary>
        protected override void StartOpeningSequence()
        {
            Log.Add(name + ":Animating");
        }

        public void EndAnimation()
        {
            base.StartOpeningSequence();
        }
    }

    /// <summary>
    /// A state that counts its UpdateState calls and marks itself done when the count reaches
    /// m_UpdatesBeforeDone, logging begin and end by StateId.
    /// </summary>
    private class CountingState : State
    {
        public static readonly List<string> Log = new List<string>();
        public string m_NextStateId;
        /// <summary>
        /// The counter is 1 after the first update and only grows, so the default -1 is never
        /// matched and such a state never finishes on its own.
        /// </summary>
        public int m_UpdatesBeforeDone = -1;
        private int m_Updates;

        public override void OnBegin()
        {
            // Reset on each begin so a state that is entered again counts from zero.
            m_Updates = 0;
            Log.Add(StateId + ":Begin");
        }

        public override void UpdateState()
        {
            m_Updates++;
            if (m_Updates == m_UpdatesBeforeDone)
            {
                // Setting the base flag is what lets Context end this state and move to the one
                // GetNextStateId names.
                m_IsDone = true;
            }
        }

        public override void OnEnd()
        {
            Log.Add(StateId + ":End");
        }

        public override string GetNextStateId()
        {
            return m_NextStateId;
        }
    }

    /// <summary>
    /// Records each args value in order after the base handling, so a test can compare exactly
    /// which notifications arrived.
    /// </summary>
    private class RecordingObserver : SubjectObserver
    {
        public readonly List<object> Received = new List<object>();

        public override void OnNotify(ISubject subject, object args)
        {
            base.OnNotify(subject, args);
            Received.Add(args);
        }
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Clears both static logs as well as the engine, so entries from an earlier test never reach a
    /// later test's asserts.
    /// </summary>
    private static void Setup()
    {
        EngineHost.Reset();
        LoggingView.Log.Clear();
        CountingState.Log.Clear();
    }

    /// <summary>
    /// Gives FlowManager an inactive GameObject holding the view type, in place of the view's prefab.
    /// </summary>
    private static void RegisterView<T>(string viewKey) where T : View
    {
        // Named by the view key and kept inactive, it serves in place of the prefab FlowManager
        // would otherwise load for that key.
        GameObject template = new GameObject(viewKey);
        template.SetActive(false);
        template.AddComponent<T>();
        FlowManager.Instance.RegisterView(viewKey, template);
    }

    private static Dictionary<string, object> Parameters(string key, object value)
    {
        return new Dictionary<string, object> { { key, value } };
    }
    #endregion

    /// <summary>
    /// Opens the main menu with a parameter, then the gallery; expects FROM to name the view left
    /// (the launcher first, then MAIN_MENU), the passed parameter to arrive, and FromViewKey and
    /// PreviousActionKey to record the last move.
    /// </summary>
    [Fact]
    public void TriggerAction_OpensTheTargetView_WithFromAndPreviousActionKey()
    {
        Setup();
        RegisterView<LoggingView>("MAIN_MENU");
        RegisterView<ActivityConfigView>("GHOULLERY");

        Assert.True(FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU", Parameters("MainMenuCharacter", "Draculaura")));
        View mainMenu = FlowManager.Instance.CurrentView;
        Assert.Equal("MainMenu", FlowManager.Instance.CurrentViewNode.Name);
        Assert.Equal("APP_LAUNCHER", mainMenu.Parameters["FROM"]);
        Assert.Equal("Draculaura", mainMenu.Parameters["MainMenuCharacter"]);

        Assert.True(FlowManager.Instance.TriggerAction("GO_TO_GHOULLERY"));
        // The old view is checked only after a frame: its == null compare uses the engine Object's
        // equality, which turns true once the destroyed view is gone.
        EngineHost.RunFrame();

        Assert.IsType<ActivityConfigView>(FlowManager.Instance.CurrentView);
        Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentView.Parameters["FROM"]);
        Assert.Equal("MAIN_MENU", FlowManager.Instance.FromViewKey);
        Assert.Equal("GO_TO_GHOULLERY", FlowManager.Instance.PreviousActionKey);
        Assert.False(FlowManager.Instance.IsBusy);
        // Only the main menu appears because ActivityConfigView does not log; the gallery's own
        // calls never reach this list.
        Assert.Equal(new[] { "MainMenu:Loaded", "MainMenu:Opened", "MainMenu:Closed" }, LoggingView.Log);
        Assert.True(mainMenu == null);
    }

    [Fact]
    public void TriggerAction_RefusesUnknownActionsAndViewsWithoutPrefab()
    {
        Setup();
        RegisterView<LoggingView>("MAIN_MENU");
        FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU");

        // An action the current node does not have, and a view whose prefab is not shipped.
        Assert.False(FlowManager.Instance.TriggerAction("GO_TO_NOWHERE"));
        Assert.False(FlowManager.Instance.TriggerAction("GO_TO_STORE"));

        // Both refused actions leave the current node, its open view, the busy flag and the
        // previous action key exactly as the first action set them.
        Assert.Equal("MainMenu", FlowManager.Instance.CurrentViewNode.Name);
        Assert.True(FlowManager.Instance.CurrentView.IsOpened);
        Assert.False(FlowManager.Instance.IsBusy);
        Assert.Equal("GO_TO_MAIN_MENU", FlowManager.Instance.PreviousActionKey);
    }

    /// <summary>
    /// A popup opened over a step view takes its focus without closing it; closing the popup
    /// returns focus to that same instance with the closing parameters added.
    /// </summary>
    [Fact]
    public void Popup_TakesTheFocus_AndHandsItBackWithItsParametersAndFrom()
    {
        Setup();
        RegisterView<LoggingView>("MAIN_MENU");
        RegisterView<LoggingView>("SELECTION_STEP");
        RegisterView<NavigatingPopup>("PAUSE_POPUP");
        FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU");
        FlowManager.Instance.TriggerAction("GO_TO_SELECTION_STEP");
        View stepView = FlowManager.Instance.CurrentView;
        LoggingView.Log.Clear();

        FlowManager.Instance.TriggerAction("GO_TO_PAUSE_POPUP");
        Assert.Equal("PausePopup", FlowManager.Instance.CurrentViewNode.Name);
        Assert.Equal("SELECTION_STEP", FlowManager.Instance.CurrentView.Parameters["FROM"]);
        Assert.False(stepView.HasFocus);

        // The parameter passed with CLOSE, FROM set to the popup's key and the key the popup added
        // while closing all end up in the step view's parameters.
        FlowManager.Instance.TriggerAction("CLOSE", Parameters("MultipleChoiceChosenId", "FrankieSteinHair4"));

        Assert.Same(stepView, FlowManager.Instance.CurrentView);
        Assert.True(stepView.HasFocus);
        Assert.Equal("PAUSE_POPUP", stepView.Parameters["FROM"]);
        Assert.Equal("FrankieSteinHair4", stepView.Parameters["MultipleChoiceChosenId"]);
        Assert.Equal("PREVIOUS_STEP", stepView.Parameters["STEP_NAVIGATION_KEY"]);
        Assert.Equal("PAUSE_POPUP", FlowManager.Instance.FromViewKey);
        Assert.Equal("CLOSE", FlowManager.Instance.PreviousActionKey);
        // The step view is never reloaded or reopened: it loses focus, the popup loads, opens and
        // closes, then the step view regains focus.
        Assert.Equal(new[] { "SelectionStep:FocusLost", "PausePopup:Loaded", "PausePopup:Opened", "PausePopup:Closed", "SelectionStep:FocusGained" }, LoggingView.Log);
    }

    [Fact]
    public void Popup_ClosingItselfWhileLoading_DoesNotOpen_AndHandsTheFocusBack()
    {
        Setup();
        new GameObject("GUICamera").AddComponent<Camera>();
        RegisterView<LoggingView>("MAIN_MENU");
        RegisterView<LoggingView>("SELECTION_STEP");
        RegisterView<MultipleChoicePopup>("MULTIPLE_CHOICE_POPUP");
        FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU");
        FlowManager.Instance.TriggerAction("GO_TO_SELECTION_STEP");
        View stepView = FlowManager.Instance.CurrentView;
        LoggingView.Log.Clear();

        // MultipleChoicePopup closes itself in OnViewLoaded when it has fewer than two choices.
        FlowManager.Instance.TriggerAction("GO_TO_MULTIPLE_CHOICE_POPUP", Parameters("MultipleChoices", new List<MultipleChoice>()));

        Assert.Same(stepView, FlowManager.Instance.CurrentView);
        Assert.False(FlowManager.Instance.IsBusy);
        Assert.Equal("MULTIPLE_CHOICE_POPUP", stepView.Parameters["FROM"]);
        // The popup type does not log, so only the step view's focus entries appear; the next
        // action being accepted shows the flow was not left busy.
        Assert.Equal(new[] { "SelectionStep:FocusLost", "SelectionStep:FocusGained" }, LoggingView.Log);
        Assert.True(FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU"));
    }

    /// <summary>
    /// A view still animating its opening keeps FlowManager busy; actions are refused until the
    /// sequence ends.
    /// </summary>
    [Fact]
    public void IsBusy_UntilTheOpeningSequenceEnds_AndActionsMeanwhileAreRefused()
    {
        Setup();
        RegisterView<AnimatedView>("MAIN_MENU");
        RegisterView<LoggingView>("GHOULLERY");

        FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU");
        Assert.True(FlowManager.Instance.IsBusy);
        // While busy the action returns false and the current node stays the main menu.
        Assert.False(FlowManager.Instance.TriggerAction("GO_TO_GHOULLERY"));

        ((AnimatedView)FlowManager.Instance.CurrentView).EndAnimation();
        Assert.False(FlowManager.Instance.IsBusy);
        Assert.True(FlowManager.Instance.TriggerAction("GO_TO_GHOULLERY"));
        Assert.Equal("Ghoullery", FlowManager.Instance.CurrentViewNode.Name);
    }

    /// <summary>
    /// Trace: the first frame gives one update (count 1, not done); on the second the count reaches
    /// 2, the state is done, so it ends and the state named by its next id begins.
    /// </summary>
    [Fact]
    public void Context_HandsADoneStateToTheStateItsNextIdNames()
    {
        Setup();
        GameObject contextObject = new GameObject("Context");
        Context context = contextObject.AddComponent<Context>();
        CountingState zoom = new GameObject("Zoom").AddComponent<CountingState>();
        zoom.transform.parent = contextObject.transform;
        zoom.StateId = "ZOOM_IN_STATE";
        zoom.m_NextStateId = "LOCATION_SELECT_STATE";
        zoom.m_UpdatesBeforeDone = 2;
        CountingState location = new GameObject("Location").AddComponent<CountingState>();
        location.transform.parent = contextObject.transform;
        location.StateId = "LOCATION_SELECT_STATE";

        context.SetCurrentState("ZOOM_IN_STATE");
        EngineHost.RunFrame();
        Assert.Same(zoom, context.CurrentState);

        EngineHost.RunFrame();
        Assert.Same(location, context.CurrentState);
        // A done state without a next id stays current.
        EngineHost.RunFrames(3);
        // Three more frames change nothing: the location state has no done count and no next id.
        Assert.Same(location, context.CurrentState);
        Assert.Equal(new[] { "ZOOM_IN_STATE:Begin", "ZOOM_IN_STATE:End", "LOCATION_SELECT_STATE:Begin" }, CountingState.Log);
    }

    /// <summary>
    /// Observers registered twice, unregistered, or destroyed are checked against one notification
    /// before and one after those changes.
    /// </summary>
    [Fact]
    public void Subject_NotifiesItsObservers_UntilTheyUnregisterOrAreDestroyed()
    {
        Setup();
        Subject subject = new GameObject("Subject").AddComponent<Subject>();
        RecordingObserver kept = new GameObject("Kept").AddComponent<RecordingObserver>();
        RecordingObserver removed = new GameObject("Removed").AddComponent<RecordingObserver>();
        RecordingObserver destroyed = new GameObject("Destroyed").AddComponent<RecordingObserver>();
        subject.RegisterObserver(kept);
        subject.RegisterObserver(kept);
        subject.RegisterObserver(removed);
        subject.RegisterObserver(destroyed);

        subject.NotifyObservers(1);
        subject.UnregisterObserver(removed);
        UnityEngine.Object.Destroy(destroyed.gameObject);
        EngineHost.RunFrame();
        subject.NotifyObservers(2);

        // Registered twice yet receiving each value once, the kept observer shows a duplicate
        // registration gives no second notification.
        Assert.Equal(new object[] { 1, 2 }, kept.Received);
        Assert.Equal(new object[] { 1 }, removed.Received);
        // The destroyed observer's object was removed during the frame run before the second
        // notification, so it receives only the first.
        Assert.Equal(new object[] { 1 }, destroyed.Received);
    }

    /// <summary>
    /// Achievements for a character come in a fixed order; setting IsCompleted marks the reward
    /// earned and moves the next incomplete one forward.
    /// </summary>
    [Fact]
    public void Achievements_CompleteInOrder_AndStaySavedUntilReset()
    {
        Setup();
        Achievement first = AchievementManager.Instance.FindNextIncompleteAchievement("FrankieStein");
        Assert.Equal("FrankieSteinHair4", first.Rewards[0].m_RewardName);
        Assert.True(AchievementManager.Instance.IsReward("FrankieSteinHair4"));
        Assert.False(AchievementManager.Instance.IsRewardEarned("FrankieSteinHair4"));

        first.IsCompleted = true;

        Assert.True(AchievementManager.Instance.IsRewardEarned("FrankieSteinHair4"));
        Assert.Equal("FrankieSteinShirt4", AchievementManager.Instance.FindNextIncompleteAchievement("FrankieStein").Rewards[0].m_RewardName);
        Assert.True(AchievementManager.Instance.IsRewardOfAchievement("FrankieSteinShirt4", AchievementManager.Instance.FindNextIncompleteAchievement("FrankieStein").Name));
        // A character with no achievements gives null rather than throwing.
        Assert.Null(AchievementManager.Instance.FindNextIncompleteAchievement("Unknown"));

        // A restart on the same device reads the completion back.
        EngineHost.Reset(true);
        // Reset(true) keeps the saved data, so completion written by the setter is read back after
        // the restart.
        Assert.True(AchievementManager.Instance.GetAchievements("FrankieStein")[first.Name].IsCompleted);
        Assert.Equal("DraculauraHair4", AchievementManager.Instance.FindNextIncompleteAchievement("Draculaura").Rewards[0].m_RewardName);

        AchievementManager.Instance.ResetAchievements("FrankieStein");
        EngineHost.Reset(true);
        // ResetAchievements clears the saved completion, so after another restart the first
        // achievement is the next incomplete one again.
        Assert.Equal(first.Name, AchievementManager.Instance.FindNextIncompleteAchievement("FrankieStein").Name);
    }

    /// <summary>
    /// Completing one character's achievement earns only its reward; another character's reward is
    /// still a reward but unearned, in AchievementManager and in RequestManager.
    /// </summary>
    [Fact]
    public void ARewardEarnedByOneCharacter_IsEarnedForItAlone()
    {
        Setup();
        AchievementManager.Instance.FindNextIncompleteAchievement("Draculaura").IsCompleted = true;

        Assert.True(AchievementManager.Instance.IsRewardEarned("DraculauraHair4"));
        Assert.True(AchievementManager.Instance.IsReward("ClawdeenWolfHair4"));
        Assert.False(AchievementManager.Instance.IsRewardEarned("ClawdeenWolfHair4"));
        Assert.False(RequestManager.Instance.IsRewardUnlocked("ClawdeenWolfHair4"));
    }

    #region Activity flow job
    /// <summary>
    /// A step that asks to be passed over when going back, as a derived step may.
    /// </summary>
    private class SkippedOnPreviousStep : Step
    {
        public override bool ShouldSkipStepOnPrevious()
        {
            // Always true, so GoToPreviousStep passes over this step whatever its place.
            return true;
        }
    }

    /// <summary>
    /// A new start of the game (the plain singletons RequestManager and CharacterProgressionManager
    /// built anew and initialized as AppLauncher does), with the step views given to FlowManager
    /// and the main menu open.
    /// </summary>
    private static void StartOnMainMenu()
    {
        Setup();
        foreach (Type type in new[] { typeof(RequestManager), typeof(CharacterProgressionManager) })
        {
            // Both singletons keep m_Instance private and static, so reflection clears it and the
            // following Instance use with Initialize starts from a new object.
            FieldInfo instance = type.GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic);
            // RequestManager's finalizer clears m_Instance: a dropped one must not clear the next.
            if (instance.GetValue(null) != null)
            {
                GC.SuppressFinalize(instance.GetValue(null));
            }
            instance.SetValue(null, null);
        }
        RequestManager.Instance.Initialize();
        CharacterProgressionManager.Instance.Initialize();
        // Every step view key the tested flows open, registered as logging templates so each step
        // can be opened without its prefab.
        foreach (string key in new[] { "MAIN_MENU", "GHOULLERY", "SELECTION_STEP", "COLORING_STEP", "SHOOT_TO_BLOW_STEP", "SLICE_TO_FILL_STEP", "PHOTO_TAKING_STEP", "JUDGING_EVALUATION_STEP" })
        {
            RegisterView<LoggingView>(key);
        }
        FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU");
    }

    /// <summary>
    /// Loads a flow with the parameters MapLocation.LaunchGameFlow passes, under the name it builds.
    /// </summary>
    private static void LoadFlow(GameEnums.eCharacter character, bool freePlay = false)
    {
        // The flow asset name is the character's asset name, then "FreePlay" in free play, then
        // "GameFlow"; a plain flow for one character is "DraculauraGameFlow", as the
        // default-request test loads directly.
        string flowName = StepActivitiesEnums.EnumToAssetName(character.ToString()) + (freePlay ? "FreePlay" : "") + "GameFlow";
        StepManager.Instance.LoadGameFlow(flowName, new Dictionary<string, object> { { "CharacterType", character }, { "SelectedLocation", GameEnums.eLocation.MONSTER_HIGH }, { "FreePlayMode", freePlay } });
    }

    /// <summary>
    /// The step the open view was given, with its scene node and component type, e.g.
    /// "SelectionStep/Hair".
    /// </summary>
    private static string OpenStep()
    {
        // Also checks that the view was given the step StepManager holds as current, so every step
        // read verifies view and manager agree.
        Step step = (Step)FlowManager.Instance.CurrentView.Parameters["STEP"];
        Assert.Same(StepManager.Instance.GetCurrentStep(), step);
        return FlowManager.Instance.CurrentViewNode.Name + "/" + step.CurrentComponentType;
    }

    private static Dictionary<string, object> Selection(string key, string item)
    {
        // A selection is a one-item list under the step's key; an empty item is how the skip test
        // gives an empty required selection.
        return new Dictionary<string, object> { { key, new List<string> { item } } };
    }
    #endregion

    /// <summary>
    /// Moves one step forward and back, then forward to the last step and past it, checking each
    /// opened view and the final return to the main menu.
    /// </summary>
    [Fact]
    public void ActivityFlow_RunsItsStepsForwardAndBack_ThenEndsOnTheMainMenu()
    {
        StartOnMainMenu();
        LoadFlow(GameEnums.eCharacter.FRANKIE_STEIN);

        Assert.Equal("SelectionStep/Hair", OpenStep());
        Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentView.Parameters["FROM"]);
        Assert.Equal("NEXT_STEP", FlowManager.Instance.CurrentView.Parameters["STEP_NAVIGATION_KEY"]);
        Assert.Equal("FrankieStein_Hair4", StepManager.Instance.GameFlow.CurrentAchievement.Name);

        List<string> steps = new List<string>();
        StepManager.Instance.GoToNextStep(Selection("Hair", "FrankieSteinHair2"));
        steps.Add(OpenStep());
        StepManager.Instance.GoToPreviousStep();
        Assert.Equal("PREVIOUS_STEP", FlowManager.Instance.CurrentView.Parameters["STEP_NAVIGATION_KEY"]);
        steps.Add(OpenStep());
        while (!StepManager.Instance.IsLastStep())
        {
            StepManager.Instance.GoToNextStep();
            steps.Add(OpenStep());
        }
        StepManager.Instance.GoToNextStep();

        // The coloring step opened by the selection, the return to the selection, its reopening,
        // then each later step once, with the photo step last.
        Assert.Equal(new[] { "ColoringStep/Hair", "SelectionStep/Hair", "ColoringStep/Hair", "SelectionStep/Shirt", "SelectionStep/Skirt", "SelectionStep/Shoes", "SelectionStep/Acc", "ShootToBlowStep/ShootToBlow", "JudgingEvaluationStep/Judging", "PhotoTakingStep/Photo" }, steps);
        Assert.Equal("MainMenu", FlowManager.Instance.CurrentViewNode.Name);
        Assert.Equal("GO_TO_MAIN_MENU", FlowManager.Instance.PreviousActionKey);
        Assert.Equal("PHOTO_TAKING_STEP", FlowManager.Instance.FromViewKey);
        // Passing the last step ends the flow with SUCCESS under the end-flow key on the main menu
        // view.
        Assert.Equal("SUCCESS", FlowManager.Instance.CurrentView.Parameters[StepManager.STEP_ACTIVITIES_END_FLOW_EVENT_KEY]);
    }

    /// <summary>
    /// A flow loaded with null parameters, or with a location but no character, expects the
    /// FRANKIE_STEIN request and achievement; the location given in the second load is kept.
    /// </summary>
    [Fact]
    public void AFlowLoadedWithoutParametersOrWithoutACharacter_RunsWithTheDefaultCharactersRequest()
    {
        StartOnMainMenu();
        foreach (Dictionary<string, object> parameters in new[] { null, Parameters("SelectedLocation", GameEnums.eLocation.HAUNTLYWOOD) })
        {
            StepManager.Instance.LoadGameFlow("DraculauraGameFlow", parameters);

            GameFlow flow = StepManager.Instance.GameFlow;
            Assert.Equal("SelectionStep/Hair", OpenStep());
            Assert.Equal(GameEnums.eCharacter.FRANKIE_STEIN, flow.Character);
            Assert.Equal("FrankieStein_Hair4", flow.CurrentAchievement.Name);
            Assert.NotEmpty(flow.CurrentRequest.RequestItems);
            // Each item of the request gets one reminder, so their counts match.
            Assert.Equal(flow.CurrentRequest.RequestItems.Count, flow.Reminders.Count);
        }
        Assert.Equal(GameEnums.eLocation.HAUNTLYWOOD, StepManager.Instance.GameFlow.Location);
    }

    [Fact]
    public void NextStep_SkipsAStepWhoseRequiredSelectionIsEmpty()
    {
        StartOnMainMenu();
        LoadFlow(GameEnums.eCharacter.DRACULAURA);

        StepManager.Instance.GoToNextStep(Selection("Hair", ""));

        Assert.Equal("SelectionStep/Shirt", OpenStep());
        // An empty hair choice passes over the coloring step at index 1 and lands on index 2.
        Assert.Equal(2, StepManager.Instance.CurrentStepIndex);
    }

    [Fact]
    public void PreviousStep_PassesOverStepsThatAskForIt()
    {
        StartOnMainMenu();
        LoadFlow(GameEnums.eCharacter.FRANKIE_STEIN);
        // Replacing the step at index 1 makes it ask to be skipped when going back.
        StepManager.Instance.GameFlow.Steps[1] = new SkippedOnPreviousStep();
        StepManager.Instance.GoToNextStep();
        StepManager.Instance.GoToNextStep();
        Assert.Equal("SelectionStep/Shirt", OpenStep());

        StepManager.Instance.GoToPreviousStep();

        // Going back from index 2 passes over index 1 and lands on 0.
        Assert.Equal(0, StepManager.Instance.CurrentStepIndex);
        Assert.Equal("SelectionStep/Hair", OpenStep());
    }

    /// <summary>
    /// Home clicked before the loop completes ends on the main menu whatever was earned; otherwise
    /// 1 and 12 earned rewards lead to the gallery and 2 to the main menu; every case ends with
    /// FAIL.
    /// </summary>
    [Theory]
    [InlineData(true, 0, "GO_TO_MAIN_MENU_HOME", "MainMenu")]
    [InlineData(false, 12, "GO_TO_GHOULLERY_LOOP_COMPLETED", "Ghoullery")]
    [InlineData(false, 1, "GO_TO_GHOULLERY_LOOP_COMPLETED", "Ghoullery")]
    [InlineData(false, 2, "GO_TO_MAIN_MENU_LOOP_COMPLETED", "MainMenu")]
    public void EndAction_IsHomeBeforeLoopCompleted_ThenByTheRewardsEarned(bool homeClicked, int rewardsEarned, string endAction, string endNode)
    {
        StartOnMainMenu();
        for (int i = 0; i < rewardsEarned; i++)
        {
            // Each call counts one earned reward for the character before its free-play flow
            // loads.
            CharacterProgressionManager.Instance.OnRewardEarned(GameEnums.eCharacter.LAGOONA_BLUE, null);
        }
        LoadFlow(GameEnums.eCharacter.LAGOONA_BLUE, true);

        if (homeClicked)
        {
            StepManager.Instance.HomeButtonClicked();
        }
        StepManager.Instance.LoopCompleted();
        StepManager.Instance.ExitCustomization();

        Assert.Equal(endAction, FlowManager.Instance.PreviousActionKey);
        Assert.Equal(endNode, FlowManager.Instance.CurrentViewNode.Name);
        Assert.Equal("FAIL", FlowManager.Instance.CurrentView.Parameters[StepManager.STEP_ACTIVITIES_END_FLOW_EVENT_KEY]);
    }

    [Fact]
    public void AddingTheRequiredItem_CompletesTheRequirement_AndOnlyASuccessfulEndMarksTheAchievement()
    {
        StartOnMainMenu();
        LoadFlow(GameEnums.eCharacter.CLAWDEEN_WOLF);
        Step step = StepManager.Instance.GetCurrentStep();
        Achievement achievement = StepManager.Instance.GameFlow.CurrentAchievement;

        // Adding the required item completes the first requirement and removing it undoes that.
        step.AddItem("ClawdeenWolfHair4");
        Assert.True(achievement.Requirements[0].IsCompleted);
        step.RemoveItem("ClawdeenWolfHair4");
        Assert.False(achievement.Requirements[0].IsCompleted);

        // PhotoTakingStepView completes the achievement; leaving early does not mark it.
        achievement.IsCompleted = true;
        StepManager.Instance.ExitCustomization();
        // Leaving early does not mark the last achievement as completed, even though it was set
        // completed.
        Assert.False(StepManager.Instance.IsLastAchievementCompleted);

        LoadFlow(GameEnums.eCharacter.CLAWDEEN_WOLF);
        // The reload starts on the next achievement because the first one's completion was kept.
        Assert.Equal("ClawdeenWolf_Shirt4", StepManager.Instance.GameFlow.CurrentAchievement.Name);
        StepManager.Instance.GameFlow.CurrentAchievement.IsCompleted = true;
        while (!StepManager.Instance.IsLastStep())
        {
            StepManager.Instance.GoToNextStep();
        }
        StepManager.Instance.GoToNextStep();
        // Only passing the last step with a completed achievement marks it and ends with SUCCESS.
        Assert.True(StepManager.Instance.IsLastAchievementCompleted);
        Assert.Equal("SUCCESS", FlowManager.Instance.CurrentView.Parameters[StepManager.STEP_ACTIVITIES_END_FLOW_EVENT_KEY]);
    }
}
