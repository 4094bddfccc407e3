using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Timers;

namespace VideoOS.Server
{
	internal sealed partial class VmoClientsPool : CommandHandler.IVmoClientFactory, IDisposable
	{
		private readonly TimeSpan _keepAliveTimeout;
		private readonly ILogger _logger;
		private readonly string _serverName;
		private readonly int _serverPort;
		private readonly object _lock = new object();
		/// <summary>
		/// Both sets rely on VmoTimedClient equality by Id, so a client is found in either set
		/// regardless of reference.
		/// </summary>
		internal readonly HashSet<VmoTimedClient> _poolBusy = new HashSet<VmoTimedClient>();
		internal readonly HashSet<VmoTimedClient> _poolFree = new HashSet<VmoTimedClient>();

		private ITimer _timer;
		private bool _disposedValue;

		public VmoClientsPool(string serverName, int serverPort, TimeSpan keepAliveTimeout, ILogger logger)
			: this(serverName, serverPort, keepAliveTimeout, logger, new ThreadingTimerWrapper())
		{
		}

		internal VmoClientsPool(string serverName, int serverPort, TimeSpan keepAliveTimeout, ILogger logger, ITimer timer)
		{
			if (logger == null) throw new ArgumentNullException("logger");
			if (timer == null) throw new ArgumentNullException("timer");

			_logger = logger;
			_serverName = serverName;
			_serverPort = serverPort;
			_keepAliveTimeout = keepAliveTimeout;
			_timer = timer;
			_timer.Elapsed += CleanUp;
		}

		/// <summary>
		/// A client is in the busy set before it connects. Initialize runs outside the lock so a
		/// slow connect does not block other callers.
		/// </summary>
		public VmoTimedClient GetConnectedClient()
		{
			VmoTimedClient client;
			lock (_lock)
			{
				if (_poolFree.Count > 0)
				{
					client = _poolFree.First();
					_poolFree.Remove(client);
				}
				else
				{
					client = new VmoTimedClient(_serverName, _serverPort);
				}
				_poolBusy.Add(client);
			}

			// Reused clients reconnect if their connection closed, and their age restarts from
			// this checkout.
			try
			{
				client.Initialize();
			}
			catch
			{
				lock (_lock)
				{
					_poolBusy.Remove(client);
				}
				client.Dispose();
				throw;
			}
			return client;
		}

		public void ReleaseClient(VmoTimedClient client)
		{
			if (client == null)
			{
				throw new ArgumentNullException("client");
			}

			lock (_lock)
			{
				// this _can_ happen due to the free pool being NOT concurrent
				var removed = _poolBusy.Remove(client);
				// Releasing a client twice, or one this pool never handed out, is logged and
				// ignored so it cannot enter the free set.
				if (!removed)
				{
					_logger.LogError("Failed to release client {ClientId} - Unknown client", client.Id);
					return;
				}

				// if we are adding a new item to open while there are none, then start a cleaning time to close free'd connections
				// when possible
				if (_poolFree.Count == 0)
				{
					_timer?.StartTimer(_keepAliveTimeout, _keepAliveTimeout);
				}

				_poolFree.Add(client);
			}
		}

		internal void CleanUp(object source, EventArgs e)
		{
			lock (_lock)
			{
				var count = _poolFree.Count;

				if (count > 0)
				{
					// if there are items in pool, then clean up old ones - this is why we need to know that
					// the pool for free clients cannot be processed by thread-safe system
					// as in .NET simple bags are NOT thread-safe

					_poolFree.RemoveWhere(c => c.DisposeIfOld(_keepAliveTimeout));

					// whether we clean up an item in pool or not - after a call we check if there remains 
					// something to be cleaned up - if not - the timer should be disabled

					if (_poolFree.Count == 0)
					{
						// The timer stops when nothing is left to clean up; the next release into
						// an empty free set restarts it.
						_timer?.StopTimer();
					}

					// For example, 5 free clients before and 2 after means 3 were closed.
					var totalClosed = count - _poolFree.Count;
					if (totalClosed > 0)
					{
						_logger.LogDebug("Closed {ClosedCount} connections to Management Server. Active connections = {PoolBusyCount}. Passive connections ready for reuse = {PoolFree.Count}. KeepAlive = {TotalSeconds} seconds.", totalClosed, _poolBusy.Count, _poolFree.Count,
							_keepAliveTimeout.TotalSeconds);
					}
				}
			}
		}

		private void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					// The timer is disposed first so CleanUp cannot run while clients are being
					// disposed.
					_timer.Dispose();

					lock (_lock)
					{

						foreach (var client in _poolBusy)
						{
							client.Dispose();
						}
						foreach (var client in _poolFree)
						{
							client.Dispose();
						}
					}
				}

				_timer = null;
				_disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		internal sealed partial class VmoTimedClient : VmoClient
		{
			private DateTime _timeStamp;

			internal Guid Id { get; }

			/// <summary>
			/// A client of the management server's VMO service on the pool's server name and port; it
			/// connects when it is first checked out.
			/// </summary>
			public VmoTimedClient(string serverName, int serverPort)
				: base(new ServerConnection(serverName) { ServerPort = serverPort })
			{
				Id = Guid.NewGuid();
			}

			public void Initialize()
			{
				if (!ServerConnection.IsOpen)
				{
					ServerConnection.Connect();
				}

				_timeStamp = DateTime.UtcNow;
			}

			public override int GetHashCode()
			{
				return Id.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				var other = obj as VmoTimedClient;
				if (other == null) return false;
				return Id == other.Id;
			}

			public bool DisposeIfOld(TimeSpan age)
			{
				// Age counts from the last Initialize, that is the last checkout, not from when
				// the client was returned to the pool.
				var isOld = DateTime.UtcNow.Subtract(_timeStamp) >= age;
				if (isOld)
				{
					Dispose();
				}

				return isOld;
			}
		}
	}
}
