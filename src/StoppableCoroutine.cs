using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A coroutine run on a MonoBehaviour that its starter can stop through this handle. Started with
/// MonoBehaviour.StartStoppableCoroutine (TelraTia.Extensions).
/// </summary>
public class StoppableCoroutine
{
	#region Private fields
	private readonly MonoBehaviour m_Owner;
	private Coroutine m_Coroutine;
	private bool m_IsStopped = false;
	private bool m_IsFinished = false;
	private Action<StoppableCoroutine> m_OnFinished;
	#endregion

	#region Constructor
	/// <summary>
	/// Starts the routine on the owner at once, as StartCoroutine does.
	/// </summary>
	/// <param name="owner">The behaviour the routine runs on; it stops with it.</param>
	/// <param name="routine">The routine to run.</param>
	/// <param name="onFinished">Called once when the routine ends or is stopped.</param>
	public StoppableCoroutine(MonoBehaviour owner, IEnumerator routine, Action<StoppableCoroutine> onFinished = null)
	{
		m_Owner = owner;
		m_OnFinished = onFinished;
		RoutineType = routine.GetType();
		m_Coroutine = owner.StartCoroutine(Run(routine));
	}
	#endregion

	#region Properties
	/// <summary>
	/// The routine's own type, the same for every run of one iterator method.
	/// </summary>
	internal Type RoutineType { get; private set; }

	/// <summary>
	/// True once the routine has ended or been stopped.
	/// </summary>
	internal bool IsFinished
	{
		get { return m_IsFinished; }
	}
	#endregion

	#region Public methods
	/// <summary>
	/// Stops the routine where it stands; it never resumes. Stopping twice does nothing more.
	/// </summary>
	public void Stop()
	{
		if (m_IsStopped || m_IsFinished)
		{
			return;
		}

		m_IsStopped = true;

		if (m_Owner != null && m_Coroutine != null)
		{
			m_Owner.StopCoroutine(m_Coroutine);
		}

		Finish();
	}
	#endregion

	#region Private methods
	private IEnumerator Run(IEnumerator routine)
	{
		while (!m_IsStopped && routine.MoveNext())
		{
			yield return routine.Current;
		}

		Finish();
	}

	private void Finish()
	{
		if (m_IsFinished)
		{
			return;
		}

		m_IsFinished = true;

		if (m_OnFinished != null)
		{
			m_OnFinished(this);
			m_OnFinished = null;
		}
	}
	#endregion
}
