using System;
using System.Collections;
using VideoOS.Shared.CommandHandling;


namespace VideoOS.Shared.Internal
{

	/// <summary>
	/// PendingUpdates contains a collection of pending updates that have been requested and not acknowledged (not fully completed) yet.
	/// </summary>
	public class PendingUpdates
	{

		// Events

		private event EventHandler<UpdateEventArgs> _updateCompleted;

		/// <summary>
		/// Event that is fired when a pending update is completed
		/// </summary>
		public event EventHandler<UpdateEventArgs> UpdateCompleted
		{
			add
			{
				lock (_updateCompletedEventLock)
				{
					_updateCompleted += value;
				}
			}
			remove
			{
				lock (_updateCompletedEventLock)
				{
					_updateCompleted -= value;
				}
			}
		}

		private event EventHandler<RequestEventArgs> _requestSent;
		/// <summary>
		/// Event that is fired when an update request is added
		/// </summary>
        public event EventHandler<RequestEventArgs> RequestSent
		{
			add
			{
				lock (_requestSentEventLock)
				{
					_requestSent += value;
				}
			}
			remove
			{
				lock (_requestSentEventLock)
				{
					_requestSent -= value;
				}
			}
		}
		/// <summary>
		/// Threadsafe function for firing a UpdateCompleted event
		/// </summary>
		/// <param name="args">UpdateEventArgs</param>
		protected virtual void FireUpdateCompleted(UpdateEventArgs args)
		{
			EventHandler<UpdateEventArgs> tmpEvent;
			lock (_updateCompletedEventLock)
			{
				tmpEvent = _updateCompleted;
			}
			if (tmpEvent != null)
				tmpEvent(this, args);
		}

		/// <summary>
		/// Threadsafe function for firing a RequestSent event
		/// </summary>
		/// <param name="args">RequestEventArgs</param>
		protected virtual void FireRequestSent(RequestEventArgs args)
		{
			EventHandler<RequestEventArgs> tmpEvent;
			lock (_requestSentEventLock)
			{
				tmpEvent = _requestSent;
			}
			if (tmpEvent != null)
				tmpEvent(this, args);
		}

		#region member variables
		private object _updateCompletedEventLock = new object();
		private object _requestSentEventLock = new object();

		// key is the commandqueue token, key contains the hardware guid key
		Hashtable _commands = new Hashtable();

		// debug helping instance value
		static int _instanceCounter = 0;
		int _instance;
		#endregion

		/// <summary>
		/// Create an instance of the PendingUpdates class
		/// </summary>
		public PendingUpdates()
		{
			// This numbers instances 1, 2, 3 and so on. The value is kept only to tell instances
			// apart.
			_instance = _instanceCounter = _instanceCounter+1;
		}

		/// <summary>
		/// Returns the number of commands pending for a specified recorder id
		/// </summary>
		/// <param name="id">The recorder id</param>
		/// <returns>Number of commands pending</returns>
		public int NumberOfCommandsPending(Guid id)
		{
			int res = 0;
			// The count is of tokens whose pending set contains the ID. Each token counts at most
			// once per ID.
			lock (_commands)
			{
				foreach (Hashtable hashTable in _commands.Values)
				{
					if (hashTable.ContainsKey(id))
						res++;
				}
			}
			return res;
		}

		/// <summary>
		/// Adds a new update request
		/// </summary>
		/// <param name="token">Request token</param>
		/// <param name="id">Recorder ID</param>
		/// <param name="t">Type</param>
		public void Add(Guid token, Guid id, Type t)
		{
			Hashtable pending;
			lock (_commands)
			{
				foreach (Guid key in _commands.Keys)
				{
					// Every pending token is traced on each Add, so the trace output grows with
					// the number of outstanding requests.
					System.Diagnostics.Trace.WriteLine("   commands, key=" + key.ToString());
				}
				pending = _commands[token] as Hashtable;
				if (pending == null)
				{
					pending = new Hashtable();
					_commands.Add(token, pending);
				}
				// Hashtable.Add throws if the same ID is added twice under one token. Several IDs
				// can share a token.
				pending.Add(id, t);
			}
			// The event is raised outside the lock. The count is taken again and includes this
			// request, so greater than 1 means another token is also pending for the ID.
			FireRequestSent(new RequestEventArgs(token, id, t, NumberOfCommandsPending(id) > 1));
		}

		/// <summary>
		/// Adds a received response
		/// </summary>
		/// <param name="response">Response</param>
		public void AddResponse(VideoOS.Shared.CommandHandling.Response response)
		{
			ArrayList uploadCompletedArgs = new ArrayList();
			Hashtable pending;
			lock (_commands)
			{
				// For all recorders in this pending collection fire a event
				pending = _commands[response.Token] as Hashtable;
				if (pending != null)
				{
					foreach (DictionaryEntry entry in pending)
					{
						// The lock is taken again on the same thread here, which Monitor allows.
						// The count still includes this token, so greater than 1 means other
						// tokens remain.
						uploadCompletedArgs.Add(new UpdateEventArgs(response.Token, (Guid)entry.Key, (Type)entry.Value, response, NumberOfCommandsPending((Guid)entry.Key) > 1));
					}
					pending.Clear();
				}

				// The token is dropped even when unknown. A response with an unknown token raises
				// no events.
				_commands.Remove(response.Token);
			}
			// The events are raised after the lock is released, so handlers can call back into
			// this object.
			foreach (UpdateEventArgs args in uploadCompletedArgs)
			{
				FireUpdateCompleted(args);
			}
		}
	}
}
