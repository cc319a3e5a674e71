using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace TelraTia.Extensions
{
	/// <summary>
	/// Coroutine helpers on MonoBehaviour.
	/// </summary>
	public static class MonoBehaviourExtensions
	{
		#region Private fields
		/// <summary>
		/// Per behaviour, the running singleton coroutine of each iterator method.
		/// </summary>
		private static readonly ConditionalWeakTable<MonoBehaviour, Dictionary<Type, StoppableCoroutine>> m_SingletonCoroutines =
			new ConditionalWeakTable<MonoBehaviour, Dictionary<Type, StoppableCoroutine>>();
		#endregion

		#region Public methods
		/// <summary>
		/// Starts a coroutine on the behaviour and returns a handle that can stop it.
		/// </summary>
		/// <param name="behaviour">The behaviour the routine runs on.</param>
		/// <param name="routine">The routine to run.</param>
		/// <param name="singleton">When true, a run of the same iterator method started as a
		/// singleton on this behaviour and still running is stopped first, so the new run replaces
		/// it.</param>
		public static StoppableCoroutine StartStoppableCoroutine(this MonoBehaviour behaviour, IEnumerator routine, bool singleton = false)
		{
			if (!singleton)
			{
				return new StoppableCoroutine(behaviour, routine);
			}

			Dictionary<Type, StoppableCoroutine> running = m_SingletonCoroutines.GetOrCreateValue(behaviour);
			Type routineType = routine.GetType();

			StoppableCoroutine previous;
			if (running.TryGetValue(routineType, out previous))
			{
				previous.Stop();
			}

			StoppableCoroutine coroutine = new StoppableCoroutine(behaviour, routine, finished =>
			{
				StoppableCoroutine current;
				if (running.TryGetValue(finished.RoutineType, out current) && current == finished)
				{
					running.Remove(finished.RoutineType);
				}
			});

			// A routine that ended during its first step has already left; only a running one is kept.
			if (!coroutine.IsFinished)
			{
				running[routineType] = coroutine;
			}

			return coroutine;
		}
		#endregion
	}
}
