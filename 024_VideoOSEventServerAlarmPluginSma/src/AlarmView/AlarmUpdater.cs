using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
	/// <summary>
	/// The alarm update class.
	/// </summary>
	public class AlarmUpdater : IAlarmUpdater
	{
		/// <summary>
		/// Enum for alarm update types
		/// </summary>
		public enum UpdateType
		{
			/// <summary>
			/// Alarm is acknowledged
			/// </summary>
			Acknowledge = 0,

			/// <summary>
			/// Alarm is updated
			/// </summary>
			Full = 1
		};

		/// <summary>
		/// Placeholder for the alarm update queue.
		/// </summary>
		private Queue<List<AlarmUpdateValue>> _dataQueue = new Queue<List<AlarmUpdateValue>>();
		
		/// <summary>
		/// Signal for alarm update readiness.
		/// <para/>This gets signaled when an update is queued or the updater is stopped.
		/// </summary>
		private AutoResetEvent _changedEvent = new AutoResetEvent(false);

		/// <summary>
		/// Lock object for the update queue
		/// </summary>
		private static object _queueLock = new object();
		
		/// <summary>
		/// Alarm processed delegate
		/// </summary>
		/// <param name="sender">The object raising the event</param>
		/// <param name="args">The alarm update arguments</param>
		public delegate void AlarmUpdatedHandler(object sender, AlarmProcessedArgs args);
		
		/// <summary>
		/// Event raised when an alarm update has been processed
		/// </summary>
		public event AlarmUpdatedHandler AlarmUpdatedEvent;

		/// <summary>
		/// The alarm command client manager
		/// </summary>
		private AlarmCommandClientManager _alarmCommandClientManager;

		/// <summary>
		/// Thread that sends the queued alarm acknowledgements and alarm value updates
		/// </summary>
		private Thread _senderThread;

		/// <summary>
		/// Flag to represent if the alarm update is running
		/// </summary>
		private volatile bool _running;

		/// <summary>
		/// Initializes a new instance of the <see cref="AlarmUpdater"/> class.
		/// </summary>
		/// <param name="alarmCommandClientManager">The alarm command client manager</param>
		public AlarmUpdater(AlarmCommandClientManager alarmCommandClientManager)
		{
			// The thread is created once, so Start can succeed only once per instance; a second
			// call throws inside and returns false.
			this._senderThread = new Thread(new ThreadStart(this.WorkerMethod));
			this._senderThread.Name = "AlarmUpdater";
			this._alarmCommandClientManager = alarmCommandClientManager;
		}

		/// <summary>
		/// Start the alarm update thread
		/// </summary>
		/// <returns>True if the thread starts OK. Otherwise false.</returns>
		public bool Start()
		{
			bool ret = true;
			// Set before the thread starts so the worker loop does not exit right away.
			this._running = true;
			
			try
			{
				this._senderThread.Start();
			}
			catch
			{
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Stop the alarm update thread
		/// </summary>
		public void Stop()
		{
			this._running = false;
			// Wakes the worker so it sees _running false; it still drains the queued items before
			// it exits.
			this._changedEvent.Set();
		}

		/// <summary>
		/// Send the queued updates until stopped
		/// </summary>
		private void WorkerMethod()
		{
			List<AlarmUpdateValue> data;
			
			// Keeps going after Stop until the queue is empty, so updates queued earlier are still
			// sent.
			while (_running || _dataQueue.Count > 0)
			{
				try
				{
					data = new List<AlarmUpdateValue>();
					// Drains every queued batch under the lock in one step, so sending over the
					// network happens outside the lock.
					lock (_queueLock)
					{
						while (_dataQueue.Count > 0)
						{
							data.AddRange(_dataQueue.Dequeue());
						}
					}
					if (data != null && data.Count > 0)
					{
						this.SendUpdates(data);
					}

				}
				catch (ThreadAbortException)
				{
					break;
				}
				// AutoResetEvent keeps one pending Set, so an enqueue that happens while sending
				// is not lost; several Sets merge into one wakeup, but the drain takes all
				// batches.
				_changedEvent.WaitOne();
			}
		}

		/// <summary>
		/// Acknowledge the alarm
		/// </summary>
		/// <param name="ids">The list of alarm id's</param>
		/// <param name="serverId">The MeltaLio server id</param>
		/// <param name="updateId">The update id</param>
		public void AcknowlegdeAlarms(List<Guid> ids, ServerId serverId, Guid updateId)
		{
			List<AlarmUpdateValue> list;

			lock (_queueLock)
			{
				list = new List<AlarmUpdateValue>();
				foreach (Guid id in ids)
				{
					list.Add(new AlarmUpdateValue(id, null, serverId, UpdateType.Acknowledge, updateId));
				}

				// One batch is queued for each call; an empty id list queues an empty batch that
				// the worker ignores.
				_dataQueue.Enqueue(list);
			}
			// Signal after releasing the lock so the worker can take the lock straight away.
			_changedEvent.Set();
			return;
		}

		/// <summary>
		/// Update an alarm
		/// </summary>
		/// <param name="alarms">The observable alarm collection</param>
		/// <param name="updateValues">The update values</param>
		/// <param name="serverId">The MeltaLio server id</param>
		/// <param name="updateId">The update id</param>
		public void UpdateAlarms(List<ObservableAlarm> alarms, List<KeyValuePair<string, string>> updateValues
			, ServerId serverId, Guid updateId)
		{
			List<AlarmUpdateValue> list;

			lock (_queueLock)
			{
				list = new List<AlarmUpdateValue>();
				foreach (ObservableAlarm observableAlarm in alarms)
				{
					// Every alarm shares one copy of updateValues taken at enqueue time, so later
					// changes to the caller's list have no effect; the type is the default Full.
					list.Add(new AlarmUpdateValue(observableAlarm.AlarmLine.Id, updateValues.ToArray(), serverId, updateId));
				}

				_dataQueue.Enqueue(list);
			}
			_changedEvent.Set();
			return;
		}

		/// <summary>
		/// Send updates to the alarms
		/// </summary>
		/// <param name="data">The update data to use</param>
		private void SendUpdates(List<AlarmUpdateValue> data)
		{
			List<AlarmUpdateValue> errorList = new List<AlarmUpdateValue>();
			
			// Each item is sent alone, so one failure does not stop the rest of the batch.
			foreach (AlarmUpdateValue aValue in data)
			{
				try
				{
					if (aValue != null)
					{
						if (aValue.Type == UpdateType.Acknowledge)
						{
							AcknowledgeAlarm(aValue.Id, aValue.ServerId);
							if (AlarmUpdatedEvent != null)
							{
								// A null message means success; the event is raised on the worker
								// thread, so UI handlers must marshal.
								AlarmUpdatedEvent(this, new AlarmProcessedArgs(aValue.Id, aValue.UpdateId, null));
							}
						}
						else if (aValue.Type == UpdateType.Full)
						{
							UpdateAlarm(aValue.Id, aValue.Updates, aValue.ServerId);
							if (AlarmUpdatedEvent != null)
							{
								AlarmUpdatedEvent(this, new AlarmProcessedArgs(aValue.Id, aValue.UpdateId, null));
							}
						}
					}
				}
				catch (Exception ex)
				{
					errorList.Add(aValue);
					if (AlarmUpdatedEvent != null)
					{
						// The exception message is passed to listeners as the error.
						AlarmUpdatedEvent(this, new AlarmProcessedArgs(aValue.Id, aValue.UpdateId, ex.Message));
					}
				}
			}
		}

		/// <summary>
		/// Acknowledge an alarm.
		/// </summary>
		/// <param name="id">The unique identifier of the alarm to acknowledge</param>
		/// <param name="serverId">The MeltaLio server id</param>
		private void AcknowledgeAlarm(Guid id, ServerId serverId)
		{
			// When no client exists for the server, the call silently does nothing and success is
			// still reported.
			AlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(serverId);
			if (alarmCommandClient != null)
			{
				alarmCommandClient.Acknowledge(id);
			}
			return;
		}

		/// <summary>
		/// Update alarm values
		/// </summary>
		/// <param name="alarmId">The alarm id to update</param>
		/// <param name="updateValues">The update values</param>
		/// <param name="serverId">The MeltaLio server id.</param>
		private void UpdateAlarm(Guid alarmId, KeyValuePair<string, string>[] updateValues, ServerId serverId)
		{
			AlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(serverId);
			if (alarmCommandClient != null)
			{
				alarmCommandClient.UpdateAlarmValues(alarmId, updateValues);
			}
			return;
		}

		/// <summary>
		/// Utility class for alarm update values
		/// </summary>
		private class AlarmUpdateValue
		{
			/// <summary>
			/// The updated alarm unique id
			/// </summary>
			private Guid _alarmId;

			/// <summary>
			/// The updates update pairs
			/// </summary>
			private KeyValuePair<string, string>[] _updates;

			/// <summary>
			/// The server id.
			/// </summary>
			private ServerId _serverId;

			/// <summary>
			/// The type of the update.
			/// </summary>
			private UpdateType _type = UpdateType.Full;

			/// <summary>
			/// The update id or the unique id of the update
			/// </summary>
			private Guid _updateId = Guid.Empty;

			/// <summary>
			/// Initializes a new instance of the <see cref="AlarmUpdateValue"/> class.
			/// </summary>
			/// <param name="alarmId">The unique id of the updated alarm</param>
			/// <param name="updates">The key - value update pairs</param>
			/// <param name="serverId">The MeltaLio server id</param>
			/// <param name="type">The update type</param>
			/// <param name="updateId">The update id.</param>
			public AlarmUpdateValue(Guid alarmId, KeyValuePair<string, string>[] updates, ServerId serverId, UpdateType type, Guid updateId)
			{
				this._updates = updates;
				this._alarmId = alarmId;
				this._serverId = serverId;
				this._type = type;
				this._updateId = updateId;
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="AlarmUpdateValue"/> class.
			/// </summary>
			/// <param name="alarmId">The unique id of the updated alarm</param>
			/// <param name="updates">The key - value update pairs</param>
			/// <param name="serverId">The MeltaLio server id</param>
			/// <param name="type">The update type</param>
			public AlarmUpdateValue(Guid alarmId, KeyValuePair<string, string>[] updates, ServerId serverId, UpdateType type)
			{
				this._updates = updates;
				this._alarmId = alarmId;
				this._serverId = serverId;
				this._type = type;
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="AlarmUpdateValue"/> class.
			/// </summary>
			/// <param name="alarmId">The unique id of the updated alarm</param>
			/// <param name="updates">The key - value update pairs</param>
			/// <param name="serverId">The MeltaLio server id</param>
			/// <param name="updateId">The update id.</param>
			public AlarmUpdateValue(Guid alarmId, KeyValuePair<string, string>[] updates, ServerId serverId, Guid updateId)
			{
				this._updates = updates;
				this._alarmId = alarmId;
				this._serverId = serverId;
				this._updateId = updateId;
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="AlarmUpdateValue"/> class.
			/// </summary>
			/// <param name="alarmId">The unique id of the updated alarm</param>
			/// <param name="updates">The key - value update pairs</param>
			/// <param name="serverId">The MeltaLio server id</param>
			public AlarmUpdateValue(Guid alarmId, KeyValuePair<string, string>[] updates, ServerId serverId)
			{
				this._updates = updates;
				this._alarmId = alarmId;
				this._serverId = serverId;
			}
			
			/// <summary>
			/// Gets the update pairs
			/// </summary>
			public KeyValuePair<string, string>[] Updates
			{
				get { return this._updates; }
			}
			
			/// <summary>
			/// Gets the unique id of the alram
			/// </summary>
			public Guid Id
			{
				get { return this._alarmId; }
			}

			/// <summary>
			/// Gets the MeltaLio server id.
			/// </summary>
			public ServerId ServerId
			{
				get { return _serverId; }
			}

			/// <summary>
			/// Gets the update type.
			/// </summary>
			public UpdateType Type
			{
				get { return this._type; }
			}

			/// <summary>
			/// Gets the update id or the unique identifier of the update
			/// </summary>
			public Guid UpdateId
			{
				get { return this._updateId; }
			}
		}
	}
}
