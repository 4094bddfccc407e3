/*
 * Client-side communication hub that talks to a server through a ServerProxy set by Connect. A
 * background thread started by the constructor polls GetResponses with a 2-second timeout. It
 * raises CommunicationStatus on each connected or disconnected transition, hands every response to
 * ResponseReceived, records it in PendingUpdates and wakes any caller blocked in
 * WaitForServerResponse on the same token. Every method that calls the proxy uses the same loop:
 * one attempt, then at most one Reconnect and retry, then a ServerCommunicationException.
 * RefreshOfflineManagers loads configuration and security managers whose change and save events
 * are relayed outward. The Update methods send only their changed rows, after stamping
 * LastModified.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using VideoOS.Common;
using VideoOS.Diagnostics.Logging;
using VideoOS.Shared.Commands;
using VideoOS.Shared.CommandHandling;
using VideoOS.Shared.Configuration;
using VideoOS.Shared.Internal;
using VideoOS.Shared.Log;
using VideoOS.Shared.Notification;
using VideoOS.Shared.Security;

namespace VideoOS.Shared
{
    #region ResponseReceivedEventArgs class
    /// <summary>
    /// Event argument class that contains the commands response
    /// </summary>
    public class ResponseReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds one polled response; each response dispatched by the polling thread gets its own
        /// args instance, and nothing reassigns this field after construction.
        /// </summary>
        private Response _response;
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="response"></param>
        public ResponseReceivedEventArgs(Response response)
        {
            _response = response;
        }
        /// <summary>
        /// Get the response
        /// </summary>
        public Response Response
        {
            get { return _response; }
        }
    }
    #endregion

    /// <summary>
    /// The main com class in the API for client communication.
    /// </summary>
    public class ServerManager
    {
        /// <summary>
        /// Static, so all ServerManager instances write to the same logger; GetResponses is the one
        /// proxy wrapper that does not log its failures here.
        /// </summary>
        public static readonly ILog Logger = LogManager.GetLogger("ServerManager");
        /// <summary>
        /// Pre-incremented in the constructor, so instances get 1-based sequence numbers in
        /// _instance: the first ServerManager gets 1, the second 2.
        /// </summary>
        private static int _instanceCounter = 0;

        /// <summary>
        /// Event that tells about the current state of communications with server/recorder
        /// </summary>
        public event EventHandler<CommStatusEventArgs> CommunicationStatus;
        /// <summary>
        /// Event that happens when responses are received from server/recorder
        /// </summary>
        public event EventHandler<ResponseReceivedEventArgs> ResponseReceived;
        /// <summary>
        /// Event that happens when properties are changed
        /// </summary>
        public event EventHandler<DataRowChangeEventArgs> DataChangedEvent;
        /// <summary>
        /// Event that happens when data managed by the 'PlayerConfiguation' class has been saved as settings.
        /// </summary>
        public event EventHandler<EventArgs> DataSavedEvent;

        /// <summary>
        /// Kept after Connect so Reconnect can build a new proxy with the same settings.
        /// </summary>
        private ConnectionInfo _connectionInfo;
        /// <summary>
        /// Passed as the first argument of every proxy SendCommand and GetResponses call; it comes
        /// from the constructor and is not changed afterwards.
        /// </summary>
        private Guid _instanceId;

        /// <summary>
        /// Fed from two sides: SaveConfigurationManager registers the hardware, device and recorder
        /// ids a command touches, and the polling thread adds every arriving response; how the two
        /// are combined is decided inside PendingUpdates.
        /// </summary>
        private PendingUpdates _pendingUpdates = new PendingUpdates();
        /// <summary>
        /// Set by RefreshOfflineManagers; while set, its DataChangedEvent and DataSavedEvent are
        /// wired to this instance's DataChanged and DataSaved relays, and Dispose unwires and
        /// clears it.
        /// </summary>
        private SecurityManager _OfflineSecurityManager;
        /// <summary>
        /// Same lifecycle as the security manager field above; UpdateConfigurationManager saves
        /// from it and returns the command token of that save.
        /// </summary>
        private VideoOS.Shared.Configuration.ConfigurationManager _OfflineConfigurationManager;

        /// <summary>
        /// Receives the sequence number from _instanceCounter once, in the constructor.
        /// </summary>
        private int _instance;

        /// <summary>
        /// Serializes Connect, Reconnect and Disconnect, so a reconnect cannot bring back a proxy
        /// that Disconnect has just cleared, because Reconnect checks for null inside the same
        /// lock.
        /// </summary>
        private object connectionLock = new object();
        /// <summary>
        /// Volatile because Dispose sets it on one thread while the polling loop reads it on
        /// another; once true, the loop exits at its next check.
        /// </summary>
        private volatile bool _isDisposing = false;

        /// <summary>
        /// Volatile so the polling thread sees Connect and Disconnect without locking. Null means
        /// disconnected: the polling loop idles, and a remote call throws inside its try, Reconnect
        /// returns false, and the caller gets a ServerCommunicationException.
        /// </summary>
        private volatile ServerProxy _serverProxy;

        /// <summary>
        /// Background thread, so it does not keep the process alive; Dispose waits at most 500 ms
        /// for it.
        /// </summary>
        private Thread serverCommThread;

        /// <summary>
        /// Maps a command token to the object a caller is waiting on. It is synchronized because
        /// caller threads add entries in WaitForServerResponse while the polling thread removes
        /// them.
        /// </summary>
        private Hashtable waitForCommands = Hashtable.Synchronized(new Hashtable());

        #region Private classes

        /// <summary>
        /// Monitor target for one waiting caller: WaitForServerResponse waits on it, and
        /// CheckForResponsesInWaitQueue pulses it when a response with the same token arrives.
        /// </summary>
        public class CommandTokenWaitObject
        {
            /// <summary>
            /// Compared with Response.Token when responses arrive, and used as the key of this
            /// object in waitForCommands.
            /// </summary>
            public Guid CommandToken;

            public CommandTokenWaitObject(Guid commandToken)
            {
                CommandToken = commandToken;
            }
        }

        #endregion
        #region Public properties and methods
        #region General

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instanceId"></param>
        public ServerManager(Guid instanceId)
        {
            _instanceId = instanceId;
            _instance = ++_instanceCounter;

            // The polling thread starts here, before Connect is called; until a proxy exists it
            // only sleeps in 100 ms steps.
            serverCommThread = new Thread(new ThreadStart(ThreadEntryCheckForResponses));
            serverCommThread.Name = "Server Communication Thread";
            serverCommThread.Priority = ThreadPriority.BelowNormal;
            serverCommThread.IsBackground = true;
            serverCommThread.Start();
        }

        /// <summary>
        /// Called from class using this class to let cleanup occur.
        /// </summary>
        public virtual void Dispose()
        {
            // Set first so the polling loop, which checks it every iteration and again right after
            // each GetResponses, stops at its next check.
            _isDisposing = true;
            // The wait is bounded at 500 ms, shorter than the 2-second poll timeout, so Dispose
            // goes on even if the thread has not finished yet.
            serverCommThread.Join(500);
            // Handlers are removed before the fields are cleared, so the discarded managers no
            // longer reach DataChangedEvent or DataSavedEvent through this instance.
            if (_OfflineConfigurationManager != null)
            {
                _OfflineConfigurationManager.DataChangedEvent -= DataChanged;
                _OfflineConfigurationManager.DataSavedEvent -= DataSaved;
                _OfflineConfigurationManager = null;
            }
            if (_OfflineSecurityManager != null)
            {
                _OfflineSecurityManager.DataChangedEvent -= DataChanged;
                _OfflineSecurityManager.DataSavedEvent -= DataSaved;
                _OfflineSecurityManager = null;
            }
        }

        /// <summary>
        /// Information about connection to the server.
        /// </summary>        
        public ConnectionInfo ConnectionInfo
        {
            get
            {
                return _connectionInfo;
            }
        }

        /// <summary>
        /// Connect to the server. This will establish communication over TCP and verify that communication is working.
        /// </summary>
        /// <param name="connectionInfo"></param>
        /// <exception cref="System.IO.EndOfStreamException">Problem connecting to server.</exception>
        public void Connect(ConnectionInfo connectionInfo)
        {
            lock (connectionLock)
            {
                _connectionInfo = connectionInfo;
                // Replaces any current proxy; the polling thread uses the new one from its next
                // loop iteration.
                _serverProxy = ConnectionPoint.GetServerProxy(_connectionInfo, "Administration");
            }
        }

        /// <summary>
        /// Returns true only when a proxy exists and has been rebuilt from the saved
        /// ConnectionInfo. After Disconnect it returns false, so the retry loops give up instead of
        /// reconnecting on their own. An exception from GetServerProxy propagates to
        /// ServerReconnectAttempt, which turns it into false.
        /// </summary>
        private bool Reconnect()
        {
            lock (connectionLock)
            {
                if (_serverProxy != null)
                {
                    _serverProxy = ConnectionPoint.GetServerProxy(_connectionInfo, "Administration");
                    return true;
                }
            }
            return false;
        }

        public void Disconnect()
        {
            lock (connectionLock)
            {
                // With the proxy cleared, the polling thread reports disconnected once and idles,
                // and later remote calls fail without reconnecting.
                _serverProxy = null;
            }
        }

        #region check for responses

        /// <summary>
        /// serverConnected holds the last state reported through CommunicationStatus, so each
        /// transition raises the event only once. The loop polls while a proxy exists; an exception
        /// reports disconnected and backs off 250 ms, and a missing proxy reports disconnected and
        /// sleeps 100 ms.
        /// </summary>
        public void ThreadEntryCheckForResponses()
        {
            bool serverConnected = false;
            bool initialStatus = true;

            while (!_isDisposing)
            {
                if (_serverProxy != null)
                {
                    try
                    {
                        // Reports connected as soon as a proxy exists and someone listens, even
                        // before the first poll succeeds. If nobody has subscribed yet,
                        // initialStatus stays true, so a later subscriber still gets this first
                        // event.
                        if (initialStatus && (CommunicationStatus != null))
                        {
                            initialStatus = false;
                            serverConnected = true;
                            // The handler is checked again because another thread can remove it
                            // between the outer check and the call.
                            if (CommunicationStatus != null)
                                CommunicationStatus(this, new CommStatusEventArgs(serverConnected));
                        }
                        // The timeout is 2 seconds. GetResponses already retries once after a
                        // reconnect, so an exception here means that the reconnect or the retry
                        // also failed.
                        Response[] responses = GetResponses(new TimeSpan(0, 0, 0, 2, 0));
                        // Skips dispatching when Dispose started while this thread was waiting for
                        // responses.
                        if (_isDisposing) break;

                        // Reports the return after an outage: a poll throws and false is reported,
                        // a later poll succeeds, and true is reported here.
                        if ((!serverConnected) && (CommunicationStatus != null))
                        {
                            serverConnected = true;
                            if (CommunicationStatus != null)
                                CommunicationStatus(this, new CommStatusEventArgs(serverConnected));
                        }

                        if (responses != null)
                        {
                            // Each response goes to event listeners first, then to PendingUpdates,
                            // then to the waiting caller. A caller woken from
                            // WaitForServerResponse therefore finds the response already recorded
                            // and already seen by ResponseReceived handlers.
                            foreach (Response response in responses)
                            {
                                if (ResponseReceived != null)
                                    ResponseReceived(this, new ResponseReceivedEventArgs(response));

                                _pendingUpdates.AddResponse(response);
                                CheckForResponsesInWaitQueue(response.Token);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // An exception raised during Dispose ends the loop without a status event.
                        if (_isDisposing) break;
                        // Any exception counts as a lost connection here, including one thrown by
                        // a ResponseReceived handler or by PendingUpdates, not only one from the
                        // proxy.
                        if ((serverConnected) && (CommunicationStatus != null))
                        {
                            serverConnected = false;
                            if (CommunicationStatus != null)
                                CommunicationStatus(this, new CommStatusEventArgs(serverConnected));
                        }
                        // Short back-off before the next poll, which again includes GetResponses'
                        // own reconnect attempt.
                        Thread.Sleep(250);
                    }
                }
                else
                {
                    // Proxy cleared by Disconnect: report disconnected once if connected was the
                    // last state reported.
                    if ((serverConnected) && (CommunicationStatus != null))
                    {
                        serverConnected = false;
                        if (CommunicationStatus != null)
                            CommunicationStatus(this, new CommStatusEventArgs(serverConnected));
                    }
                    Thread.Sleep(100);
                }
            }
        }

        public PendingUpdates PendingUpdates
        {
            get { return _pendingUpdates; }
        }
        public bool WaitForServerResponse(Guid commandToken)
        {
            // Default timeout is 20 seconds.
            return WaitForServerResponse(commandToken, new TimeSpan(0, 0, 0, 20, 0));
        }
        /// <summary>
        /// Returns true if a response with this token arrived before the timeout, false otherwise.
        /// The token must be registered before its response comes in, because only entries already
        /// in waitForCommands are woken. Hashtable.Add throws ArgumentException if the same token
        /// is already being waited on.
        /// </summary>
        public bool WaitForServerResponse(Guid commandToken, TimeSpan timeout)
        {
            CommandTokenWaitObject ctwo = new CommandTokenWaitObject(commandToken);
            waitForCommands.Add(commandToken, ctwo);

            bool result;
            // Monitor.Wait needs the lock held; it releases the lock while waiting and takes it
            // again before returning.
            lock (ctwo)
            {
                result = Monitor.Wait(ctwo, timeout);
            }
            return result;
        }
        private void CheckForResponsesInWaitQueue(Guid commandToken)
        {
            // Iterates over a clone so that removing the entry below does not break the
            // enumeration; only the first entry with a matching token is handled.
            foreach (CommandTokenWaitObject ctwo in ((Hashtable)waitForCommands.Clone()).Values)
            {
                if (ctwo.CommandToken == commandToken)
                {
                    // Monitor.Pulse must be called while holding the lock on the same object the
                    // waiter is waiting on.
                    lock (ctwo)
                    {
                        Monitor.Pulse(ctwo);
                        waitForCommands.Remove(ctwo.CommandToken);
                        return;
                    }
                }
            }

        }
        #endregion

        #region communication with server(s)

        /// <summary>
        /// Send a command to the server. This method can be used by normal client software, but is aimed at software with extensions.
        /// </summary>
        /// <param name="command"></param>
        public void SendCommand(Command command)
        {
            Logger.LogDebug("SendCommand : {0}", command.GetType());

            // Retry pattern used by every remote method here. On the first failure Reconnect runs;
            // if it rebuilt the proxy, retried becomes true and the same command is sent again. A
            // second failure, or a reconnect that returns false, throws at once.
            bool retried = false;
            while (true)
            {
                try
                {
                    _serverProxy.SendCommand(_instanceId, command);
                }
                catch (Exception ex)
                {
                    Logger.LogError("SendCommand error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    // ServerCommunicationError passes an existing ServerCommunicationException
                    // through and wraps any other exception.
                    throw ServerCommunicationError("SendCommand", ex);
                }
                // The loop is left here only after a successful call.
                break;
            }
        }
        /// <summary>
        /// Get responses from the server from time to time. Responses are sent as notifications to commands/requests made by clients (Login responses, authentication requests, support data, etc). This method can be used by normal client software, but is aimed at software with extensions.
        /// </summary>
        /// <param name="timeout"></param>
        private Response[] GetResponses(TimeSpan timeout)
        {
            // Same single-retry loop as SendCommand, without logging; it is called only by the
            // polling thread, and the timeout is handed straight to the proxy.
            bool retried = false;
            Response[] retval;

            while (true)
            {
                try
                {
                    // May be null; the polling loop checks for null before dispatching.
                    retval = _serverProxy.GetResponses(_instanceId, timeout);
                }
                catch (Exception ex)
                {
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("GetResponses", ex);
                }
                break;
            }
            return retval;
        }

        #endregion

        #region Support methods for common configuration and security data

        /// <summary>
        /// Get an XML string describing the current user login token as well as all user roles.
        /// </summary>
        /// <returns>
        /// An Xml string describing the security token
        /// </returns>
        public string GetSecurityTokenXml()
        {
            Logger.LogDebug("GetSecurityTokenXml");

            // The XML comes straight from the proxy; this wrapper adds only logging and the single
            // reconnect retry.
            bool retried = false;
            string retval;

            while (true)
            {
                try
                {
                    retval = _serverProxy.GetSecurityTokenXml();
                }
                catch (Exception ex)
                {
                    Logger.LogError("GetSecurityTokenXml error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("GetSecurityTokenXml", ex);
                }
                break;
            }
            return retval;
        }

        #endregion

        /// <summary>
        /// Get a new client version of the configuration manager
        /// </summary>
        protected ConfigurationManager GetConfigurationManager()
        {
            Logger.LogDebug("GetConfigurationManager");

            bool retried = false;
            ConfigurationManagerDataTransferObject configurationManagerDataTransferObject;
            ConfigurationManager retval;

            while (true)
            {
                try
                {
                    // Fetching and building the manager are both inside the try, so a failure
                    // while building the ConfigurationManager also leads to a reconnect and a
                    // fresh fetch.
                    configurationManagerDataTransferObject = _serverProxy.GetConfigurationManagerDto();
                    retval = new ConfigurationManager(configurationManagerDataTransferObject.DataSet);
                }
                catch (Exception ex)
                {
                    Logger.LogError("GetConfigurationManager error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("GetConfigurationManager", ex);
                }
                break;
            }
            return retval;
        }

        /// <summary>
        /// Writes UtcNow into LastModified on rows of origDataSet. changes holds the modified rows,
        /// and is null when nothing was modified. A keyed table matches each changed row to its
        /// original by key: a changed row with key X leads to Find([X]), and that original row gets
        /// the timestamp. A table without a key scans the original rows instead.
        /// </summary>
        private void UpdateLastModified(DataSet origDataSet, DataSet changes)
        {
            if (changes == null)
                return;

            // For each data table
            foreach (DataTable tableChanges in changes.Tables)
            {
                // unless there are no rows to be updated.
                if (tableChanges.Rows.Count > 0)
                {
                    // Go the "real" data table
                    DataTable table = origDataSet.Tables[tableChanges.TableName];

                    // If the table has a LastModified column
                    if (tableChanges.Columns.Contains("LastModified"))
                    {
                            // Rows.Find needs a primary key, so this path is used only when the
                            // change table has at least one key column.
                            DataColumn[] pkColumns = tableChanges.PrimaryKey;
                            if (pkColumns != null && pkColumns.Length > 0)
                            {
                                // foreach row that has changes
                                foreach (DataRow changedRow in tableChanges.Rows)
                                {
                                    if (changedRow.RowState == DataRowState.Modified)
                                    {
                                        // Create array with key value(s).
                                        var findValues = new List<object>();
                                        foreach (DataColumn key in pkColumns)
                                        {
                                            // Key values are collected in PrimaryKey column order,
                                            // which is the order Rows.Find expects for a composite
                                            // key.
                                            findValues.Add(changedRow[key]);
                                        }
                                        // Find row in original data table based on key.
                                        DataRow row = table.Rows.Find(findValues.ToArray());
                                        // Set current time in UTC as LastModified on the row
                                        row["LastModified"] = DateTime.UtcNow;
                                    }
                                }
                            }
                            else
                            {
                                // foreach row that has changes
                                foreach (DataRow changedRow in table.Rows)
                                {
                                    // Without a key, a change row cannot be matched, so each row
                                    // of the original table still in Modified state is stamped
                                    // directly.
                                    if (changedRow.RowState == DataRowState.Modified)
                                    {
                                        // Set current time in UTC as LastModified on the row
                                        changedRow["LastModified"] = DateTime.UtcNow;
                                    }
                                }
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Save a configuration manager to the recorder/server
        /// </summary>
        /// <param name="configurationManager"></param>
        /// <returns></returns>
        protected Guid SaveConfigurationManager(ConfigurationManager configurationManager)
        {
            Logger.LogDebug("SaveConfigurationManager");

            bool retried = false;
            // Stamping runs before GetChanges below, so the new LastModified values are part of
            // the change set that is sent.
            UpdateLastModified(configurationManager.Dataset,
                               configurationManager.Dataset.GetChanges(DataRowState.Modified));
            // GetChanges without a filter takes added, deleted and modified rows.
            VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet dataSet =
                (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet)configurationManager.Dataset.GetChanges();
            // Nothing changed: no command is sent, no pending updates are registered, and
            // Guid.Empty is returned.
            if (dataSet == null)
                return Guid.Empty;
            
            // Its Token is returned to the caller for WaitForServerResponse and keys the pending
            // updates registered below; the polling thread compares it with Response.Token.
            Command command =
                new UpdateConfigurationManagerCommand(new ConfigurationManagerDataTransferObject(dataSet));

            // Only modified rows of these three tables get pending updates; added or deleted
            // hardware, devices and recorders are still sent in the command but are not
            // registered.
            DataTable hardwareTable = configurationManager.Dataset.Hardware.GetChanges(DataRowState.Modified);
            DataTable deviceTable = configurationManager.Dataset.Devices.GetChanges(DataRowState.Modified);
            DataTable recorderTable = configurationManager.Dataset.Recorders.GetChanges(DataRowState.Modified);

            //Add pending updates for the changed hardware if any
            if (hardwareTable != null)
            {
                foreach (DataRow hardwareRow in hardwareTable.Rows)
                {
                    // The id column is read through ToString and parsed as a Guid, giving one
                    // pending update per row, tagged with the type it concerns.
                    _pendingUpdates.Add(command.Token, new Guid(hardwareRow["IDHardware"].ToString()),
                                        typeof(IPHardware));
                }
            }

            //Add pending updates for the changed device if any
            if (deviceTable != null)
            {
                foreach (DataRow deviceRow in deviceTable.Rows)
                {
                    _pendingUpdates.Add(command.Token, new Guid(deviceRow["IDDevice"].ToString()), typeof(Device));
                }
            }

            //Add pending updates for the changed recorder if any
            if (recorderTable != null)
            {
                foreach (DataRow recorderRow in recorderTable.Rows)
                {
                    _pendingUpdates.Add(command.Token, new Guid(recorderRow["IDRecorder"].ToString()),
                                        typeof(Recorder));
                }
            }

            // SendCommand already retries once after a reconnect, and this outer loop can
            // reconnect and call it again, so one save can try up to four sends. An existing
            // ServerCommunicationException is passed on unchanged.
            while (true)
            {
                try
                {
                    SendCommand(command);
                }
                catch (Exception ex)
                {
                    Logger.LogError("UpdateConfigurationManager error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("UpdateConfigurationManager", ex);
                }
                break;
            }

            // Runs only after the send succeeded. On failure the local changes stay pending and
            // the next save sends them again; afterwards the next call returns Guid.Empty until
            // something is edited.
            configurationManager.Dataset.AcceptChanges();
            return command.Token;
        }

        /// <summary>
        /// Get a new client version of the security manager
        /// </summary>
        protected SecurityManager GetSecurityManager()
        {
            Logger.LogDebug("GetSecurityManager");

            bool retried = false;
            SecurityManagerDataTransferObject securityManagerDataTransferObject;
            SecurityManager retval;

            while (true)
            {
                try
                {
                    // As in GetConfigurationManager, a failure while building the SecurityManager
                    // also takes the reconnect-and-retry path.
                    securityManagerDataTransferObject = _serverProxy.GetSecurityManagerDto();
                    retval = new SecurityManager(securityManagerDataTransferObject.DataSet);
                }
                catch (Exception ex)
                {
                    Logger.LogError("GetSecurityManager error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("GetSecurityManager", ex);
                }
                break;
            }
            return retval;
        }

        /// <summary>
        /// Save a security manager to the recorder/server
        /// </summary>
        /// <param name="securityManager"></param>
        protected void SaveSecurityManager(SecurityManager securityManager)
        {
            // Same steps as SaveConfigurationManager, but it registers no pending updates and
            // returns no token.
            Logger.LogDebug("UpdateSecurityManager");

            bool retried = false;
            UpdateLastModified(securityManager.Dataset, securityManager.Dataset.GetChanges(DataRowState.Modified));
            VideoOS.Shared.Security.DataSet.SecurityDataset dataSet =
                (VideoOS.Shared.Security.DataSet.SecurityDataset)securityManager.Dataset.GetChanges();
            // No changes to send, so no command is created.
            if (dataSet == null)
                return;

            Command command = new UpdateSecurityManagerCommand(new SecurityManagerDataTransferObject(dataSet));

            while (true)
            {
                try
                {
                    SendCommand(command);
                }
                catch (Exception ex)
                {
                    Logger.LogError("UpdateSecurityManager error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("UpdateSecurityManager", ex);
                }
                break;
            }

            // Runs only after a successful send, so failed changes stay pending for the next save.
            securityManager.Dataset.AcceptChanges();
        }


        /// <summary>
        /// Get installed codecs on the server
        /// </summary>
        /// <returns></returns>
        public ArrayList GetInstalledCodecs()
        {
            Logger.LogDebug("GetInstalledCodecs");

            bool retried = false;
            ArrayList retval;

            while (true)
            {
                try
                {
                    // The list is returned as the proxy delivers it; its element types are not
                    // checked here.
                    retval = _serverProxy.GetInstalledCodecs();
                }
                catch (Exception ex)
                {
                    Logger.LogError("GetInstalledCodecs error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("GetInstalledCodecs", ex);
                }
                break;
            }
            return retval;
        }

        /// <summary>
        /// Send a mail via the server
        /// </summary>
        /// <param name="mailGeneratorData"></param>
        /// <returns></returns>
        public string SendMail(MailGeneratorData mailGeneratorData)
        {
            Logger.LogDebug("SendMail");

            bool retried = false;
            string retval;

            while (true)
            {
                try
                {
                    // The returned string is whatever the proxy's SendMail returns; this method
                    // does not interpret it.
                    retval = _serverProxy.SendMail(mailGeneratorData);
                }
                catch (Exception ex)
                {
                    Logger.LogError("SendMail error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("SendMail", ex);
                }
                break;
            }
            return retval;
        }

        /// <summary>
        /// Look at the smart client installation configuration file and generate license activation request.
        /// </summary>
        /// <returns>XML License request description</returns>
        public byte[] GetLicenseRequestFromConfiguration()
        {
            Logger.LogDebug("GetLicenseRequestFromConfiguration");

            bool retried = false;
            byte[] retval;

            while (true)
            {
                try
                {
                    // Raw bytes from the proxy, passed through unchanged.
                    retval = _serverProxy.GetLicenseRequestFromConfiguration();
                }
                catch (Exception ex)
                {
                    Logger.LogError("GetLicenseRequestFromConfiguration error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("GetLicenseRequestFromConfiguration", ex);
                }
                break;
            }
            return retval;
        }

         /// <summary>
        /// Visit a web server via an URL using the current user's security and return an html page as raw data
        /// </summary>
        /// <returns></returns>
        public byte[] RequestWebPage(string relativeUrl, string queryString, bool includeExternalFiles)
        {
            Logger.LogDebug("RequestWebPage");

            bool retried = false;
            byte[] retval;

            while (true)
            {
                try
                {
                    // All three arguments go to the proxy unchanged; any URL handling happens
                    // behind the proxy.
                    retval = _serverProxy.RequestWebPage(relativeUrl, queryString, includeExternalFiles);
                }
                catch (Exception ex)
                {
                    Logger.LogError("RequestWebPage error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("RequestWebPage", ex);
                }
                break;
            }
            return retval;
        }

        /// <summary>
        /// Query selected log entries from a server
        /// </summary>
        /// <param name="logQuery"></param>
        /// <returns></returns>
        public LogQueryResult QueryLog(LogQuery logQuery)
        {
            Logger.LogDebug("QueryLog");

            bool retried = false;
            LogQueryResult retval;

            while (true)
            {
                try
                {
                    // The query object is passed through; the result is not checked for null.
                    retval = _serverProxy.QueryLog(logQuery);
                }
                catch (Exception ex)
                {
                    Logger.LogError("QueryLog error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("QueryLog", ex);
                }
                break;
            }
            return retval;
        }

        /// <summary>
        /// Query and export selected log entries from a server as a bytestream
        /// </summary>
        /// <param name="logQuery"></param>
        /// <param name="codePage"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public byte[] QueryLogExport(LogQuery logQuery, int codePage, System.Globalization.CultureInfo culture)
        {
            Logger.LogDebug("QueryLogExport");

            bool retried = false;
            byte[] retval;

            while (true)
            {
                try
                {
                    // codePage and culture are passed to the proxy unchanged; the bytes returned
                    // are not decoded here.
                    retval = _serverProxy.QueryLogExport(logQuery, codePage, culture);
                }
                catch (Exception ex)
                {
                    Logger.LogError("QueryLogExport error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("QueryLogExport", ex);
                }
                break;
            }
            return retval;
        }

        /// <summary>
        /// Retrieve a list of available filter values for requested filter
        /// </summary>
        /// <param name="logFilter"></param>
        /// <returns></returns>
        public string[] QueryLogFilter(LogFilter logFilter)
        {
            Logger.LogDebug("QueryLogFilter");

            bool retried = false;
            string[] retval;

            while (true)
            {
                try
                {
                    // Returns the proxy's array as it is; an empty or null result reaches the
                    // caller unchanged.
                    retval = _serverProxy.QueryLogFilter(logFilter);
                }
                catch (Exception ex)
                {
                    Logger.LogError("QueryLogFilter error: {0}", ex);
                    if (!retried && ServerReconnectAttempt(ex))
                    {
                        retried = true;
                        continue;
                    }
                    throw ServerCommunicationError("QueryLogFilter", ex);
                }
                break;
            }
            return retval;
        }

        /// <summary>
        /// ex is not examined, so every kind of failure leads to a reconnect attempt. Any exception
        /// from Reconnect becomes false, and the calling loop then throws the original error.
        /// </summary>
        private bool ServerReconnectAttempt(Exception ex)
        {
            try
            {
                return Reconnect();
            }
            catch (Exception)
            {
                return false;
            }
        }

        private ServerCommunicationException ServerCommunicationError(string methodName, Exception innerException)
        {
            // Prevents double wrapping: when a nested call such as SendCommand inside
            // SaveConfigurationManager has already thrown a ServerCommunicationException, it
            // passes through with its first method name.
            ServerCommunicationException retval = innerException as ServerCommunicationException;
            if (retval != null)
            {
                return retval;
            }
            return new ServerCommunicationException(methodName, String.Empty, innerException);
        }

        /// <summary>
        /// Refresh _offlineConfigurationManager and _offlineSecurityManager
        /// </summary>
        public void RefreshOfflineManagers()
        {
            // Both managers are fetched before any field changes, so if either fetch throws, the
            // current offline managers and their subscriptions stay as they were.
            SecurityManager tempSecurityManager = GetSecurityManager();
            VideoOS.Shared.Configuration.ConfigurationManager tempConfigurationManager = GetConfigurationManager();

            // Old handlers are detached before the field is replaced, so repeated refreshes never
            // leave a manager subscribed twice or an old one still relaying.
            if (_OfflineConfigurationManager != null)
            {
                _OfflineConfigurationManager.DataChangedEvent -= DataChanged;
                _OfflineConfigurationManager.DataSavedEvent -= DataSaved;
            }
            _OfflineConfigurationManager = tempConfigurationManager;
            _OfflineConfigurationManager.DataChangedEvent += DataChanged;
            _OfflineConfigurationManager.DataSavedEvent += DataSaved;

            if (_OfflineSecurityManager != null)
            {
                _OfflineSecurityManager.DataChangedEvent -= DataChanged;
                _OfflineSecurityManager.DataSavedEvent -= DataSaved;
            }
            _OfflineSecurityManager = tempSecurityManager;
            _OfflineSecurityManager.DataChangedEvent += DataChanged;
            _OfflineSecurityManager.DataSavedEvent += DataSaved;
        }

        /// <summary>
        /// Get the configuration manager containing data about hardware and devices
        /// </summary>
        /// <value></value>
        public ConfigurationManager OffLineConfigurationManager
        {
            get { return _OfflineConfigurationManager; }
        }

        /// <summary>
        /// Returns the security manager which assorts the user accounts, roles and associated security
        /// </summary>
        /// <value></value>
        public SecurityManager OffLineSecurityManager
        {
            get { return _OfflineSecurityManager; }
        }

        /// <summary>
        /// Check wether the system is dirty. The Dirty flag is set when the user configures the system and is reset whenever the configuration is saved.
        /// </summary>
        public bool IsOfflineManagersDirty()
        {
            // A missing manager counts as clean, so before the first refresh this returns false.
            bool configurationManagerDirty = false;
            if (_OfflineConfigurationManager != null)
                configurationManagerDirty = _OfflineConfigurationManager.IsDirty;

            bool securityManagerDirty = false;
            if (_OfflineSecurityManager != null)
                securityManagerDirty = _OfflineSecurityManager.IsDirty;

            return configurationManagerDirty || securityManagerDirty;
        }

        /// <summary>
        /// Save the hardware/device configuration
        /// </summary>
        public Guid UpdateConfigurationManager()
        {
            // Requires RefreshOfflineManagers to have run; with no offline manager, reading
            // IsDirty throws.
            if (_OfflineConfigurationManager.IsDirty)
            {
                Guid cmdToken = SaveConfigurationManager(_OfflineConfigurationManager);
                // Reached only if the save returned without throwing. Guid.Empty is returned both
                // when the manager is not dirty and when SaveConfigurationManager found no changes
                // to send.
                _OfflineConfigurationManager.DataSaved(null, null);
                return cmdToken;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Save the security configuration
        /// </summary>
        public void UpdateSecurityManager()
        {
            // Same precondition as UpdateConfigurationManager: RefreshOfflineManagers must have
            // run first.
            if (_OfflineSecurityManager.IsDirty)
            {
                SaveSecurityManager(_OfflineSecurityManager);
                _OfflineSecurityManager.DataSaved(null, null);
            }
        }

        /// <summary>
        /// Triggered when DataChanged event happen in _offlineConfigurationManager or _offlineSecurityManager
        /// </summary>
        /// <param name="sender">the object that sent this event</param>
        /// <param name="e">DataRowChangeEventArgs giving more detail information</param>
        public void DataChanged(object sender, DataRowChangeEventArgs e)
        {
            // Action is a flags value; the event is relayed only if one of the Delete, Change,
            // Rollback or Add bits is set, so actions such as Commit or Nothing are dropped.
            if ((e.Action & (DataRowAction.Delete | DataRowAction.Change | DataRowAction.Rollback | DataRowAction.Add)) == 0)
                return;

            // sender is forwarded unchanged, so handlers see which offline manager raised the
            // change, not this ServerManager.
            if (DataChangedEvent != null)
                DataChangedEvent(sender, e);
        }

        /// <summary>
        /// Triggered when DataSaved event happen in _offlineConfigurationManager or _offlineSecurityManager
        /// </summary>
        /// <param name="sender">the object that sent this event</param>
        /// <param name="e">EventArgs</param>
        public void DataSaved(object sender, EventArgs e)
        {
            // Relayed without filtering; sender is again the offline manager that raised
            // DataSavedEvent.
            if (DataSavedEvent != null)
                DataSavedEvent(sender, e);
        }
        #endregion
        #endregion
    }
}
