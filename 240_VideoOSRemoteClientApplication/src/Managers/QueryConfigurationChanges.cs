/*
 * Polls the server for configuration changes for each recording server on a background thread
 * while logged in to a master server, and passes the changes it collects to the application
 * controller for reload. A login event builds a new QueryThreadState with each server's interval
 * and next due time, starts the thread and subscribes to recording-server activation. Logout
 * unsubscribes, disposes the state and waits for the thread to end. The state object is the only
 * link between the threads: IsLoggedIn and StopEvent end or wake the loop, and activation marks
 * force a query of one server on the next pass.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Data.ServiceChannelData;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Managers
{
	/// <summary>
	/// Query configuration data from the server(s) and reload locally.
	/// </summary>
	internal class QueryConfigurationChanges : IDisposable
	{
        private IControllerManager _controllerManager;
        private Thread _queryThread;
        [CanBeNull]
        private QueryThreadState _queryThreadState;
		private readonly Int32 QueryConfigurationChangesInterval = 30000;
		/// <summary>
		/// Guards _queryThreadState, which login, logout and activation events can each touch.
		/// </summary>
		private Object _lockObject = new object();

		protected internal IControllerManager ControllerManager
		{
			get { return _controllerManager; }
			set { _controllerManager = value; }
		}

		public QueryConfigurationChanges(IControllerManager controllerManager)
		{
			_controllerManager = controllerManager;
			_controllerManager.ApplicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;
		}

		/// <summary>
		/// Each pass waits, queries every server that is due or activated, reloads all changes in
		/// one call, then sets each queried server's next due time to now plus its failover
		/// interval.
		/// </summary>
		private void QueryThread(Object state)
		{
			var threadState = (QueryThreadState)state;
			var nextCheck = TimeSpan.FromMilliseconds(QueryConfigurationChangesInterval);
			var allChanges = new List<Change>();
			var recordingServerChecked = new List<Guid>();
			var recordingServerRemove = new List<Guid>();
			var recordingServerDegraded = new List<Guid>();
			for (; ; )
			{
				if (!threadState.IsLoggedIn)
					return;
				try
				{
					// Returns early when StopEvent is set by an activation or by Dispose; the
					// AutoResetEvent then resets itself, so one Set wakes the loop once.
					threadState.StopEvent.WaitOne(nextCheck);
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				if (!threadState.IsLoggedIn)
					return;

				var currentTime = DateTime.Now;

				allChanges.Clear();
				recordingServerChecked.Clear();
				recordingServerRemove.Clear();

				foreach (var kvp in threadState.NextCheck)
				{
					var serverId = kvp.Key;
					// Reading the activation mark removes it, so each activation forces only one
					// extra query.
					var updateServer = threadState.GetRecordingServerActivated(serverId);
					var time = kvp.Value;
					if (updateServer || time <= currentTime)
					{
						try
						{
							if (!threadState.IsLoggedIn)
								return;
							var lastModified = LastModified(serverId);
							var changes = _controllerManager.ServerCommandController.QueryChanges(lastModified, serverId);
							// A server that has answered once stays in this list for the life of
							// the thread.
							if (!recordingServerDegraded.Contains(serverId))
							{
								recordingServerDegraded.Add(serverId);
							}
							if (changes != null)
								foreach (var c in changes)
								{
									allChanges.Add(c);
								}
						}
						catch (Exception e)
						{
							// A communication or internal Command API failure drops the server
							// from polling only if it has never answered; a server that answered
							// before keeps its due time and is queried again on the next pass. Any
							// other exception is swallowed and the server still gets a new due
							// time.
							if (e is VideoOS.Common.CommandApi.CommandAPICommunicationException || e is VideoOS.Common.CommandApi.CommandAPIInternalException)
							{
								if (!recordingServerDegraded.Contains(serverId))
								{
									recordingServerRemove.Add(serverId);
								}
								// Skipping the add below leaves this server's due time unchanged.
								continue;
							}
						}
						recordingServerChecked.Add(serverId);
					}
				}
				if (!threadState.IsLoggedIn)
					return;

				if (allChanges.Count > 0)
				{
					try
					{
						var result = ReloadConfiguration(allChanges.ToArray());
					}
					catch (Exception)
					{
						Trace.WriteLine("_queryTimer_Elapsed() Exception");
					}
				}
				currentTime = DateTime.Now;
				foreach (var serverId in recordingServerChecked)
				{
					// FailoverCheckIntervals holds the same keys as NextCheck, because
					// LoadFailoverIntervals fills both together.
					threadState.NextCheck[serverId] = currentTime.Add(threadState.FailoverCheckIntervals[serverId]);
				}
				if (recordingServerRemove.Count > 0)
				{
					foreach (var serverId in recordingServerRemove)
					{
						threadState.NextCheck.Remove(serverId);
					}
					// With no servers left to poll the thread ends, and only a new login starts
					// another.
					if (threadState.NextCheck.Count == 0)
						return;
				}
				// find next check
				var next = DateTime.MaxValue;
				foreach (var time in threadState.NextCheck.Values)
				{
					if (time < next)
						next = time;
				}
				var end = DateTime.Now;
				// When the earliest due time is still ahead, the loop waits the default 30
				// seconds.
				if (end < next)
				{
					nextCheck = TimeSpan.FromMilliseconds(QueryConfigurationChangesInterval);
					continue;
				}
				// Example: a due time 0.4 s before now gives -0.4 s + 1 s = 0.6 s; a due time 3 s
				// before now gives -2 s, which the check below turns into 30 s.
				nextCheck = next.Subtract(end);
				nextCheck = nextCheck.Add(TimeSpan.FromSeconds(1));
				// add safety in case of errors
				if (nextCheck.Ticks < 0)
				{
					nextCheck = TimeSpan.FromMilliseconds(QueryConfigurationChangesInterval);
				}
				else
				{
					// WaitOne rejects timeouts above Int32.MaxValue milliseconds, so larger waits
					// fall back to 30 seconds.
					if ((nextCheck.Ticks / TimeSpan.TicksPerMillisecond) > Int32.MaxValue)
						nextCheck = TimeSpan.FromMilliseconds(QueryConfigurationChangesInterval);
				}
			}
		}

		private void LoadFailoverIntervals(QueryThreadState threadState)
		{
			Dictionary<Guid, TimeSpan> configuration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.FailoverCheckIntervals;
			var current = DateTime.Now;
			foreach (var key in configuration.Keys)
			{
				// A zero interval is replaced by 30 seconds (30000 ms), so a server is never
				// queried on every pass.
				if (configuration[key].Ticks == 0)
				{
					threadState.FailoverCheckIntervals.Add(key, new TimeSpan(0, 0, 0, 0, QueryConfigurationChangesInterval));
				}
				else
				{
					threadState.FailoverCheckIntervals.Add(key, configuration[key]);
				}
				threadState.NextCheck.Add(key, current.Add(threadState.FailoverCheckIntervals[key]));
			}
		}

		/// <summary>
		/// Used to find method info when copying changedata to remote management server
		/// </summary>
		public MethodInfo MethodInfo
		{
			get
			{
				// Finds the public instance method by name, so renaming ReloadConfiguration makes
				// this return null.
				return GetType().GetMethod("ReloadConfiguration");
			}
		}

		/// <summary>
		/// Updates Configuration from Changes
		/// </summary>
		/// <param name="changes"></param>
		public bool ReloadConfiguration(Change[] changes)
		{
			try
			{
                return _controllerManager.ApplicationController.ReloadConfigurationAsync(changes);
			}
			catch (Exception)
			{
				Trace.WriteLine("ReloadConfiguration() Exception");
				return false;
			}
		}

        private delegate bool HandleReloadConfigurationDelegate(Change[] changes);

		private void ApplicationController_LoginStateChangedEvent(object sender, LoginStateChangedEventArgs e)
		{
			if (e.LoggedIn)
			{
				// Polling runs only for a master server login; other server types never start the
				// thread.
				if (_controllerManager.ApplicationController.SystemInformation.LoginSettings.ServerType == ServerTypes.Master)
				{
					lock (_lockObject)
					{
						_queryThreadState = new QueryThreadState();
						LoadFailoverIntervals(_queryThreadState);
						_queryThread = new Thread(new ParameterizedThreadStart(QueryThread));
						_queryThread.Name = "QueryConfigurationChanges thread";
						_queryThread.IsBackground = true;
						_queryThread.Start(_queryThreadState);
						_controllerManager.ServiceChannelController.RecordingServerActivated += ServiceChannelController_RecordingServerActivated;
					}
				}
			}
			else
			{
				lock (_lockObject)
				{
					if (_queryThreadState != null)
					{
						_controllerManager.ServiceChannelController.RecordingServerActivated -= ServiceChannelController_RecordingServerActivated;
						// Dispose clears IsLoggedIn and sets StopEvent so the loop ends, then Join
						// waits up to 30 seconds for it.
						_queryThreadState.Dispose();
						_queryThreadState = null;
						_queryThread?.Join(QueryConfigurationChangesInterval);
					}
				}
			}
		}

		private void ServiceChannelController_RecordingServerActivated(object sender, VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.RecordingServerActivatedEventArgs e)
		{
			// Only EnableItem actions force a query; the recorder id is mapped to its server id
			// first.
			if (e.Data.Action == VideoOS.RemoteClient.Data.ServiceChannelData.Action.EnableItem)
			{
				lock (_lockObject)
				{
					if (_queryThreadState != null)
					{
						var recorder = _controllerManager?.ApplicationController?.SystemInformation?.ServerConfiguration?.GetRecorder(e.Data.Id);
						if (recorder != null)
						{
							_queryThreadState.SetRecordingServerActivated(recorder.ServerId);
							// Wakes the loop now, so the activated server is queried without
							// waiting for its due time.
							_queryThreadState.StopEvent.Set();
						}
					}
				}
			}
		}

		// Returns the latest last modified time for all known recording servers
		private DateTime LastModified(Guid serverId)
		{
			// Takes the latest LastModified among the server's recorders and ignores
			// DateTime.MaxValue; for example, recorders at 10:00, 10:05 and MaxValue give 10:05.
			var lastModified = DateTime.MinValue;
			var recorders = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRecorders(serverId);
			if (recorders != null)
			{
				foreach (var recorder in recorders)
				{
					if (recorder.LastModified > lastModified
						&& recorder.LastModified != DateTime.MaxValue)
						lastModified = recorder.LastModified;
				}
			}
			if (lastModified == DateTime.MinValue)
			{
				// With no recorders or no usable time, the current UTC time is sent.
				lastModified = DateTime.UtcNow;
			}
			return lastModified;
		}

		public void Dispose()
		{
			_queryThreadState?.Dispose();
		}

		private class QueryThreadState : IDisposable
		{
			private object _lockObject = new object();
			/// <summary>
			/// Volatile, so the polling thread sees the change made by Dispose on another thread.
			/// </summary>
			public volatile bool IsLoggedIn = true;
			[NotNull]
			public AutoResetEvent StopEvent = new AutoResetEvent(false);
			public Dictionary<Guid, TimeSpan> FailoverCheckIntervals = new Dictionary<Guid, TimeSpan>();
			public Dictionary<Guid, DateTime> NextCheck = new Dictionary<Guid, DateTime>();
			private List<Guid> _recordingServersActivated = new List<Guid>();

			public QueryThreadState() { }

			public bool GetRecordingServerActivated(Guid serverId)
			{
				// List.Remove returns true only if the server was marked, which both reports and
				// clears the mark.
				lock (_lockObject) { return _recordingServersActivated.Remove(serverId); }
			}

			public void SetRecordingServerActivated(Guid serverId)
			{
				lock (_lockObject) { _recordingServersActivated.Add(serverId); }
			}

			public void Dispose()
			{
				IsLoggedIn = false;
				// Setting before disposing wakes a waiting loop; a wait that begins afterwards
				// throws ObjectDisposedException, which the loop handles.
				StopEvent.Set();
				StopEvent.Dispose();
			}
		}
	}
}
