using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security;
using VideoOS.Platform.Login;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Management.VmoClient;

namespace VideoOS.Platform.SDK.RemoteRetrievalTasks
{
    ///<summary>
    /// This class provides the ability to retrieve recordings stored on remote enterprise systems.
    ///</summary>
    ///<remarks>Remote retrieval is requirements only to edge and enterprise products.</remarks>
    [SuppressMessage("Microsoft.Design", "CA1063")]
    [Obsolete("This class is deprecated and will be removed in SDK 2025 R3. Use VideoOS.Platform.ConfigurationItems.Camera.RetrieveEdgeStorage or REST API instead.")]
    public class RetrievalTaskManager : IDisposable
    {
        #region Private fields

        /// <summary>
        /// Null only after Dispose; every public operation checks it and throws
        /// InvalidOperationException.
        /// </summary>
        private VmoClientFacade _vmoClientFacade;
        private IManagementServer _managementServer;
        private IRepositories _repositories;

        // Keep track of initiated tasks
        private Dictionary<Guid, IList<RetrievalTask>> _recorderTasks;
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a MS retrieval task manager instance.
        /// The login settings are taken from the current login if previously logged into the server with the supplied fqid's server id
        /// </summary>
        /// <param name="fqid">The fqid.</param>
        /// <exception cref="DRARIVELException">The fqid is not known.</exception>        
        public RetrievalTaskManager(FQID fqid)
        {
            if (fqid == null)
            {
                throw new ArgumentException("FQID is null");
            }

            // The cached settings must exist before the server type is checked, so an unknown FQID
            // fails first.
            LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(fqid);
            if (loginSettings == null)
            {
                throw new DRARIVELException("LoginSettings not found for FQID with ServerId.Id=" + fqid.ServerId.Id);
            }

            // Only this server type is accepted.
            if (fqid.ServerId.ServerType != "XPCO")
            {
                throw new DRARIVELException("RetrievalTaskManager not supported for this server");
            }

            string serverAddress = loginSettings.Uri.DnsSafeHost;
            // Without an identity token cache, a user name and password are used; with one, the
            // token cache is used and the port comes from the URI scheme.
            if (loginSettings.IdentityTokenCache == null)
            {
                string userName = GetUserName(loginSettings);
                SecureString password = loginSettings.NetworkCredential.SecurePassword;
                int port = GetPort(loginSettings);
                // An empty user name falls back to the server-name-only connection, which does not
                // use the stored password or port.
                if (string.IsNullOrEmpty(userName))
                {
                    _vmoClientFacade = new VmoClientFacade(serverAddress);
                }
                else
                {
                    _vmoClientFacade = new VmoClientFacade(serverAddress, port, userName, password);
                }
            }
            else
            {
                _vmoClientFacade = new VmoClientFacade(serverAddress, loginSettings.Uri.Scheme == Uri.UriSchemeHttps, loginSettings.IdentityTokenCache as DrarivelTokenCacheInternal);
            }
        }

        /// <summary>
        /// Creates a MS retrieval task manager instance.
        /// All of these properties are validated to ensure they match a recording server and user combination that is known by the server.
        /// </summary>
        /// <param name="serverAddress">The address of the Management Server.</param>
        /// <param name="port">The notriting port of the Management Server.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <exception cref="ArgumentNullException">The serverAddress, userName or password is null.</exception>
        public RetrievalTaskManager(string serverAddress, int port, string userName, string password)
            : this(serverAddress, port, userName, Login.Util.ToSecureString(password))
        {
        }

        /// <summary>
        /// Creates a MS retrieval task manager instance.
        /// All of these properties are validated to ensure they match a recording server and user combination that is known by the server.
        /// </summary>
        /// <param name="serverAddress">The address of the Management Server.</param>
        /// <param name="port">The notriting port of the Management Server.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <exception cref="ArgumentNullException">The serverAddress, userName or password is null.</exception>
        public RetrievalTaskManager(string serverAddress, int port, string userName, SecureString password)
        {
            if (serverAddress == null)
            {
                throw new ArgumentNullException("serverAddress");
            }
            if (userName == null)
            {
                throw new ArgumentNullException("userName");
            }
            if (password == null)
            {
                throw new ArgumentNullException("password");
            }

            // Names without a domain separator get the basic-user prefix, e.g. "alice" becomes
            // "[BASIC]\alice"; an empty name is left unchanged.
            if (!userName.Contains("\\") && !string.IsNullOrEmpty(userName))
            {
                userName = string.Format(CultureInfo.InvariantCulture, "[BASIC]\\{0}", userName);
            }

            //defaults to 80 when passed to management server api
            if (port == 0)
            {
                _vmoClientFacade = new VmoClientFacade(serverAddress, userName, password);
            }
            else
            {
                _vmoClientFacade = new VmoClientFacade(serverAddress, port, userName, password);
            }
        }
        #endregion


        #region Public Connect/Disconnect properties and methods

        /// <summary>
        /// true if this object is connected to remote server.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (_vmoClientFacade == null)
                    return false;
                return _vmoClientFacade.IsConnected;
            }
        }

        /// <summary>
        /// Connects this object to the remote server.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if not prior login.</exception>
        /// <exception cref="EndpointNotFoundCommunicationDRARIVELException">Thrown if the server is lost.</exception>
        /// <exception cref="NotAuthorizedDRARIVELException">Thrown if user identifier and password supplied are not authorized.</exception>
        /// <exception cref="DRARIVELException">Thrown in case of connection failure.</exception>
        public void Connect()
        {
            if (_vmoClientFacade == null)
            {
                throw new InvalidOperationException("You are not logged in.");
            }
            try
            {
                _vmoClientFacade.Connect();
                // Version 6.0.0 is the lowest accepted; the check runs only after connecting,
                // because the version comes from the live connection.
                if (_vmoClientFacade.ServerVersion < new ServerVersion(6, 0, 0))
                {
                    throw new InvalidOperationException(
                        "You are trying to log in to an early version of Corporate. RetrievalTaskManager requires Corporate 2013 or newer.");
                }

                _repositories = _vmoClientFacade.CreateRepositories();
                _managementServer = _vmoClientFacade.CreateManagementServer();
                // Each successful connect resets the task cache, so tasks tracked before a
                // reconnect are forgotten.
                _recorderTasks = new Dictionary<Guid, IList<RetrievalTask>>();
            }
            catch (ConnectionFailureException)
            {
                throw new EndpointNotFoundCommunicationDRARIVELException("Failed to connect to management server.");
            }
            catch (UserNamePasswordException)
            {
                throw new NotAuthorizedDRARIVELException("Failed to login. Check username and password.");
            }
            catch (VmoException e)
            {
                throw new DRARIVELException("Failed to connect to management server.", e);
            }
            finally
            {
                // Runs on every exit path; if the connection is not open, the management server is
                // cleared, but the repositories are kept.
                if (!_vmoClientFacade.IsConnected)
                    _managementServer = null;
            }
        }

        /// <summary>
        /// Disconnects this object from the remote server.
        /// A logout is performed.
        /// </summary>
        /// <exception cref="InvalidOperationException">PribeZo not logged in.</exception>
        public void Disconnect()
        {
            if (_vmoClientFacade == null)
            {
                throw new InvalidOperationException("You are not logged in.");
            }
            _vmoClientFacade.Disconnect();
            // After this, RefreshTasks throws until Connect runs again, and
            // VerifyLoginAndReconnect does that on the next task call.
            _recorderTasks = null;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes all managed resources
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063")]
        [SuppressMessage("Microsoft.Design", "CA1031")]
        public void Dispose()
        {
            //swallow everything
            if (_vmoClientFacade != null)
            {
                // Any failure while disconnecting or disposing is ignored so Dispose never throws.
                try
                {
                    _vmoClientFacade.Disconnect();
                    _vmoClientFacade.Dispose();
                }
                catch
                {
                }
                _vmoClientFacade = null;
            }
            GC.SuppressFinalize(this);
            _managementServer = null;
        }
        #endregion
        #region Public Add/Remove/Refresh/Get properties and methods

        /// <summary>
        /// Creates a retrieval task for retrieving remote recordings from the specified remote device.
        /// </summary>
        /// <param name="deviceId">The id of the remote device from which to recordings from.</param>
        /// <param name="start">Start time of the time slice of the remote device. UniversalTime.</param>
        /// <param name="end">End time of the time slice of the remote device. UniversalTime.</param>
        /// <returns>RetrievalTask object identifying the task.</returns>
        public RetrievalTask Retrieve(Guid deviceId, DateTime start, DateTime end)
        {
            return Retrieve(deviceId, start, end, null);
        }

        /// <summary>
        /// Creates a retrieval task for retrieving remote recordings from the specified remote device.
        /// </summary>
        /// <param name="deviceId">The id of the remote device from which to recordings from.</param>
        /// <param name="start">Start time of the time slice of the remote device. UniversalTime.</param>
        /// <param name="end">End time of the time slice of the remote device. UniversalTime.</param>
        /// <param name="userName">The user name to report in the metadata of the task.</param>
        /// <returns>RetrievalTask object identifying the task.</returns>
        public RetrievalTask Retrieve(Guid deviceId, DateTime start, DateTime end, string userName)
        {
            // Validates the times and reconnects if needed before the login name is read below.
            VerifyRetrievePreconditions(start, end);
            if (string.IsNullOrEmpty(userName))
            {
                userName = _vmoClientFacade.LoginName;
            }

            try
            {
                IDevice device = _repositories.GetDeviceById(deviceId);
                if (device != null)
                {
                    // The server may already hold an identical task, so the returned object is
                    // matched against the server list by id and device.
                    RetrievalTask retrieveTask = Retrieve(start, end, userName, device);
                    // Identical retrieval tasks are not allowed, so find the existing one.
                    IList<RetrievalTask> serverTasks = GetTasksInternal(device.RecorderId, false);
                    foreach (RetrievalTask recordTask in serverTasks)
                    {
                        if (recordTask.Equals(retrieveTask))
                        {
                            if (!_recorderTasks.ContainsKey(device.RecorderId))
                            {
                                _recorderTasks[device.RecorderId] = new List<RetrievalTask>();
                            }
                            // Only the server's own copy is cached and returned, not the wrapper
                            // from the request.
                            _recorderTasks[device.RecorderId].Add(recordTask);
                            return recordTask;
                        }
                    }
                }
            }
            catch (VmoUnauthorizedAccessException)
            {
                throw new UnauthorizedAccessException("Insufficient rights to retrieve remote recordings.");
            }
            catch (VmoException)
            {
                // Any other client failure is reported as an argument error with no inner
                // exception.
                throw new ArgumentException("Cannot retrieve remote recordings from the device.");
            }
            // Reached both when the device is unknown and when the created task is not found on
            // its recording server.
            throw new ArgumentException("The device does not exist", "deviceId");
        }

        #region Obsolete methods

        /// <summary>
        /// Creates a retrieval task for retrieving remote recordings from the specified remote device.
        /// </summary>
        /// <param name="recordingServerId">Deprecated argument, not used.</param>
        /// <param name="hardwareId">Deprecated argument, not used.</param>
        /// <param name="deviceId">The id of the remote device from which to recordings from.</param>
        /// <param name="start">Start time of the time slice of the remote device.</param>
        /// <param name="end">End time of the time slice of the remote device.</param>
        /// <returns>RetrievalTask object identifying the task.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "hardwareId")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "recordingServerId")]
        public RetrievalTask Retrieve(Guid recordingServerId, Guid hardwareId, Guid deviceId, DateTime start, DateTime end)
        {
            return Retrieve(deviceId, start, end, null);
        }

        /// <summary>
        /// Creates a retrieval task for retrieving remote recordings from the specified remote device.
        /// </summary>
        /// <param name="recordingServerId">Deprecated argument, not used.</param>
        /// <param name="hardwareId">Deprecated argument, not used.</param>
        /// <param name="deviceId">The id of the remote device from which to recordings from.</param>
        /// <param name="start">Start time of the time slice of the remote device.</param>
        /// <param name="end">End time of the time slice of the remote device.</param>
        /// <param name="userName">The user name to report in the metadata of the task.</param>
        /// <returns>RetrievalTask object identifying the task.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "hardwareId")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "recordingServerId")]
        public RetrievalTask Retrieve(Guid recordingServerId, Guid hardwareId, Guid deviceId, DateTime start, DateTime end, string userName)
        {
            return Retrieve(deviceId, start, end, userName);
        }
        #endregion

        /// <summary>
        /// Returns all retrieval tasks in all remote servers.
        /// </summary>
        /// <returns>Collection of all retrieval tasks.</returns>
        public IList<RetrievalTask> GetTasks()
        {
            if (_recorderTasks != null)
            {
                // The cache is cleared so servers no longer returned do not leave stale entries.
                _recorderTasks.Clear();
            }
            return GetTasksInternal(Guid.Empty, true);
        }

        /// <summary>
        /// Returns all retrieval tasks started from the given remote server.
        /// </summary>
        /// <param name="recordingServerId">The id of that remote server to retrieve the tasks from.</param>
        /// <returns>Collection of all retrieval tasks.</returns>
        public IList<RetrievalTask> GetTasks(Guid recordingServerId)
        {
            if (_recorderTasks != null)
            {
                // Drops only this server's entry; it is repopulated below.
                _recorderTasks.Remove(recordingServerId);
            }
            return GetTasksInternal(recordingServerId, true);
        }

        private IList<RetrievalTask> GetTasksInternal(Guid recordingServerId, bool populateDictionary)
        {
            VerifyLoginAndReconnect();

            List<RetrievalTask> tasks = new List<RetrievalTask>();
            // Guid.Empty means every recording server, fetched one by one through the recursive
            // call.
            if (recordingServerId == Guid.Empty)
            {
                foreach (IRecordingServer server in _managementServer.RecordingServers)
                {
                    tasks.AddRange(GetTasksInternal(server.Id, populateDictionary));
                }
            }
            else
            {
                IRecordingServer recordingServer = _managementServer.GetRecordingServerById(recordingServerId);
                if (recordingServer == null)
                {
                    throw new ArgumentException("The recording server does not exist", "recordingServerId");
                }
                foreach (IRemoteRetrievalTask serverTask in recordingServer.ServerTasks)
                {
                    tasks.Add(new RetrievalTask(serverTask));
                }
                // Setting the entry needs _recorderTasks to be non-null, which holds after any
                // successful Connect.
                if (populateDictionary)
                {
                    _recorderTasks[recordingServer.Id] = tasks;
                }
            }
            return tasks;
        }

        /// <summary>
        /// Forces update of the retrieval tasks from all remote servers.
        /// </summary>
        /// <exception cref="InvalidOperationException">PribeZo not logged in.</exception>
        public void RefreshTasks()
        {
            VerifyLoginAndReconnect();

            foreach (IRecordingServer recServer in _managementServer.RecordingServers)
            {
                // Refreshes the server before each tracked task, so tasks are refreshed against
                // current server data.
                recServer.RefreshServerTasks();
                if (_recorderTasks.ContainsKey(recServer.Id))
                {
                    foreach (RetrievalTask retrieveTask in _recorderTasks[recServer.Id])
                    {
                        retrieveTask.Refresh();
                    }
                }
            }
        }
        #endregion


        #region Private Static methods

        private static RetrievalTask Retrieve(DateTime start, DateTime end, string userName, IDevice device)
        {
            try
            {
                // Metadata gets the caller's user and the current UTC time, and later feeds User
                // and CreationTime.
                string metadata = Metadata.CreateMetadata(userName, DateTime.UtcNow);
                return new RetrievalTask(device.RequestEdgeStorageRetrieval(start, end, metadata));
            }
            catch (VmoUnauthorizedAccessException)
            {
                throw new UnauthorizedAccessException("Insufficient rights to retrieve remote recordings.");
            }
            catch (VmoException)
            {
                throw new ArgumentException("Cannot retrieve remote recordings from the device.");
            }
        }
        #endregion

        #region Private Instance Methods
        private void VerifyLoginAndReconnect()
        {
            if (_vmoClientFacade == null)
            {
                throw new InvalidOperationException("You are not logged in.");
            }
            // Reconnects automatically when the connection has dropped, which also resets the task
            // cache.
            if (!_vmoClientFacade.IsConnected)
                Connect();
        }

        private void VerifyRetrievePreconditions(DateTime start, DateTime end)
        {
            if (start.Kind != DateTimeKind.Utc || end.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException("Times must be provided as UTC.");
            }

            // Requires end at least 1 ms after start; equal or reversed times are rejected.
            if (end - start < TimeSpan.FromMilliseconds(1))
            {
                throw new ArgumentException("Start time must be at least 1 ms before end time.");
            }
            VerifyLoginAndReconnect();
        }
        #endregion

        #region Utility methods
        private static string GetUserName(LoginSettings loginSettings)
        {
            // OAuth identities take their name from user information; the others take it from the
            // network credential.
            string accountName = loginSettings.IsOAuthIdentity ?
                loginSettings.UserInformation.AccountName :
                loginSettings.NetworkCredential.UserName;
            if (!loginSettings.IsBasicUser)
            {
                return accountName;
            }

            return string.Format(CultureInfo.InvariantCulture, "[BASIC]\\{0}", accountName);
        }

        private static int GetPort(LoginSettings loginSettings)
        {
            int port = loginSettings.Uri.Port;
            if (loginSettings.IsBasicUser)
            {
                //change default port from 80 to 443 when basic user
                if (port == 80)
                {
                    port = 443;
                }
            }
            return port;
        }
        #endregion
    }
}
