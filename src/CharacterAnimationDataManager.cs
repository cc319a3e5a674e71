using UnityEngine;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;

/// <summary>
/// Holds the character animation data read from XML/CharacterAnimations: for each behaviour id
/// the behaviours ask for ("Idle", "PhotoPose1-1", "Shoot", ...) the clip the character plays.
/// The behaviours fall back from one id to the next when a character has no such clip.
/// </summary>
public class CharacterAnimationDataManager : MonoBehaviour
{
	#region Consts
	public const string DATA_PATH = "XML/CharacterAnimations";

	private const string ANIMATION_TAG = "Animation";
	private const string ID_ATTRIBUTE = "Id";
	private const string NAME_ATTRIBUTE = "Name";
	private const string LOOP_ATTRIBUTE = "Loop";
	private const string CROSS_FADE_ATTRIBUTE = "CrossFade";
	#endregion

	#region Fields
	private static CharacterAnimationDataManager m_Instance;

	private Dictionary<string, CharacterAnimationData> m_AnimationData = new Dictionary<string, CharacterAnimationData>();
	#endregion

	#region Properties
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static CharacterAnimationDataManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which assigns m_Instance and reads the data.
				new GameObject("CharacterAnimationDataManager", typeof(CharacterAnimationDataManager));
			}

			return m_Instance;
		}
	}
	#endregion

	#region Unity Methods
	private void Awake()
	{
		if (IsInstanceNull)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
			LoadData();
		}
		else
		{
			Debug.Log("There is already an instance of CharacterAnimationDataManager in your scene, you might want to clean it up!");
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
	#endregion

	#region Public Methods
	/// <summary>
	/// The data for a behaviour id, or null (with a warning) when the data file has no such id.
	/// </summary>
	public CharacterAnimationData GetAnimationData(string id)
	{
		CharacterAnimationData data;
		if (id != null && m_AnimationData.TryGetValue(id, out data))
		{
			return data;
		}

		Debug.LogWarning("No character animation data named " + id);
		return null;
	}
	#endregion

	#region Private Methods
	private void LoadData()
	{
		TextAsset text = Resources.Load(DATA_PATH) as TextAsset;
		if (text == null)
		{
			Debug.LogError("The character animation data " + DATA_PATH + " doesn't exist");
			return;
		}

		SecurityParser parser = new SecurityParser();
		parser.LoadXml(text.text);
		SecurityElement root = parser.ToXml();

		if (root == null || root.Children == null)
		{
			return;
		}

		foreach (SecurityElement element in root.Children)
		{
			if (element.Tag != ANIMATION_TAG || element.Attribute(ID_ATTRIBUTE) == null)
			{
				continue;
			}

			string id = element.Attribute(ID_ATTRIBUTE);
			// Without a Name the clip is named like the id.
			string animationName = element.Attribute(NAME_ATTRIBUTE) ?? id;

			bool isLooping = false;
			string loop = element.Attribute(LOOP_ATTRIBUTE);
			if (!string.IsNullOrEmpty(loop))
			{
				bool.TryParse(loop, out isLooping);
			}

			float crossFade = 0f;
			string crossFadeText = element.Attribute(CROSS_FADE_ATTRIBUTE);
			if (!string.IsNullOrEmpty(crossFadeText))
			{
				float.TryParse(crossFadeText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out crossFade);
			}

			m_AnimationData[id] = new CharacterAnimationData(animationName, isLooping, crossFade);
		}
	}
	#endregion
}
