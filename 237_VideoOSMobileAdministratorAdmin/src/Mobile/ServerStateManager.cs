/*
 * Polls one mobile server in the background by running ServerConnector.Connect on a
 * CycleTaskMember. It uses a callback that asks the logged-in server for its status. The results
 * are published through state changers for version and internet access, and through the
 * ServerStateUpdate event. InitServerParams must be called before Start, because each cycle
 * connects with the stored server parameters. A failed or partial probe resets version and
 * internet access to their empty defaults.
 */
using System;
using System.Linq;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Management;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Registration;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Administrator.Common;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    // Manages server state
    public class ServerStateManager : IControl
    {
        /// <summary>
        /// This is the timeout for the status request sent after login, longer than the 3-second
        /// connect and login timeout in ServerConnector.
        /// </summary>
        readonly TimeSpan _maxTimeout = new TimeSpan(0, 0, 10);
        private const int TimeToStopMs = 5000;
        private const int StateUpdateTime = 30000;

        // Version
        private readonly StateChanger<InternetAccess> _internetAccessStateChanger;
        private readonly StateChanger<string> _versionStateChanger;

        private IServerParams _serverParams = null;
        /// <summary>
        /// The task runs TaskFunc and is built with StateUpdateTime as its last argument. Start and
        /// Stop only signal this member.
        /// </summary>
        private readonly CycleTaskMember _stateCheckerTaskMember;
        private ServerStatusExt _serverStatus = null;

        /// <summary>
        /// State update notifications from <seealso cref="ServerStateManager"/>, 
        /// raised when server reports its status updates through <seealso cref="VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.GetServerStatusResponse"/>
        /// </summary>
        public event EventHandler<ServerStateEventArgs> ServerStateUpdate;

        protected virtual void OnServerStateUpdate(ServerStateEventArgs args)
        {
            var handler = ServerStateUpdate;
            if (handler != null) handler(this, args);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ServerStateManager()
        {
            _stateCheckerTaskMember = new CycleTaskMember(TaskFunc, null, null, StateUpdateTime);

            _internetAccessStateChanger = new StateChanger<InternetAccess>(new InternetAccess());
            _versionStateChanger = new StateChanger<string>(string.Empty);
            // The version starts as an empty string, which the rest of the class also uses to mean
            // no known version.
            _versionStateChanger.ChangeState(string.Empty);
        }

        /// <summary>
        /// Server Parameters
        /// </summary>
        /// <param name="serverParams"></param>
        public void InitServerParams(IServerParams serverParams)
        {
            _serverParams = serverParams;
        }

        /// <summary>
        /// Server Last Version 
        /// </summary>
        public StateChanger<string> VersionChanger => _versionStateChanger;

        /// <summary>
        /// Internet Access State
        /// </summary>
        public StateChanger<InternetAccess> InternetAccessStateChanger => _internetAccessStateChanger;

        /// <summary>
        /// Server Status
        /// </summary>
        public ServerStatusExt ServerStatus => _serverStatus;

        /// <summary>
        /// Start Service (Thread)
        /// </summary>
        public void Start()
        {
            _stateCheckerTaskMember.StartTask();
        }

        /// <summary>
        /// Stop Service (Thread)
        /// </summary>
        public void Stop()
        {
            _stateCheckerTaskMember.SignalTaskToStop();
        }

        // Task function
        private void TaskFunc()
        {
            // Connect calls Callback synchronously while the connection is open, so by the time it
            // returns the callback has already published any new status.
            var updateState = ServerConnector.Connect(_serverParams, Callback);
            // Below LoggedIn, the server was not reached or login failed, so stale reachability
            // and version values are cleared. At LoggedIn, where the callback threw, the previous
            // values are left as they were.
            if (updateState <= ServerConnector.UpdateState.ServiceInfoGet)
            {
                _internetAccessStateChanger.ChangeState(new InternetAccess());
                _versionStateChanger.ChangeState(string.Empty);
                return;
            }

            if (updateState < ServerConnector.UpdateState.LoggedIn)
            {
                _internetAccessStateChanger.ChangeState(new InternetAccess());
                _versionStateChanger.ChangeState(string.Empty);
                return;
            }
        }

        // Connection callback
        private void Callback(Connection connection, ServerData serverData)
        {
            // ServerAccessibility is requested so the response carries the server's own endpoint
            // check.
            var response = connection.Utilities.GetServerStatus(new Portable.VideoChannel.Params.GetServerStatusParams()
                                                                {
                                                                    ServerAccessibility = true
                                                                }, _maxTimeout);

            // On failure, listeners still get the server id and endpoints before the exception.
            // Connect's catch then absorbs the exception, leaving state at LoggedIn.
            if (connection.Result != Portable.MetaChannel.Command.CommandResultTypes.ResultOk)
            {
                OnServerStateUpdate(new ServerStateEventArgs { ServerId = connection.ServerCapabilities.ServerId, Endpoints = connection.ServerEndpoints });
                throw new Exception(connection.ErrorMessage);
            }

            var endpointsFound = false;

            // The cached status is replaced on each successful poll and read through the
            // ServerStatus property.
            _serverStatus = new ServerStatusExt(response.Status, default(ServerStatusExt.ParseData));

            _versionStateChanger.ChangeState(_serverStatus.ServerVersion.VersionString);

            // DateTime.MinValue means the server has not checked its endpoints yet, so
            // reachability is reported as NotAvailable without a timestamp.
            if (response.Status.EndpointsLastCheck.Equals(DateTime.MinValue) == false)
            {
                if (response.Status.ServerEndpoints != null &&
                    response.Status.ServerEndpoints?.Count > 0 &&
                    connection.ServerEndpoints != null)
                {
                    // if client has specified at least one of the server endpoints
                    foreach (var endpoint in response.Status.ServerEndpoints)
                    {
                        // Reachability is Yes if any endpoint the server reports has the same
                        // connection string as one the client connection knows. For example,
                        // server endpoints A and B against client endpoint B gives Yes.
                        if (connection.ServerEndpoints.FirstOrDefault(serverEndpoint => serverEndpoint.ConnectionString.Equals(endpoint.ConnectionString)) != null)
                        {
                            endpointsFound = true;
                            break;
                        }
                    }
                }
                _internetAccessStateChanger.ChangeState(
                    new InternetAccess
                    {
                        Status = endpointsFound ? InternetServerAccessStaus.Yes : InternetServerAccessStaus.NotAvailable,
                        LastCheck = response.Status.EndpointsLastCheck
                    });
            }
            else
            {
                _internetAccessStateChanger.ChangeState(
                   new InternetAccess
                   {
                       Status = InternetServerAccessStaus.NotAvailable,
                   });
            }

            // This event carries the full status, both server ids and the client's endpoint list.
            // The failure path above sends only the server id and endpoints.
            OnServerStateUpdate(new ServerStateEventArgs
            {
                ServerId = connection.ServerCapabilities.ServerId,
                OriginalServerId = connection.ServerCapabilities.OriginalServerId,
                Status = _serverStatus,
                Endpoints = connection.ServerEndpoints
            });
        }
    }

    /// <summary>
    /// Event argument for event 
    /// </summary>
    public class ServerStateEventArgs : EventArgs
    {
        /// <summary>
        /// Server Id (Configuration ID - MobileServerId)
        /// </summary>
        public Guid ServerId { get; set; }


        /// <summary>
        /// Server Id (Configuration ID - MobileServerId) the Server.
        /// This value was changed when Server was started first time and will not change any more
        /// </summary>
        public Guid OriginalServerId { get; set; }
        /// <summary>
        /// Server status
        /// </summary>
        public ServerStatusExt Status { get; set; }

        /// <summary>
        /// List of server endpoint sent from server
        /// </summary>
        public System.Collections.Generic.IEnumerable<ServerEndpoint> Endpoints { get; set; }
    }
}
