using UnityEngine;

/// <summary>
/// Sound of an effect object (e.g. an animated sprite): plays m_AudioSFX once each time the object
/// is shown, and loops m_SFXLoop while it stays shown.
/// </summary>
public class AudioSFXPlayerComponent : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// Played once when the object is shown.
	/// </summary>
	public AudioClip m_AudioSFX;

	/// <summary>
	/// Looped while the object is shown.
	/// </summary>
	public AudioClip m_SFXLoop;
	#endregion

	#region Properties
	/// <summary>
	/// The tag of this object's looping sound in the AudioManager.
	/// </summary>
	private string LoopTag
	{
		get { return "AudioSFXPlayerComponent" + GetInstanceID(); }
	}
	#endregion

	#region Unity Methods
	private void OnEnable()
	{
		if (m_AudioSFX != null)
		{
			AudioManager.Instance.PlaySFX(m_AudioSFX);
		}

		if (m_SFXLoop != null)
		{
			AudioManager.Instance.PlayLoopingSFX(LoopTag, null, m_SFXLoop, null, AudioManager.Instance.SFXVolume, false);
		}
	}

	private void OnDisable()
	{
		if (!AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.StopLoopingSFX(LoopTag, true);
		}
	}
	#endregion
}
