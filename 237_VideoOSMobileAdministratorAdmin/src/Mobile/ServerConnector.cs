/*
 * Probes a mobile server in fixed steps: look up its registered service info, parse the XML,
 * decrypt S and T, open a channel, log in, and hand the live connection to a caller's callback.
 * Connect records the last step it finished as an UpdateState. It maps that step onto the shared
 * ServerConnectionState and always disposes the connection afterwards, so callbacks must finish
 * their work before returning. Static state changers publish the connection status and the channel
 * type that succeeded. A resource-message table turns a step into text for the UI.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Server.Registration;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using static VideoOS.Platform.Configuration;
using VideoOS.Mobile.Portable.MetaChannel;
using static VideoOS.Mobile.Portable.MetaChannel.Command;
using VideoOS.Mobile.Portable.Encryption;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    internal class ServerConnector
    {
        /// <summary>
        /// Its UTF-8 bytes are the key that PBE uses to decrypt the S and T fields of the
        /// registered service data.
        /// </summary>
        public const string ServiceDataEncryptionKey = "PLACEHOLDER_ENCRYPTION_KEY";

        /// <summary>
        /// Shared by every caller. Connect updates it through UpdateCurrentState, and it starts at
        /// NotAvailable until the first probe finishes.
        /// </summary>
        private static StateChanger<ServerConnectionStatus> _serverConnectionStatus = new StateChanger<ServerConnectionStatus>(
            ServerConnectionStatus.NotAvailable);

        public static StateChanger<ServerConnectionStatus> ServerConnectionState
        {
            get { return _serverConnectionStatus; }
        }

        /// <summary>
        /// Holds the channel type of the last successful login. It starts as Http and changes only
        /// after a login succeeds.
        /// </summary>
        private static StateChanger<ChannelTypes> _serverConnectionType = new StateChanger<ChannelTypes>(ChannelTypes.Http);

        public static StateChanger<ChannelTypes> ServerConnectionType
        {
            get { return _serverConnectionType; }
        }


        private static Dictionary<UpdateState, string> _updateMessages = null;

        /// <summary>
        /// The table is built lazily on first access. InitializeMessages can also be called
        /// directly to rebuild it.
        /// </summary>
        internal static Dictionary<UpdateState, string> UpdateMessages
        {
            get
            {
                if (_updateMessages == null)
                {
                    InitializeMessages();
                }
                return _updateMessages;
            }
        }

        /// <summary>
        /// Every UpdateState member gets an entry. Several steps share a message that points to the
        /// server address, and the Connected step points to restarting the mobile server.
        /// </summary>
        internal static void InitializeMessages()
        {
            _updateMessages = new Dictionary<UpdateState, string>();
            _updateMessages.Add(UpdateState.Initial, Properties.Resources.StatusUserControl_UpdateFunc_UnableToShowServerStatus_);
            _updateMessages.Add(UpdateState.StatusCleared, Properties.Resources.StatusUserControl_UpdateFunc_UnableToShowServerStatusCheckServerAddress);
            _updateMessages.Add(UpdateState.ServiceInfoGet, Properties.Resources.StatusUserControl_UpdateFunc_UnableToShowServerStatusCheckServerAddress);
            _updateMessages.Add(UpdateState.ServiceDataParsed, Properties.Resources.StatusUserControl_UpdateFunc_UnableToShowServerStatusCheckServerAddress);
            _updateMessages.Add(UpdateState.ServiceDataChecked, Properties.Resources.StatusUserControl_UpdateFunc_UnableToShowServerStatusCheckServerAddress);
            _updateMessages.Add(UpdateState.Connected, Properties.Resources.StatusUserControl_UpdateFunc_UnableToShowServerStatusRestartMobileServer);
            _updateMessages.Add(UpdateState.LoggedIn, Properties.Resources.StatusUserControl_UpdateFunc_UnableToShowServerStatus_);
            _updateMessages.Add(UpdateState.Processed, Properties.Resources.StatusUserControl_UpdateFunc_UnableToShowServerStatus_);

        }
        internal static string GetStateMessage(UpdateState state)
        {
            // This fallback resource is used only for a state value outside the eight enum
            // members, because the table covers all of them.
            var returnString = Properties.Resources.StatusUserControl_UpdateFunc_UnableToShowServerStatus;

            if (UpdateMessages.ContainsKey(state))
            {
                returnString = UpdateMessages[state];
            }
            return returnString;
        }

        /// <summary>
        /// The members are ordered by how far a connection attempt got. UpdateCurrentState and
        /// ServerStateManager compare them with &lt; and &lt;=, so reordering them changes the
        /// status mapping.
        /// </summary>
        internal enum UpdateState
        {
            Initial,
            StatusCleared,
            ServiceInfoGet,
            ServiceDataParsed,
            ServiceDataChecked,
            Connected,
            LoggedIn,
            Processed
        }

        /// <summary>
        /// Any exception leaves state at the last step reached. For example, a failed login leaves
        /// state at Connected, which UpdateCurrentState reports as Unreachable. The method never
        /// throws to its caller.
        /// </summary>
        internal static UpdateState Connect(IServerParams server, OnConnection callback)
        {
            UpdateState state = UpdateState.Initial;
            Connection connection = null;
            // The id is captured before the slow network work starts so it can be compared with
            // server.ServerId afterwards.
            var idOnConnect = server.ServerId;
            try
            {
                var timeout = new TimeSpan(0, 0, 3);//0.1 seconds is too short, waiting 0.5 sometimes is not enough, for safe - 3 sec
                state = UpdateState.StatusCleared;

                // If this lookup or the XML parse throws, state stays at StatusCleared or
                // ServiceInfoGet, which both map to NotConnected.
                ServiceURIInfo serviceInfo = ServiceScanner.GetServiceInfo(idOnConnect, SDK.Portable.Server.Base.Constants.MobileServiceType);

                state = UpdateState.ServiceInfoGet;


                ServerData serverData = ServerData.FromXml(serviceInfo.ServiceData);
                state = UpdateState.ServiceDataParsed;


                // S and T are decrypted in place before being passed as the first two arguments to
                // LogIn.
                PBE pbe = new PBE(Encoding.UTF8.GetBytes(ServiceDataEncryptionKey));
                serverData.S = pbe.GetDecryptedValue(serverData.S);
                serverData.T = pbe.GetDecryptedValue(serverData.T);

                state = UpdateState.ServiceDataChecked;
                connection = GetConnection(serverData, timeout);
                state = UpdateState.Connected;



                connection.LogIn(serverData.S, serverData.T, ClientTypes.MobileServer, timeout);

                // A login that does not return ResultOk is turned into an exception so the catch
                // keeps state at Connected.
                if (connection.Result != Portable.MetaChannel.Command.CommandResultTypes.ResultOk)
                    throw new Exception(connection.ErrorMessage);
                state = UpdateState.LoggedIn;

                // The channel type is recorded before the callback runs, so it reflects the login
                // even if the callback then throws.
                _serverConnectionType.ChangeState(connection.ChannelType);
                // The callback runs synchronously with the open connection. An exception from it
                // leaves state at LoggedIn, which is still reported as Connected.
                callback(connection, serverData);
                state = UpdateState.Processed;
            }
            catch (Exception)
            {
            }

            // Don't overwrite information about other server, in case user Connect is in progress (can happen when DropDownItemSelect and its variants)
            if (idOnConnect == server.ServerId)
                UpdateCurrentState(state);

            // Disposal always happens, whether the steps succeeded or failed. When no channel
            // could be opened, connection is still null.
            DisposeConnection(ref connection);
            return state;
        }

        /// <summary>
        /// Disposal errors are logged, not thrown, so cleanup never undoes the state Connect has
        /// already published.
        /// </summary>
        private static void DisposeConnection(ref Connection connection)
        {
            try
            {
                Disposing.DisposeMember(ref connection);
            }
            catch (Exception exception)
            {
                MobileDefinition.Log.Error("ServerConnector.Connect()", exception.Message);
            }
        }

        internal delegate void OnConnection(Connection connection, ServerData serverData);

        /// <summary>
        /// This maps the three lowest steps (Initial, StatusCleared, ServiceInfoGet) to
        /// NotConnected. It maps ServiceDataParsed, ServiceDataChecked and Connected to
        /// Unreachable, and LoggedIn and Processed to Connected.
        /// </summary>
        private static void UpdateCurrentState(UpdateState state)
        {
            if (state <= UpdateState.ServiceInfoGet)
            {
                _serverConnectionStatus.ChangeState(ServerConnectionStatus.NotConnected);
                return;
            }

            if (state < UpdateState.LoggedIn)
            {
                _serverConnectionStatus.ChangeState(ServerConnectionStatus.Unreachable);
                return;
            }

            if (state >= UpdateState.LoggedIn)
            {
                _serverConnectionStatus.ChangeState(ServerConnectionStatus.Connected);
                return;
            }
        }

        /// <summary>
        /// Each channel type and port from the service data is tried in turn with the same timeout.
        /// The first one whose Connect reports ErrorCodes.Ok is kept.
        /// </summary>
        private static Connection GetConnection(ServerData serverData, TimeSpan timeout)
        {
            Connection connection = null;

            // The HTTPS and HTTP ports both come from the parsed service data.
            Dictionary<ChannelTypes, int> dictChannelTypeToPort = new Dictionary<ChannelTypes, int>()
                {
                    {ChannelTypes.Https, serverData.HttpSecurePort},
                    {ChannelTypes.Http, serverData.HttpPort},
                };

            foreach (var dictChannelType in dictChannelTypeToPort)
                try
                {
                    connection = new Connection(dictChannelType.Key, serverData.ComputerName,
                        (uint) dictChannelType.Value, null, false, false, null, null, "MeltaLioMobile/Video", "MeltaLioMobile/Audio");
                    var response = connection.Connect(null, timeout);

                    if (response.ErrorCode != ErrorCodes.Ok)
                        throw new Exception(connection.ErrorCode+" : "+connection.ErrorMessage);

                    break;
                }
                catch (Exception ex)
                {
                    if (connection != null)
                    {
                        var tempConnection = connection;
                        // The failed connection is copied to a local so the background disposal
                        // does not touch the variable the loop reuses for the next attempt.
                        Task.Factory.StartNew(() => DisposeConnection(ref tempConnection));
                        connection = null;
                    }
                    Portable.Log.Log.Exception(ex);
                }

            // When every channel fails, this exception reaches Connect's catch, and state stays at
            // ServiceDataChecked, so the status becomes Unreachable.
            if (connection == null)
                throw new NullReferenceException();

            return connection;
        }
    }
}
