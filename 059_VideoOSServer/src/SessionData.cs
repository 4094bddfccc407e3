/*
 * Base for per-session objects that register themselves with the shared SessionDataManager when
 * constructed and unregister when disposed. Each gets a process-wide increasing ID, and the
 * manager disposes it once LastAccess plus MaxIdleToDispose has passed.
 */
using System;

namespace VideoOS.Server
{
	/// <summary>
	/// Base class for session data
	/// </summary>
	internal abstract class SessionData : IDisposable
	{
        private static long _sessionDataIdNext = 1;
        private static object _lockObject = new object();

		private bool disposedValue;

		public long SessionDataId { get; private set; }

		public DateTime Created { get; private set; }
		public DateTime LastAccess { get; set; }
		public TimeSpan MaxIdleToDispose { get; private set; }
		public SessionData(TimeSpan maxIdleToDispose)
		{
			MaxIdleToDispose = maxIdleToDispose;
			Created = DateTime.UtcNow;
			LastAccess = Created;
			lock (_lockObject)
			{
				// The post-increment runs under the static lock, so concurrent constructors get
				// distinct IDs: the first instance gets 1, the next 2.
				SessionDataId = _sessionDataIdNext++;
			}
			SessionDataManager.Instance.Store(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					SessionDataManager.Instance.Remove(this);
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
