using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's music, sound effects and looping effects through AudioSource components on
/// its own GameObject, and holds the voice-over switch. Clips come from the callers or from
/// Resources (Audio/Music/..., Audio/SFX/...); a clip that no file holds loads as null and
/// nothing plays.
/// </summary>
public class AudioManager : MonoBehaviour
{
	#region Consts
	public const string MUSIC_PATH = "Audio/Music/";
	public const string SFX_PATH = "Audio/SFX/";

	private const string MAIN_MENU_MUSIC = "Music_MM_Music";
	private const string MINIGAME_MUSIC_PREFIX = "Music_MG_";
	private const string DRESSUP_MUSIC_PREFIX = "Music_DU_";

	/// <summary>
	/// PlayerPrefs key of the voice-over switch (1 on, 0 off).
	/// </summary>
	private const string VO_ENABLED_KEY = "AudioManager_VOEnabled";

	/// <summary>
	/// Seconds to fade the music out, and again to fade the next one in.
	/// </summary>
	private const float MUSIC_FADE_TIME = 0.5f;
	#endregion

	#region Nested Types
	/// <summary>
	/// A looping effect played under a tag: its start clip once, then its loop clip until it is
	/// stopped, then its end clip once.
	/// </summary>
	private class LoopingSFX
	{
		public AudioSource m_Source;
		public AudioClip m_Begin;
		public AudioClip m_Loop;
		public AudioClip m_End;
		public float m_Volume;
		public bool m_IsInBegin;
	}

	private enum eMusicFade
	{
		NONE,
		FADING_OUT,
		FADING_IN
	}
	#endregion

	#region Fields
	private static AudioManager m_Instance;

	private AudioSource m_MusicSource;
	private AudioSource m_UISource;
	/// <summary>
	/// Sources of the one-shot effects; one that is not playing takes the next effect.
	/// </summary>
	private List<AudioSource> m_SFXSources = new List<AudioSource>();
	private Dictionary<string, LoopingSFX> m_LoopingSFX = new Dictionary<string, LoopingSFX>();

	private float m_SFXVolume = 1f;
	private float m_MusicVolume = 1f;
	private bool m_IsMusicLooping = true;
	private bool m_IsVOEnabled = true;

	private eMusicFade m_MusicFade = eMusicFade.NONE;
	private AudioClip m_NextMusic;
	private bool m_StopAfterFade;
	/// <summary>
	/// Unscaled time of the last Update: the music fades go on while the game is paused.
	/// </summary>
	private float m_LastUpdateTime;
	#endregion

	#region Properties
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static AudioManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which assigns m_Instance.
				new GameObject("AudioManager", typeof(AudioManager));
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// Volume of the sound effects, 0 to 1.
	/// </summary>
	public float SFXVolume
	{
		get { return m_SFXVolume; }
	}

	/// <summary>
	/// Whether voice-overs are heard; kept across sessions.
	/// </summary>
	public bool IsVOEnabled
	{
		get { return m_IsVOEnabled; }
	}
	#endregion

	#region Unity Methods
	private void Awake()
	{
		if (IsInstanceNull)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);

			m_MusicSource = gameObject.AddComponent<AudioSource>();
			m_MusicSource.loop = m_IsMusicLooping;
			m_UISource = gameObject.AddComponent<AudioSource>();
			m_IsVOEnabled = PlayerPrefs.GetInt(VO_ENABLED_KEY, 1) == 1;
			m_LastUpdateTime = Time.unscaledTime;
		}
		else
		{
			Debug.Log("There is already an instance of AudioManager in your scene, you might want to clean it up!");
			Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	private void Update()
	{
		float deltaTime = Time.unscaledTime - m_LastUpdateTime;
		m_LastUpdateTime = Time.unscaledTime;

		UpdateMusicFade(deltaTime);
		UpdateLoopingSFX();
	}
	#endregion

	#region Music
	/// <summary>
	/// Plays the music of that name from Audio/Music.
	/// </summary>
	public void PlayMusic(string musicName, bool fade = true)
	{
		AudioClip clip = Resources.Load(MUSIC_PATH + musicName, typeof(AudioClip)) as AudioClip;
		if (clip == null)
		{
			Debug.LogWarning("No music named " + musicName);
			return;
		}

		PlayMusic(clip, fade);
	}

	/// <summary>
	/// Plays the music: with fade, the current one fades out and this one fades in; otherwise it
	/// starts at once. The music already playing is left to play on.
	/// </summary>
	public void PlayMusic(AudioClip clip, bool fade = true)
	{
		if (clip == null)
		{
			Debug.LogWarning("AudioManager.PlayMusic: no clip");
			return;
		}

		if (m_MusicSource.clip == clip && m_MusicSource.isPlaying && m_MusicFade != eMusicFade.FADING_OUT)
		{
			return;
		}

		if (fade && m_MusicSource.isPlaying)
		{
			m_NextMusic = clip;
			m_StopAfterFade = false;
			m_MusicFade = eMusicFade.FADING_OUT;
			return;
		}

		StartMusic(clip, fade);
	}

	public void PlayMainMenuMusic(bool fade = true)
	{
		PlayMusic(MAIN_MENU_MUSIC, fade);
	}

	/// <summary>
	/// Plays the minigame music of the character (Music_MG_ and its asset name).
	/// </summary>
	public void PlayMinigameMusic(GameEnums.eCharacter character, bool fade = true)
	{
		PlayMusic(MINIGAME_MUSIC_PREFIX + StepActivitiesEnums.EnumToAssetName(character.ToString()), fade);
	}

	/// <summary>
	/// Plays the dress-up music of the character (Music_DU_ and its asset name).
	/// </summary>
	public void PlayDressupMusic(GameEnums.eCharacter character, bool fade = true)
	{
		PlayMusic(DRESSUP_MUSIC_PREFIX + StepActivitiesEnums.EnumToAssetName(character.ToString()), fade);
	}

	/// <summary>
	/// Whether the music (this one and the next ones) starts over when it ends.
	/// </summary>
	public void SetMusicAsLooping(bool isLooping)
	{
		m_IsMusicLooping = isLooping;
		m_MusicSource.loop = isLooping;
	}

	/// <summary>
	/// Stops the music at once, dropping a music waiting for a fade.
	/// </summary>
	public void StopMusic()
	{
		m_MusicFade = eMusicFade.NONE;
		m_NextMusic = null;
		m_MusicSource.Stop();
		m_MusicSource.volume = m_MusicVolume;
	}

	/// <summary>
	/// Stops the music playing now, fading it out first when asked.
	/// </summary>
	public void StopCurrentMusic(bool fade)
	{
		if (fade && m_MusicSource.isPlaying)
		{
			m_NextMusic = null;
			m_StopAfterFade = true;
			m_MusicFade = eMusicFade.FADING_OUT;
		}
		else
		{
			StopMusic();
		}
	}

	/// <summary>
	/// Silences the music without stopping it (while a voice-over asks for it).
	/// </summary>
	public void MuteMusic(bool mute)
	{
		m_MusicSource.mute = mute;
	}

	private void StartMusic(AudioClip clip, bool fadeIn)
	{
		m_MusicSource.Stop();
		m_MusicSource.clip = clip;
		m_MusicSource.loop = m_IsMusicLooping;
		m_MusicSource.volume = fadeIn ? 0f : m_MusicVolume;
		m_MusicSource.Play();
		m_MusicFade = fadeIn ? eMusicFade.FADING_IN : eMusicFade.NONE;
	}

	private void UpdateMusicFade(float deltaTime)
	{
		float step = m_MusicVolume * deltaTime / MUSIC_FADE_TIME;

		if (m_MusicFade == eMusicFade.FADING_OUT)
		{
			m_MusicSource.volume = Mathf.Max(0f, m_MusicSource.volume - step);
			if (m_MusicSource.volume <= 0f)
			{
				if (m_StopAfterFade || m_NextMusic == null)
				{
					StopMusic();
				}
				else
				{
					AudioClip next = m_NextMusic;
					m_NextMusic = null;
					StartMusic(next, true);
				}
			}
		}
		else if (m_MusicFade == eMusicFade.FADING_IN)
		{
			m_MusicSource.volume = Mathf.Min(m_MusicVolume, m_MusicSource.volume + step);
			if (m_MusicSource.volume >= m_MusicVolume)
			{
				m_MusicFade = eMusicFade.NONE;
			}
		}
	}
	#endregion

	#region SFX
	/// <summary>
	/// Plays the effect once, after the delay, at the effects volume.
	/// </summary>
	public void PlaySFX(AudioClip clip, float delay = 0f)
	{
		PlayClip(clip, false, delay, m_SFXVolume);
	}

	/// <summary>
	/// Plays the effect of that name from Audio/SFX; the volume is scaled by SFXVolume.
	/// </summary>
	public void PlaySFX(string sfxName, bool loop = false, float delay = 0f, float volume = 1f)
	{
		AudioClip clip = Resources.Load(SFX_PATH + sfxName, typeof(AudioClip)) as AudioClip;
		if (clip == null)
		{
			Debug.LogWarning("No sound effect named " + sfxName);
			return;
		}

		PlayClip(clip, loop, delay, volume * m_SFXVolume);
	}

	/// <summary>
	/// Plays a UI effect on the UI source; stopPrevious cuts the UI effect playing there,
	/// otherwise both are heard.
	/// </summary>
	public void PlayUISFX(AudioClip clip, bool stopPrevious = false)
	{
		if (clip == null)
		{
			return;
		}

		m_UISource.volume = m_SFXVolume;
		if (stopPrevious || !m_UISource.isPlaying)
		{
			m_UISource.Stop();
			m_UISource.clip = clip;
			m_UISource.Play();
		}
		else
		{
			m_UISource.PlayOneShot(clip);
		}
	}

	/// <summary>
	/// Plays one of the effects, picked at random.
	/// </summary>
	public void PlayRandomSFX(AudioClip[] clips)
	{
		if (clips == null || clips.Length == 0)
		{
			return;
		}

		PlaySFX(clips[Random.Range(0, clips.Length)]);
	}

	/// <summary>
	/// Plays the clip on a free pooled source at that volume.
	/// </summary>
	private void PlayClip(AudioClip clip, bool loop, float delay, float volume)
	{
		if (clip == null)
		{
			return;
		}

		AudioSource source = GetFreeSFXSource();
		source.clip = clip;
		source.loop = loop;
		source.volume = volume;

		if (delay > 0f)
		{
			source.PlayDelayed(delay);
		}
		else
		{
			source.Play();
		}
	}

	private AudioSource GetFreeSFXSource()
	{
		foreach (AudioSource source in m_SFXSources)
		{
			if (!source.isPlaying)
			{
				return source;
			}
		}

		AudioSource newSource = gameObject.AddComponent<AudioSource>();
		m_SFXSources.Add(newSource);
		return newSource;
	}
	#endregion

	#region Looping SFX
	/// <summary>
	/// Plays the start clip once, then the loop clip until StopLoopingSFX with that tag. When the
	/// tag is already playing, restart starts it over; otherwise the call is ignored.
	/// </summary>
	public void PlayLoopingSFX(string tag, AudioClip begin, AudioClip loop, AudioClip end, float volume, bool restart)
	{
		if (m_LoopingSFX.ContainsKey(tag))
		{
			if (!restart)
			{
				return;
			}

			StopLoopingSFX(tag, true);
		}

		LoopingSFX loopingSFX = new LoopingSFX();
		loopingSFX.m_Source = gameObject.AddComponent<AudioSource>();
		loopingSFX.m_Begin = begin;
		loopingSFX.m_Loop = loop;
		loopingSFX.m_End = end;
		loopingSFX.m_Volume = volume;
		loopingSFX.m_Source.volume = volume;
		m_LoopingSFX.Add(tag, loopingSFX);

		if (begin != null)
		{
			loopingSFX.m_IsInBegin = true;
			loopingSFX.m_Source.clip = begin;
			loopingSFX.m_Source.loop = false;
			loopingSFX.m_Source.Play();
		}
		else
		{
			StartLoop(loopingSFX);
		}
	}

	public bool IsLoopingSFXPlaying(string tag)
	{
		return tag != null && m_LoopingSFX.ContainsKey(tag);
	}

	/// <summary>
	/// Stops the looping effect of the tag; unless immediate, its end clip is played once.
	/// </summary>
	public void StopLoopingSFX(string tag, bool immediate)
	{
		LoopingSFX loopingSFX;
		if (tag == null || !m_LoopingSFX.TryGetValue(tag, out loopingSFX))
		{
			return;
		}

		m_LoopingSFX.Remove(tag);
		loopingSFX.m_Source.Stop();
		Destroy(loopingSFX.m_Source);

		if (!immediate && loopingSFX.m_End != null)
		{
			PlayClip(loopingSFX.m_End, false, 0f, loopingSFX.m_Volume);
		}
	}

	private void StartLoop(LoopingSFX loopingSFX)
	{
		loopingSFX.m_IsInBegin = false;
		loopingSFX.m_Source.clip = loopingSFX.m_Loop;
		loopingSFX.m_Source.loop = true;
		if (loopingSFX.m_Loop != null)
		{
			loopingSFX.m_Source.Play();
		}
	}

	/// <summary>
	/// Moves each looping effect whose start clip has ended on to its loop clip.
	/// </summary>
	private void UpdateLoopingSFX()
	{
		foreach (LoopingSFX loopingSFX in m_LoopingSFX.Values)
		{
			if (loopingSFX.m_IsInBegin && !loopingSFX.m_Source.isPlaying)
			{
				StartLoop(loopingSFX);
			}
		}
	}
	#endregion

	#region Voice-over switch
	/// <summary>
	/// Turns voice-overs on or off (kept across sessions); turning them off stops the one
	/// playing.
	/// </summary>
	public void EnableVO(bool enable)
	{
		m_IsVOEnabled = enable;
		PlayerPrefs.SetInt(VO_ENABLED_KEY, enable ? 1 : 0);
		PlayerPrefs.Save();

		if (!enable)
		{
			StopVOSFX();
		}
	}

	/// <summary>
	/// Stops the voice-over playing and the ones waiting.
	/// </summary>
	public void StopVOSFX()
	{
		if (!VOController.IsInstanceNull)
		{
			VOController.Instance.StopVO(true);
		}
	}
	#endregion

	#region Pause
	/// <summary>
	/// Resumes every sound that was paused: music, effects, looping effects and voice-over.
	/// </summary>
	public void ResumeAll()
	{
		foreach (AudioSource source in GetComponents<AudioSource>())
		{
			source.UnPause();
		}

		if (!VOController.IsInstanceNull)
		{
			foreach (AudioSource source in VOController.Instance.GetComponents<AudioSource>())
			{
				source.UnPause();
			}
		}
	}
	#endregion
}
