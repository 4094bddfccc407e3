using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using CommunicationException = System.ServiceModel.CommunicationException;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Vms.Utilities;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Provides services (such as logging in) to get server configuration and to do server commands.
    /// </summary>
    public sealed class ServerManager : IConfigurationDataSetLoader, IRawConfigurationDataLoader, IServerManager, IServerLogOn, IServerConfiguration, IServerConfigurationManager, IServerCommandResponse, IServerLogging
    {
        private static readonly ILogger Logger = App.DebugLoggerFactory.CreateLogger("ServerManager");
        
        /// <summary>
        /// The event that is launched when communication status changes.
        /// </summary>
        public event EventHandler<CommunicationStatusEventArgs>? CommunicationStatus;

        /// <summary>
        /// The event that is launched when a response is received.
        /// </summary>
        public event EventHandler<ResponseReceivedEventArgs>? ResponseReceived;

        /// <summary>
        /// The event that is launched when a data row is changed in the dataset.
        /// </summary>
        public event EventHandler<DataRowChangeEventArgs>? DataChangedEvent;

        /// <summary>
        /// The event that is launched when a Command fails on the Recroding Server.
        /// </summary>
        public event EventHandler<ResponseReceivedEventArgs>? CommandFailed;

        /// <summary>
        /// The event that is launched when a data set is saved and needs to be used by the application.
        /// </summary>
        public event EventHandler<EventArgs>? DataSavedEvent;

        /// <summary>
        /// The event that is launched when the offline managers are refreshed, so the configuration is read anew.
        /// </summary>
        public event EventHandler<EventArgs>? DataLoadedEvent;

        private IConnectionInfo? _connectionInfo;//Recording Server or Management Server?
        private readonly object connectionLock = new object();
        private Guid _instanceId;
        private List<SecurityManager> _securityManagers;
        private ConfigurationManager? _configurationManager;//Used by offline manager 
        private ConfigurationManager? _savedConfigurationManager;
        private volatile bool _isDisposing;
        private Thread? serverCommThread;//Thread to listen for any non-session responses
        private bool _stopServerCommThread;//We need to comb up the thread once in a while
        private readonly Hashtable waitForCommands = Hashtable.Synchronized(new Hashtable());
        private bool? _isPublicUserRequest;

        /// <summary>
        /// Used when waiting for a command token response
        /// </summary>
        public class CommandTokenWaitObject
        {
            /// <summary>
            /// Command token to wait for
            /// </summary>
            public Guid CommandToken { get; set; }

            /// <summary>
            /// Create an instance
            /// </summary>
            /// <param name="commandToken"></param>
            public CommandTokenWaitObject(Guid commandToken)
            {
                // The token is the key the polling thread compares against each response token.
                CommandToken = commandToken;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ServerManager class.
        /// </summary>
        /// <param name="instanceId">A random globally unique identifier used to identify this instance.</param>
        public ServerManager(Guid instanceId) { _instanceId = instanceId; _securityManagers = new List<VideoOS.Common.Integration.Security.SecurityManager>(); }

        /// <summary>
        /// Start the server manager.
        /// If you create the service yourself make sure that the service is stopped.
        /// </summary>
        /// <param name="owner">A control or window that can be used when pulling data from the recording server.</param>
        public void Start(IWin32Window owner)
        {
            // A background thread does not keep the process alive after the main window closes.
            // The owner is only used for the permission check on an authorization fault.
            serverCommThread = new Thread(() => ThreadEntryCheckForResponses(owner))
            {
                Name = "Server Communication Thread",
                Priority = ThreadPriority.BelowNormal,
                IsBackground = true
            };
            serverCommThread.Start();
        }

        /// <summary>
        /// Dispose all resources used by the server manager
        /// </summary>
        public void Dispose()
        {
            // Set first so the polling loop sees it and exits on its next check.
            _isDisposing = true;

            if (serverCommThread != null)
            {
                // The thread turns the abort into a normal exit through the ThreadAbortException
                // handler.
                serverCommThread.Abort();
            }
            if (_configurationManager != null)
            {
                // Unsubscribe before disposing so events raised during disposal do not reach this
                // manager.
                _configurationManager.DataChanged -= OnDataChanged;
                _configurationManager.DataSaved -= OnDataSaved;
                _configurationManager.Dispose();
                _configurationManager = null;
            }
            ReleaseAllSecurityManagers();
        }
        /// <summary>
        /// Information (e.g. url and authentication) about the server that the serverManager is connected to.
        /// </summary>
        public IConnectionInfo? ConnectionInfo => this._connectionInfo;

        /// <summary>
        /// Stays null until one of the Connect methods runs. Every relay method below needs a
        /// connection first.
        /// </summary>
        private IServerProxyManager ServerProxyManager { get; set; } = null!;

        /// <summary>
        /// Connect to the server (Recording Server or Management Server) using the legacy authentication.
        /// </summary>
        /// <param name="connectionInfo">Information (e.g. url and authentication) about the server (Recording Server or Management Server).</param>
        public void ConnectLegacy(IConnectionInfo connectionInfo)
        {
            if(connectionInfo == null)
                throw new ArgumentNullException(nameof(connectionInfo));
            
            // Clear the stop flag and the cached public-login answer before swapping the proxy, so
            // a restarted polling loop and the next IsPublicUserRequest read use the new
            // connection.
            _stopServerCommThread = false;
            _isPublicUserRequest = null;

            // Shares connectionLock with Disconnect, so a connect cannot swap the proxy while
            // Disconnect is disposing it.
            lock (connectionLock)
            {
                _connectionInfo = connectionInfo;
                IServerProxyManagerFactory factory = ServiceContainer.Instance.GetRequiredService<IServerProxyManagerFactory>();
                ServerProxyManager = factory.CreateProxyUsingLegacyAuthentication(_connectionInfo);
            }
        }

        /// <summary>
        /// Connect to the server (Recording Server or Management Server) using the local VMS tokencache.
        /// </summary>
        /// <param name="connectionInfo">Information (e.g. url and authentication) about the server (Recording Server or Management Server).</param>
        public void Connect(IConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
                throw new ArgumentNullException(nameof(connectionInfo));

            // Same reset as in ConnectLegacy, for the same reason.
            _stopServerCommThread = false;
            _isPublicUserRequest = null;

            lock (connectionLock)
            {
                _connectionInfo = connectionInfo;
                IServerProxyManagerFactory factory = ServiceContainer.Instance.GetRequiredService<IServerProxyManagerFactory>();
                ServerProxyManager = factory.CreateProxyUsingLocalTokenCache(_connectionInfo);
            }
        }

        /// <summary>
        /// Connect to the server (Recording Server or Management Server) using the VMS tokencache.
        /// </summary>
        /// <param name="connectionInfo">,Information (e.g. url and authentication) about the server (Recording Server or Management Server).</param>
        /// <param name="tokenCache">A token cache managed by the  calling party</param>
        public void Connect(IConnectionInfo connectionInfo, ITokenCache tokenCache)
        {
            if (connectionInfo == null)
                throw new ArgumentNullException(nameof(connectionInfo));
            
            if (tokenCache == null)
                throw new ArgumentNullException(nameof(tokenCache));

            // Same reset as in ConnectLegacy, for the same reason.
            _stopServerCommThread = false;
            _isPublicUserRequest = null;

            lock (connectionLock)
            {
                _connectionInfo = connectionInfo;
                IServerProxyManagerFactory factory = ServiceContainer.Instance.GetRequiredService<IServerProxyManagerFactory>();
                ServerProxyManager = factory.CreateProxyUsingTokenCache(_connectionInfo, tokenCache);
            }
        }

        /// <summary>
        /// Stops the bacground thread
        /// </summary>
        public void Disconnect()
        {
            lock (connectionLock)
            {
                // Disconnect does nothing unless both Start and one of the Connect methods have
                // run.
                if (serverCommThread != null && ServerProxyManager != null)
                {
                    try
                    {
                        _stopServerCommThread = true;
                        // Each of up to 20 rounds asks the server to release the pending
                        // GetResponses call and then waits 500 ms for the thread to end. That
                        // gives about 10 s in total before falling back to Abort.
                        for (int i = 0; i < 20; i++)
                        {
                            try
                            {
                                ServerProxyManager.ReleaseGetResponses(_instanceId);
                            }
                            catch (SocketException)
                            {
                                // On a socket error, release cannot reach the server, so the
                                // thread gets one last 500 ms grace period and is then aborted.
                                // The return still runs the finally block below.
                                if (!serverCommThread.Join(500))
                                {
                                    serverCommThread.Abort();
                                }
                                return;
                            }
                            if (serverCommThread.Join(500))
                            {
                                break;
                            }
                        }
                        // Join(0) only checks whether the thread has ended, without blocking.
                        if (!serverCommThread.Join(0))
                        {
                            serverCommThread.Abort();
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Runs on every path, including the early return and a swallowed
                        // exception, so the proxy is always disposed and cleared once the thread
                        // is stopped.
                        ServerProxyManager.Dispose();
                        ServerProxyManager = null;
                    }
                }
            }
        }

        /// <summary>
        /// Used by the background thread. Never call this thread manually.
        /// </summary>
        private void ThreadEntryCheckForResponses(IWin32Window owner)
        {
            TimeSpan shortTimeout = TimeSpan.FromMilliseconds(10);
            TimeSpan longTimeout = TimeSpan.FromSeconds(20);
            TimeSpan timeout = TimeSpan.Zero;

            IServerProxyManager? clientProxyManager = null;

            while (!_isDisposing && !_stopServerCommThread)
            {
                if (ServerProxyManager != null)
                {
                    try
                    {
                        if (clientProxyManager == null)
                        {
                            // Polling uses its own proxy created from the local token cache,
                            // separate from ServerProxyManager. It is only rebuilt after it has
                            // been disposed on an error.
                            clientProxyManager = ServiceContainer.Instance.GetRequiredService<IServerProxyManagerFactory>().CreateProxyUsingLocalTokenCache(_connectionInfo);
                            // We first need to wait until Management Client is "accepted" with current HC server connection
                            // This is what the following line does as it will throw if it hasn't been accepted yet
                            clientProxyManager.VerifyConnection();
                            // send a recorder status command to get a response, so the HC manager gets current state
                            // PS. The WaitForReady on the command 'waits' for the first response from the recording server 
                            // try to get GetResponses() to get a response before it has been established
                            StaticApp.App.ServerCommandResponse.SendCommand(new RecorderStatusCommand());
                        }
                        // The first poll uses the 10 ms timeout because timeout starts at zero.
                        // Every later poll uses 20 s, because timeout is then non-zero: Zero → 10
                        // ms → 20 s → 20 s. The value is never reset, even after an error, so only
                        // the first call on this thread is short.
                        timeout = timeout.Ticks == 0 ? shortTimeout : longTimeout;
                        ResponseBase[]? responses = null;
                        // A null result means either a timeout with nothing received or an
                        // UnauthorizedAccessException swallowed in GetResponses.
                        responses = GetResponses(timeout, clientProxyManager);
                        if (_isDisposing)
                            break;

                        if (CommunicationStatus != null)
                            CommunicationStatus.Invoke(this, new CommunicationStatusEventArgs(true, !(responses == null || responses.Length == 0)));

                        if (responses != null)
                        {
                            foreach (var response in responses)
                            {
                                if (ResponseReceived != null)
                                    ResponseReceived.Invoke(this, new ResponseReceivedEventArgs(response));
                                // Every response token is offered to the waiters, so
                                // WaitForServerResponse callers are woken from this thread.
                                CheckForResponsesInWaitQueue(response.Token);
                            }
                        }
                    }
                    //Ignore the Abort exception.
                    catch (ThreadAbortException)
                    {
                        if (clientProxyManager != null)
                        {
                            clientProxyManager.Dispose();
                            clientProxyManager = null;
                        }
                        // Without ResetAbort the runtime rethrows ThreadAbortException at the end
                        // of this catch block. Resetting it and breaking lets the thread end
                        // normally after the polling proxy is disposed.
                        Thread.ResetAbort();
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (clientProxyManager != null)
                        {
                            clientProxyManager.Dispose();
                            clientProxyManager = null;
                        }
                        // An UnauthorizedAccessException anywhere in the inner-exception chain
                        // leaves the loop, which ends this thread.
                        if (IsUnauthorizedAccessException(ex))
                        {
                            break;
                        }
                        if (_isDisposing)
                            break;

                        if (CommunicationStatus != null)
                            CommunicationStatus.Invoke(this, new CommunicationStatusEventArgs(false, false));

                        // A SOAP fault with code "51000" triggers the permission check on the
                        // owner control and stops polling. The while condition then ends the loop.
                        if (IsUnauthorizedAccessFaultException(ex))
                        {
                            StaticApp.App.CheckServerGenericReadPermission(owner as Control);
                            _stopServerCommThread = true;
                        }

                        // Pauses 250 ms between failed attempts. The polling proxy was disposed
                        // above, so the next round builds a new one.
                        Thread.Sleep(250); //Wait before retrying, so that we dont flood the communication interface with request if something goes wrong on the server
                    }
                }
                else
                {
                    // No connection has been made yet, or Disconnect has cleared the proxy. The
                    // status is reported as offline and the poll is retried after a pause.
                    if (CommunicationStatus != null)
                        CommunicationStatus.Invoke(this, new CommunicationStatusEventArgs(false, false));

                    if (clientProxyManager != null)
                    {
                        clientProxyManager.Dispose();
                        clientProxyManager = null;
                    }
                    Thread.Sleep(250); //Wait before retrying, so that we dont flood the communication interface with request if something goes wrong on the server
                }
            }
        }

        /// <summary>
        /// If a command awaits a response - preferably a long running one such as ExportSequence - this method should be used to wait for a response.
        /// </summary>
        /// <param name="commandToken">A command token received by the background thread for a response received.</param>
        /// <returns>If true the command is ready.</returns>
        public bool WaitForServerResponse(Guid commandToken)
        {
            return WaitForServerResponse(commandToken, TimeSpan.FromSeconds(20));
        }

        /// <summary>
        /// If a command awaits a response - preferably a long running one such as ExportSequence - this method should be used to wait for a response.
        /// </summary>
        /// <param name="commandToken">A command token received by the background thread for a response received.</param>
        /// <param name="timeout">Amount of time to wait before timing out.</param>
        /// <returns>If true the command is ready.</returns>
        public bool WaitForServerResponse(Guid commandToken, TimeSpan timeout)
        {
            var waitObject = new CommandTokenWaitObject(commandToken);

            // Hashtable.Add throws ArgumentException if another caller is already waiting on the
            // same token. The entry must be registered before waiting so the polling thread can
            // find it.
            waitForCommands.Add(commandToken, waitObject);
            lock (waitObject)
            {
                // Returns false when the timeout runs out without a pulse. The entry is then left
                // in waitForCommands.
                return Monitor.Wait(waitObject, timeout);
            }
        }

        /// <summary>
        /// Checks to see if there are any respomses that other operations are waiting for
        /// </summary>
        /// <param name="commandToken">Token to look for</param>
        private void CheckForResponsesInWaitQueue(Guid commandToken)
        {
            // Iterate over a clone so that Add from WaitForServerResponse and Remove below can run
            // during the walk without breaking the enumeration.
            foreach (CommandTokenWaitObject waitObject in ((Hashtable)waitForCommands.Clone()).Values)
            {
                if (waitObject.CommandToken == commandToken)
                {
                    // Pulse must be called while holding the same lock the waiter passed to
                    // Monitor.Wait, otherwise it throws SynchronizationLockException.
                    lock (waitObject)
                    {
                        Monitor.Pulse(waitObject);
                        // Removing the entry means a second response with the same token pulses
                        // nobody. Only the first matching waiter is woken because of the break.
                        waitForCommands.Remove(waitObject.CommandToken);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all responses (with a timeout).
        /// </summary>
        /// <param name="timeout">Time out. If not received within the timeout, null will be returned.</param>
        /// <param name="clientProxyManager">proxyManager</param>
        /// <returns>An array of responses.</returns>
        private ResponseBase[]? GetResponses(TimeSpan timeout, IServerProxyManager clientProxyManager)
        {
            // triedOnce is shared by both retry cases, so there is at most one retry per call. For
            // example, a CommunicationException followed by an ObjectDisposedException is thrown.
            bool triedOnce = false;
            while (true)
            {
                try
                {
                    ResponseBase[]? responses = clientProxyManager.GetResponses(_instanceId, timeout);
                    if (responses != null)
                    {
                        foreach(var response in responses)
                        {
                            Logger.LogDebug("Response received: {0}; Token: {1}", response, response.Token);
                        }
                    }
                    return responses;
                }
                catch (ThreadAbortException)
                {
                    //The background thread is stopped by the main thread.

                    throw;
                }
                catch (CommunicationException)
                {
                    //Closed channel? then try once again and the proxy will create a new one.
                    if (!triedOnce)
                    {
                        triedOnce = true;
                        continue; //try again
                    }
                    throw;
                }
                catch (ObjectDisposedException)
                {
                    //The GetResponses thread is runing in the background. If the proxy is closed due to timeout, try once again.
                    if (!triedOnce)
                    {
                        triedOnce = true;
                        continue; //Run while loop once again to get new proxy and call GetResponses
                    }
                    throw;
                }
                catch (UnauthorizedAccessException)
                {
                    // Unauthorized access is reported as "no responses", so the polling loop keeps
                    // running instead of failing.
                    return null;
                }
                catch (Exception ex)
                {
                    // Any other failure is wrapped in ServerCommunicationException, unless it
                    // already is one.
                    throw ServerCommunicationError("GetResponses", ex);
                }
            }
        }

        /// <summary>
        /// Get the xml doc used to populate the navigation tree.
        /// </summary>
        /// <returns>The xml doc text.</returns>
        public string GetNavigationXmlDoc()
        {
            return ServerProxyManager.GetNavigationXml();
        }

        /// <summary>
        /// Get the xml doc with license information.
        /// </summary>
        /// <returns>The xml doc text.</returns>
        public string GetLicenseInformation()
        {
            return ServerProxyManager.GetLicenseInformation();
        }

        /// <summary>
        /// Used by SCS to obtain communication using the SCS method.
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="instanceId">The instance id of the requesting application</param>
        /// <param name="integrationType">Type of integration</param>
        /// <param name="pluginIntegrations">Array of plugin integrations to be processed</param>
        public void RegisterPluginIntegrations(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations)
        {
            ServerProxyManager.RegisterPluginIntegrations(token, instanceId, integrationType, pluginIntegrations);
        }

        /// <summary>
        /// Sends a command that doesn't require a response to a recording server(s).
        /// </summary>
        /// <param name="command">The command to send.</param>
        public void SendCommand(CommandBase command)
        {
            ServerProxyManager.SendCommand(_instanceId, command);
        }

        private bool ExecuteDeleteConfigurationItem(Guid[] ids, Guid[] secondaryIds, string tableTypeName, bool userAcceptedToDeleteEvidenceLockedData)
        {
            Logger.LogDebug(nameof(ExecuteDeleteConfigurationItem));

            DeleteConfigurationItemCommand command = new DeleteConfigurationItemCommand(ids.Select(g => g.ToString()).ToArray(), secondaryIds.Select(g => g.ToString()).ToArray(), tableTypeName)
            {
                UserAcceptedToDeleteEvidenceLockedData = userAcceptedToDeleteEvidenceLockedData
            };
            ResponseBase? response = null;
            try
            {
                using (ResponseCollector response_collector = new ResponseCollector(this))
                {
                    response_collector.SendCommand(command);
                    // Heartbeat responses only show the command is still running. Each
                    // GetNextResponse call waits up to 60 s, so a command that keeps sending
                    // heartbeats can wait past 60 s in total.
                    do
                    {
                        response = response_collector.GetNextResponse(TimeSpan.FromSeconds(60));
                    } while (response is HeartBeatResponse);
                    // A missing response becomes a TimeoutResponse carrying the command token, so
                    // CommandFailed listeners can match it to the command.
                    if (response == null)
                    {
                        response = new TimeoutResponse();
                        response.Token = command.Token;
                    }
                    if (response is SuccessResponse)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from sending, is turned into an exception response
                // carrying the command token and reported through CommandFailed instead of being
                // thrown.
                ExceptionResponse exception_response = new ExceptionResponse(ex);
                exception_response.Token = command.Token;
                response = new ExceptionResponseDataContract(exception_response);
            }
            // Reached for every non-success result: timeout, error response, or exception.
            CommandFailed?.Invoke(this, new ResponseReceivedEventArgs(response));
            return false;
        }

        private bool SaveConfigurationManager(ConfigurationManager configurationManager, bool rollbackChangesOnError)
        {
            Logger.LogDebug(nameof(SaveConfigurationManager));

            if (!configurationManager.IsDirty)
                return true;

            // The last-modified stamp is written before GetChanges so it is part of the change set
            // that is sent.
            DataSetUtility.UpdateLastModified(configurationManager.Dataset, false);

            ConfigurationDataSet? changes = (ConfigurationDataSet?)configurationManager.Dataset.GetChanges();
            // GetChanges returns null when no rows are added, modified or deleted, so nothing is
            // sent.
            if (changes == null)
                return true;

            // Only the changed rows are sent, not the whole dataset.
            UpdateConfigurationManagerCommand command = new UpdateConfigurationManagerCommand(new ConfigurationManagerDataTransferObject(changes))
            {
                PersistChanges = true,
                SendHeartbeat = true
            };
            ResponseBase? response = null;

            try
            {
                using (ResponseCollector response_collector = new ResponseCollector(this))
                {
                    response_collector.SendCommand(command);
                    do
                    {
                        response = response_collector.GetNextResponse(TimeSpan.FromSeconds(60));
                    } while (response is HeartBeatResponse);

                    if (response == null)
                    {
                        response = new TimeoutResponse();
                        response.Token = command.Token;
                    }
                }
                if (response is SuccessResponse)
                {
                    //All removed devices have already been saved and are no longer needed - especially not the WebCamSettings table (not considered "MeltaLio data").
                    configurationManager.Dataset.RecordingStorageDevice.Clear();
                    configurationManager.AcceptChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionResponse exception_response = new ExceptionResponse(ex);
                exception_response.Token = command.Token;
                response = new ExceptionResponseDataContract(exception_response);
            }
            // Without rollback the changes stay in memory and the manager stays dirty, so a later
            // save can retry them.
            if (rollbackChangesOnError)
                configurationManager.RejectChanges();

            if (CommandFailed != null)
                CommandFailed.Invoke(this, new ResponseReceivedEventArgs(response));

            return false;
        }

        private bool SaveSecurityManager(SecurityManager securityManager, bool rollbackChangesOnError)
        {
            Logger.LogDebug(nameof(SaveSecurityManager));

            if (!securityManager.IsDirty)
                return true;

            DataSetUtility.UpdateLastModified(securityManager.DataSet, false);

            SecurityDataSet? changes = (SecurityDataSet?)securityManager.DataSet.GetChanges();
            if (changes == null)
                return true;

            UpdateSecurityManagerCommand command = new UpdateSecurityManagerCommand(new SecurityManagerDataTransferObject(changes))
            {
                PersistChanges = true
            };
            ResponseBase? response = null;

            try
            {
                using (ResponseCollector response_collector = new ResponseCollector(this))
                {
                    response_collector.SendCommand(command);
                    // Unlike the configuration save, this waits once for up to 300 s and does not
                    // skip heartbeat responses.
                    response = response_collector.GetNextResponse(TimeSpan.FromSeconds(300));
                    if (response == null)
                    {
                        response = new TimeoutResponse();
                        response.Token = command.Token;
                    }
                }
                if (response is SuccessResponse)
                {
                    // Accepting the changes clears IsDirty, so the next save with no new edits
                    // returns true without sending.
                    securityManager.DataSet.AcceptChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionResponse exception_response = new ExceptionResponse(ex);
                exception_response.Token = command.Token;
                response = new ExceptionResponseDataContract(exception_response);
            }
            if (rollbackChangesOnError)
                securityManager.DataSet.RejectChanges();

            if (CommandFailed != null)
                CommandFailed.Invoke(this, new ResponseReceivedEventArgs(response));

            return false;
        }

        private SecurityManager GetSecurityManagerByRoleInternal(Guid roleId)
        {
            Logger.LogDebug("GetSecurityManagerByRoleInternal Id = " + roleId);

            // The proxy call sits outside the try, so its exceptions reach the caller without
            // being wrapped. Only failures while building the SecurityManager are wrapped.
            SecurityManagerDataTransferObject dto = ServerProxyManager.GetSecurityConfigurationDtoByRole(roleId);

            try
            {
                return new SecurityManager(dto.DataSet, roleId);
            }
            catch (Exception ex)
            {
                Logger.LogError("GetSecurityManagerByRole error: {0}", ex);
                throw ServerCommunicationError("GetSecurityManagerByRole", ex);
            }
        }

        private SecurityManager GetSecurityManagerByTablesInternal(string[] tableNames)
        {
            Logger.LogDebug(nameof(GetSecurityManagerByTablesInternal));

            // As above, only failures while building the SecurityManager are logged and wrapped.
            SecurityManagerDataTransferObject dto = ServerProxyManager.GetSecurityConfigurationDtoByTables(tableNames);

            try
            {
                return new SecurityManager(dto.DataSet, false);
            }
            catch (Exception ex)
            {
                Logger.LogError("GetSecurityManagerByTablesInternal error: {0}", ex);
                throw ServerCommunicationError("GetSecurityManagerByTablesInternal", ex);
            }
        }

        /// <summary>
        /// Get an array of AviCodecs installed on the machine.
        /// Codecs are fetched from the server.
        /// </summary>
        /// <returns>Array of AviCodecs, if the command fails null is returned.</returns>
        public AviCodec64[] GetInstalledCodecs()
        {
            return ServerProxyManager.GetInstalledCodecs();
        }

        /// <summary>
        /// Sends the mail-data to the server.
        /// </summary>
        /// <param name="mailGeneratorData">The mail data used to generate the e-mail including any attachments.</param>
        /// <returns>Empty string if the mail is sent, error message if the sending operation failed.</returns>
        public string SendMail(MailGeneratorData mailGeneratorData)
        {
            return ServerProxyManager.SendMail(mailGeneratorData);
        }

        /// <summary>
        /// Queries if any role users are using the time profile as the default time profile.
        /// </summary>
        /// <remarks>
        /// If recording server version is lower than 2018R2 (10.5) this method will return an empty array.
        /// </remarks>
        /// <param name="timeProfileId">The time profile id.</param>
        /// <returns>An array of guids containing the Id of all roles using the specified time profile.</returns>
        public Guid[] QueryRolesForDefaultTimeProfile(Guid timeProfileId)
        {
            return ServerProxyManager.QueryRolesForDefaultTimeProfile(timeProfileId);
        }

        /// <summary>
        /// Queries which role users are using the time profile.
        /// </summary>
        /// <remarks>
        /// If recording server version is lower than 10.3 (2019R1) this method will return an empty array.
        /// </remarks>
        /// <param name="timeProfileId">The time profile id.</param>
        /// <returns>An array of guids containing the Id of all roles using the specified time profile.</returns>
        public Guid[] QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId)
        {
            return ServerProxyManager.QueryRolesForPermissionsWithTimeProfile(timeProfileId);
        }

        /// <summary>
        /// Checks if this Management Client has login over a public ip address
        /// </summary>
        /// <returns>True if login is public (on the internet)</returns>
        public bool IsPublicUserRequest
        {
            get
            {
                // Before connecting, false is returned and nothing is cached.
                if(ServerProxyManager == null)
                {
                    //You must login before calling this.
                    _isPublicUserRequest = null;
                    return false;
                }
                else
                {
                    // The result is cached until one of the Connect methods resets it to null.
                    // Only the first read after connecting asks the server.
                    if(_isPublicUserRequest == null)
                    {
                        string userHostAddress = ServerProxyManager.GetUserHostAddress();
                        // An empty or missing host address counts as a non-public login.
                        if(string.IsNullOrEmpty(userHostAddress))
                        {
                            _isPublicUserRequest = false;
                        }
                        else
                        {
                            try
                            {
                                // Reading the setting requires the offline configuration manager
                                // to be created by RefreshOfflineManagers. The address is public
                                // when it falls outside the configured local forward range.
                                string localForwardRange = OfflineConfigurationManager.SystemSettings[SettingList.LocalIPRanges].Value;

                                _isPublicUserRequest = !LocalIPRangeXmlFormatter.IsInRange(userHostAddress, localForwardRange);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogError("IsPublicUserRequest error: {0}", ex);
                                throw ServerCommunicationError("IsPublicUserRequest", ex);
                            }
                        }
                    }
                    return _isPublicUserRequest.Value;
                }
            }
        }

        /// <summary>
        /// Query hosted ids not added. (since 13.1). If hardware is already added to the Recording Server this query will always return an empty array.
        /// </summary>
        /// <returns>Array of all hostedIds that has no Recording Server.</returns>
        public int[] QueryHostedHardwareIdsNotAdded()
        {
            return ServerProxyManager.QueryHostedHardwareIdsNotAdded();
        }

        /// <summary>
        /// Get License request content
        /// </summary>
        /// <returns>License request content</returns>
        public byte[] GetLicenseRequestFromConfiguration()
        {
            return ServerProxyManager.GetLicenseRequestFromConfiguration();
        }

        /// <summary>
        /// Gets the system information xml document, located in the 'MainDisplay' folder on the Management Server, and return its content.
        /// </summary>
        /// <returns>Content of 'SystemInformation.xml'.</returns>
        public string GetSystemInformationXml()
        {
            return ServerProxyManager.GetSystemInformationXml();
        }

        /// <summary>
        /// Read a file from a recording server
        /// </summary>
        /// <param name="fileName">Name of file</param>
        /// <param name="index">Start file at this index</param>
        /// <param name="count">Number of bytes to get</param>
        /// <returns>A result giving information about the request.</returns>
        public GetFileResult ReadFile(string fileName, long index, long count)
        {
            return ServerProxyManager.ReadFile(fileName, index, count);
        }

        /// <summary>
        /// QueryLog
        /// </summary>
        /// <param name="logQuery">log query</param>
        /// <returns>query result</returns>
        public LogQueryResult QueryLog(LogQuery logQuery)
        {
            return ServerProxyManager.QueryLog(logQuery);
        }

        /// <summary>
        /// QueryLogExport
        /// </summary>
        /// <param name="logQuery">log query</param>
        /// <param name="codePage">target encoding</param>
        /// <param name="cultureName">name of culture</param>
        /// <returns>csv file content</returns>
        public byte[] QueryLogExport(LogQuery logQuery, int codePage, string cultureName)
        {
            // CultureInfo throws CultureNotFoundException for an unknown culture name before
            // anything is sent.
            var culture = new System.Globalization.CultureInfo(cultureName);
            return QueryLogExport(logQuery, codePage, culture);
        }

        /// <summary>
        /// Query a csv file with log content
        /// </summary>
        /// <param name="logQuery">log query</param>
        /// <param name="codePage">Code page identifier of the preferred code page to be used for the conversion. For unicode use either 1201 or 1200 (big endian)</param>
        /// <param name="culture">Prefered ex-language of csv file</param>
        /// <returns>csv file content</returns>
        public byte[] QueryLogExport(LogQuery logQuery, int codePage, System.Globalization.CultureInfo culture)
        {
            return ServerProxyManager.QueryLogExport(logQuery, codePage, culture);
        }

        /// <summary>
        /// Query filter
        /// </summary>
        /// <param name="logFilter">log filter</param>
        /// <returns>filter result</returns>
        public LogEntryField[] QueryLogFilter(LogFilter logFilter)
        {
            return ServerProxyManager.QueryLogFilter(logFilter);
        }

        /// <summary>
        /// Checks if the given recording server contains marked data.
        /// </summary>
        /// <param name="recordingServerId">The id of the recording server</param>
        /// <returns>True if the given recording server contains marked data.</returns>
        public bool RecordingServerContainMarkedData(string recordingServerId)
        {
            return ServerProxyManager.RecordingServerContainMarkedData(recordingServerId);
        }

        private static ServerCommunicationException ServerCommunicationError(string methodName, Exception innerException)
        {
            // Returns an existing ServerCommunicationException unchanged so that repeated wrapping
            // does not nest it.
            if (innerException is ServerCommunicationException exception)
            {
                return exception;
            }

            return new ServerCommunicationException(methodName, string.Empty, innerException);
        }

        /// <summary>
        /// Returns true if the exception supplied is a unauthorized access exception.
        /// Search the entire exception hierarchy from the top level and into innner exceptions until
        /// a UnauthorizedAccessException is found.
        /// Returns true if it is found, false if not.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>True if UnauthorizedAccessException is found in the exception hierarchy.</returns>
        public static bool IsUnauthorizedAccessException(Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            if (exception is UnauthorizedAccessException)
            {
                return true;
            }

            if (exception.InnerException != null)
            {
                // The loop starts at the exception itself and walks InnerException until null. A
                // match at any depth returns true.
                for (Exception ex = exception; ex != null; ex = ex.InnerException)
                {
                    if (ex is UnauthorizedAccessException)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if the exceptionDetail supplied is a unauthorized access exception.
        /// Search the entire exception hierarchy from the top level and into innner exceptions until
        /// a UnauthorizedAccessExceptionDetail is found.
        /// Returns true if it is found, false if not.
        /// </summary>
        /// <param name="exceptionDetail">The exception.</param>
        /// <returns>True if UnauthorizedAccessExceptionDetail is found in the exception hierarchy.</returns>
        public static bool IsUnauthorizedAccessExceptionDetail(ExceptionDetail exceptionDetail)
        {
            if (exceptionDetail == null)
            {
                throw new ArgumentNullException(nameof(exceptionDetail));
            }

            if (exceptionDetail.Type.Equals(typeof(UnauthorizedAccessException).ToString(),  StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (exceptionDetail.InnerException != null)
            {
                // Same walk as IsUnauthorizedAccessException, comparing the reported type name
                // without regard to case.
                for (ExceptionDetail ex = exceptionDetail; ex != null; ex = ex.InnerException)
                {
                    if (ex.Type.Equals(typeof(UnauthorizedAccessException).ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if the exception supplied is a SOAP unauthorized access exception,
        /// i.e. a FaultException whose Code name is "51000".
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>True if it is a soap unauthorized access exception.</returns>
        public static bool IsUnauthorizedAccessFaultException(Exception? exception)
        {
            if (exception != null)
            {
                if (exception is FaultException faultException)
                {
                    // A fault without a code is never treated as unauthorized.
                    if (faultException.Code != null)
                    {
                        if (string.Equals("51000", faultException.Code.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Re-create all offline managers on new configuration and loads now configurations from file or server
        /// based on user settings.
        /// </summary>
        public void RefreshOfflineManagers()
        {
            // Unsubscribe before disposing the old manager so it no longer raises events on this
            // instance.
            if (_configurationManager != null)
            {
                _configurationManager.DataChanged -= OnDataChanged;
                _configurationManager.DataSaved -= OnDataSaved;
                _configurationManager.Dispose();
            }
            _configurationManager = new ConfigurationManager(this);
            _configurationManager.DataChanged += OnDataChanged;
            _configurationManager.DataSaved += OnDataSaved;
            // Security managers are released as well, so none of them survives the refresh.
            ReleaseAllSecurityManagers();
            DataLoadedEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets the configuration manager using the current state of the ServerManager.
        /// </summary>
        /// <value>The offline configuration manager.</value>
        public ConfigurationManager OfflineConfigurationManager => ((IServerConfigurationManager)this).ConfigurationManager;

        private void ReleaseAllSecurityManagers()
        {
            // Copy to an array because ReleaseSecurityManager removes items from the list being
            // iterated.
            foreach (SecurityManager securityManager in _securityManagers.ToArray())
            {
                ReleaseSecurityManager(securityManager);
            }
        }

        /// <summary>
        /// Release the connected security manager and dispose of it.
        /// </summary>
        /// <param name="securityManager">The security manager to release.</param>
        /// <returns>True if succesfull, false if error.</returns>
        public bool ReleaseSecurityManager(SecurityManager securityManager)
        {
            if (securityManager == null)
            {
                throw new ArgumentNullException(nameof(securityManager));
            }

            // Only managers this instance handed out are unsubscribed and disposed. Any other
            // manager returns false and is left untouched.
            if (_securityManagers.Remove(securityManager))
            {
                securityManager.DataChanged -= OnDataChanged;
                securityManager.DataSaved -= OnDataSaved;
                securityManager.Dispose();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get a securityManager given loaded with security information for a role.
        /// </summary>
        /// <param name="roleId">Role Id to get SecurityManager for</param>
        /// <returns>The securityManager or null if an error occurred.</returns>
        public SecurityManager GetSecurityManagerByRole(Guid roleId)
        {
            SecurityManager securityManager = GetSecurityManagerByRoleInternal(roleId);

            // The manager is tracked so it can be saved, rejected, checked for changes and
            // released with the others.
            securityManager.DataChanged += OnDataChanged;
            securityManager.DataSaved += OnDataSaved;
            _securityManagers.Add(securityManager);
            return securityManager;
        }

        /// <summary>
        /// Get the securityManager, given the tables requested.
        /// </summary>
        /// <param name="selectedTables">the tables to retrieve and return</param>
        /// <returns>the securityManager, or null if an error occurred</returns>
        public SecurityManager GetSecurityManagerByTables(SecurityDataTables selectedTables)
        {
            // This dataset is only used to read the table names.
            SecurityDataSet tmpDataSet = new SecurityDataSet();
            List<string> tableList = new List<string>();

            // Each defined flag value is tested against the requested set. RegisteredServers and
            // ViewGroups fall to default and add no table. Selecting None, or only those two,
            // sends an empty table list.
            foreach (SecurityDataTables table in Enum.GetValues(typeof(SecurityDataTables)))
                if ((selectedTables & table) != 0)
                    switch (table)
                    {
                        case SecurityDataTables.None:
                            break;
                        case SecurityDataTables.Attributes | SecurityDataTables.Application:
                            break;
                        case SecurityDataTables.Attributes:
                            tableList.Add(tmpDataSet.SecurityAttributes.TableName);
                            break;
                        case SecurityDataTables.Application:
                            tableList.Add(tmpDataSet.SecurityPermissions.TableName);
                            break;
                        case SecurityDataTables.Device:
                            tableList.Add(tmpDataSet.SecurityPermissionsDevice.TableName);
                            break;
                        case SecurityDataTables.EnterpriseServers:
                            tableList.Add(tmpDataSet.SecurityPermissionsEnterpriseServer.TableName);
                            break;
                        case SecurityDataTables.Matrix:
                            tableList.Add(tmpDataSet.SecurityPermissionsMatrix.TableName);
                            break;
                        default:
                            break;
                    }
            string[] tableNames = tableList.ToArray();
            SecurityManager securityManager = GetSecurityManagerByTablesInternal(tableNames);
            securityManager.DataChanged += OnDataChanged;
            securityManager.DataSaved += OnDataSaved;
            _securityManagers.Add(securityManager);
            return securityManager;
        }

        /// <summary>
        /// Get if any of the ServerManger's ConfigurationManager or any of it's SecurityManagers is dirty.
        /// </summary>
        /// <returns>True if something is modified</returns>
        public bool IsOfflineManagersDirty()
        {
            bool isDirty = ((IServerConfigurationManager)this).IsDirty;

            bool anyDirty = false;
            // The loop checks every manager; it does not stop at the first dirty one.
            foreach (SecurityManager securityManager in _securityManagers)
            {
                anyDirty |= securityManager.IsDirty;
            }

            return isDirty | anyDirty;
        }

        /// <summary>
        /// Rejects all changes for all offline managers. All dirty state is cleared. The managers are not saved or refreshed.
        /// </summary>
        public void RejectChanges()
        {
            ((IServerConfigurationManager)this).RejectChanges();

            foreach (SecurityManager securityManager in _securityManagers)
            {
                securityManager.DataSet.RejectChanges();
            }
        }

        /// <summary>
        /// Update all SecurityManagers loaded in serverManager.
        /// </summary>
        /// <returns>True if no changes made or changes made successfully. False if an error occurred. Transaction will rollback if an error occurs.</returns>
        public bool UpdateAllSecurityManagers()
        {
            bool res = true;
            // &= does not short-circuit, so every manager is saved even after one has failed. The
            // result is true only if all succeed.
            foreach (SecurityManager securityManager in _securityManagers)
            {
                res &= UpdateSecurityManager(securityManager);
            }
            return res;
        }

        /// <summary>
        /// Update a specific SecurityManager
        /// </summary>
        /// <param name="securityManager">SecurityManager to update</param>
        /// <returns>True if no changes made or changes made successfully. False if an error occurred. Transaction will rollback if an error occurs.</returns>
        public bool UpdateSecurityManager(SecurityManager securityManager)
        {
            bool res = true;
            if (securityManager == null)
            {
                throw new ArgumentNullException(nameof(securityManager));
            }
            if (securityManager.IsDirty)
            {
                // Failed saves are rolled back, so the manager ends up clean either way.
                res = SaveSecurityManager(securityManager, true);
                // The saved notification is raised whatever the save returned.
                securityManager.OnDataSaved(null, null);
            }
            return res;
        }

        private void OnDataChanged(object? sender, DataRowChangeEventArgs e)
        {
            // Only add, change, delete and rollback actions are forwarded. For example, Commit and
            // Nothing are dropped.
            if ((e.Action & (DataRowAction.Delete | DataRowAction.Change | DataRowAction.Rollback | DataRowAction.Add)) == 0)
            {
                return;
            }
            if (DataChangedEvent != null)
                DataChangedEvent(sender, e);
        }

        private void OnDataSaved(object? sender, EventArgs e)
        {
            if (DataSavedEvent != null)
                DataSavedEvent(sender, e);
        }

        #region ConfigurationManager
        /// <summary>
        /// Gets a value indicating whether this instance is dynamic loader.
        /// Calls back to the management server manager to find out if it is dynamic (connected to a management server and loading data from it).
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is dynamic loader; otherwise, <c>false</c>.
        /// </value>
        bool IConfigurationDataSetLoader.IsDynamicLoader => true;

        /// <summary>
        /// Gets the license by id.
        /// </summary>
        /// <param name="licenseId">The license id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetLicenseByLicenseId(Guid licenseId)
        {
            try
            {
                // Any load failure is wrapped in GetServerConfigurationException with the original
                // as the inner exception.
                return ((IRawConfigurationDataLoader)this).LoadLicenseByLicenseId(licenseId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get license by id.", ex);
            }
        }

        /// <summary>
        /// Gets the licenses by license ids.
        /// </summary>
        /// <param name="licenseIds">The license ids.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetLicensesByLicenseIds(Guid[] licenseIds)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadLicensesByLicenseIds(licenseIds).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get licenses by ids.", ex);
            }
        }

        /// <summary>
        /// Gets the hardware definition by digest.
        /// </summary>
        /// <param name="digest">The digest.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareDefinitionByDigest(string digest)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadHardwareDefinitionByDigest(digest).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get hardware definition by digest.", ex);
            }
        }

        /// <summary>
        /// Gets the hardware by recorder id.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByRecorderId(Guid recorderId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadHardwareByRecorderId(recorderId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get hardware by recorder.", ex);
            }
        }

        /// <summary>
        /// Gets the hardware by hardware id.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByHardwareId(Guid hardwareId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadHardwareByHardwareId(hardwareId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get hardware by id.", ex);
            }
        }

        /// <summary>
        /// Gets the hardware by hosted hardware id.
        /// </summary>
        /// <param name="hostedHardwareId">The hosted hardware id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByHostedHardwareId(int hostedHardwareId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadHardwareByHostedHardwareId(hostedHardwareId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get hardware by hosted hardware id.", ex);
            }
        }

        /// <summary>
        /// Gets the hardware by hardware ids.
        /// </summary>
        /// <param name="hardwareIds">The hardware ids.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByHardwareIds(Guid[] hardwareIds)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadHardwareByHardwareIds(hardwareIds).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get hardware by ids.", ex);
            }
        }

        /// <summary>
        /// Gets the hardware by device group id.
        /// </summary>
        /// <param name="deviceGroupId">The device group id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByDeviceGroupId(Guid deviceGroupId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadHardwareByDeviceGroupId(deviceGroupId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get hardware by device group id.", ex);
            }
        }

        /// <summary>
        /// Gets the devices by hardware id.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDevicesByHardwareId(Guid hardwareId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDevicesByHardwareId(hardwareId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get devices by hardware.", ex);
            }
        }

        /// <summary>
        /// Gets the devices by recorder id.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDevicesByRecorderId(Guid recorderId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDevicesByRecorderId(recorderId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get devices by recorder.", ex);
            }
        }

        /// <summary>
        /// Gets the device by device id.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceByDeviceId(Guid deviceId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDeviceByDeviceId(deviceId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get device by id.", ex);
            }
        }

        /// <summary>
        /// Gets the devices by device ids.
        /// </summary>
        /// <param name="deviceIds">The device ids.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDevicesByDeviceIds(Guid[] deviceIds)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDevicesByDeviceIds(deviceIds).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get devices by device ids.", ex);
            }
        }

        /// <summary>
        /// Gets the device group by device group id.
        /// </summary>
        /// <param name="deviceGroupId">The device group id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceGroupByDeviceGroupId(Guid deviceGroupId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDeviceGroupByDeviceGroupId(deviceGroupId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get device group by id.", ex);
            }
        }

        /// <summary>
        /// Gets the device groups by parent device group id.
        /// </summary>
        /// <param name="parentDeviceGroupId">The parent device group id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDeviceGroupsByParentDeviceGroupId(parentDeviceGroupId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get child device groups by parent id.", ex);
            }
        }

        /// <summary>
        /// Gets the device group members by device group id.
        /// </summary>
        /// <param name="deviceGroupId">The device group id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDeviceGroupMembersByDeviceGroupId(deviceGroupId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get device group members by device group.", ex);
            }
        }

        /// <summary>
        /// Gets the device group members by device id.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceGroupMembersByDeviceId(Guid deviceId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDeviceGroupMembersByDeviceId(deviceId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get device group members by device.", ex);
            }
        }

        /// <summary>
        /// Gets the device recorder plugin.
        /// </summary>
        /// <param name="recorderPluginID">The recorder plugin ID.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDeviceRecorderPlugin(recorderPluginID, deviceId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get device recorder plugin.", ex);
            }
        }

        /// <summary>
        /// Gets the device recorder plugins.
        /// </summary>
        /// <param name="recorderPluginID">The recorder plugin ID.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDeviceRecorderPlugins(recorderPluginID, deviceIds).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get device recorder plugins.", ex);
            }
        }

        /// <summary>
        /// Gets the device recorder plugins by device id.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceRecorderPluginsByDeviceId(Guid deviceId)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDeviceRecorderPluginsByDeviceId(deviceId).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get device recorder plugin by device.", ex);
            }
        }

        /// <summary>
        /// Gets the device privacy mask by device ids.
        /// </summary>
        /// <param name="deviceIds">The device ids.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDevicePrivacyMaskByDeviceIds(deviceIds).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get device privacy mask by device.", ex);
            }
        }

        /// <summary>
        /// Gets the device tracks by device ids.
        /// </summary>
        /// <param name="deviceIds">The device ids.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceTracksByDeviceIds(Guid[] deviceIds)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadDeviceTracksByDeviceIds(deviceIds).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get device tracks by device.", ex);
            }
        }

        /// <summary>
        /// Gets the configuration data set tables.
        /// </summary>
        /// <param name="tableNames">The table names.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetConfigurationDataSetTables(string[] tableNames)
        {
            try
            {
                return ((IRawConfigurationDataLoader)this).LoadConfigurationDataSetTables(tableNames).DataSet;
            }
            catch (Exception ex)
            {
                throw new GetServerConfigurationException(@"Failed to get configuration dataset tables.", ex);
            }
        }

        /// <summary>
        /// Obsolete!!
        /// </summary>
        /// <param name="ids">Obsolete!! Array of Ids of MeltaLio recording servers</param>
        /// <returns>Very obsolete!! DataSet of HostedHardware objects</returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHostingServersByIds(int[] ids)
        {
            // This loader never serves hosting servers and always throws.
            throw new NotSupportedException("The hosting server entity should not used by the management client. Use VMO instead.");
        }

        /// <summary>
        /// Obsolete!!
        /// </summary>
        /// <param name="ids">Obsolete!! Array of Ids of MeltaLio HostedHardware</param>
        /// <returns>Very obsolete!! DataSet of HostedHardware objects</returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHostedHardwareByIds(int[] ids)
        {
            throw new NotSupportedException("The hosted hardware entity should not used by the management client. Use VMO instead.");
        }

        /// <summary>
        /// Obsolete!!
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <returns></returns>
        ConfigurationDataSet IConfigurationDataSetLoader.GetRecordingStorageDevicesByRecorderId(Guid recorderId)
        {
            throw new NotSupportedException("The recording storage device entity should not used by the management client. Use VMO instead.");
        }

        /// <summary>
        /// Loads the license by license id.
        /// </summary>
        /// <param name="licenseId">The license identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadLicenseByLicenseId(Guid licenseId)
        {
            return ServerProxyManager.GetLicenseByLicenseId(licenseId);
        }

        /// <summary>
        /// Internal method to get license by licenseIds. Should not be used in client, because we don't differ between cacheRefreshType.
        /// </summary>
        /// <param name="licenseIds">The Guid ids of the licenses.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadLicensesByLicenseIds(Guid[] licenseIds)
        {
            return ServerProxyManager.GetLicensesByLicenseIds(licenseIds);
        }

        /// <summary>
        /// Loads the hardware definition by digest.
        /// </summary>
        /// <param name="digest">The digest.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadHardwareDefinitionByDigest(string digest)
        {
            return ServerProxyManager.GetHardwareDefinitionByDigest(digest);
        }

        /// <summary>
        /// Loads the hardware by recorder id.
        /// </summary>
        /// <param name="recorderId">The recorder identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadHardwareByRecorderId(Guid recorderId)
        {
            return ServerProxyManager.GetHardwareByRecorderId(recorderId);
        }

        /// <summary>
        /// Loads the hardware by hardware id.
        /// </summary>
        /// <param name="hardwareId">The hardware identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadHardwareByHardwareId(Guid hardwareId)
        {
            return ServerProxyManager.GetHardwareByHardwareId(hardwareId);
        }

        /// <summary>
        /// Loads the hardware by hardware ids.
        /// </summary>
        /// <param name="hardwareIds">The hardware ids.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadHardwareByHardwareIds(Guid[] hardwareIds)
        {
            return ServerProxyManager.GetHardwareByHardwareIds(hardwareIds);
        }

        /// <summary>
        /// Loads the hardware by hosted hardware id.
        /// </summary>
        /// <param name="hostedHardwareId">The hosted hardware id.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadHardwareByHostedHardwareId(int hostedHardwareId)
        {
            return ServerProxyManager.GetHardwareByHostedHardwareId(hostedHardwareId);
        }

        /// <summary>
        /// Loads the hardware by device group id.
        /// </summary>
        /// <param name="deviceGroupId">The device group identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadHardwareByDeviceGroupId(Guid deviceGroupId)
        {
            return ServerProxyManager.GetHardwareByDeviceGroupId(deviceGroupId);
        }

        /// <summary>
        /// Loads the devices by hardware id.
        /// </summary>
        /// <param name="hardwareId">The hardware identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDevicesByHardwareId(Guid hardwareId)
        {
            return ServerProxyManager.GetDevicesByHardwareId(hardwareId);
        }

        /// <summary>
        /// Loads the devices by recorder id.
        /// </summary>
        /// <param name="recorderId">The recorder identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDevicesByRecorderId(Guid recorderId)
        {
            return ServerProxyManager.GetDevicesByRecorderId(recorderId);
        }

        /// <summary>
        /// Loads the device by device id.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDeviceByDeviceId(Guid deviceId)
        {
            return ServerProxyManager.GetDeviceByDeviceId(deviceId);
        }

        /// <summary>
        /// Loads the devices by device ids.
        /// </summary>
        /// <param name="deviceIds">The device ids.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDevicesByDeviceIds(Guid[] deviceIds)
        {
            return ServerProxyManager.GetDevicesByDeviceIds(deviceIds);
        }

        /// <summary>
        /// Loads the device group by device group id.
        /// </summary>
        /// <param name="deviceGroupId">The device group identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDeviceGroupByDeviceGroupId(Guid deviceGroupId)
        {
            return ServerProxyManager.GetDeviceGroupByDeviceGroupId(deviceGroupId);
        }

        /// <summary>
        /// Loads the device groups by parent device group id.
        /// </summary>
        /// <param name="parentDeviceGroupId">The parent device group identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId)
        {
            return ServerProxyManager.GetDeviceGroupsByParentDeviceGroupId(parentDeviceGroupId);
        }

        /// <summary>
        /// Loads the device group members by device group id.
        /// </summary>
        /// <param name="deviceGroupId">The device group identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId)
        {
            return ServerProxyManager.GetDeviceGroupMembersByDeviceGroupId(deviceGroupId);
        }

        /// <summary>
        /// Loads the device group members by device id.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDeviceGroupMembersByDeviceId(Guid deviceId)
        {
            return ServerProxyManager.GetDeviceGroupMembersByDeviceId(deviceId);
        }

        /// <summary>
        /// Loads the device recorder plugin.
        /// </summary>
        /// <param name="recorderPluginID">The recorder plugin ID.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId)
        {
            return ServerProxyManager.GetDeviceRecorderPlugin(recorderPluginID, deviceId);
        }

        /// <summary>
        /// Loads the device recorder plugins.
        /// </summary>
        /// <param name="recorderPluginID">The recorder plugin ID.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds)
        {
            return ServerProxyManager.GetDeviceRecorderPlugins(recorderPluginID, deviceIds);
        }

        /// <summary>
        /// Loads the device recorder plugins by device id.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDeviceRecorderPluginsByDeviceId(Guid deviceId)
        {
            return ServerProxyManager.GetDeviceRecorderPluginsByDeviceId(deviceId);
        }

        /// <summary>
        /// Loads the device privacy mask by device ids.
        /// </summary>
        /// <param name="deviceIds">The device ids.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDevicePrivacyMaskByDeviceIds(Guid[] deviceIds)
        {
            return ServerProxyManager.GetDevicePrivacyMaskByDeviceIds(deviceIds);
        }

        /// <summary>
        /// Loads the device tracks by device ids.
        /// </summary>
        /// <param name="deviceIds">The device ids.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadDeviceTracksByDeviceIds(Guid[] deviceIds)
        {
            return ServerProxyManager.GetDeviceTracksByDeviceIds(deviceIds);
        }

        /// <summary>
        /// obsolete!! Section MeltaLio
        /// </summary>
        /// <param name="ids">Either Ids of MeltaLio Hosted Hardware or Hosting Server items.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadHostingServersByIds(int[] ids)
        {
            return ServerProxyManager.GetHostingServersByIds(ids);
        }

        /// <summary>
        /// Very obsolete. This method is used by recording related dynamic property grids. (DeviceIds).
        /// </summary>
        /// <param name="ids">Either Ids of MeltaLio Hosted Hardware or Hosting Server items.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadHostedHardwareByIds(int[] ids)
        {
            return ServerProxyManager.GetHostedHardwareByIds(ids);
        }

        /// <summary>
        /// Gets the configuration data set tables.
        /// </summary>
        /// <param name="tableNames">The table names.</param>
        /// <returns></returns>
        ConfigurationManagerDataTransferObject IRawConfigurationDataLoader.LoadConfigurationDataSetTables(string[] tableNames)
        {
            return ServerProxyManager.GetConfigurationDataSetTables(tableNames);
        }

        /// <summary>
        /// Gets the configuration manager.
        /// </summary>
        /// <value>The configuration manager.</value>
        ConfigurationManager IServerConfigurationManager.ConfigurationManager => _configurationManager;

        /// <summary>
        /// Gets a value indicating whether the _configurationManager is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        bool IServerConfigurationManager.IsDirty => _configurationManager != null && _configurationManager.IsDirty;

        /// <summary>
        /// Executes the delete configuration item command.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <param name="tableTypeName">Name of the table type.</param>
        /// <returns></returns>
        bool IServerConfigurationManager.ExecuteDeleteConfigurationItem(Guid[] ids, string tableTypeName)
        {
            // No secondary ids and no consent to delete evidence-locked data.
            return ExecuteDeleteConfigurationItem(ids, Array.Empty<Guid>(), tableTypeName, false);
        }

        /// <summary>
        /// Executes the delete configuration item command.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <param name="tableTypeName">Name of the table type.</param>
        /// <param name="secondaryIds">In case both Ids and SecondaryIds need to be used to identify the item to be deleted, the SecondaryIds parameter may be extended with them and the table handlers on the recording server may also be extended to take the additional parameter. Currently only used for Cameras (Id = ParentHardwareId, SecondaryIds[0] = CameraId)</param>
        /// <returns></returns>
        bool IServerConfigurationManager.ExecuteDeleteConfigurationItem(Guid[] ids, string tableTypeName, Guid[] secondaryIds)
        {
            return ExecuteDeleteConfigurationItem(ids, secondaryIds, tableTypeName, false);
        }

        /// <summary>
        /// Executes the delete configuration item command with the possibility to accept deleting items with evidence lock will be also deleted, without any questions.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <param name="tableTypeName">Name of the table type.</param>
        /// <param name="userAcceptedToDeleteEvidenceLockedData">if set to <c>true</c> [user accepted to delete evidence locked data].</param>
        /// <returns></returns>
        bool IServerConfigurationManager.ExecuteDeleteConfigurationItem(Guid[] ids, string tableTypeName, bool userAcceptedToDeleteEvidenceLockedData)
        {
            // No secondary ids are passed with this overload.
            return ExecuteDeleteConfigurationItem(ids, Array.Empty<Guid>(), tableTypeName, userAcceptedToDeleteEvidenceLockedData);
        }

        /// <summary>
        /// Applies all changes in the configuration manager mirror to the underlying data model as atomic action.
        /// </summary>
        /// <param name="rollbackChangesOnError">if set to <c>true</c> all changes will be rejected if update fails, otherwise changes are kept in memory while marked as dirty.</param>
        /// <returns></returns>
        bool IServerConfigurationManager.SaveChanges(bool rollbackChangesOnError)
        {
            // Requires RefreshOfflineManagers to have created the configuration manager first.
            return SaveConfigurationManager(_configurationManager!, rollbackChangesOnError);
        }

        /// <summary>
        /// Reject the changes in the configuration manager.
        /// </summary>
        void IServerConfigurationManager.RejectChanges()
        {
            if (_configurationManager != null)
            {
                _configurationManager.RejectChanges();
            }
        }

        /// <summary>
        /// Obsolete!! Create new temporary ConfigurationManager that replaces the actual ConfigurationManager. Use only for SystemConfigurationControl !!!
        /// Caution: Before creating a temporary ConfigurationManager it must be sure to call the ValidateAll in the ConfigurationManager 
        /// to get Dynamic Database valid for Dataset.Export later !!!
        /// </summary>
        void IServerConfigurationManager.CreateNewTemporaryConfigurationManager()
        {
            // The first call keeps the original manager. Later calls only dispose the current
            // temporary one, so the kept original is never overwritten.
            if (_savedConfigurationManager == null)
            {
                _savedConfigurationManager = _configurationManager;
            }
            else
            {
                _configurationManager!.Dispose();
            }
            // The temporary manager is not subscribed to DataChanged or DataSaved.
            _configurationManager = new ConfigurationManager(this);
        }

        /// <summary>
        /// Obsolete!! Restore original (recording server) ConfigurationManager. Use only for SystemConfigurationControl !!!
        /// Before restoring the original ConfigurationManager : Dataset.Merge replace the maintained ConfigurationManager Dataset !!!
        /// </summary>
        void IServerConfigurationManager.RestoreOriginalConfigurationManager()
        {
            // Restoring only happens after a temporary manager was created; otherwise this call
            // does nothing.
            if (_savedConfigurationManager != null)
            {
                _configurationManager!.Dispose();
                _configurationManager = _savedConfigurationManager;
                _savedConfigurationManager = null;
            }
        }
        #endregion

        /// <summary>
        /// Definition of tables to be used when loading Security Settings.
        /// </summary>
        [Flags]
        public enum SecurityDataTables
        {
            /// <summary>
            /// Table does not exist
            /// </summary>
            None = 0x0,

            /// <summary>
            /// Table to store attributes
            /// </summary>
            Attributes = 0x1,

            /// <summary>
            /// Table to store applications
            /// </summary>
            Application = 0x2,

            /// <summary>
            /// Table to store device permission data
            /// </summary>
            Device = 0x4,

            /// <summary>
            /// The permissions on the enterprise servers (260's enterprise servers dialog).
            /// </summary>
            EnterpriseServers = 0x8,

            /// <summary>
            /// Table to store camera view setup
            /// </summary>
            Matrix = 0x10,

            /// <summary>
            /// Table to store which servers which are registered
            /// </summary>
            RegisteredServers = 0x20,

            /// <summary>
            /// Table to store Smart Wall permissions
            /// </summary>
            ViewGroups = 0x40
        }
    }
}
