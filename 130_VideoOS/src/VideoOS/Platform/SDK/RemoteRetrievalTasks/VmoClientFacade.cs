/*
 * Wraps the VmoClient library behind the small internal interfaces that the retrieval manager
 * uses. VmoClientFacade owns one VmoClient, built on a ServerConnection chosen by the constructor:
 * server name only, credentials, credentials with a port, or a token cache. Connection state,
 * login name and server version are read live from that connection. After connecting,
 * CreateRepositories and CreateManagementServer return facades over the same client, and these in
 * turn wrap recording servers, devices and edge storage tasks. Task operations turn
 * VmoUnauthorizedAccessException into UnauthorizedAccessException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using VideoOS.Management.VmoClient;
using VideoOS.Platform.Common.OAuth;

namespace VideoOS.Platform.SDK.RemoteRetrievalTasks
{
    /// <summary>
    /// This class provides a facade of the VmoClient class by encapsulating its use including all instantiated dependencies.
    /// It provides limited functionality needed by the Retrieval Task API.
    /// </summary>
    internal class VmoClientFacade : IDisposable
    {
        /// <summary>
        /// The only client this instance holds; every facade it creates reads from this same
        /// client, so disposing it affects them all.
        /// </summary>
        private readonly VmoClient _vmoClient;
        /// <summary>
        /// Set by the first Dispose, so a second call does not dispose the client again.
        /// </summary>
        private bool _disposed;

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        internal VmoClientFacade(string serverName)
        {
            // No credentials are given to this connection.
            IServerConnection serverConnection = new ServerConnection(serverName);
            _vmoClient = new VmoClient(serverConnection);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        internal VmoClientFacade(string serverName, string userName, SecureString password)
        {
            IServerConnection serverConnection = new ServerConnection(serverName, userName, password);
            _vmoClient = new VmoClient(serverConnection);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        internal VmoClientFacade(string serverName, int port, string userName, SecureString password)
        {
            // The port is set after the credential constructor runs, overriding whatever port the
            // connection would otherwise use.
            IServerConnection serverConnection = new ServerConnection(serverName, userName, password) { ServerPort = port };
            _vmoClient = new VmoClient(serverConnection);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        internal VmoClientFacade(string serverName, bool useHttps, DrarivelTokenCacheInternal tokenCache)
        {
            // tokenCache must be non-null, because its inner TokenCache is read here.
            IServerConnection serverConnection = new ServerConnection(serverName, useHttps, tokenCache.TokenCache);
            _vmoClient = new VmoClient(serverConnection);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false, the client is left alone and only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                _vmoClient.Dispose();
            }
            _disposed = true;
        }

        public bool IsConnected
        {
            // This is read from the connection on every call, not cached, so it tracks Connect and
            // Disconnect as they happen.
            get { return _vmoClient.ServerConnection.IsOpen; }
        }

        public string LoginName
        {
            get { return _vmoClient.ServerConnection.LogOnName; }
        }

        public ServerVersion ServerVersion
        {
            get { return _vmoClient.ServerConnection.ServerVersion; }
        }

        public void Connect()
        {
            _vmoClient.ServerConnection.Connect();
        }

        public void Disconnect()
        {
            _vmoClient.ServerConnection.Disconnect();
        }

        /// <summary>
        /// Each call returns a new facade over the shared client's repositories.
        /// </summary>
        public IRepositories CreateRepositories()
        {
            return new RepositoriesFacade(_vmoClient);
        }

        /// <summary>
        /// Each call returns a new facade, which takes its own snapshot of the recording servers.
        /// </summary>
        public IManagementServer CreateManagementServer()
        {
            return new ManagementServerFacade(_vmoClient);
        }
    }

    internal class RepositoriesFacade : IRepositories
    {
        private VmoRepositories _vmoRepositories;

        internal RepositoriesFacade(VmoClient vmoClient)
        {
            _vmoRepositories = vmoClient.Repositories;
        }

        public IDevice GetDeviceById(Guid deviceId)
        {
            // Objects that exist but are not a RecordingDevice fail the cast and are reported as
            // null, exactly like an unknown id.
            RecordingDevice vmoDevice = _vmoRepositories.GetObjectById<Device>(deviceId, false) as RecordingDevice;
            if (vmoDevice == null)
            {
                return null;
            }
            return new DeviceFacade(vmoDevice);
        }
    }

    internal class ManagementServerFacade : IManagementServer
    {
        private ManagementServer _vmoManagementServer;
        private IList<IRecordingServer> _recordingServers;

        internal ManagementServerFacade(VmoClient vmoClient)
        {
            // The recording server list is built once, here. RecordingServers keeps returning this
            // snapshot, while GetRecordingServerById looks up the live collection on each call.
            _vmoManagementServer = vmoClient.ManagementServer;
            _recordingServers = new List<IRecordingServer>();

            foreach (RecordingServer vmoRecordingServer in _vmoManagementServer.RecordingServers)
            {
                _recordingServers.Add(new RecordingServerFacade(vmoRecordingServer));
            }
        }

        public IList<IRecordingServer> RecordingServers
        {
            get { return _recordingServers; }
        }

        public IRecordingServer GetRecordingServerById(Guid recordingServerId)
        {
            // A null result from the indexer means no recording server has this id.
            RecordingServer vmoRecordingServer = _vmoManagementServer.RecordingServers[recordingServerId];
            if (vmoRecordingServer == null)
            {
                return null;
            }
            return new RecordingServerFacade(vmoRecordingServer);
        }
    }

    internal class RecordingServerFacade : IRecordingServer
    {
        private RecordingServer _vmoRecordingServer;

        internal RecordingServerFacade(RecordingServer vmoRecordingServer)
        {
            _vmoRecordingServer = vmoRecordingServer;
        }

        public IList<IRemoteRetrievalTask> ServerTasks
        {
            get
            {
                // Every read refreshes the server and then loads its tasks, so each access goes to
                // the server and returns new facade objects.
                RefreshServerTasks();

                var retList = new List<IRemoteRetrievalTask>();
                foreach (AsyncTask asyncTask in _vmoRecordingServer.LoadTasks())
                {
                    // Only edge storage retrieval tasks are kept; other async task types are
                    // dropped.
                    RequestEdgeStorageTask task = asyncTask as RequestEdgeStorageTask;
                    if (task != null)
                    {
                        retList.Add(new RequestEdgeStorageTaskFacade(task));
                    }
                }
                return retList;
            }
        }

        public Guid Id
        {
            get { return _vmoRecordingServer.Id; }
        }

        public void RefreshServerTasks()
        {
            _vmoRecordingServer.Refresh();
        }
    }

    internal class DeviceFacade : IDevice
    {
        private RecordingDevice _vmoDevice;

        internal DeviceFacade(RecordingDevice vmoDevice)
        {
            _vmoDevice = vmoDevice;
        }

        public IRemoteRetrievalTask RequestEdgeStorageRetrieval(DateTime start, DateTime end, string metadata)
        {
            // The metadata string is passed through unchanged, and the new server task is wrapped
            // at once.
            return new RequestEdgeStorageTaskFacade(_vmoDevice.RequestEdgeStorageRetrieval(start, end, metadata));
        }

        public Guid Id
        {
            get { return _vmoDevice.Id; }
        }

        public Guid RecorderId
        {
            // This is the id of the recording server that holds the device. The manager uses it as
            // the key for grouping tasks.
            get { return _vmoDevice.RecordingServer.Id; }
        }
    }

    internal class RequestEdgeStorageTaskFacade : IRemoteRetrievalTask
    {
        private RequestEdgeStorageTask _task;

        internal RequestEdgeStorageTaskFacade(RequestEdgeStorageTask vmoTask)
        {
            _task = vmoTask;
        }
        #region Properties

        /// <summary>
        /// Properties forward straight to the wrapped task and return whatever values it currently
        /// holds.
        /// </summary>
        public Guid DeviceId
        {
            get { return _task.DeviceId; }
        }

        public string DeviceName
        {
            get { return _task.DeviceName; }
        }

        public DateTime EdgeStartTime
        {
            get { return _task.EdgeStartTime; }
        }

        public DateTime EdgeEndTime
        {
            get { return _task.EdgeEndTime; }
        }

        public string Metadata
        {
            get { return _task.Metadata; }
        }

        public long Id
        {
            get { return _task.Id; }
        }

        public AsyncTaskStatus Status
        {
            get { return _task.Status; }
        }

        public int PercentCompleted
        {
            get { return _task.PercentCompleted; }
        }
        #endregion

        #region Public Methods
        public void Stop()
        {
            // Only the unauthorized case is translated; any other exception propagates unchanged.
            try
            {
                _task.Stop();
            }
            catch (VmoUnauthorizedAccessException)
            {
                throw new UnauthorizedAccessException("Insufficient rights to stop retrieval of remote recordings.");
            }
        }

        public void Refresh()
        {
            // As with Stop, only the unauthorized case is mapped to UnauthorizedAccessException.
            try
            {
                _task.Refresh();
            }
            catch (VmoUnauthorizedAccessException)
            {
                throw new UnauthorizedAccessException("Insufficient rights to refresh remote retrieval task.");
            }
        }

        public void Cleanup()
        {
            // Cleanup follows the same exception mapping as Stop and Refresh.
            try
            {
                _task.Cleanup();
            }
            catch (VmoUnauthorizedAccessException)
            {
                throw new UnauthorizedAccessException("Insufficient rights to clean up remote retrieval task.");
            }
        }
        #endregion

    }
}
