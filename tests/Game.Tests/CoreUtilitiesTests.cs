/*
 * Tests Timer counting, PauseManager holding the PhotoPosition sequence, SaveManager across
 * EngineHost resets, ConfigurationManager reads and the string-to-eMainMenuStateId conversion. The
 * test owns the Timer, so no component updates it: Tick runs an engine frame and then calls Update
 * by hand. The other tests rely on EngineHost frames alone. Reset with keepPersistentData acts as
 * a restart that keeps saved values, while a plain Reset drops them.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the persistent data and the game's timing rest on: Timer, SaveManager across a
/// restart, the configuration reads and the TypeSafeEnum lookup.
/// </summary>
public class CoreUtilitiesTests
{
    #region Helpers
    /// <summary>
    /// Runs one frame of the given length, then counts it on the timer as its owner's Update does.
    /// </summary>
    private static void Tick(Timer timer, float seconds)
    {
        // The frame runs first, so the Update that follows counts this frame's length. A 0.25 s
        // tick leaves 0.75 s of a 1 s timer.
        EngineHost.RunFrame(seconds);
        timer.Update();
    }
    #endregion

    [Fact]
    public void TimerCountsOnlyWhileRunningAndCallsDoneOnce()
    {
        EngineHost.Reset();
        int doneCalls = 0;
        // The 0 s given here is replaced by the 1 s passed to Start.
        Timer timer = new Timer(0f);
        timer.m_OnDone = () => doneCalls++;
        timer.Start(1f);

        Tick(timer, 0.25f);
        Assert.Equal(0.75f, timer.TimeLeft, 3);

        timer.Pause();
        // While paused, the 0.5 s frame is not counted and the timer still counts as started.
        Tick(timer, 0.5f);
        Assert.Equal(0.75f, timer.TimeLeft, 3);
        Assert.True(timer.IsStarted);

        timer.Resume();
        Tick(timer, 0.5f);
        // 0.25 + 0.5 = 0.75 s spent: the paused frame adds nothing.
        Assert.Equal(0.75f, timer.TimeSpent, 3);
        Assert.False(timer.IsDone);

        // 0.75 + 0.5 = 1.25 s overshoots the 1 s target. TimeLeft stays at 0 rather than -0.25,
        // the timer stops, and OnDone runs once.
        Tick(timer, 0.5f);
        Assert.True(timer.IsDone);
        Assert.False(timer.IsStarted);
        Assert.Equal(0f, timer.TimeLeft);
        Assert.Equal(1, doneCalls);

        // A tick after completion does not call OnDone again.
        Tick(timer, 0.5f);
        Assert.Equal(1, doneCalls);
    }

    [Fact]
    public void TimerStoppedOrResumedWithoutStartNeverFinishes()
    {
        EngineHost.Reset();
        bool done = false;
        Timer timer = new Timer(0.5f);
        timer.m_OnDone = () => done = true;

        // Resume without a prior Start does not begin counting.
        timer.Resume();
        Tick(timer, 1f);
        Assert.False(done);

        timer.Start();
        // Stop straight after Start cancels the run: a full second later the timer is neither done
        // nor has it called back.
        timer.Stop();
        Tick(timer, 1f);
        Assert.False(done);
        Assert.False(timer.IsDone);
    }

    [Fact]
    public void TimerRestartedFromItsDoneCallbackRunsAgain()
    {
        EngineHost.Reset();
        int doneCalls = 0;
        Timer timer = new Timer(0.5f);
        // Only the first completion restarts the timer, which limits the test to two runs.
        timer.m_OnDone = () => { doneCalls++; if (doneCalls == 1) timer.Start(); };
        timer.Start();

        Tick(timer, 0.5f);
        Assert.Equal(1, doneCalls);
        // The timer is started here only because the callback restarted it. A Start made inside
        // OnDone must survive the rest of the completion step.
        Assert.True(timer.IsStarted);

        Tick(timer, 0.5f);
        Assert.Equal(2, doneCalls);
    }

    [Fact]
    public void PauseManagerFreezesThePhotoSequenceUntilResumed()
    {
        EngineHost.Reset();
        PhotoPosition position = new GameObject("PhotoPosition").AddComponent<PhotoPosition>();
        position.transform.position = new Vector3(100f, 50f, 0f);
        bool flashDone = false;
        position.OnPhotoFlashDoneDelegate = () => flashDone = true;

        position.StartPhotoPositionSequence();
        // Starting the sequence moves the main camera to the position's x at once.
        Assert.Equal(100f, CameraManager.Instance.MainCamera.transform.position.x, 3);

        PauseManager.Instance.Pause();
        // 30 frames of 0.1 s is 3 s paused, and the flash has not finished.
        EngineHost.RunFrames(30, 0.1f);
        Assert.False(flashDone);

        PauseManager.Instance.Resume();
        // 1.5 s after Resume, the flash has finished.
        EngineHost.RunFrames(15, 0.1f);
        Assert.True(flashDone);
    }

    [Fact]
    public void EachSavedTypeSurvivesARestart()
    {
        EngineHost.Reset();
        SaveManager.Instance.Save("LastUsedPhotoId", "FrankieStein_MonsterHigh_1");
        SaveManager.Instance.Save("SliceToFillTutorialCompleted", true);
        SaveManager.Instance.Save("MainMenu_FTUX", false);

        EngineHost.Reset(keepPersistentData: true);
        // Each Load passes a default that differs from the saved value, so a match proves the
        // stored value was read.
        Assert.Equal("FrankieStein_MonsterHigh_1", SaveManager.Instance.Load("LastUsedPhotoId", string.Empty));
        Assert.True(SaveManager.Instance.Load("SliceToFillTutorialCompleted", false));
        Assert.False(SaveManager.Instance.Load("MainMenu_FTUX", true));
        Assert.True(SaveManager.Instance.Load("NeverSaved", true));

        // A plain Reset clears saved data, and Load falls back to its default.
        EngineHost.Reset();
        Assert.Equal(string.Empty, SaveManager.Instance.Load("LastUsedPhotoId", string.Empty));
    }

    [Fact]
    public void ConfigurationReadsTheFileAndFallsBackToTheDefault()
    {
        EngineHost.Reset();
        ConfigurationManager configuration = ConfigurationManager.Instance;

        // The defaults passed here differ from the expected values, so each result shows a value
        // read from the configuration file.
        Assert.True(configuration.GetBoolValue("FreePlayMode", false));
        Assert.Equal(1.2f, configuration.GetFloatValue("ShootToBlow_BubbleSpeed_2", 1f), 3);
        Assert.Equal(3, configuration.GetIntValue("ScreamToBurst_NumberOfChains_2", 0));
        // A list value comes back as an ArrayList whose first entry is a string.
        ArrayList rewardOrder = configuration.GetObjectValue("FrankieSteinRewardOrder", null) as ArrayList;
        Assert.Equal("FrankieSteinHair4", rewardOrder[0]);

        Assert.True(configuration.GetBoolValue("NoSuchKey", true));
        Assert.Equal(0.5f, configuration.GetFloatValue("NoSuchKey", 0.5f));
        Assert.Equal(7, configuration.GetIntValue("NoSuchKey", 7));
        // A value of another kind than asked gives the default too.
        Assert.Equal(4, configuration.GetIntValue("FreePlayMode", 4));
    }

    [Fact]
    public void TypeSafeEnumTurnsAFieldNameIntoThatField()
    {
        EngineHost.Reset();
        // The string converts implicitly to the very same static field instance.
        eMainMenuStateId state = "LOCATION_SELECT_STATE";
        Assert.Same(eMainMenuStateId.LOCATION_SELECT_STATE, state);
        Assert.Equal("ZOOM_IN_STATE", eMainMenuStateId.ZOOM_IN_STATE.ToString());

        eMainMenuStateId unknown = "NO_SUCH_STATE";
        // An unknown name converts to null rather than throwing.
        Assert.Null(unknown);
    }
}
