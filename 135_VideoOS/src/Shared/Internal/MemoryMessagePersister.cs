/*
 * Keeps messages in an in-memory list, so they are lost when the process ends or Close is called.
 * PersistMessages appends under a lock on the list. GetRecentMessages removes and returns the
 * newest entries from the list's end.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Shared.Internal
{
	/// <summary>
	/// A message persister implementing <c>IMessagePersister</c>.
	/// Persists messages in a memory list.
	/// </summary>
	/// <typeparam name="T"></typeparam>	
	public class MemoryMessagePersister<T> : IMessagePersister<T>
	{
		private List<T> _persistedMessages = new List<T>();

		/// <summary>
		/// Constructor.
		/// </summary>
		public MemoryMessagePersister()
		{
		}

		#region IMessagePersister members

		///<summary>
		/// Does nothing.
		/// </summary>
		public void Open()
		{
		}

	    ///<summary>
	    /// Discards all messages.
	    ///</summary>
	    public void Close()
		{
			_persistedMessages.Clear();
		}

		/// <summary>
		/// Adds messages to an internal list messages.
		/// </summary>
		/// <param name="messages">The messages to persist.</param>		
		public void PersistMessages(params T[] messages)
		{
			lock(_persistedMessages)
			{
				_persistedMessages.AddRange(messages);
			}
		}

		/// <summary>
		/// Retrieves the most recent messages in the internal list of messages.
		/// </summary>
		/// <param name="maxCount">The maximum number of results to return.</param>
		/// <returns>The resulting array of messages.</returns>
		public T[] GetRecentMessages(int maxCount)
		{
			lock(_persistedMessages)
			{
				int count = Math.Min(maxCount, _persistedMessages.Count);
				// Returns the newest count items, oldest first among themselves, and then removes
				// them. For example, [a, b, c, d] with maxCount 2 returns [c, d] and leaves [a,
				// b]. A maxCount above the size returns everything, while a negative one makes
				// GetRange throw ArgumentOutOfRangeException.
				T[] recentMessages = _persistedMessages.GetRange(_persistedMessages.Count - count, count).ToArray();
				_persistedMessages.RemoveRange(_persistedMessages.Count - count, count);
				return recentMessages;
			}
		}

	    ///<summary>
	    /// Check if the <c>MemoryMessagePersister</c> contains any messages
	    ///</summary>
	    public bool HasMessages
		{
			get
			{
				lock(_persistedMessages)
				{
					return _persistedMessages.Count > 0;					
				}
			}
		}

		#endregion
	}
}
