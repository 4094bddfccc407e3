using System;
using System.Threading;

using VideoOS.SCH.Base;
using VideoOS.SCH.Services.Business.Definitions.Custom.Contracts;
using VideoOS.SCH.Services.Interfaces.Native;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Base extension for ServiceChannel's timers
	/// </summary>
	public sealed class ServiceChannelTimers : IDisposable
	{
		private Timer sessionCleanupTimer;
		private Timer messageCleanupTimer;
		private Timer sessionMsgIndicatorUpdateTimer;

		/// <summary>
		///	Initializes ServiceChannel's timers
		/// </summary>
		public void Initialize()
		{
			int sessionCleanupIntervalInSec, messageCleanupIntervalInSec, sessionMsgIndicatorUpdateIntervalInMilSec;
			bool isMessageWatchEnabled;
			// Intervals come from the batch-job definitions. If that call does not succeed, no
			// timer is started and the service runs with no periodic cleanup.
			OperationStatus contractStatus = new BatchJob().GetBatchJobDefinitions(out sessionCleanupIntervalInSec, out messageCleanupIntervalInSec, out _, out sessionMsgIndicatorUpdateIntervalInMilSec, out isMessageWatchEnabled);
			if (contractStatus.Status == OperationStatusEnum.Completed)
			{
				// Initialize timer events with the specified intervals
				sessionCleanupTimer = new Timer(HandleSessionCleanupTimerCallback, null, sessionCleanupIntervalInSec * 1000, sessionCleanupIntervalInSec * 1000);
				// The first callback fires after one full interval, not at startup. Intervals are
				// in seconds and converted to milliseconds, so 300 s gives 300000 ms. Values above
				// int.MaxValue / 1000 overflow.
				messageCleanupTimer = new Timer(HandleMessageCleanupTimerCallback, null, messageCleanupIntervalInSec * 1000, messageCleanupIntervalInSec * 1000);

				// Session message indicator update timer event only purpose of being used for message watch events
				if (isMessageWatchEnabled && sessionMsgIndicatorUpdateIntervalInMilSec > 0)
				{
					// This interval is already in milliseconds. The timer is only created when
					// message watch is enabled and the interval is positive, so this field can
					// stay null.
					sessionMsgIndicatorUpdateTimer = new Timer(HandleSessionMsgIndicatorUpdateTimerCallback, null, sessionMsgIndicatorUpdateIntervalInMilSec, sessionMsgIndicatorUpdateIntervalInMilSec);
				}
			}
		}

		private void InternalDispose()
		{
			// Lowers the logger write interval to 20 ms during shutdown.
			TextLoggerBase.Current.WriteTimeIntervalInMilliSec = 20;

			if (sessionCleanupTimer != null)
			{
				// Change(-1, -1) stops further callbacks before Dispose. A callback that is
				// already running can still finish afterwards.
				sessionCleanupTimer.Change(-1, -1);
				sessionCleanupTimer.Dispose();
			}
			if (messageCleanupTimer != null)
			{
				messageCleanupTimer.Change(-1, -1);
				messageCleanupTimer.Dispose();
			}

			if (sessionMsgIndicatorUpdateTimer != null)
			{
				sessionMsgIndicatorUpdateTimer.Change(-1, -1);
				sessionMsgIndicatorUpdateTimer.Dispose();
			}
		}

		#region Timer handlers
		private void HandleSessionCleanupTimerCallback(object data)
		{
			// Cleanup expired sessions
			new BatchJob().SessionCleanup();
		}

		private void HandleMessageCleanupTimerCallback(object data)
		{
			// Cleanup expired messages
			new BatchJob().MessageCleanup();
		}

		/// <summary>
		/// Each tick creates a new BatchJob. Callbacks run on thread-pool threads and can overlap
		/// if a run takes longer than the interval.
		/// </summary>
		private void HandleSessionMsgIndicatorUpdateTimerCallback(object data)
		{
			// Update message indicators after/before message cleanup
			new BatchJob().UpdateSessionMsgIndicator();
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// Cleanup managed or unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			InternalDispose();
		}
		#endregion
	}
}
