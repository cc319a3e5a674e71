using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug drawing that code outside the editor's gizmo pass can request: lines and dots are kept
/// for a given time and drawn in the gizmo pass while they last (nothing is drawn here, so they
/// are only kept).
/// </summary>
public class GizmoManager : MonoBehaviour
{
	#region Nested types
	/// <summary>
	/// A line (From to To) or a dot (at From, of diameter Size) with the time it has left.
	/// </summary>
	private class Gizmo
	{
		public Vector3 m_From;
		public Vector3 m_To;
		public float m_Size;
		public bool m_IsDot;
		public Color m_Color;
		public float m_TimeLeft;
	}
	#endregion

	#region Private fields
	private readonly List<Gizmo> m_Gizmos = new List<Gizmo>();
	#endregion

	#region Singleton
	private static GizmoManager m_Instance = null;

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	/// <summary>
	/// Created with its own GameObject on first use.
	/// </summary>
	public static GizmoManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which sets m_Instance.
				new GameObject("GizmoManager", typeof(GizmoManager));
			}

			return m_Instance;
		}
	}
	#endregion

	#region MonoBehaviour methods
	protected void Awake()
	{
		if (IsInstanceNull)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Debug.Log("There is already an instance of GizmoManager in your scene, you might want to clean it up!");
			Destroy(gameObject);
		}
	}

	protected void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// Drops the gizmos whose time has run out.
	/// </summary>
	protected void Update()
	{
		for (int i = m_Gizmos.Count - 1; i >= 0; i--)
		{
			m_Gizmos[i].m_TimeLeft -= Time.deltaTime;
			if (m_Gizmos[i].m_TimeLeft <= 0f)
			{
				m_Gizmos.RemoveAt(i);
			}
		}
	}
	#endregion

	#region Public methods
	/// <summary>
	/// Keeps a line from one point to another.
	/// </summary>
	/// <param name="timed">True: kept for duration seconds; false: kept for the current frame only.</param>
	/// <param name="duration">Seconds the line is kept when timed.</param>
	public void DrawGizmoLine(Vector3 from, Vector3 to, Color color, bool timed, float duration)
	{
		m_Gizmos.Add(new Gizmo { m_From = from, m_To = to, m_Color = color, m_TimeLeft = timed ? duration : 0f });
	}

	/// <summary>
	/// Keeps a dot of the given size at a point.
	/// </summary>
	/// <param name="timed">True: kept for duration seconds; false: kept for the current frame only.</param>
	/// <param name="duration">Seconds the dot is kept when timed.</param>
	public void DrawGizmoDot(Vector3 position, Color color, float size, bool timed, float duration)
	{
		m_Gizmos.Add(new Gizmo { m_From = position, m_To = position, m_Size = size, m_IsDot = true, m_Color = color, m_TimeLeft = timed ? duration : 0f });
	}
	#endregion
}
