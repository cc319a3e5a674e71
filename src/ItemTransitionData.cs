/*
 * Reads one item's transition settings from a SecurityElement's attributes, then animates that
 * item through a transition driven by a progress ratio. The constructor only parses attributes.
 * Init must run next: it loads the item by name, records its start position and scale, looks up a
 * StepTarget with a matching tag in the current view, and sets the item's initial activation and
 * cross-fade state. Each later UpdateRatio call moves and scales the item from its recorded start
 * toward the target, drives its cross-fade and rebuilds its skewed meshes. ActivateOnFadeInObject
 * then shows or hides the item, depending on the parsed flags.
 */
using System.Globalization;
using System.Security;

using UnityEngine;

/// <summary>
/// This class holds most of a step item's transition data.
/// Used internally in TransitionStepView to animate item's onto screen.
/// </summary>
public class ItemTransitionData
{
	/// <summary>
	/// Attribute names read by LoadTransitionAttributes; an attribute that is absent leaves the
	/// matching field at its default below.
	/// </summary>
	protected const string TRANSITION_TARGET_ATTRIBUTE		= "target";
	protected const string STEP_ITEM_NAME_ATTRIBUTE			= "stepItem";
	protected const string CROSS_FADE_IN_ATTRIBUTE			= "crossFadeIn";
	protected const string CROSS_FADE_OUT_ATTRIBUTE			= "crossFadeOut";
	protected const string CROSS_FADE_START_RATIO_ATTRIBUTE	= "crossFadeStartRatio";
	protected const string ACTIVATE_ON_FADE_IN				= "activateOnFadeIn";
	protected const string DISABLE_ON_FADE_IN				= "disableOnFadeIn";
	protected const string SKEW_STEP_ITEM_ATTRIBUTE			= "useSkew";
	protected const string UNSKEW_STEP_ITEM_ATTRIBUTE		= "useUnskew";
	protected const string SKEW_FACTOR_ATTRIBUTE			= "skewFactor";

	/// <summary>
	/// Resources path of the quad mesh that Skew loads anew on every call.
	/// </summary>
	private const string SKEWABLE_MESH_PATH					= "Meshes/Quad";

	protected string	m_TargetName				= string.Empty;
	protected string	m_StepItemName				= string.Empty;
	protected Transform m_Target					= null;
	protected StepItem	m_TransitionItem			= null;

	/// <summary>
	/// Start position and scale are captured in Init and serve as the lerp origin in UpdateRatio;
	/// position is in world space, scale is local.
	/// </summary>
	protected Vector3	m_StartPosition				= Vector3.zero;
	protected Vector3	m_StartScale				= Vector3.zero;
	/// <summary>
	/// Ratio at which the cross-fade begins; the default 0 spreads the cross-fade over the whole
	/// transition.
	/// </summary>
	protected float		m_CrossFadeStartRatio		= 0;
	protected bool		m_CrossFadeIn				= false;
	protected bool		m_CrossFadeOut				= false;
	protected bool		m_ActivateOnFadeIn			= false;
	protected bool		m_DisableOnFadeIn			= false;
	protected bool		m_UseSkew					= false;
	protected bool		m_UseUnskew					= false;
	protected float		m_SkewFactor				= 0;

	public string TargetName
	{
		get { return m_TargetName; }
	}

	public Transform Target
	{
		get { return m_Target; }
		set { m_Target = value; }
	}

	public StepItem TransitionItem
	{
		get { return m_TransitionItem; }
		set { m_TransitionItem = value; }
	}

	~ItemTransitionData()
	{
		m_TransitionItem = null;
		m_Target = null;
	}

	public ItemTransitionData(SecurityElement element)
	{
		LoadTransitionAttributes(element);
	}

	public virtual void Init()
	{
		// InitCrossFade is called before any CrossFade call on the item, including the
		// CrossFade(0) at the end of this method.
		m_TransitionItem = StepManager.Instance.LoadPersistentObject(m_StepItemName);
		m_TransitionItem.InitCrossFade();
		m_StartPosition = m_TransitionItem.transform.position;
		m_StartScale = m_TransitionItem.transform.localScale;

		// Only the first StepTarget whose TargetTag equals the name is kept; with no match,
		// m_Target stays null and UpdateRatio never moves or scales the item.
		if(!string.IsNullOrEmpty(m_TargetName) && FlowManager.Instance.CurrentView != null)
		{
			StepTarget[] targets = FlowManager.Instance.CurrentView.GetComponentsInChildren<StepTarget>();
			foreach(StepTarget target in targets)
			{
				if(target.TargetTag == m_TargetName)
				{
					m_Target = target.transform;
					break;
				}
			}
		}

		// The item stays hidden until ActivateOnFadeInObject makes it active again.
		if(m_ActivateOnFadeIn && m_TransitionItem != null)
			m_TransitionItem.gameObject.SetActive(false);

		if(m_CrossFadeIn && m_TransitionItem != null)
			m_TransitionItem.CrossFade(0);
	}

	public virtual void UpdateRatio(float ratio)
	{
		if(m_TransitionItem != null)
		{
			if(m_Target != null)
			{
				// Both values lerp from their start toward the target's current values, so a
				// moving target is followed; at ratio 0.5 the item sits halfway.
				m_TransitionItem.transform.localScale = Vector3.Lerp(m_StartScale, m_Target.localScale, ratio);
				m_TransitionItem.transform.position = Vector3.Lerp(m_StartPosition, m_Target.position, ratio);
			}

			if(m_CrossFadeIn || m_CrossFadeOut)
			{
				// Below the start ratio the cross-fade is left untouched. Above it the remaining
				// range is remapped to 0..1; with a start of 0.4 and a ratio of 0.7, overRatio =
				// 0.3 / 0.6 = 0.5, and a ratio of 1 gives 1 when fading in, 0 when fading out.
				if(ratio >= m_CrossFadeStartRatio)
				{
					float overRatio = (ratio - m_CrossFadeStartRatio) / (1f - m_CrossFadeStartRatio);
					m_TransitionItem.CrossFade(m_CrossFadeIn ? overRatio : 1f - overRatio);
				}
			}

			// Skew grows from 0 to the factor while unskew shrinks from the factor to 0; if both
			// flags are set, the second call's mesh replaces the first, because each call rebuilds
			// from the original quad.
			if(m_UseSkew && m_SkewFactor > 0f)
				Skew(m_TransitionItem.gameObject, ratio * m_SkewFactor);

			if(m_UseUnskew && m_SkewFactor > 0f)
				Skew(m_TransitionItem.gameObject, (1f - ratio) * m_SkewFactor);
		}
	}

	/// <summary>
	/// ActivateOnFadeIn takes precedence over DisableOnFadeIn; disabling also clears both
	/// cross-fade flags, so later UpdateRatio calls stop cross-fading.
	/// </summary>
	public virtual void ActivateOnFadeInObject()
	{
		if(m_TransitionItem != null)
		{
			if(m_ActivateOnFadeIn)
				m_TransitionItem.gameObject.SetActive(true);
			else if(m_DisableOnFadeIn)
			{
				m_TransitionItem.gameObject.SetActive(false);
				m_CrossFadeIn = false;
				m_CrossFadeOut = false;
			}
		}
	}

	/// <summary>
	/// bool.Parse accepts only "true" or "false" in any case and throws otherwise; floats use the
	/// invariant culture, so "0.5" parses the same on every locale.
	/// </summary>
	protected virtual void LoadTransitionAttributes(SecurityElement element)
	{
		if(element != null && element.Attributes != null)
		{
			if(element.Attributes.ContainsKey(TRANSITION_TARGET_ATTRIBUTE))
				m_TargetName = element.Attribute(TRANSITION_TARGET_ATTRIBUTE);

			if(element.Attributes.ContainsKey(STEP_ITEM_NAME_ATTRIBUTE))
				m_StepItemName = element.Attribute(STEP_ITEM_NAME_ATTRIBUTE);

			if(element.Attributes.ContainsKey(CROSS_FADE_IN_ATTRIBUTE))
				m_CrossFadeIn = bool.Parse(element.Attribute(CROSS_FADE_IN_ATTRIBUTE));

			if(element.Attributes.ContainsKey(CROSS_FADE_OUT_ATTRIBUTE))
				m_CrossFadeOut = bool.Parse(element.Attribute(CROSS_FADE_OUT_ATTRIBUTE));

			if(element.Attributes.ContainsKey(CROSS_FADE_START_RATIO_ATTRIBUTE))
				m_CrossFadeStartRatio = float.Parse(element.Attribute(CROSS_FADE_START_RATIO_ATTRIBUTE), CultureInfo.InvariantCulture);

			if(element.Attributes.ContainsKey(ACTIVATE_ON_FADE_IN))
				m_ActivateOnFadeIn = bool.Parse(element.Attribute(ACTIVATE_ON_FADE_IN));

			if(element.Attributes.ContainsKey(DISABLE_ON_FADE_IN))
				m_DisableOnFadeIn = bool.Parse(element.Attribute(DISABLE_ON_FADE_IN));

			if(element.Attributes.ContainsKey(SKEW_STEP_ITEM_ATTRIBUTE))
				m_UseSkew = bool.Parse(element.Attribute(SKEW_STEP_ITEM_ATTRIBUTE));

			if(element.Attributes.ContainsKey(UNSKEW_STEP_ITEM_ATTRIBUTE))
				m_UseUnskew = bool.Parse(element.Attribute(UNSKEW_STEP_ITEM_ATTRIBUTE));

			if(element.Attributes.ContainsKey(SKEW_FACTOR_ATTRIBUTE))
				m_SkewFactor = float.Parse(element.Attribute(SKEW_FACTOR_ATTRIBUTE), CultureInfo.InvariantCulture);
		}
	}

	private void Skew(GameObject obj, float skewValue)
	{
		if(obj != null && obj.GetComponentsInChildren<MeshFilter>().Length > 0)
		{
			MeshFilter[] meshFilters = obj.GetComponentsInChildren<MeshFilter>();
			// Reference width is the first mesh's bounds width times its local x scale; every
			// other mesh's angle is scaled against it.
			float referenceWidth = meshFilters[0].mesh.bounds.size.x * meshFilters[0].transform.localScale.x;

			foreach(MeshFilter meshFilter in meshFilters)
			{
				if(meshFilter.mesh != null)
				{
					// The skew angle is proportional to the width of this mesh compared to the first one
					float angle = meshFilter.mesh.bounds.size.x * meshFilter.transform.localScale.x / referenceWidth * skewValue;
					// A fresh copy of the quad is made on every call, so the skew is always
					// applied to the original shape, never added on top of an earlier skew. Each
					// copy is a new mesh asset; the filter's mesh it replaces is destroyed.
					Mesh skewedMesh = Object.Instantiate(Resources.Load(SKEWABLE_MESH_PATH)) as Mesh;
					Vector3[] vertices = skewedMesh.vertices;

					Matrix4x4 skewMatrix = Matrix4x4.identity;
					// Shear matrix: through MultiplyVector each vertex gets y += x * tan(angle);
					// at 45 degrees, tan is 1, so vertex (0.5, 0.5) becomes (0.5, 1.0).
					skewMatrix[1, 0] = Mathf.Tan(angle * Mathf.Deg2Rad);

					for(int i = 0; i < vertices.Length; i++)
						vertices[i] = skewMatrix.MultiplyVector(vertices[i]);

					skewedMesh.vertices = vertices;
					Object.Destroy(meshFilter.mesh);
					meshFilter.mesh = skewedMesh;
				}
			}
		}
	}
}
