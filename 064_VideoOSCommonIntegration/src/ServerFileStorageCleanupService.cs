/*
 * Runs a repeated sweep over the entries a proxy exposes, removing those whose UtcExpiration has
 * passed. Start binds one proxy and fires the first sweep at once; each sweep re-arms the one-shot
 * timer for another interval when it finishes, so sweeps never overlap. A sweep holds the proxy's
 * lock for its whole scan and removal, and any exception is logged rather than stopping later
 * sweeps.
 */
using System;
using System.Linq;
using System.Threading;

using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Validation;


namespace VideoOS.Common.Integration
{
	/// <summary>
	/// A service which cleans up storages from a file storage. 
	/// </summary>
	public class ServerFileStorageCleanupService : IServerFileStorageCleanupService
	{
		/// <summary>
		/// Initializes a new instance of <see cref="ServerFileStorageCleanupService"/>.
		/// </summary>
		/// <param name="cleanupInterval">The interval at which this service will cleanup.</param>
		/// <param name="logger">The logger to use for logging.</param>
		public ServerFileStorageCleanupService(TimeSpan cleanupInterval, ILog logger)
		{
			_cleanupInterval = cleanupInterval;
			_log = logger ?? throw new ArgumentNullException("logger");
		}

		/// <inheritdoc />
		public void Start(IServerFileStorageCleanupProxy cleanupProxy)
		{
			cleanupProxy.NullCheck(nameof(cleanupProxy));

			if (_disposed)
			{
				throw new ObjectDisposedException(nameof(ServerFileStorageCleanupService));
			}

			// A service serves a single proxy, which is why ServerFileStorage takes two separate
			// services.
			if (_cleanupTimer != null)
			{
				throw new InvalidOperationException("Cleanup service is already started.");
			}

			_log.LogInfo("(ServerFileStorageCleanupService) Starting storage cleanup service");
			_cleanupAccess = cleanupProxy;

			var timeSpan = TimeSpan.Zero;
			var period = Timeout.InfiniteTimeSpan;
			// Created disarmed so _cleanupTimer is assigned before the callback can run; Change
			// then schedules the first sweep immediately with no period.
			_cleanupTimer = new Timer(CleanupFunction, null, Timeout.InfiniteTimeSpan, period);
			_cleanupTimer.Change(timeSpan, period);
		}

		private void CleanupFunction(object state)
		{
			try
			{
				_cleanupAccess.LockEntries();
				var now = DateTime.UtcNow;

				// The snapshot lets removals change the underlying map without breaking this
				// enumeration.
				var expiredEntries =
					_cleanupAccess.Entries.Where(entry => entry.UtcExpiration < now)
								  .ToArray();

				foreach (var entry in expiredEntries)
				{
					_log.LogInfo("(ServerFileStorageCleanupService) Storage cleanup service is removing entry '{0}'", entry.Id);
					_cleanupAccess.Remove(entry);
				}
			}
			catch (System.IO.IOException ex)
			{
				_log.LogError("(ServerFileStorageCleanupService) An IO exception occurred during cleanup: {0}", ex.ToString());
			}
			catch (Exception ex)
			{
				_log.LogError("(ServerFileStorageCleanupService) An exception occurred during cleanup: {0}", ex.ToString());
			}
			finally
			{
				_cleanupAccess.UnlockEntries();

				// Re-arming under _timerLock with the null check means a sweep ending after
				// Dispose cannot restart the disposed timer.
				lock (_timerLock)
				{
					_cleanupTimer?.Change(_cleanupInterval, Timeout.InfiniteTimeSpan);
				}
			}
		}

		/// <inheritdoc />
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed) return;

			if (disposing)
			{
				_log.LogInfo("Stopping storage cleanup service");
				lock (_timerLock)
				{
					// Disarming and disposing under the same lock as the re-arm keeps a running
					// sweep from scheduling another.
					_cleanupTimer?.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
					if (_cleanupTimer != null)
					{
						_cleanupTimer.Dispose();
						_cleanupTimer = null;
					}
				}
			}

			_disposed = true;
		}

		/// <inheritdoc />
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private readonly TimeSpan _cleanupInterval;
		private readonly ILog _log;

		private readonly object _timerLock = new object();
		private Timer _cleanupTimer;
		private IServerFileStorageCleanupProxy _cleanupAccess;

		private bool _disposed;
	}
}
