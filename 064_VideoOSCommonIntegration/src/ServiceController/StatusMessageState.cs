using System;
using System.Collections;
using System.Diagnostics;

namespace VideoOS.Common.Integration.ServiceController
{
	[Serializable]
	[DebuggerDisplay("MessageEntry, {SequenceNumber}; {Timestamp}; {Message}")]
    public class MessageEntry
	{
        public int SequenceNumber { get; set; }
        public DateTime Timestamp { get; set; }
        public string Message { get; set; }
	}

	/// <summary>
	/// The state object that is used to return state information to the same object
	/// running at the other side of the remoting boundary.
	/// </summary>
	[Serializable]
	public class StatusMessageState : StateObjectBase
	{
		/// <summary>
		/// Message numbers start at 1. When messages are only added locally, SequenceNumber equals
		/// the count ever added, so SequenceNumber minus Count is the number just before the oldest
		/// queued message.
		/// </summary>
		int nextSequenceNumber = 1;

		/// <summary>
		/// Create a new StatusMessageState.
		/// </summary>
		/// <param name="startTime"></param>
		public StatusMessageState(DateTime startTime)
		{
			// Holds at most 100 messages unless MaxSize is changed.
			MaxSize = 100;
			LastTimestamp = DateTime.MinValue;
			MessageQueue = new Queue();
			StartTime = startTime;
		}

		/// <summary>
		/// The time at which the service was started, in UTC.
		/// </summary>
        public DateTime StartTime { get; private set; }

        /// <summary>
		/// The maximum number of messages in the message queue managed by this object.
		/// </summary>
        public int MaxSize { get; set; }

		/// <summary>
		/// Time stamp of last message (in UTC Time).
		/// </summary>
        public DateTime LastTimestamp { get; set; }

		/// <summary>
		/// The <see cref="Queue"/> containing the <see cref="MessageEntry"/>
		/// objects. Each <see cref="MessageEntry"/> contains the message along
		/// with the time stamp and sequence number.
		/// </summary>
        public Queue MessageQueue { get; private set; }

		/// <summary>
		/// Add a message to the <see cref="MessageQueue"/>. The message
		/// will be removed from the queue, if the number of entries exceeds
		/// the <see cref="MaxSize"/> property.
		/// </summary>
		/// <param name="timestamp"></param>
		/// <param name="message"></param>
		public void AddMessage(DateTime timestamp, string message)
		{
			MessageEntry entry = new MessageEntry
				{
					SequenceNumber = nextSequenceNumber++,
					Timestamp = timestamp,
					Message = message
				};
			MessageQueue.Enqueue(entry);
			LastTimestamp = entry.Timestamp;
			// The oldest entries are dropped first to keep the queue within MaxSize.
			while(MessageQueue.Count > MaxSize)
			{
				MessageQueue.Dequeue();
			}
			SequenceNumber++;
		} // AddMessage

		/// <summary>
		/// Updates this instance with the messages of a <see cref="StatusMessageState"/> received from the remote object.
		/// </summary>
		/// <param name="newState"></param>
		public override void Update(StateObjectBase newState)
		{
			StatusMessageState msgState = newState as StatusMessageState;
			if(msgState == null)
				return;
			StartTime = msgState.StartTime;
			// The sequency number of the last message received:
			int lastSequenceNumber = msgState.SequenceNumber;
			// The received queue ends at the sender's number. For example, last 10 with 3 messages
			// gives 8, 9, 10.
			int firstReceivedSequenceNumber = lastSequenceNumber - msgState.MessageQueue.Count + 1;
			int seq = firstReceivedSequenceNumber;
			foreach(MessageEntry entry in msgState.MessageQueue)
			{
				// Entries numbered below this instance's current SequenceNumber are not appended.
				if(seq >= SequenceNumber)
				{
					MessageQueue.Enqueue(entry);
					LastTimestamp = entry.Timestamp;
				}
				seq++;
			}
			while(MessageQueue.Count > MaxSize)
			{
				MessageQueue.Dequeue();
			}
			// Adopts the sender's number, so the next poll asks only for messages after it.
			SequenceNumber = lastSequenceNumber;
		} // Update

		/// <summary>
		/// Returns a new state object holding the messages newer than the given sequence number, or null if there are none.
		/// </summary>
		/// <param name="sequenceNumber"> </param>
		public override StateObjectBase GetUpdates(int sequenceNumber)
		{
			if(sequenceNumber < SequenceNumber)
			{
				StatusMessageState clone = new StatusMessageState(StartTime);
				IEnumerator en = MessageQueue.GetEnumerator();
				en.Reset();
				// Skips entries the caller already has. For example, SequenceNumber 10 with 5
				// queued (6 to 10) and a caller at 7 skips 6 and 7 and returns 8 to 10.
				for(int i = SequenceNumber - MessageQueue.Count; i < sequenceNumber; i++)
				{
				    en.MoveNext();
				}
				MessageEntry entry = null;
				while(en.MoveNext())
				{
					entry = (MessageEntry)en.Current;
					clone.MessageQueue.Enqueue(entry);
					clone.LastTimestamp = entry.Timestamp;
				}
				// The clone carries the full current number so the receiver can work out each
				// entry's number.
				clone.SequenceNumber = SequenceNumber;
				return clone;
			}
			return null;
		} // GetUpdates
	} // StatusMessageState
}
