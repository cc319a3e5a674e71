using UnityEngine;

/// <summary>
/// Moves, turns and scales a GameObject (or a camera and its orthographic size) to target values
/// over a duration with an ease in/out curve. Each animation lives on its own GameObject, created
/// by InterpolateObject or InterpolateCamera; it starts with StartAnimation and, when done, calls
/// its completion delegate with the animated object and destroys itself unless it was asked to
/// stay.
/// </summary>
public class InterpolationAnimation : MonoBehaviour
{
	#region Types
	/// <summary>
	/// The ease in/out curves.
	/// </summary>
	public enum EaseInOutType
	{
		Linear,
		Quad,
		Cubique,
		Expo
	}

	/// <summary>
	/// Called when an animation reaches its target, with the animated object.
	/// </summary>
	public delegate void InterpolationCompleteDelegate(GameObject animatedObject);
	#endregion

	#region Members
	protected GameObject m_Target;
	protected Camera m_Camera;

	protected Vector3 m_StartPosition;
	protected Quaternion m_StartRotation;
	protected Vector3 m_StartScale;
	protected float m_StartOrthographicSize;

	protected Vector3 m_EndPosition;
	protected Quaternion m_EndRotation;
	protected Vector3 m_EndScale;
	protected float m_EndOrthographicSize;

	protected float m_Duration;
	protected float m_Elapsed;
	protected EaseInOutType m_EaseType;
	protected InterpolationCompleteDelegate m_OnComplete;

	/// <summary>
	/// When true the animation object is kept after completion; its owner destroys it.
	/// </summary>
	protected bool m_KeepAfterCompletion;
	protected bool m_IsRunning;
	protected bool m_IsLocal;
	#endregion

	#region Properties
	/// <summary>
	/// Whether position and rotation are animated in the target's local space. Read when the
	/// animation starts.
	/// </summary>
	public bool _IsLocal
	{
		get { return m_IsLocal; }
		set { m_IsLocal = value; }
	}
	#endregion

	#region Factories
	/// <summary>
	/// Creates (without starting) an animation of the object's position, rotation (euler angles)
	/// and scale.
	/// </summary>
	public static InterpolationAnimation InterpolateObject(GameObject target, Vector3 position, Vector3 eulerAngles, Vector3 scale, float duration, EaseInOutType easeType, InterpolationCompleteDelegate onComplete = null, bool keepAfterCompletion = false)
	{
		InterpolationAnimation animation = Create(target, duration, easeType, onComplete, keepAfterCompletion);
		animation.m_EndPosition = position;
		animation.m_EndRotation = Quaternion.Euler(eulerAngles);
		animation.m_EndScale = scale;
		return animation;
	}

	/// <summary>
	/// Creates (without starting) an animation of a camera's position, rotation (euler angles)
	/// and orthographic size.
	/// </summary>
	public static InterpolationAnimation InterpolateCamera(Camera camera, Vector3 position, Vector3 eulerAngles, float orthographicSize, float duration, EaseInOutType easeType, InterpolationCompleteDelegate onComplete = null, bool keepAfterCompletion = false)
	{
		InterpolationAnimation animation = Create(camera.gameObject, duration, easeType, onComplete, keepAfterCompletion);
		animation.m_Camera = camera;
		animation.m_EndPosition = position;
		animation.m_EndRotation = Quaternion.Euler(eulerAngles);
		animation.m_EndScale = camera.transform.localScale;
		animation.m_EndOrthographicSize = orthographicSize;
		return animation;
	}

	protected static InterpolationAnimation Create(GameObject target, float duration, EaseInOutType easeType, InterpolationCompleteDelegate onComplete, bool keepAfterCompletion)
	{
		GameObject holder = new GameObject("InterpolationAnimation_" + target.name);
		InterpolationAnimation animation = holder.AddComponent<InterpolationAnimation>();
		animation.m_Target = target;
		animation.m_Duration = duration;
		animation.m_EaseType = easeType;
		animation.m_OnComplete = onComplete;
		animation.m_KeepAfterCompletion = keepAfterCompletion;
		return animation;
	}
	#endregion

	#region Control
	/// <summary>
	/// Starts from the target's current values.
	/// </summary>
	public void StartAnimation()
	{
		if (m_Target == null)
		{
			return;
		}

		Transform targetTransform = m_Target.transform;
		m_StartPosition = m_IsLocal ? targetTransform.localPosition : targetTransform.position;
		m_StartRotation = m_IsLocal ? targetTransform.localRotation : targetTransform.rotation;
		m_StartScale = targetTransform.localScale;
		if (m_Camera != null)
		{
			m_StartOrthographicSize = m_Camera.orthographicSize;
		}

		m_Elapsed = 0f;
		m_IsRunning = true;
	}

	/// <summary>
	/// Stops where it is, without calling the completion delegate, and removes the animation.
	/// </summary>
	public void StopAnimation()
	{
		m_IsRunning = false;
		m_OnComplete = null;
		Destroy(gameObject);
	}
	#endregion

	#region Mono
	protected void Update()
	{
		if (!m_IsRunning)
		{
			return;
		}

		// A target destroyed mid-way ends the animation silently.
		if (m_Target == null)
		{
			StopAnimation();
			return;
		}

		m_Elapsed += Time.deltaTime;
		float ratio = GetInterpolationRatio(0f, m_Duration, m_Elapsed, m_EaseType);
		Apply(ratio);

		if (m_Elapsed >= m_Duration)
		{
			m_IsRunning = false;
			InterpolationCompleteDelegate onComplete = m_OnComplete;
			if (!m_KeepAfterCompletion)
			{
				Destroy(gameObject);
			}

			if (onComplete != null)
			{
				onComplete(m_Target);
			}
		}
	}
	#endregion

	#region Interpolation
	protected void Apply(float ratio)
	{
		Transform targetTransform = m_Target.transform;
		Vector3 position = Vector3.Lerp(m_StartPosition, m_EndPosition, ratio);
		Quaternion rotation = Quaternion.Slerp(m_StartRotation, m_EndRotation, ratio);
		if (m_IsLocal)
		{
			targetTransform.localPosition = position;
			targetTransform.localRotation = rotation;
		}
		else
		{
			targetTransform.position = position;
			targetTransform.rotation = rotation;
		}
		targetTransform.localScale = Vector3.Lerp(m_StartScale, m_EndScale, ratio);

		if (m_Camera != null)
		{
			m_Camera.orthographicSize = Mathf.Lerp(m_StartOrthographicSize, m_EndOrthographicSize, ratio);
		}
	}

	/// <summary>
	/// Where value lies between start and end (clamped to 0..1), passed through the ease curve.
	/// </summary>
	public static float GetInterpolationRatio(float start, float end, float value, EaseInOutType easeType)
	{
		float t = (end == start) ? 1f : Mathf.Clamp01((value - start) / (end - start));

		switch (easeType)
		{
		case EaseInOutType.Quad:
			return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
		case EaseInOutType.Cubique:
			return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
		case EaseInOutType.Expo:
			if (t <= 0f)
			{
				return 0f;
			}
			if (t >= 1f)
			{
				return 1f;
			}
			return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
		default:
			return t;
		}
	}
	#endregion
}
