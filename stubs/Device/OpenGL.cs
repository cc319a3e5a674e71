// Stands in for the device plug-in's direct OpenGL calls used by the colouring canvas. Nothing is
// drawn or compiled: the stand-in keeps the programs created, the current one and the uniform
// values set on each.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The few OpenGL calls the game makes, kept as state.
/// </summary>
public static class OpenGL
{
	#region Types
	/// <summary>Values GetIntegerv can read.</summary>
	public enum eGetPName
	{
		CurrentProgram = 0x8B8D,
	}
	#endregion

	#region Fields
	private static uint s_CurrentProgram;
	private static uint s_LastProgram;
	private static Dictionary<uint, Dictionary<string, Vector4>> s_Uniforms = new Dictionary<uint, Dictionary<string, Vector4>>();
	#endregion

	#region Constructors
	static OpenGL()
	{
		EngineHost.Resetting += () =>
		{
			s_CurrentProgram = 0;
			s_LastProgram = 0;
			s_Uniforms.Clear();
		};
	}
	#endregion

	#region Public Methods
	public static void GetIntegerv(eGetPName pname, out Int32 value)
	{
		switch (pname)
		{
			case eGetPName.CurrentProgram:
				value = (Int32)s_CurrentProgram;
				break;
			default:
				value = 0;
				break;
		}
	}

	/// <summary>
	/// Creates a program from vertex and fragment shader sources (nothing is compiled here);
	/// returns its id (never 0).
	/// </summary>
	public static uint CreateProgram(string vertexShaderSource, string fragmentShaderSource)
	{
		uint program = ++s_LastProgram;
		s_Uniforms[program] = new Dictionary<string, Vector4>();
		return program;
	}

	/// <summary>
	/// Deletes a program and its uniforms; the current program becomes 0 if it was this one.
	/// </summary>
	public static void DeleteProgram(uint program)
	{
		s_Uniforms.Remove(program);
		if (s_CurrentProgram == program)
		{
			s_CurrentProgram = 0;
		}
	}

	/// <summary>
	/// Makes a program current (0 for none).
	/// </summary>
	public static void UseProgram(uint program)
	{
		s_CurrentProgram = program;
	}

	/// <summary>
	/// Sets a vec4 uniform of a program by name; a program that was never created (or was
	/// deleted) takes none, as GL reports an invalid operation.
	/// </summary>
	public static void Uniform4fv(uint program, string name, int count, Vector4 value)
	{
		Dictionary<string, Vector4> uniforms;
		if (s_Uniforms.TryGetValue(program, out uniforms))
		{
			uniforms[name] = value;
		}
		else
		{
			Debug.LogError("OpenGL: Uniform4fv on unknown program " + program);
		}
	}
	#endregion
}
