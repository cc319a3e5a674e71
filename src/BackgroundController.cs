/*
 * Switches a scene background from its interior setup to an exterior picked by location.
 * Initialize turns the interior and mentor anchors on, clears any loaded exterior, spawns the
 * mentors prefab under the mentors anchor and fetches the loader from the outside anchor.
 * GoToOutside then destroys the interior objects, runs a memory cleanup pass and loads the
 * exterior asset, which OnDestroy removes. The mentor reaction methods only forward to the spawned
 * mentors controller.
 */
using UnityEngine;
using System;
using TelraTia.Extensions;

public class BackgroundController : MonoBehaviour
{
	// constants
	private const string MENTORS_PREFAB_PATH = "Prefabs/Mentors/BackgroundMentors";
	private const string EXTERIOR_BACKGROUND_TEXTURE_SUFFIX = "Exterior";


	// variables
	private BackgroundMentorController m_BackgroundMentors;


	[Header("Location")]
	[SerializeField]
	private GameEnums.eLocation m_Location;

	[Header("Anchor")]
	[SerializeField]
	private Transform m_MentorsAnchor;
	[SerializeField]
	private GameObject m_InsideAnchor;
	[SerializeField]
	private GameObject m_OutsideAnchor;

	private ResourceAssetLoader.Loader m_Loader;
	private GameObject m_Exterior = null;


	private void OnDestroy()
	{
		UnloadExterior();
	}

	/// <summary>
	/// Must run before GoToOutside or any mentor reaction: it sets both the mentors controller and
	/// m_Loader, and LoadExterior does nothing while m_Loader is null.
	/// </summary>
	public void Initialize()
	{
		InitializeBackgrounds();

		m_BackgroundMentors = (Instantiate(Resources.Load(MENTORS_PREFAB_PATH)) as GameObject).GetComponent<BackgroundMentorController>();
		if (m_BackgroundMentors != null)
		{
			m_BackgroundMentors.Initialize();
			m_BackgroundMentors.transform.parent = m_MentorsAnchor;
			m_BackgroundMentors.transform.localPosition = Vector3.zero;
		}

		m_Loader = m_OutsideAnchor.GetComponent<ResourceAssetLoader.Loader>();
	}

	/// <summary>
	/// One-way: the mentors and inside anchors are set to null here, so this component cannot show
	/// the interior again.
	/// </summary>
	public void GoToOutside()
	{
		UnloadInterior();

		// clean up any memory
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		System.GC.WaitForPendingFinalizers();

		LoadExterior();
	}

	public void PlayMentorBubbleHitReaction(int indexOfMentor)
	{
		m_BackgroundMentors.PlayMentorBubbleHitReaction(indexOfMentor);
	}

	public void PlayMentorBubbleBurstReaction(int indexOfMentor)
	{
		m_BackgroundMentors.PlayMentorBubbleBurstReaction(indexOfMentor);
	}

	public void PlayMentorItemReaction(int indexOfMentor, bool mentorItemSelected)
	{
		m_BackgroundMentors.PlayMentorItemReaction(indexOfMentor, mentorItemSelected);
	}

	private void InitializeBackgrounds()
	{
		if (!m_InsideAnchor.activeSelf)
		{
			m_InsideAnchor.SetActive(true);
		}

		if (!m_MentorsAnchor.gameObject.activeSelf)
		{
			m_MentorsAnchor.gameObject.SetActive(true);
		}

		UnloadExterior();
	}

	private void UnloadInterior()
	{
		Destroy(m_MentorsAnchor.gameObject);
		m_MentorsAnchor = null;

		Destroy(m_InsideAnchor);
		m_InsideAnchor = null;
	}

	private void LoadExterior()
	{
		if (m_OutsideAnchor != null && m_Loader != null)
		{
			// The asset name is the location enum name passed through EnumToAssetName, with the
			// exterior suffix appended.
			m_Exterior = m_Loader.LoadAndAssignAssetAsChildren(m_Location.ToString().EnumToAssetName() + EXTERIOR_BACKGROUND_TEXTURE_SUFFIX, m_OutsideAnchor.transform, false, false, false);

			if (m_Exterior != null)
			{
				m_Exterior.transform.localPosition = Vector3.zero;
				// Multiplies the loaded object's own scale by the anchor's world scale per axis,
				// e.g. a local scale of 2 under an anchor world scale of 0.5 gives 1.
				m_Exterior.transform.localScale = Vector3.Scale(m_Exterior.transform.localScale, m_OutsideAnchor.transform.lossyScale);
			}
		}
	}

	private void UnloadExterior()
	{
		if (m_Exterior != null)
		{
			Destroy(m_Exterior);
			m_Exterior = null;
		}
	}
}
