// Stands in for iTweenPath, the iTween plug-in's named path component: a list of world-space nodes
// that can be found by name while the component is enabled.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named list of nodes that iTween.PointOnPath can follow.
/// </summary>
public class iTweenPath : MonoBehaviour
{
	#region Fields
	/// <summary>The name GetPath finds this path by (case does not matter).</summary>
	public string pathName = string.Empty;

	/// <summary>The path's nodes, in world space.</summary>
	public List<Vector3> nodes = new List<Vector3>();

	private static List<iTweenPath> s_EnabledPaths = new List<iTweenPath>();
	#endregion

	#region Constructors
	static iTweenPath()
	{
		EngineHost.Resetting += () => s_EnabledPaths.Clear();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The nodes of an enabled path with that name, or null when there is none.
	/// </summary>
	public static Vector3[] GetPath(string requestedName)
	{
		// Paths destroyed without being disabled are dropped here.
		s_EnabledPaths.RemoveAll(path => path == null);
		foreach (iTweenPath path in s_EnabledPaths)
		{
			if (string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
			{
				return path.nodes.ToArray();
			}
		}
		return null;
	}
	#endregion

	#region Unity Methods
	private void OnEnable()
	{
		s_EnabledPaths.Add(this);
	}

	private void OnDisable()
	{
		s_EnabledPaths.Remove(this);
	}
	#endregion
}
