using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the voice-over lines one at a time. A line asked for while another plays waits in the
/// queue when it can queue, is dropped when it cannot, and cuts the line playing (and the queue)
/// when forced. The path of a line is its VOConstants key; its clip is loaded from
/// Audio/VO/&lt;language&gt;/&lt;key&gt;. A clip that no file holds still takes its turn in the
/// queue, for no time, so the callbacks run in order.
/// </summary>
public class VOController : MonoBehaviour
{
	#region Consts
	public const string VO_PATH = "Audio/VO/";
	#endregion

	#region Delegates
	/// <summary>
	/// Called when a line (or the last line of a sequence) has ended.
	/// </summary>
	public delegate void OnQueuedVOEnded();
	#endregion

	#region Nested Types
	/// <summary>
	/// One voice-over line and how it is played.
	/// </summary>
	public struct sVOInfo
	{
		/// <summary>
		/// The line's key (a VOConstants value).
		/// </summary>
		public string m_VOPath;
		/// <summary>
		/// Waits for the line playing instead of being dropped.
		/// </summary>
		public bool m_CanQueue;
		/// <summary>
		/// Cuts the line playing and empties the queue.
		/// </summary>
		public bool m_ForceVO;
		/// <summary>
		/// Seconds of silence before the line.
		/// </summary>
		public float m_Delay;
		/// <summary>
		/// The clip to play; when null it is loaded from the path.
		/// </summary>
		public AudioClip m_AudioClip;
		/// <summary>
		/// Seconds of silence after the line before it counts as ended.
		/// </summary>
		public float m_PostDelay;
		/// <summary>
		/// Silences the music while the line plays.
		/// </summary>
		public bool m_MuteMusic;

		public sVOInfo(string voPath, bool canQueue = true, bool forceVO = false, float delay = 0f, AudioClip audioClip = null, float postDelay = 0f)
		{
			m_VOPath = voPath;
			m_CanQueue = canQueue;
			m_ForceVO = forceVO;
			m_Delay = delay;
			m_AudioClip = audioClip;
			m_PostDelay = postDelay;
			m_MuteMusic = false;
		}
	}

	/// <summary>
	/// A line in the queue, with the callback to run when it ends.
	/// </summary>
	private class QueuedVO
	{
		public sVOInfo m_Info;
		public OnQueuedVOEnded m_OnEnded;
		public AudioClip m_Clip;
		/// <summary>
		/// Unscaled time at which the line starts (before it has) or ends (after).
		/// </summary>
		public float m_EndTime;
		public bool m_IsStarted;
	}
	#endregion

	#region Fields
	private static VOController m_Instance;

	private AudioSource m_VOSource;
	private QueuedVO m_CurrentVO;
	private Queue<QueuedVO> m_Queue = new Queue<QueuedVO>();
	#endregion

	#region Properties
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static VOController Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which assigns m_Instance.
				new GameObject("VOController", typeof(VOController));
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// True while a line plays (its delays included) or waits in the queue.
	/// </summary>
	public bool IsVOPlaying
	{
		get { return m_CurrentVO != null || m_Queue.Count > 0; }
	}

	/// <summary>
	/// True when a new line would be heard at once: voice-overs are on and none is playing.
	/// </summary>
	public bool CanPlayVO
	{
		get { return AudioManager.Instance.IsVOEnabled && !IsVOPlaying; }
	}

	/// <summary>
	/// The key of the line playing, or null.
	/// </summary>
	public string CurrentVOPath
	{
		get { return m_CurrentVO != null ? m_CurrentVO.m_Info.m_VOPath : null; }
	}
	#endregion

	#region Unity Methods
	private void Awake()
	{
		if (IsInstanceNull)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
			m_VOSource = gameObject.AddComponent<AudioSource>();
		}
		else
		{
			Debug.Log("There is already an instance of VOController in your scene, you might want to clean it up!");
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
		if (m_CurrentVO == null)
		{
			return;
		}

		if (Time.unscaledTime < m_CurrentVO.m_EndTime)
		{
			return;
		}

		if (!m_CurrentVO.m_IsStarted)
		{
			StartLine(m_CurrentVO);
		}
		else
		{
			EndCurrentLine();
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Plays the line now when nothing plays or when it is forced; otherwise queues it if it can
	/// queue, else drops it. The callback runs when the line ends (not when it is dropped or
	/// stopped). With voice-overs off the line is not heard and the callback runs at once.
	/// </summary>
	public void PlayVO(sVOInfo voInfo, OnQueuedVOEnded onVOEnded = null)
	{
		if (!AudioManager.Instance.IsVOEnabled)
		{
			if (onVOEnded != null)
			{
				onVOEnded();
			}
			return;
		}

		QueuedVO queuedVO = new QueuedVO();
		queuedVO.m_Info = voInfo;
		queuedVO.m_OnEnded = onVOEnded;

		if (voInfo.m_ForceVO)
		{
			StopVO(true);
		}
		else if (IsVOPlaying)
		{
			if (voInfo.m_CanQueue)
			{
				m_Queue.Enqueue(queuedVO);
			}
			return;
		}

		BeginLine(queuedVO);
	}

	/// <summary>
	/// Plays one of the lines, picked at random.
	/// </summary>
	public void PlayRandomVO(string[] voPaths, bool canQueue = true, bool forceVO = false)
	{
		if (voPaths == null || voPaths.Length == 0)
		{
			return;
		}

		PlayVO(new sVOInfo(voPaths[Random.Range(0, voPaths.Length)], canQueue, forceVO));
	}

	/// <summary>
	/// Plays one of the lines picked at random, never the one at lastUsedIndex (unless it is the
	/// only one), and stores the index picked there. startMuted silences the music during the
	/// line.
	/// </summary>
	public void PlayRandomVONotSameTwiceInARow(string[] voPaths, ref int lastUsedIndex, bool canQueue = true, bool forceVO = false, bool startMuted = false)
	{
		if (voPaths == null || voPaths.Length == 0)
		{
			return;
		}

		int index = Random.Range(0, voPaths.Length);
		if (voPaths.Length > 1 && index == lastUsedIndex)
		{
			// Moves to one of the other lines, each as likely.
			index = (index + Random.Range(1, voPaths.Length)) % voPaths.Length;
		}
		lastUsedIndex = index;

		sVOInfo voInfo = new sVOInfo(voPaths[index], canQueue, forceVO);
		voInfo.m_MuteMusic = startMuted;
		PlayVO(voInfo);
	}

	/// <summary>
	/// Plays the lines one after the other. The first is played as asked (queue, force, delay);
	/// the others queue behind it, each after delayBetween seconds. The callback runs when the
	/// last line ends.
	/// </summary>
	public void PlayVOSequence(string[] voPaths, bool canQueue, bool forceVO, float delay, float delayBetween, AudioClip[] audioClips, OnQueuedVOEnded onSequenceEnded)
	{
		if (voPaths == null || voPaths.Length == 0)
		{
			if (onSequenceEnded != null)
			{
				onSequenceEnded();
			}
			return;
		}

		for (int i = 0; i < voPaths.Length; i++)
		{
			bool isFirst = i == 0;
			bool isLast = i == voPaths.Length - 1;
			AudioClip clip = audioClips != null && i < audioClips.Length ? audioClips[i] : null;

			sVOInfo voInfo = new sVOInfo(voPaths[i], isFirst ? canQueue : true, isFirst && forceVO, isFirst ? delay : delayBetween, clip, 0f);
			PlayVO(voInfo, isLast ? onSequenceEnded : null);
		}
	}

	/// <summary>
	/// Stops the line playing, without its callback; clearQueue also drops the waiting lines,
	/// otherwise the next one starts.
	/// </summary>
	public void StopVO(bool clearQueue)
	{
		if (clearQueue)
		{
			m_Queue.Clear();
		}

		if (m_CurrentVO != null)
		{
			StopLine(m_CurrentVO);
			m_CurrentVO = null;
		}

		if (m_Queue.Count > 0)
		{
			BeginLine(m_Queue.Dequeue());
		}
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Makes the line the current one: it starts after its delay.
	/// </summary>
	private void BeginLine(QueuedVO queuedVO)
	{
		m_CurrentVO = queuedVO;
		queuedVO.m_IsStarted = false;
		queuedVO.m_EndTime = Time.unscaledTime + queuedVO.m_Info.m_Delay;

		if (queuedVO.m_Info.m_Delay <= 0f)
		{
			StartLine(queuedVO);
		}
	}

	/// <summary>
	/// Starts the line's clip; the line then lasts the clip's length plus its post delay.
	/// </summary>
	private void StartLine(QueuedVO queuedVO)
	{
		queuedVO.m_IsStarted = true;
		queuedVO.m_Clip = queuedVO.m_Info.m_AudioClip;
		if (queuedVO.m_Clip == null)
		{
			string path = VO_PATH + LocalizationManager.Instance.CurrentLanguage + "/" + queuedVO.m_Info.m_VOPath;
			queuedVO.m_Clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
			if (queuedVO.m_Clip == null)
			{
				Debug.LogWarning("No voice-over clip at " + path);
			}
		}

		queuedVO.m_EndTime = Time.unscaledTime + queuedVO.m_Info.m_PostDelay;
		if (queuedVO.m_Clip != null)
		{
			queuedVO.m_EndTime += queuedVO.m_Clip.length;
			m_VOSource.clip = queuedVO.m_Clip;
			m_VOSource.Play();
		}

		if (queuedVO.m_Info.m_MuteMusic && !AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.MuteMusic(true);
		}
	}

	private void StopLine(QueuedVO queuedVO)
	{
		if (queuedVO.m_IsStarted)
		{
			m_VOSource.Stop();
			m_VOSource.clip = null;

			if (queuedVO.m_Info.m_MuteMusic && !AudioManager.IsInstanceNull)
			{
				AudioManager.Instance.MuteMusic(false);
			}
		}
	}

	/// <summary>
	/// Ends the current line, starts the next one, then runs the ended line's callback (which
	/// may itself ask for lines).
	/// </summary>
	private void EndCurrentLine()
	{
		QueuedVO endedVO = m_CurrentVO;
		StopLine(endedVO);
		m_CurrentVO = null;

		if (m_Queue.Count > 0)
		{
			BeginLine(m_Queue.Dequeue());
		}

		if (endedVO.m_OnEnded != null)
		{
			endedVO.m_OnEnded();
		}
	}
	#endregion
}
