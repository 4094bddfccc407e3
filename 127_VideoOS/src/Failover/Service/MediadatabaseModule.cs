using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.Database;
using VideoOS.Diagnostics.Logging;
using VideoOS.Failover.Service.Properties;
using VideoOS.Recorder;

namespace VideoOS.Failover.Service
{
	/// <summary>
	/// Contains common logic for running the media database in-process and uses the media database API to connect to the database.
	/// </summary>
	internal sealed class MediadatabaseModule : IDisposable
	{
		/// <summary>
		/// Class that keeps information about one opened media database bank.
		/// </summary>
		public class DatabaseBankInfo
		{
			/// <summary>
			/// Creates instance of <see cref="DatabaseBankInfo"/>.
			/// </summary>
			/// <param name="recorderId">The ID of the recorder for which the media database bank is intended for.</param>
			/// <param name="recorderDir">The directory in which the tables are to be stored.</param>
			public DatabaseBankInfo(Guid recorderId, string recorderDir)
			{
				RecorderId = recorderId;
				RecorderDir = recorderDir;
			}

			/// <summary>
			/// Gets the ID of the recorder for which the media database bank is intended for.
			/// </summary>
			/// <value>
			/// The ID of the recorder for which the media database bank is intended for.
			/// </value>
			public Guid RecorderId { get; private set; }

			/// <summary>
			/// Gets the directory in which the tables are to be stored.
			/// </summary>
			/// <value>
			/// The directory in which the tables are to be stored.
			/// </value>
			public string RecorderDir { get; private set; }

			/// <summary>
			/// Gets or sets a value indicating whether a previous check found no tables in the bank.
			/// </summary>
			/// <value>
			///   <c>true</c> if a previous check found no tables; otherwise, <c>false</c>.
			/// </value>
			public bool HasTablesDetectedNoTables { get; set; }
		}

		private static ILog Logger;

		private IServer _mediaDatabaseServer;

		private IClient _mediaDatabaseClient;

		private IConnection _mediaDatabaseConnection;

		private IMediaDbFactory _mediaDbFactory;

		/// <summary>
		/// Gets a value indicating whether this instance is running in-process.
		/// </summary>
		/// <value>
		/// 
		/// 	<c>true</c> if this instance is running in-process; otherwise, <c>false</c>.
		/// </value>
		public bool IsRunningInProcess => _mediaDatabaseServer != null && _mediaDatabaseClient != null;

		/// <summary>
		/// Gets a value indicating if this instance is connected to its media database out-of-process.
		/// </summary>
		/// <value>
		/// 
		/// 	<c>true</c> if this instance is connected out-of-process to its media database; otherwise, <c>false</c>.
		/// </value>
		public bool IsConnectedOutOfProcess => _mediaDatabaseServer == null && _mediaDatabaseClient != null;

		private readonly object _databaseSync = new object();

		private FailoverTokenHandler _tokenHandler = new FailoverTokenHandler();

		private volatile Dictionary<Guid, DatabaseBankInfo> _databaseBankInfos = new Dictionary<Guid, DatabaseBankInfo>();

		private Thread _databaseThread;

		private volatile bool _isClosing;

		private AutoResetEvent _databaseEvent = new AutoResetEvent(initialState: false);

		private TimeSpan _threadSleep = TimeSpan.FromSeconds(10);

		private bool disposedValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="MediadatabaseModule"/> class.
		/// </summary>
		public MediadatabaseModule()
		{
			Logger = LogManager.GetLogger("MediaDatabase");
			_mediaDbFactory = MediaDbFactory.Instance;
		}

		/// <summary>
		/// Starts the in-process media database.
		/// </summary>
		public void Start()
		{
			lock (_databaseSync)
			{
				Logger.LogInfo("Starting media database.");
				// Bank records from an earlier run are dropped so that only directories found
				// below are tracked and re-added by the background thread.
				_databaseBankInfos.Clear();
				_mediaDatabaseServer = _mediaDbFactory.CreateServer();
				try
				{
					// The tables directory must exist before the server starts; if it can't be
					// created, the method returns with the server object created but not started,
					// and no client is opened.
					if (!Directory.Exists(FailoverConfig.Instance.Database.TablesDbDirectory))
					{
						Directory.CreateDirectory(FailoverConfig.Instance.Database.TablesDbDirectory);
					}
				}
				catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
				{
					Logger.LogError("Failed to create tables database directory before starting media database. Error :\r\n{0}", ex);
					return;
				}
				try
				{
					_mediaDatabaseServer.Start(VideoOS.Recorder.DatabaseConfig.ToXmlString(FailoverConfig.Instance.Database.ServerXml), _tokenHandler);
				}
				catch (DatabaseException ex2)
				{
					Logger.LogError("Unable to start media database. Error :\r\n{0}", ex2);
					return;
				}
				_mediaDatabaseClient = _mediaDbFactory.CreateClient();
				_mediaDatabaseClient.Open();
				if (!EnsureConnection())
				{
					Logger.LogError("Failed to start database. Could not connect to the media database.");
				}
				else
				{
					// Clears every sticker on the connection by passing an empty array.
					_mediaDatabaseConnection.SetStickers(new ITableStickerData[0]);
					DirectoryInfo directoryInfo = new DirectoryInfo(ServerModule.Instance.DatabaseLocation);
					if (directoryInfo.Exists)
					{
						{
							foreach (DirectoryInfo item in directoryInfo.GetDirectories())
							{
								// Directories whose name ends with "unrepairable_tables" are
								// skipped, so they are neither removed nor registered as banks.
								if (item.Name.EndsWith("unrepairable_tables", StringComparison.OrdinalIgnoreCase))
								{
									continue;
								}
								try
								{
									// A directory with no subdirectories is treated as empty
									// storage. It is added as a bank only so that RemoveBank can
									// delete it along with its files.
									if (item.GetDirectories().Length == 0)
									{
										try
										{
											_mediaDatabaseConnection.AddBank(item.FullName, item.Name, string.Empty);
											_mediaDatabaseConnection.RemoveBank(item.FullName, true);
											Logger.LogInfo("Media database location did not contain any directories, thus was removed. Location {0}", item.FullName);
										}
										catch (DatabaseException ex3)
										{
											Logger.LogError("Unable to remove empty bank directory. Location {0}, {1}", item.FullName, ex3.ToString());
										}
										continue;
									}
								}
								catch (UnauthorizedAccessException)
								{
									Logger.LogWarning("Media database location contains directories which the service has no access to. Location {0}", item.FullName);
									continue;
								}
								// From here on, only directories named by a recorder GUID that
								// hold a Config.xml count as recorder storage. Anything else is
								// left untouched.
								if (!Guid.TryParse(item.Name, out var result))
								{
									continue;
								}
								FileInfo[] files = item.GetFiles();
								if (!files.Any((FileInfo f) => f.Name.Equals("Config.xml", StringComparison.OrdinalIgnoreCase)))
								{
									continue;
								}
								// Until recorders are loaded there is no way to tell which ones
								// were deleted, so every bank is kept. Once they are loaded, a
								// bank whose GUID matches no recorder is removed.
								if (!ServerModule.Instance.RecordersLoaded || ServerModule.Instance.Recorders.Any((RecorderInformation r) => r.Id == result))
								{
									// Add throws on a duplicate key, but GUIDs from directory
									// names in one folder can only collide if they differ just by
									// letter case.
									_databaseBankInfos.Add(result, new DatabaseBankInfo(result, item.FullName));
									continue;
								}
								try
								{
									_mediaDatabaseConnection.AddBank(item.FullName, item.Name, string.Empty);
									_mediaDatabaseConnection.RemoveBank(item.FullName, true);
									Logger.LogInfo("Media database location had storage for a deleted recorder, thus was removed. Location {0}", item.FullName);
								}
								catch (DatabaseException ex4)
								{
									Logger.LogError("Unable to remove the storage for a deleted recorder. Location {0}, {1}", item.FullName, ex4.ToString());
								}
							}
						}
					}
					// The background thread starts only when at least one bank was found.
					// _isClosing is reset first, because an earlier Stop would otherwise end the
					// new thread at once.
					if (_databaseBankInfos.Any())
					{
						_isClosing = false;
						StartDatabaseThread();
					}
				}
			}
		}

		/// <summary>
		/// Connect to the media database for the specified recorder ID.
		/// </summary>
		/// <param name="recorderId">The ID of the recorder for which the media database bank is intended for.</param>
		public void Connect(Guid recorderId)
		{
			lock (_databaseSync)
			{
				// Reuses an existing client, if any. Failure to connect here is
				// ignored, and the recorder is still registered.
				if (_mediaDatabaseClient == null)
				{
					_mediaDatabaseClient = _mediaDbFactory.CreateClient();
					_mediaDatabaseClient.Open();
				}
				EnsureConnection();
				if (!_databaseBankInfos.ContainsKey(recorderId))
				{
					// An empty directory marks a bank known only by ID. The background thread
					// never tries to re-add such banks.
					_databaseBankInfos.Add(recorderId, new DatabaseBankInfo(recorderId, ""));
				}
			}
		}

		/// <summary>
		/// Ensures the media database has a valid connection.
		/// If already disconnected, attempts to connect, otherwise nothing happens.
		/// </summary>
		/// <returns>
		/// Returns true if the media database connection is valid, otherwise false.
		/// </returns>
		/// <exception cref="T:System.InvalidOperationException">Thrown if the media database client is null.</exception>
		private bool EnsureConnection()
		{
			if (_mediaDatabaseClient == null)
			{
				throw new InvalidOperationException("The database client must be initialized before connecting to the media database.");
			}
			// An invalid connection is disconnected and cleared before a new one is made, so at
			// most one connection is held at a time.
			if (_mediaDatabaseConnection != null && _mediaDatabaseConnection.IsValid)
			{
				return true;
			}
			if (_mediaDatabaseConnection != null)
			{
				Logger.LogInfo("Disconnecting from media database due to invalid connection.");
				try
				{
					_mediaDatabaseClient.Disconnect(_mediaDatabaseConnection);
				}
				catch (ConnectionException ex)
				{
					Logger.LogWarning("Calling disconnect failed. Exception: {0}", ex);
				}
				_mediaDatabaseConnection = null;
			}
			try
			{
				Logger.LogInfo("Connecting to media database");
				IConnectionAttributes connectionAttributes = GetConnectionAttributes();
				_mediaDatabaseConnection = _mediaDatabaseClient.Connect(connectionAttributes);
				if (_mediaDatabaseServer != null)
				{
					Logger.LogDebug("Connected to media database (in process)");
				}
				else
				{
					Logger.LogDebug("Connected to media database (out of process)");
				}
			}
			catch (ConnectionException ex2)
			{
				Logger.LogWarning("Connecting to the media database failed. Exception: {0}", ex2);
			}
			// Connection failures are only logged, so callers have to check this result rather
			// than expect an exception.
			return _mediaDatabaseConnection != null;
		}

		/// <summary>
		/// Gets the connection attributes for the connection to the media database.
		/// </summary>
		/// <returns>Returns the connection attributes for the connection to the media database.</returns>
		private IConnectionAttributes GetConnectionAttributes()
		{
			IConnectionAttributes result;
			// In-process, the connection goes straight to the server object. Out-of-process, it
			// uses a socket to the configured host and port, with a fresh token when token
			// authentication is on.
			if (_mediaDatabaseServer != null)
			{
				result = _mediaDbFactory.CreateConnectionAttributesDirect(_mediaDatabaseServer);
			}
			else
			{
				bool isEncrypted = FailoverConfig.Instance.Server.EncryptionConfiguration.Enabled;
				if (RecorderConfig.Instance.Database.Authentication.TokenEnabled)
				{
					string token = _tokenHandler.RefreshMediaDbToken();
					result = _mediaDbFactory.CreateConnectionAttributesSocketToken(ServerModule.HostName, (int)RecorderConfig.Instance.Database.ServerPort, token, isEncrypted);
				}
				else
				{
					result = _mediaDbFactory.CreateConnectionAttributesSocketAnonymous(ServerModule.HostName, (int)RecorderConfig.Instance.Database.ServerPort, isEncrypted);
				}
			}
			return result;
		}

		/// <summary>
		/// Disconnects from and stops the media database.
		/// </summary>
		public void Stop()
		{
			lock (_databaseSync)
			{
				// The flag is set and the thread woken before shutdown, so it leaves its wait
				// early instead of sleeping out the full ten seconds.
				_isClosing = true;
				WakeupDatabaseThread();
				_databaseBankInfos.Clear();
				try
				{
					if (_mediaDatabaseClient != null)
					{
						Logger.LogInfo("Disconnecting from media database.");
						if (_mediaDatabaseConnection != null && _mediaDatabaseConnection.IsValid)
						{
							try
							{
								_mediaDatabaseClient.Disconnect(_mediaDatabaseConnection);
							}
							catch (ConnectionException ex)
							{
								Logger.LogWarning("Failed to disconnect from media database. Exception: {0}", ex);
							}
						}
						_mediaDatabaseClient.Close();
					}
				}
				finally
				{
					_mediaDatabaseConnection = null;
					_mediaDatabaseClient = null;
				}
				try
				{
					if (_mediaDatabaseServer != null)
					{
						Logger.LogInfo("Stopping media database.");
						_mediaDatabaseServer.Stop();
						_mediaDatabaseServer.Dispose();
					}
				}
				catch (ThreadAbortException)
				{
					throw;
				}
				catch (Exception ex2)
				{
					Logger.LogError(ex2.ToString());
				}
				finally
				{
					_mediaDatabaseServer = null;
					// The join happens while _databaseSync is still held. The thread only tries for
					// that lock and gives up once _isClosing is set, so this can't deadlock. It may,
					// however, still be running one pass with a connection that was just closed.
					WaitforDatabaseThreadToFinish();
				}
			}
		}

		/// <summary>
		/// Determines if the specified recorder has any media data in the
		/// database bank assigned to it.
		/// </summary>
		/// <param name="recorderId">The specified recorder's ID.</param>
		/// <returns>
		/// Returns true if there are media tables in the recorder's bank, otherwise false.
		/// </returns>
		public bool HasMediaDataForRecorder(Guid recorderId)
		{
			lock (_databaseSync)
			{
				if (!_databaseBankInfos.TryGetValue(recorderId, out var bankInfo))
				{
					return false;
				}
				if (_mediaDatabaseClient == null)
				{
					return false;
				}
				if (!EnsureConnection())
				{
					return false;
				}
				string[] databaseBanks;
				try
				{
					databaseBanks = _mediaDatabaseConnection.ListBanks().Select(b => b.Path).ToArray();
				}
				catch (DatabaseException ex)
				{
					Logger.LogWarning("Failed to get list of tables banks from database. Exception: {0}", ex);
					return false;
				}
				foreach (string bankDir in databaseBanks)
				{
					// Only the bank whose last path segment parses as this recorder's GUID is
					// checked; the first one that matches decides the result.
					if (!Guid.TryParse(Path.GetFileName(bankDir), out var recorderGuid) || recorderGuid != recorderId)
					{
						continue;
					}
					try
					{
						if (_mediaDatabaseConnection.HasTables(bankDir))
						{
							return true;
						}
						// A single empty result isn't acted on. The bank is removed only when a
						// second call in a row also finds no tables. For example: first call sets
						// the flag and returns false; second call removes the bank.
						if (!bankInfo.HasTablesDetectedNoTables)
						{
							bankInfo.HasTablesDetectedNoTables = true;
							return false;
						}
						// The entry is dropped even if RemoveBank then fails. The directory itself
						// is deleted only when the database runs in-process.
						_databaseBankInfos.Remove(recorderId);
						try
						{
							if (IsRunningInProcess)
							{
								Logger.LogInfo("RemoveBank(), Directory: {0}", bankDir);
								_mediaDatabaseConnection.RemoveBank(bankDir, true);
								Logger.LogInfo("RemoveBank(), ... done");
							}
						}
						catch (DatabaseException ex2)
						{
							Logger.LogError("Unable to remove the empty bank directory. Location {0}, {1}", bankDir, ex2.ToString());
						}
						return false;
					}
					catch (DatabaseException ex3)
					{
						Logger.LogWarning("Failed to query for tables in bank. Bank: {0}; Exception: {1}", bankDir, ex3);
						return false;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The event is set before the thread starts, so the first pass runs immediately instead of
		/// waiting ten seconds.
		/// </summary>
		private void StartDatabaseThread()
		{
			_databaseEvent.Set();
			_databaseThread = new Thread(DatabaseThreadFunction);
			_databaseThread.IsBackground = true;
			_databaseThread.Name = "MediaDatabaseThread";
			_databaseThread.Start();
		}

		private void DatabaseThreadFunction()
		{
			do
			{
				// Waits up to ten seconds or until woken, so a pass runs roughly every ten
				// seconds.
				_databaseEvent.WaitOne(_threadSleep);
				if (_isClosing)
				{
					break;
				}
				DoDatabaseWorkWhenMediaDbIsInProcess();
			}
			while (!_isClosing);
		}

		private void WaitforDatabaseThreadToFinish()
		{
			_databaseThread?.Join();
		}

		private void WakeupDatabaseThread()
		{
			_databaseEvent.Set();
		}

		private void DoDatabaseWorkWhenMediaDbIsInProcess()
		{
			try
			{
				// The field is copied to a local because Stop can set it to null on another thread
				// while this pass is running.
				IConnection mediaDatabaseConnection = _mediaDatabaseConnection;
				if (mediaDatabaseConnection != null && mediaDatabaseConnection.IsValid)
				{
					// The query is deferred. SingleOrDefault below calls ListBanks again for
					// every bank, so each check sees the current status. It throws if two banks
					// share one bank ID.
					var databaseBanks = from b in mediaDatabaseConnection.ListBanks()
						select new { Id = new Guid(b.BankId), IsOffline = !b.IsOnline, Path = b.Path };
					foreach (var item in databaseBanks)
					{
						if (item.IsOffline)
						{
							StatusMessage.Instance.Log(Resource.BankDirectoryOffline, item.Id);
						}
					}
					List<DatabaseBankInfo> bankInfos;
					while (!Monitor.TryEnter(_databaseSync, 100))
					{
						if (_isClosing)
						{
							return;
						}
					}
					try
					{
						bankInfos = _databaseBankInfos.Values.ToList();
					}
					finally
					{
						Monitor.Exit(_databaseSync);
					}
					foreach (DatabaseBankInfo dbaBankInfo in bankInfos)
					{
						if (_isClosing)
						{
							break;
						}
						// A bank is re-added when it has a directory and is either offline or
						// missing from the status list; "!= false" makes a missing bank count as
						// offline.
						if (!string.IsNullOrEmpty(dbaBankInfo.RecorderDir) && databaseBanks.SingleOrDefault(b => b.Id == dbaBankInfo.RecorderId)?.IsOffline != false)
						{
							try
							{
								Logger.LogInfo("Adding bank: {0}", dbaBankInfo.RecorderDir);
								StatusMessage.Instance.Log(Resource.AddingBankDirectory, dbaBankInfo.RecorderDir);
								mediaDatabaseConnection.AddBank(dbaBankInfo.RecorderDir, dbaBankInfo.RecorderId.ToString(), string.Empty);
							}
							catch (DatabaseException ex)
							{
								Logger.LogError("Error adding bank: {0}, ex = {1}", dbaBankInfo.RecorderDir, ex.Message);
								StatusMessage.Instance.Log(Resource.AddBankDirectoryFailed, dbaBankInfo.RecorderDir);
							}
						}
					}
				}
			}
			catch (DatabaseException ex2)
			{
				Logger.LogError("Error getting bank status: {0}", ex2.Message);
				StatusMessage.Instance.Log(Resource.UnableToAddAnyBankDirectories);
			}
		}

		/// <summary>
		/// Only the token handler and the wake event are released. Stop has to be called separately
		/// to shut down the database and the thread.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					_tokenHandler.Dispose();
					_tokenHandler = null;
					_databaseEvent.Dispose();
				}
				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
