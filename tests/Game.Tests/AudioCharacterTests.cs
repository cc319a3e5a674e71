/*
 * Tests Character behaviour changes, VOController playback and queueing, AudioManager looping
 * effects and LocalizationManager text. Every test first calls EngineHost.Reset, so each one
 * starts with fresh singletons. Time moves only through EngineHost frames, so each duration in an
 * assertion is really a count of frames. Character tests build a root object whose child "Model"
 * holds an Animation of one-second clips. The VO and looping tests play AudioClips that are built
 * in memory. Most tests check state twice: right after a call, to see what happens at once, and
 * again after frames have run, to see what the updates did.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Characters and their behaviours, voice-overs, looping effects and localized text, on the
/// engine stand-in with the character animation and strings data of src/Resources.
/// </summary>
public class AudioCharacterTests
{
	#region Helpers
	/// <summary>
	/// About 30 frames a second. RunSeconds rounds up, so a request for 1.3 s runs at least 39 of
	/// these frames.
	/// </summary>
	private const float FRAME = 1f / 30f;

	/// <summary>
	/// A character whose model has clips of those names, each lasting one second.
	/// </summary>
	private static Character CreateCharacter(out Animation animation, params string[] clipNames)
	{
		// The Animation sits on a child object, not on the root that gets the Character.
		GameObject root = new GameObject("Character");
		GameObject model = new GameObject("Model");
		model.transform.SetParent(root.transform);
		animation = model.AddComponent<Animation>();
		foreach (string clipName in clipNames)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = clipName;
			// Each clip lasts one second, so running 1.3 s is enough to pass the end of a clip
			// started by a behaviour.
			clip.length = 1f;
			animation.AddClip(clip, clipName);
		}
		// The Character is added only after every clip is in place on the model's Animation.
		return root.AddComponent<Character>();
	}

	private static AudioClip Clip(string name, float seconds)
	{
		// Mono, 1000 samples a second, so the sample count is seconds * 1000. For example, 1f
		// gives 1000 samples, which is one second of sound.
		return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	}

	private static void RunSeconds(float seconds)
	{
		// CeilToInt makes sure the time run is never shorter than asked. For example, 0.5 s
		// becomes exactly 15 frames.
		EngineHost.RunFrames(Mathf.CeilToInt(seconds / FRAME), FRAME);
	}

	private static bool IsPlayingClip(GameObject owner, AudioClip clip)
	{
		// An object can carry several AudioSources. A clip counts as playing only if some source
		// both holds that clip and is playing.
		foreach (AudioSource source in owner.GetComponents<AudioSource>())
		{
			if (source.clip == clip && source.isPlaying)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Jobs
	[Fact]
	public void CharacterPlaysFeedbackFromItsDataThenReturnsToIdle()
	{
		EngineHost.Reset();
		Animation animation;
		Character character = CreateCharacter(out animation, "IdleNormal", "ItemRevealed");

		// IdleNormal must be playing right away, before any frame has run.
		character.PlayIdleBehaviour();
		Assert.True(animation.IsPlaying("IdleNormal"));

		// The clip name ItemRevealed is not given by the test. The behaviour has to pick it
		// itself, and it starts synchronously.
		character.ChangeBehaviour(new StepFeedbackBehaviour());
		Assert.True(animation.IsPlaying("ItemRevealed"));

		// 1.3 s is past the end of the one-second feedback clip. The character is expected to have
		// switched back to IdleBehaviour and to have stopped the feedback clip.
		RunSeconds(1.3f);
		Assert.IsType<IdleBehaviour>(character.CharacterBehaviour);
		Assert.True(animation.IsPlaying("IdleNormal"));
		Assert.False(animation.IsPlaying("ItemRevealed"));
	}

	[Fact]
	public void VOLinesPlayOneAtATimeAndASequenceCallsBackAtItsEnd()
	{
		EngineHost.Reset();
		VOController vo = VOController.Instance;
		string[] sequence = VOConstants.MAINMENU_MAP_FIRST_TIME_SEQUENCE;
		AudioClip[] clips = { Clip("a", 1f), Clip("b", 1f), Clip("c", 1f) };
		int sequenceEnded = 0;

		vo.PlayVOSequence(sequence, false, true, 0f, 0f, clips, () => sequenceEnded++);

		// The first path is read straight after the call, so the first line must start without
		// waiting for a frame.
		List<string> heard = new List<string> { vo.CurrentVOPath };
		// 100 frames of 1/30 s: three one-second clips take 90 frames, and 10 more are left for
		// the end of the sequence.
		for (int i = 0; i < 3 * 30 + 10; i++)
		{
			EngineHost.RunFrame(FRAME);
			// A path is recorded only when it changes to a new non-null value. Two identical paths
			// in a row would therefore be recorded as one entry.
			if (vo.CurrentVOPath != null && vo.CurrentVOPath != heard[heard.Count - 1])
			{
				heard.Add(vo.CurrentVOPath);
			}
		}

		Assert.Equal(sequence, heard);
		// The sequence callback must run exactly once, after its last line, and not once per line.
		Assert.Equal(1, sequenceEnded);
		Assert.False(vo.IsVOPlaying);
	}

	[Fact]
	public void RandomVONeverRepeatsTheLastLine()
	{
		EngineHost.Reset();
		VOController vo = VOController.Instance;
		// -1 before the first pick, so it matches no index. After each call it holds the index
		// that was chosen.
		int lastUsedIndex = -1;
		string previous = null;

		for (int i = 0; i < 40; i++)
		{
			vo.PlayRandomVONotSameTwiceInARow(VOConstants.DRESS_UP_MENTOR_HINT_ALL, ref lastUsedIndex, false, true, startMuted: true);
			Assert.NotEqual(previous, vo.CurrentVOPath);
			// The ref index must point at the very line now playing. This ties the value written
			// back to the path that was picked.
			Assert.Equal(VOConstants.DRESS_UP_MENTOR_HINT_ALL[lastUsedIndex], vo.CurrentVOPath);
			previous = vo.CurrentVOPath;
		}
	}

	[Fact]
	public void LocalizedTextShowsTheStringOfTheCurrentLanguage()
	{
		EngineHost.Reset();
		GameObject label = new GameObject("Label");
		TextMesh textMesh = label.AddComponent<TextMesh>();
		LocalizedText localizedText = label.AddComponent<LocalizedText>();
		// The key is set after AddComponent, and the text is checked only after one frame has run.
		localizedText.m_LocalizedKey = GameConstants.NO_BUTTON_KEY;

		EngineHost.RunFrame(FRAME);

		// After a plain Reset the language is "en".
		Assert.Equal("en", LocalizationManager.Instance.CurrentLanguage);
		Assert.Equal("Cancel", textMesh.text);
	}
	#endregion

	#region Character rules
	[Fact]
	public void PoseFallsBackToTheNextClipTheCharacterHas()
	{
		EngineHost.Reset();
		Animation animation;
		Character character = CreateCharacter(out animation, "IdleNormal", "PhotoPose1-2");
		PhotoPoseBehaviour1 pose = new PhotoPoseBehaviour1();

		character.ChangeBehaviour(pose);

		// The model has no other PhotoPose clip, so the behaviour is expected to settle on
		// "PhotoPose1-2" and store that name.
		Assert.Equal("PhotoPose1-2", pose.IdleAnimationData.AnimationName);
		Assert.True(animation.IsPlaying("PhotoPose1-2"));
		// A pose is held: it does not end on its own.
		RunSeconds(2f);
		Assert.Same(pose, character.CharacterBehaviour);
	}

	[Fact]
	public void RewardUsesTheSecondClipWhenTheFirstIsMissingAndEndsInIdle()
	{
		EngineHost.Reset();
		Animation animation;
		Character character = CreateCharacter(out animation, "IdleNormal", "RewardReceived2");

		character.ChangeBehaviour(new RewardReceivedBehaviour());
		// The model lacks RewardReceived, so the second clip RewardReceived2 is used instead.
		Assert.True(animation.IsPlaying("RewardReceived2"));

		RunSeconds(1.3f);
		Assert.IsType<IdleBehaviour>(character.CharacterBehaviour);
		Assert.True(animation.IsPlaying("IdleNormal"));
	}

	[Fact]
	public void ChangingBehaviourDropsTheEndOfTheReplacedReaction()
	{
		EngineHost.Reset();
		Animation animation;
		Character character = CreateCharacter(out animation, "IdleNormal", "ItemRevealed", "PhotoPose2-1");

		character.ChangeBehaviour(new StepFeedbackBehaviour());
		// The one-second feedback clip is half done. Its end, at the one-second mark, falls inside
		// the next 1.5 s, and the assertions show that end no longer sends the character to idle.
		RunSeconds(0.5f);
		PhotoPoseBehaviour2 pose = new PhotoPoseBehaviour2();
		character.ChangeBehaviour(pose);
		RunSeconds(1.5f);

		Assert.Same(pose, character.CharacterBehaviour);
		Assert.True(animation.IsPlaying("PhotoPose2-1"));
	}
	#endregion

	#region VO rules
	[Fact]
	public void VOQueueDropsLinesThatCannotQueueAndAForcedLineCutsTheQueue()
	{
		EngineHost.Reset();
		VOController vo = VOController.Instance;
		List<string> ended = new List<string>();

		// FIRST starts at once. DROPPED and QUEUED arrive while it plays, and they differ only in
		// their second flag.
		vo.PlayVO(new VOController.sVOInfo("FIRST", true, false, 0f, Clip("first", 1f)), () => ended.Add("FIRST"));
		vo.PlayVO(new VOController.sVOInfo("DROPPED", false, false, 0f, Clip("dropped", 1f)), () => ended.Add("DROPPED"));
		vo.PlayVO(new VOController.sVOInfo("QUEUED", true, false, 0f, Clip("queued", 1f)), () => ended.Add("QUEUED"));
		Assert.Equal("FIRST", vo.CurrentVOPath);

		// FORCED replaces the playing line at once, even though its second flag is false.
		vo.PlayVO(new VOController.sVOInfo("FORCED", false, true, 0f, Clip("forced", 1f)), () => ended.Add("FORCED"));
		Assert.Equal("FORCED", vo.CurrentVOPath);

		RunSeconds(2.5f);
		// 2.5 s leaves room for FORCED and for one more one-second line after it. Only FORCED
		// calls back, so the cut line and the waiting line are both discarded without running
		// their callbacks.
		Assert.Equal(new[] { "FORCED" }, ended);
		Assert.False(vo.IsVOPlaying);
	}

	[Fact]
	public void LinesWaitForTheirDelaysAndAStoppedLineNeverCallsBack()
	{
		EngineHost.Reset();
		VOController vo = VOController.Instance;
		bool ended = false;

		vo.PlayVO(new VOController.sVOInfo("DELAYED", true, false, 0.5f, Clip("delayed", 1f), 1f), () => ended = true);
		// 2.2 s is still short of the 2.5 s total.
		RunSeconds(2.2f);
		// 0.5 s before, 1 s of line, then 1 s after it: still playing.
		Assert.True(vo.IsVOPlaying);
		Assert.False(ended);
		// 2.7 s in all is past the 2.5 s, so the callback has run.
		RunSeconds(0.5f);
		Assert.True(ended);

		ended = false;
		vo.PlayVO(new VOController.sVOInfo("STOPPED", true, false, 0f, Clip("stopped", 1f)), () => ended = true);
		// The line is stopped before any frame. 1.5 s, longer than its clip, then passes without
		// the callback ever running.
		vo.StopVO(true);
		RunSeconds(1.5f);
		Assert.False(ended);
		Assert.False(vo.IsVOPlaying);
	}

	[Fact]
	public void WithVOOffALineIsNotPlayedAndItsCallbackRunsAtOnce()
	{
		EngineHost.Reset();
		// VO is turned off on AudioManager, and VOController reports it through CanPlayVO.
		AudioManager.Instance.EnableVO(false);
		bool ended = false;

		VOController.Instance.PlayVO(new VOController.sVOInfo("WELCOME_WORD", true, false, 0f, Clip("welcome", 1f)), () => ended = true);

		// This is checked before any frame: the callback has already run inside PlayVO.
		Assert.True(ended);
		Assert.False(VOController.Instance.IsVOPlaying);
		Assert.False(VOController.Instance.CanPlayVO);
	}
	#endregion

	#region Looping effects
	[Fact]
	public void LoopingEffectsPlayStartThenLoopByTagAndEndWhenStopped()
	{
		EngineHost.Reset();
		AudioManager audio = AudioManager.Instance;
		AudioClip begin = Clip("begin", 1f), loop = Clip("loop", 1f), end = Clip("end", 1f), otherLoop = Clip("other", 1f);

		audio.PlayLoopingSFX("Gauge", begin, loop, end, 1f, false);
		Assert.True(audio.IsLoopingSFXPlaying("Gauge"));
		Assert.False(audio.IsLoopingSFXPlaying("Trail"));
		// The start clip is heard right away, under the Gauge tag only.
		Assert.True(IsPlayingClip(audio.gameObject, begin));

		RunSeconds(1.2f);
		// After 1.2 s the one-second start clip is over and the loop clip plays.
		Assert.True(IsPlayingClip(audio.gameObject, loop));

		// The tag already plays: without restart the call is ignored; with it the effect starts over.
		audio.PlayLoopingSFX("Gauge", begin, otherLoop, end, 1f, false);
		Assert.True(IsPlayingClip(audio.gameObject, loop));
		// With restart and a null start clip, the new loop clip plays at once and the old loop
		// stops.
		audio.PlayLoopingSFX("Gauge", null, otherLoop, end, 1f, true);
		Assert.True(IsPlayingClip(audio.gameObject, otherLoop));
		Assert.False(IsPlayingClip(audio.gameObject, loop));

		audio.StopLoopingSFX("Gauge", false);
		// One frame after the stop, the tag no longer reports as playing, the loop is silent and
		// the end clip plays.
		EngineHost.RunFrame(FRAME);
		Assert.False(audio.IsLoopingSFXPlaying("Gauge"));
		Assert.False(IsPlayingClip(audio.gameObject, otherLoop));
		Assert.True(IsPlayingClip(audio.gameObject, end));
	}
	#endregion

	#region Language
	[Fact]
	public void SwitchingLanguageRefreshesTextsAndIsKeptAcrossSessions()
	{
		EngineHost.Reset();
		GameObject label = new GameObject("Label");
		TextMesh textMesh = label.AddComponent<TextMesh>();
		label.AddComponent<LocalizedText>().m_LocalizedKey = GameConstants.NO_BUTTON_KEY;
		EngineHost.RunFrame(FRAME);

		LocalizationManager.Instance.CurrentLanguage = "es";
		// A label that is already shown updates when the language is set, with no frame in
		// between.
		Assert.Equal("Cancelar", textMesh.text);

		// A language the menu does not offer is refused.
		LocalizationManager.Instance.CurrentLanguage = "xx";
		Assert.Equal("es", LocalizationManager.Instance.CurrentLanguage);
		// A key with no text shows the key.
		Assert.Equal("NO_SUCH_KEY", LocalizationManager.Instance.GetLocalizedString("NO_SUCH_KEY"));

		// keepPersistentData keeps the chosen language. The next session starts in "es" and
		// translates keys with it.
		EngineHost.Reset(keepPersistentData: true);
		Assert.Equal("es", LocalizationManager.Instance.CurrentLanguage);
		Assert.Equal("Cancelar", LocalizationManager.Instance.GetLocalizedString(GameConstants.NO_BUTTON_KEY));
	}
	#endregion
}
