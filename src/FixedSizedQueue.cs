using System.Collections.Generic;

/// <summary>
/// A first-in first-out queue holding at most a fixed number of items: enqueuing into a full
/// queue drops the oldest item.
/// </summary>
public class FixedSizedQueue<T>
{
	#region Private fields
	private readonly Queue<T> m_Queue = new Queue<T>();
	private readonly int m_Size;
	#endregion

	#region Constructor
	/// <param name="size">Most items held at once.</param>
	public FixedSizedQueue(int size)
	{
		m_Size = size;
	}
	#endregion

	#region Properties
	/// <summary>
	/// Number of items waiting.
	/// </summary>
	public int Count
	{
		get { return m_Queue.Count; }
	}
	#endregion

	#region Public methods
	/// <summary>
	/// Adds an item at the end, dropping items from the front while over the size.
	/// </summary>
	public void Enqueue(T item)
	{
		m_Queue.Enqueue(item);

		while (m_Queue.Count > m_Size)
		{
			m_Queue.Dequeue();
		}
	}

	/// <summary>
	/// Removes and returns the oldest item; throws when the queue is empty, as Queue does.
	/// </summary>
	public T Dequeue()
	{
		return m_Queue.Dequeue();
	}

	/// <summary>
	/// Removes every item.
	/// </summary>
	public void Clear()
	{
		m_Queue.Clear();
	}
	#endregion
}
