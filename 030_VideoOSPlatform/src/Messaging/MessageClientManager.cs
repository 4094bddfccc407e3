/*
 * Keeps one message client per login-settings instance, keyed by its InstanceGuid, in a dictionary
 * guarded by a reader-writer lock. GetClientAsync resolves a server's login settings, creates the
 * client on first use under the write lock, awaits its start outside the lock, and then reads the
 * client back under the read lock. Clients created before the application has logged on get no
 * start task; StartAllUnStartedAsync starts those later. CloseAllUnclosedAsync drains the
 * dictionary one entry at a time, closing started clients and removing every entry. The singleton
 * is built lazily by Instance once EnvironmentManager, Configuration and
 * InternalMessagesClientFactory exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging.Internal;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Messaging
{
	public sealed class MessageClientManager : IDisposable
	{
		private static MessageClientManager _instance;
		private readonly EnvironmentManager _environmentManager;
		private readonly IInternalMessagesClientFactory _clientFactory;
		private readonly ILoginSettingsCacheWrapper _loginSettingsCache;
		private bool _disposed;

		public static MessageClientManager Instance
		{
			[System.Diagnostics.DebuggerStepThrough]
			get => GetInstance();
		}

		/// <summary>
		/// Keyed by LoginSettings.InstanceGuid, so servers sharing one login-settings instance
		/// share one client.
		/// </summary>
		private readonly Dictionary<Guid, ClientWrapper> _loginSettingsInstanceToClient = new Dictionary<Guid, ClientWrapper>();
		private readonly ReaderWriterLockSlim _clientsLock = new ReaderWriterLockSlim();

		internal MessageClientManager(EnvironmentManager environmentManager, IInternalMessagesClientFactory clientFactory, ILoginSettingsCacheWrapper loginSettingsCache)
		{
			_environmentManager = environmentManager ?? throw new ArgumentNullDRARIVELException(nameof(environmentManager));
			_clientFactory = clientFactory ?? throw new ArgumentNullDRARIVELException(nameof(clientFactory));
			_loginSettingsCache = loginSettingsCache ?? throw new ArgumentNullDRARIVELException(nameof(loginSettingsCache));
		}

		public async Task<IMessageClient> GetClientAsync(ServerId serverId, CancellationToken cancellationToken)
		{
			var loginSettings = _loginSettingsCache.GetLoginSettings(serverId);

			// Guarantees an entry exists, so the lookup below throws only if the entry was removed
			// by a close in between.
			await StartIfNotStartedAsync(loginSettings, cancellationToken).ConfigureAwait(false);

			_clientsLock.EnterReadLock();
			try
			{
				if (!_loginSettingsInstanceToClient.TryGetValue(loginSettings.InstanceGuid, out var clientWrapper))
					throw new DRARIVELException("Client not found");
				return clientWrapper.Client;
			}
			finally
			{
				_clientsLock.ExitReadLock();
			}
		}

		internal async Task StartAllUnStartedAsync(CancellationToken cancellationToken)
		{
			if (_environmentManager.TraceMessageCommunication)
				DrarivelTrace.MgsCom(nameof(MessageClientManager), "Init");

			var tasks = new List<Task>();
			_clientsLock.EnterReadLock();
			try
			{
				foreach (var clientWrapper in _loginSettingsInstanceToClient.Values)
				{
					// StartAsync is called and stored in StartTask synchronously inside
					// TryStartAsync, so each unstarted wrapper gets its task while the read lock
					// is still held.
					tasks.Add(TryStartAsync(clientWrapper, cancellationToken));
				}
			}
			finally
			{
				_clientsLock.ExitReadLock();
			}

			await Task.WhenAll(tasks).ConfigureAwait(false);
		}

		private async Task TryStartAsync(ClientWrapper clientWrapper, CancellationToken cancellationToken)
		{
			// A wrapper that already has a start task is left alone, and that task is not awaited
			// here.
			if (clientWrapper.StartTask == null)
			{
				clientWrapper.StartTask = clientWrapper.Client.StartAsync(cancellationToken);
				await clientWrapper.StartTask.ConfigureAwait(false);
			}
		}

		internal async Task CloseAllUnclosedAsync()
		{
			if (_environmentManager.TraceMessageCommunication)
				DrarivelTrace.MgsCom(nameof(MessageClientManager), "Close");

			while (true)
			{
				// Guid.Empty marks that nothing is left. The first key is taken each pass and
				// closed after the read lock is released, because CloseAsync needs the write lock
				// to remove it.
				Guid idToClose = Guid.Empty;
				_clientsLock.EnterReadLock();
				try
				{
					if (_loginSettingsInstanceToClient.Count > 0)
					{
						idToClose = _loginSettingsInstanceToClient.Keys.ElementAt(0);
					}
					if (idToClose == Guid.Empty)
						break;
					if (_environmentManager.TraceMessageCommunication)
						DrarivelTrace.MgsCom(nameof(MessageClientManager), "CloseMessageCommunicationClient");
				}
				finally
				{
					_clientsLock.ExitReadLock();
				}

				await CloseAsync(idToClose).ConfigureAwait(false);
			}
		}

		private async Task CloseAsync(Guid id)
		{
			ClientWrapper clientWrapper;
			_clientsLock.EnterReadLock();
			try
			{
				clientWrapper = _loginSettingsInstanceToClient[id];
			}
			finally
			{
				_clientsLock.ExitReadLock();
			}

			// Only clients that were started are closed; an unstarted one is just removed from the
			// dictionary.
			if (clientWrapper.StartTask != null)
				await clientWrapper.Client.CloseAsync().ConfigureAwait(false);

			// The entry is removed only after CloseAsync has completed, so a concurrent
			// GetClientAsync can still find it meanwhile.
			_clientsLock.EnterWriteLock();
			try
			{
				_loginSettingsInstanceToClient.Remove(id);
			}
			finally
			{
				_clientsLock.ExitWriteLock();
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					// Releases only the lock; entries in the dictionary are left as they are.
					_disposed = true;
					_clientsLock.Dispose();
					GC.SuppressFinalize(this);
				}
			}
		}

		private async Task StartIfNotStartedAsync(LoginSettings loginSettings, CancellationToken cancellationToken)
		{
			Task initializationTask = null;
			_clientsLock.EnterWriteLock();
			try
			{
				// The first caller for an instance creates the client and starts it right away if
				// the application is logged on; otherwise StartTask stays null until
				// StartAllUnStartedAsync runs.
				if (!_loginSettingsInstanceToClient.TryGetValue(loginSettings.InstanceGuid, out var clientWrapper))
				{
					var client = _clientFactory.Create(loginSettings);
					clientWrapper = new ClientWrapper()
					{
						Client = client,
						LoginSettingsInstanceId = loginSettings.InstanceGuid,
						UnclosedStartCalls = 0,
						StartTask = _environmentManager.ApplicationLoggedOn ? client.StartAsync(cancellationToken) : null
					};
					_loginSettingsInstanceToClient.Add(loginSettings.InstanceGuid, clientWrapper);

				}
				if (_environmentManager.TraceMessageCommunication)
					DrarivelTrace.MgsCom(nameof(MessageClientManager), "Start - " + loginSettings.InstanceGuid.ToString());
				// Incremented for every start request, whether the wrapper is new or existing.
				clientWrapper.UnclosedStartCalls++;
				initializationTask = clientWrapper.StartTask;
			}
			finally
			{
				_clientsLock.ExitWriteLock();
			}

			// Awaited outside the write lock so other callers are not blocked while a client
			// starts; a null task returns at once and the caller gets an unstarted client.
			if (initializationTask != null)
				await initializationTask.ConfigureAwait(false);
		}

		private static MessageClientManager GetInstance()
		{
			if (EnvironmentManager.Instance == null)
			{
				throw new DRARIVELException("Cannot access MessageClientManager before EnvironmentManager is instantiated.");
			}
			if (Configuration.Instance == null)
			{
				throw new DRARIVELException("Cannot access MessageClientManager before Configuration is instantiated.");
			}
			if (InternalMessagesClientFactory.Instance == null)
			{
				throw new DRARIVELException("Cannot access MessageClientManager before InternalMessagesClientFactory is instantiated.");
			}
			// Built on first access with the shared environment and factory instances and a new
			// login-settings cache wrapper.
			return _instance ?? (_instance = new MessageClientManager(EnvironmentManager.Instance, InternalMessagesClientFactory.Instance, new LoginSettingsCacheWrapper()));
		}

		private class ClientWrapper
		{
			public Guid LoginSettingsInstanceId { get; set; }
			public IManagedMessageClient Client { get; set; }
			public int UnclosedStartCalls { get; set; }
			public Task StartTask { get; set; }
		}
	}
}
