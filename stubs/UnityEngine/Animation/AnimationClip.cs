// Stand-in for the engine's UnityEngine.AnimationClip: a named clip with a length and events; no curves are sampled.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>How an animation behaves when it reaches its end.</summary>
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	/// <summary>An animation: its length and the events it raises.</summary>
	public class AnimationClip : Object
	{
		#region Fields
		private List<AnimationEvent> m_Events = new List<AnimationEvent>();
		#endregion

		#region Properties
		/// <summary>Length in seconds; 0 when unknown.</summary>
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		/// <summary>A copy of the clip's events, in time order.</summary>
		public AnimationEvent[] events
		{
			get { return m_Events.ToArray(); }
		}
		#endregion

		#region Methods
		/// <summary>Adds an event; it is raised each time playback passes its time.</summary>
		public void AddEvent(AnimationEvent evt)
		{
			if (evt == null)
			{
				return;
			}
			m_Events.Add(evt);
			SortEvents();
		}

		private void SortEvents()
		{
			// A stable sort: events at the same time keep the order they were added in.
			List<AnimationEvent> sorted = new List<AnimationEvent>(m_Events);
			m_Events.Clear();
			foreach (AnimationEvent evt in sorted)
			{
				int index = m_Events.Count;
				while (index > 0 && m_Events[index - 1].time > evt.time)
				{
					index--;
				}
				m_Events.Insert(index, evt);
			}
		}

		internal List<AnimationEvent> EventList
		{
			get { return m_Events; }
		}
		#endregion
	}
}
