/*
 * Keeps this failover service in sync with the management server on one dedicated foreground
 * thread. Every cycle it connects through VmoClient, then finds or registers this failover
 * server's record. It then pushes local recorder web server details and database path, and
 * refreshes the cached lists of failover servers and recorders. Those lists are swapped under
 * _serverLockObject as read-only collections. Failures mark the connection Disconnected and retry
 * after 10 s. When this server's record disappears from the management server, the thread raises
 * ShutDownInitiated and stops itself.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Web.Services.Protocols;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.ServiceController;
using VideoOS.Diagnostics.Logging;
using VideoOS.Failover.Service.Logging;
using VideoOS.IdentityServer.Common.Client.Authentication;
using VideoOS.Management.VmoClient;
using VideoOS.Recorder;
using VideoOS.Utilities.Network;
using LogEntryId = VideoOS.Common.Integration.LogEntryId;
using VideoOS.Failover.Service.Properties;

namespace VideoOS.Failover.Service
{
	/// <summary>
	/// Module for communication towards Management Server
	/// </summary>
	class ServerModule
	{
		private const string SERVER_URL_FORMAT_STRING_SERVICEREGISTRATION = "http://{0}:{1}/ServerAPI/ServiceRegistrationService.asmx";
		static object _instanceLock = new object();
		static volatile string _fullHostName = null;
		private static ServerModule _instance;
		private readonly object _serverLockObject = new object();
		private ILog _logger;
		private Thread _serverModuleThread;
		private AutoResetEvent _signalStop = new AutoResetEvent(false);

		public event EventHandler ShutDownInitiated;

		public static ServerModule Instance
		{
			get
			{
				// The lock makes the lazy creation run once even when several threads ask for
				// Instance at the same time.
				lock (_instanceLock)
				{
					if (_instance == null)
					{
						_instance = new ServerModule();
					}
				}
				return _instance;
			}
		}


		#region Information from Management Server
		public string LogServerAddress { get; private set; }
		public ReadOnlyCollection<FailoverServerInformation> FailoverServers { get; private set; }
		
		public ReadOnlyCollection<RecorderInformation> Recorders { get; private set; }
		
		public bool RecordersLoaded { get; private set; }

		public DateTime LastUpdateTime { get; private set; } = DateTime.UtcNow;
		#endregion

		#region Database configuration

		public string DatabaseLocation { get; private set; } = string.Empty;

		#endregion

		#region System

		public static string HostName
		{
			get
			{
				try
				{
					// Returns the DNS name of this machine, falling back to the plain machine name
					// when resolution throws.
					return IPHelper.DnsGetHostEntry(Dns.GetHostName()).HostName;
				}
				catch (System.Net.Sockets.SocketException)
				{
					// networking is not configured yet
					return System.Environment.MachineName;
				}
			}
		}

		public static string FullHostName
		{
			get
			{
				// Double-checked: the volatile field avoids the lock once a name is cached; a
				// failed lookup leaves it null, so the next call retries and null is returned
				// meanwhile.
				if (string.IsNullOrEmpty(_fullHostName))
				{
					lock (_instanceLock)
					{
						if (string.IsNullOrEmpty(_fullHostName))
						{
							try
							{
								_fullHostName = IPHelper.DnsGetHostEntry(Dns.GetHostName()).HostName;
							}
							catch (System.Net.Sockets.SocketException)
							{
								// networking is not configured yet
							}
						}
					}
				}
				return _fullHostName;
			}
		}

		/// <summary>
		/// Is the shut down initiated?
		/// </summary>
		public bool IsShutDownInitiated => _isShutDownInitiated;
		volatile bool _isShutDownInitiated = false;
		FailoverServer _currentFailoverServer;

		protected void OnShutdownInitiated()
		{
			// The flag is set before subscribers run, so a handler that reads IsShutDownInitiated
			// already sees true.
			_isShutDownInitiated = true;
			ShutDownInitiated?.Invoke(this, EventArgs.Empty);
		}
		#endregion

		private ServerModule()
		{
			_logger = LogManager.GetLogger("ServerConnection");
			FailoverServers = new List<FailoverServerInformation>().AsReadOnly();
			Recorders = new List<RecorderInformation>().AsReadOnly();
		}
		
		public void Start()
		{
			// Clears a stop signal left by an earlier run so the new thread does not exit on its
			// first wait.
			_signalStop.Reset();
			_logger.LogDebug("Starting Server Module");
			_serverModuleThread = new Thread(ServerThreadFunction);
			_serverModuleThread.Name = "ServerModuleThread";
			// A foreground thread keeps the process alive until the loop ends.
			_serverModuleThread.IsBackground = false;
			_serverModuleThread.Start();
		}

		public bool Stop()
		{
			_logger.LogDebug("Stopping Server Module");
			_signalStop.Set();
			if (_serverModuleThread != null)
			{
				var waitResult = false;
				// Waits in 3 s slices for up to 11 tries, about 33 s; on timeout the thread
				// reference is kept and false is returned.
				for (int i = 0; !waitResult && i <= 10; i++)
				{
					waitResult = _serverModuleThread.Join(3000);
				}
				if (!waitResult)
				{
					_logger.LogError("Unable to shut down Server Module in time.");
					return false;
				}
				_serverModuleThread = null;
				return true;
			}
			return true;
		}

		private void ServerThreadFunction()
		{
			// A zero first wait makes the first connect attempt run immediately.
			var timeout = TimeSpan.FromSeconds(0);
			bool first = true;
			bool exitThreadOnWaitTimeout = false;
			// The loop ends when the stop event is signalled; the flag turns the next wait into a
			// zero-length check so the removal handling runs at once.
			while (!_signalStop.WaitOne(exitThreadOnWaitTimeout ? TimeSpan.Zero : timeout, true))
			{
				if (exitThreadOnWaitTimeout)
				{
					// The management server connection indicates the failover service should remove itself
					// Update state and request that service exits
					SetConnectStatus(ConnectStatus.Disconnected);
					OnShutdownInitiated();
					// Setting the stop event here makes the next WaitOne return true and end the
					// loop.
					_signalStop.Set();
				}
				else
				{
					var serverConnection = new ServerConnection(FailoverConfig.Instance.Server.Address);
					serverConnection.ServerPort = FailoverConfig.Instance.Server.Port;
					using (var vmoClient = new VmoClient(serverConnection))
					{
						try
						{
							if (FailoverServiceState.Instance.State.ConnectStatus != ConnectStatus.Connected)
							{
								SetConnectStatus(ConnectStatus.Connecting);
							}
							_logger.LogDebug("Connect to server/Authenticate");

							vmoClient.ServerConnection.Connect();
							SetConnectStatus(ConnectStatus.Connected);

							if (first)
							{
								LogServerAddress = FindLogServerURL();
								// The log server lookup repeats on each pass until it returns a
								// non-empty address.
								first = string.IsNullOrEmpty(LogServerAddress);
							}

							var newFailoverServer = vmoClient.Repositories.GetObjectById<FailoverServer>(FailoverConfig.Instance.Failover.Guid, false);
							// No known record plus no record on the server means first
							// registration; a known record that later vanishes means this server
							// was removed.
							if (_currentFailoverServer == null)
							{
								if (newFailoverServer == null)
								{
									newFailoverServer = CreateNewFailoverServer(vmoClient);
								}
							}
							else if (newFailoverServer == null)
							{
								Hashtable hash = new Hashtable();
								hash.Add("arg0", _currentFailoverServer.Name);
								ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerRemoveFailoverServer, hash);
								StatusMessage.Instance.Log(Properties.Resource.RemoveFailoverServer, _currentFailoverServer.Name);
								lock (_serverLockObject)
								{
									FailoverServers = new List<FailoverServerInformation>().AsReadOnly();
								}
								// Lists are cleared and the next pass shuts the service down
								// instead of reconnecting.
								exitThreadOnWaitTimeout = true;
								continue;
							}
							if (_currentFailoverServer == null || _currentFailoverServer.Enabled != newFailoverServer.Enabled)
							{
								if (newFailoverServer.Enabled)
								{
									_logger.LogInfo("This Failover server is enabled.");
								}
								else
								{
									_logger.LogInfo("This Failover server is not enabled");
								}
							}

							_currentFailoverServer = newFailoverServer;

							// Each update below logs and rethrows, so one failure skips the rest
							// of this pass.
							UpdateRecordingServerServiceInformation(newFailoverServer);

							UpdateDatabasePathBothWays(newFailoverServer);

							UpdateFailoverServers(vmoClient, _currentFailoverServer);

							UpdateRecordersFromServer(vmoClient);
							// After a successful pass the next pass waits the configured
							// recurrence instead of 10 s.
							timeout = FailoverConfig.Instance.Server.TimeRecurrence;
							continue;
						}
						catch (VmoUnauthorizedAccessException e)
						{
							_logger.LogError("You do not have sufficient permissions to complete the operation. Error: {0}", e.ToString());
							SetConnectStatus(ConnectStatus.Disconnected);
							timeout = TimeSpan.FromSeconds(10);
							StatusMessage.Instance.Log(Properties.Resource.InsufficientRight);
							continue;
						}
						catch (VmoException e)
						{
							_logger.LogError("Cannot connect to server. Error :" + e.ToString());
							SetConnectStatus(ConnectStatus.Disconnected);
							timeout = TimeSpan.FromSeconds(10);
							// Forces the log server lookup again after reconnecting.
							first = true;
							continue;
						}
					}
				}
			}
		}

		private void UpdateFailoverServers(VmoClient vmoClient, FailoverServer currentFailoverServer)
		{
			try
			{
				lock (_serverLockObject)
				{
					// Collects every failover server under the management server with the given
					// parent id; a duplicate Id would make ToDictionary throw.
					var failoverServers = vmoClient.Repositories.GetObjectsByParentId<ManagementServer, FailoverServer>(
						new Guid("D7BF5260-0B76-45F3-B920-9A4CC56D6CD5"), false)
						.ToDictionary(fs => fs.Id);

					// Adds this server even when the listing omits it, so the published list
					// always contains it.
					if (!failoverServers.ContainsKey(currentFailoverServer.Id))
					{
						failoverServers.Add(currentFailoverServer.Id, currentFailoverServer);
					}

					FailoverServers = failoverServers
						.Values.Select(fs => new FailoverServerInformation(fs)).ToList()
						.AsReadOnly();
					LastUpdateTime = DateTime.UtcNow;
				}
			}
			catch (Exception e)
			{
				_logger.LogError("Cannot update failover servers from Management Server. Error :" + e.ToString());
				throw;
			}
		}

		private void UpdateRecordersFromServer(VmoClient vmoClient)
		{
			try
			{
				lock (_serverLockObject)
				{
					// Edits a copy keyed by Id while looping over the old list.
					var recorders = Recorders.ToDictionary(ri => ri.Id, ri => ri);
					foreach (var ri in Recorders)
					{
						var recorder = vmoClient.ManagementServer.RecordingServers[ri.Id];
						if (recorder != null)
						{
							// Existing RecorderInformation instances are updated in place rather
							// than replaced.
							ri.AssignRecorder(recorder);
						}
						else
						{
							recorders.Remove(ri.Id);
						}
					}
					// Recording servers not seen before are added as new entries.
					foreach (var recorder in vmoClient.ManagementServer.RecordingServers)
					{
						if (!recorders.ContainsKey(recorder.Id))
						{
							recorders.Add(recorder.Id, new RecorderInformation(recorder));
						}
					}
					Recorders = recorders.Values.ToList().AsReadOnly();
					RecordersLoaded = true;
					LastUpdateTime = DateTime.UtcNow;
				}
			}
			catch (Exception e)
			{
				_logger.LogError("Cannot update recorders from Management Server. Error :" + e.ToString());
				throw;
			}
		}

		private FailoverServer CreateNewFailoverServer(VmoClient vmoClient)
		{
			try
			{
				_logger.LogInfo("Create new failover recorder");
				// The configured failover Guid is passed for both id arguments.
				var newFailoverServer = new FailoverServer(
					vmoClient.ManagementServer,
					FailoverConfig.Instance.Failover.Guid,
					FailoverConfig.Instance.Failover.Guid,
					RecorderConfig.Instance.WebServer.Certificate.Enabled,
					ResolveRecorderWebServerHostName(RecorderConfig.Instance),
					RecorderConfig.Instance.WebServer.Port)
				{
					Name = FindNewDisplayName(FailoverConfig.Instance.Failover.DisplayName),
					Description = string.Empty,
					HostName = HostName,
					UdpPort = 8844,
					DatabasePath = RecorderConfig.Instance.Database.DefaultDatabasePath
				};
				// Create registers the new record on the management server before it is returned
				// as the current record.
				newFailoverServer.Create();
				StatusMessage.Instance.Log(Properties.Resource.AddedThisFailoverServerToTheSystemConfiguration);
				return newFailoverServer;
			}
			catch (Exception e)
			{
				_logger.LogError(e.ToString());
				throw;
			}
		}

		private void UpdateRecordingServerServiceInformation(FailoverServer failoverServer)
		{
			try
			{
				// Recorder details are pushed only while the state is Waiting, Watching or
				// Failover.
				switch (FailoverServiceState.Instance.State.WatchingState)
				{
					case WatchingState.Waiting:
					case WatchingState.Watching:
					case WatchingState.Failover:
						// Reads the recorder configuration fresh from disk; a null result skips
						// this pass.
						var recorderConfig = TryLoadRecorderConfig();
						if (recorderConfig != null)
						{
							var recorderWebServerHostName = ResolveRecorderWebServerHostName(recorderConfig);
							// The URI uses https when the certificate is enabled and http
							// otherwise.
							var recorderWebServerUri = new UriBuilder(recorderConfig.WebServer.Certificate.Enabled ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, recorderWebServerHostName, recorderConfig.WebServer.Port).Uri;
							var recorderTimeZone = TimeZoneInfo.Local.Id;
							// Pushes when the URI differs, ignoring case, or when the cached
							// version or time zone differs; both caches start null, so the first
							// pass always pushes.
							if (!string.Equals(failoverServer.WebServerUri.AbsoluteUri, recorderWebServerUri.AbsoluteUri, StringComparison.OrdinalIgnoreCase)
								|| !string.Equals(_lastRecorderInformationVersion, "23.2.163.1", StringComparison.OrdinalIgnoreCase)
								|| !string.Equals(_lastRecorderInformationTimeZone, recorderTimeZone, StringComparison.OrdinalIgnoreCase))
							{
								failoverServer.SetRecorderInformation(
									recorderConfig.WebServer.Certificate.Enabled,
									recorderWebServerHostName,
									recorderConfig.WebServer.Port,
									new Version("23.2.163.1"),
									recorderTimeZone);
								_lastRecorderInformationVersion = "23.2.163.1";
								_lastRecorderInformationTimeZone = recorderTimeZone;
							}
						}
						break;
					default:
						// Nothing to do
						break;
				}
			}
			catch (Exception e)
			{
				_logger.LogError(e.ToString());
				throw;
			}
		}

		private string _lastRecorderInformationVersion;
		private string _lastRecorderInformationTimeZone;

		private void UpdateDatabasePathBothWays(FailoverServer failoverServer)
		{
			try
			{
				// An empty path on the server is first filled from the local default and saved
				// there.
				if (string.IsNullOrEmpty(failoverServer.DatabasePath))
				{
					failoverServer.DatabasePath = RecorderConfig.Instance.Database.DefaultDatabasePath;
					failoverServer.Update();
				}

				// DatabaseLocation starts empty, so the first pass always writes the server's path
				// into the local configuration.
				if (!string.Equals(DatabaseLocation
					, failoverServer.DatabasePath
					, StringComparison.Ordinal))
				{
					UpdateConfiguredDatabaseLocation(failoverServer.DatabasePath);
				}
			}
			catch (Exception e)
			{
				_logger.LogError(e.ToString());
				throw;
			}
		}

		private void SetConnectStatus(ConnectStatus status)
		{
			lock (FailoverServiceState.Instance.SyncRoot)
			{
				// Acts only on a real change; Connecting changes the status without adding a
				// status message.
				if (FailoverServiceState.Instance.State.ConnectStatus != status)
				{
					_logger.LogInfo("Changing status. New status: {0}", status);
					switch (status)
					{
						case ConnectStatus.Disconnected:
							StatusMessage.Instance.Log(Properties.Resource.ConnectionToServerFailed, FailoverConfig.Instance.Server.Address);
							break;
						case ConnectStatus.Connected:
							StatusMessage.Instance.Log(Properties.Resource.ConnectionToServerEstablished, FailoverConfig.Instance.Server.Address);
							break;
					}
					FailoverServiceState.Instance.State.ConnectStatus = status;
				}
			}
		}

		private string FindNewDisplayName(string displayName)
		{
			string newDisplayName = displayName;
			var i = 1;
			foreach (FailoverServerInformation f in FailoverServers)
			{
				// Each case-insensitive match of the base name raises the suffix; one existing
				// "Failover" turns "Failover" into "Failover2".
				if (string.Equals(displayName, f.Name, StringComparison.OrdinalIgnoreCase))
				{
					++i;
					newDisplayName = displayName + i.ToString(CultureInfo.InvariantCulture);
				}
			}

			return newDisplayName;
		}

		private string FindLogServerURL()
		{
			using (var regService = new VideoOS.Common.Proxy.ServiceRegistration.ServiceRegistrationService())
			{
				regService.Url = string.Format(CultureInfo.CurrentCulture, SERVER_URL_FORMAT_STRING_SERVICEREGISTRATION,
					FailoverConfig.Instance.Server.Address,
					FailoverConfig.Instance.Server.Port);
				regService.UseDefaultCredentials = true;
				try
				{
					// Takes the first URI of the first legacy log service; no services, no match,
					// or a SOAP or web error yields null.
					return regService.GetServices()?.FirstOrDefault(s => s.type == VideoOS.Common.Services.ServiceTypes.ServiceType_LegacyLogService)?.uri[0];
				}
				catch (SoapException e)
				{
					_logger.LogError("Failed to retrieve log service registration from management server. Error : {0}", e.Message);
				}
				catch (System.Net.WebException e)
				{
					_logger.LogError("Failed to retrieve log service registration from management server. Error : {0}", e.Message);
				}
			}

			return null;
		}

		static RecorderConfig TryLoadRecorderConfig()
		{
			// A separate instance that uses the shared base directory reads the file without
			// reloading the shared RecorderConfig.Instance.
			var recorderConfig = new RecorderConfig();
			try
			{
				recorderConfig.Files.BaseDirectory = RecorderConfig.Instance.Files.BaseDirectory;
				recorderConfig.LoadXml();
			}
			catch (OutOfMemoryException)
			{
				// Out-of-memory is rethrown, while any other load failure returns null.
				throw;
			}
			catch (Exception)
			{
				return null;
			}
			return recorderConfig;
		}

		static string ResolveRecorderWebServerHostName(IRecorderConfig recorderConfig)
		{
			var recorderWebServerHostName = recorderConfig.WebServer.Host;
			if (string.IsNullOrEmpty(recorderWebServerHostName))
			{
				// An empty configured host falls back to the DNS host name.
				recorderWebServerHostName = HostName;
			}

			return recorderWebServerHostName;
		}

		private void UpdateConfiguredDatabaseLocation(string path)
		{
			_logger.LogInfo("Update media db location in configuration file to : {0}", path);

			var configFilePath = RecorderConfig.Instance.Files.ConfigFilePath;
			if (!System.IO.File.Exists(configFilePath))
			{
				// With no config file, DatabaseLocation stays unchanged, so the next pass tries
				// again.
				return;
			}

			var doc = new XmlDocument();
			doc.Load(configFilePath);
			var root = doc.DocumentElement;
			if (root != null)
			{
				var xmlNode = root.SelectSingleNode("/recorderconfig/database/database_default/path");
				xmlNode.InnerText = path;
			}

			doc.Save(configFilePath);

			// Reloads the shared configuration so other readers see the new path, then records it
			// so the next comparison matches.
			RecorderConfig.Instance.LoadXml();
			DatabaseLocation = path;
		}
	}
}
