// Stands in for iTween, the tweening plug-in: a small working replacement. Each tween is a component
// added to the target that moves, rotates or scales it over frames with the chosen easing, then
// sends the oncomplete message.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tweens a GameObject's position, rotation or scale over time. A new tween of the same kind on
/// the same object replaces the one running there (whose oncomplete then never fires). Keys read:
/// position/rotation/scale, x, y, time, speed, islocal, easetype, oncomplete,
/// oncompletetarget, oncompleteparams; "name" and "yieldatstart" change nothing here.
/// </summary>
public class iTween : MonoBehaviour
{
	#region Types
	/// <summary>
	/// Easing curves.
	/// </summary>
	public enum EaseType
	{
		linear,
		easeOutQuad,
		easeInOutQuad,
		easeOutExpo,
	}

	private enum eTweenKind
	{
		MOVE,
		ROTATE,
		SCALE,
	}
	#endregion

	#region Constants
	/// <summary>Duration when neither "time" nor "speed" is given.</summary>
	private const float DEFAULT_TIME = 1f;

	/// <summary>Easing when "easetype" is not given.</summary>
	private const EaseType DEFAULT_EASE_TYPE = EaseType.easeOutExpo;
	#endregion

	#region Fields
	private eTweenKind m_Kind;
	private bool m_IsLocal;
	private Vector3 m_From;
	private Vector3 m_To;
	private float m_Time;
	private float m_Elapsed;
	private EaseType m_EaseType;
	private string m_OnComplete;
	private GameObject m_OnCompleteTarget;
	private object m_OnCompleteParams;
	private bool m_IsDone;
	#endregion

	#region Public Methods
	/// <summary>
	/// Builds an argument table from alternating keys and values.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashTable = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
		}

		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hashTable[args[i]] = args[i + 1];
		}
		return hashTable;
	}

	/// <summary>
	/// Moves to a world position over time.
	/// </summary>
	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	/// <summary>
	/// Moves with "position" and/or "x", "y"; world space unless "islocal" is true.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, eTweenKind.MOVE, args);
	}

	/// <summary>
	/// Rotates to world euler angles over time.
	/// </summary>
	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		Launch(target, eTweenKind.ROTATE, Hash("rotation", rotation, "time", time));
	}

	/// <summary>
	/// Scales to a local scale over time.
	/// </summary>
	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	/// <summary>
	/// Scales the local scale with "scale" and/or "x", "y".
	/// </summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, eTweenKind.SCALE, args);
	}

	/// <summary>
	/// The point at a fraction (0 to 1) along a Catmull-Rom curve through the path's nodes.
	/// </summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		if (path.Length == 1)
		{
			return path[0];
		}

		// The curve runs through every node; a control point is added before the first and after
		// the last, mirrored from their neighbours.
		Vector3[] points = new Vector3[path.Length + 2];
		Array.Copy(path, 0, points, 1, path.Length);
		points[0] = points[1] + (points[1] - points[2]);
		points[points.Length - 1] = points[points.Length - 2] + (points[points.Length - 2] - points[points.Length - 3]);

		int sections = points.Length - 3;
		int current = Mathf.Min(Mathf.FloorToInt(percent * sections), sections - 1);
		current = Mathf.Max(current, 0);
		float u = percent * sections - current;

		Vector3 a = points[current];
		Vector3 b = points[current + 1];
		Vector3 c = points[current + 2];
		Vector3 d = points[current + 3];

		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
		             + (2f * a - 5f * b + 4f * c - d) * (u * u)
		             + (-a + c) * u
		             + 2f * b);
	}
	#endregion

	#region Private Methods
	private static void Launch(GameObject target, eTweenKind kind, Hashtable args)
	{
		// A running tween of the same kind gives way to the new one.
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running.m_Kind == kind && !running.m_IsDone)
			{
				running.m_IsDone = true;
				Destroy(running);
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.Setup(kind, args);
	}

	private void Setup(eTweenKind kind, Hashtable args)
	{
		m_Kind = kind;
		m_IsLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		m_EaseType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : DEFAULT_EASE_TYPE;
		m_OnComplete = args["oncomplete"] as string;
		m_OnCompleteTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
		m_OnCompleteParams = args["oncompleteparams"];

		m_From = ReadCurrent();
		string vectorKey = kind == eTweenKind.MOVE ? "position" : kind == eTweenKind.ROTATE ? "rotation" : "scale";
		m_To = args.ContainsKey(vectorKey) ? (Vector3)args[vectorKey] : m_From;
		if (args.ContainsKey("x"))
		{
			m_To.x = Convert.ToSingle(args["x"]);
		}
		if (args.ContainsKey("y"))
		{
			m_To.y = Convert.ToSingle(args["y"]);
		}

		if (kind == eTweenKind.ROTATE)
		{
			// Each angle turns the short way round.
			m_To = new Vector3(m_From.x + Mathf.DeltaAngle(m_From.x, m_To.x),
			                   m_From.y + Mathf.DeltaAngle(m_From.y, m_To.y),
			                   m_From.z + Mathf.DeltaAngle(m_From.z, m_To.z));
		}

		if (args.ContainsKey("speed"))
		{
			m_Time = Vector3.Distance(m_From, m_To) / Convert.ToSingle(args["speed"]);
		}
		else if (args.ContainsKey("time"))
		{
			m_Time = Convert.ToSingle(args["time"]);
		}
		else
		{
			m_Time = DEFAULT_TIME;
		}
	}

	private Vector3 ReadCurrent()
	{
		switch (m_Kind)
		{
			case eTweenKind.MOVE:
				return m_IsLocal ? transform.localPosition : transform.position;
			case eTweenKind.ROTATE:
				return m_IsLocal ? transform.localEulerAngles : transform.eulerAngles;
			default:
				return transform.localScale;
		}
	}

	private void Apply(Vector3 value)
	{
		switch (m_Kind)
		{
			case eTweenKind.MOVE:
				if (m_IsLocal)
				{
					transform.localPosition = value;
				}
				else
				{
					transform.position = value;
				}
				break;
			case eTweenKind.ROTATE:
				if (m_IsLocal)
				{
					transform.localEulerAngles = value;
				}
				else
				{
					transform.eulerAngles = value;
				}
				break;
			default:
				transform.localScale = value;
				break;
		}
	}

	/// <summary>
	/// The eased fraction of the way for a fraction of the time, both 0 to 1.
	/// </summary>
	private static float Ease(EaseType easeType, float t)
	{
		switch (easeType)
		{
			case EaseType.easeOutQuad:
				return t * (2f - t);
			case EaseType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case EaseType.easeOutExpo:
				return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			default:
				return t;
		}
	}

	private void Update()
	{
		if (m_IsDone)
		{
			return;
		}

		m_Elapsed += Time.deltaTime;
		float ratio = m_Time > 0f ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;

		if (ratio < 1f)
		{
			Apply(Vector3.LerpUnclamped(m_From, m_To, Ease(m_EaseType, ratio)));
			return;
		}

		// The tween ends exactly on its target, then reports and removes itself.
		Apply(m_To);
		m_IsDone = true;
		if (!string.IsNullOrEmpty(m_OnComplete) && m_OnCompleteTarget != null)
		{
			m_OnCompleteTarget.SendMessage(m_OnComplete, m_OnCompleteParams, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(this);
	}
	#endregion
}
