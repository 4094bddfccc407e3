using ChannelTypes = VideoOS.Mobile.Portable.MetaChannel.ChannelTypes;
using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using System;
using System.Collections;
using System.Collections.Generic;

using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.VideoChannel;
using VideoOS.Mobile.Encryption;
using VideoOS.Mobile.AdvancedThreading;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.SDK.Server.TCP;
using VideoOS.Mobile.SDK.Server.HTTP;
using VideoOS.Mobile.MetaChannel.CommEnties;
using System.Threading;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Log;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// The API for interacting with the MeltaLio Mobile server.
    /// 
    /// The constructor connects the instance to the MeltaLio Mobile server.
    /// Then the application can use the methods of the
    /// object to request that the data be returned.  When
    /// shutting down, the application should cleanly disconnect from the MeltaLio 
    /// Mobile server by calling Dispose(). 
    ///
    /// A disposed instance can not be used again; to reconnect, create a new instance.
    /// The server can not close the connection to the client,
    /// so the client should periodic request status
    /// from the server to ensure the communication is up and running.
    /// 
    /// </summary>
    public class Connection : ISyncServer, ISyncMode, IErrorResult, ISyncExport, IAsyncExport, IDisposable, VideoOS.Mobile.Portable.Interfaces.IControl, IConnection, IConnectionEndPoint, IAsyncServer, IAsyncMode, IAsyncModeCallback
    {
        /// <summary>
        /// Pairs a queued request with the async result that its response will complete.
        /// </summary>
        private class QueueEntry
        {
            public CommunicationEntry Entry;
            public CommandAsyncResult Result;
        }

        [VideoOS.Mobile.Portable.Utilities.Disposing(true)]
        private CycleThreadMember _thread;
        /// <summary>
        /// Filled by callers on any thread and drained by the worker thread, so every access takes
        /// a lock on the queue itself.
        /// </summary>
        private readonly Queue<QueueEntry> _commandsQueue;
        /// <summary>
        /// Requests already sent, keyed by their command number, until a response with that number
        /// arrives.
        /// </summary>
        private readonly Dictionary<uint, QueueEntry> _responsesQueue;
        /// <summary>
        /// Only the worker thread reads and increments this, so it needs no lock. Numbers are given
        /// in send order, not in the order callers enqueued.
        /// </summary>
        private uint _commandNumber;
        private IChannel _iChannel;

        private readonly string _ipAddress;
        private readonly uint _port;
        /// <summary>
        /// Heartbeat timing is measured from this value. It is updated only when a command is
        /// actually written to the channel.
        /// </summary>
        private DateTime _lastSendCommandTime;

        private readonly string _connectionID;
        private readonly DHEncryption _encryption;
        private readonly bool _plainAuthentication;


        private bool _disposed;

        /// <summary>
        /// The sync wrappers below block for up to the timeout. On a timeout, AsyncState is read
        /// from a result that never completed, so the cast value may be null.
        /// </summary>
        public GetServerStatusResponse GetServerStatus(TimeSpan timeout)
        {
            IAsyncResult result = GetServerStatus();
            ProcessResult(result, timeout);
            return (GetServerStatusResponse)result.AsyncState;
        }
        public bool ApplySettings(Dictionary<string, string> settings, TimeSpan timeout)
        {
            IAsyncResult result = ApplySettings(settings);
            ProcessResult(result, timeout);
            // Reports completion only. A completed request with a failed result still returns
            // true, so check Result for the outcome.
            return result.IsCompleted;
        }

        public GetConfigurationResponse GetConfiguration(string name, Guid id, TimeSpan timeout)
        {
            IAsyncResult result = GetConfiguration(name, id);
            ProcessResult(result, timeout);
            return (GetConfigurationResponse)result.AsyncState;
        }

        /// <summary>
        /// Result, ErrorMessage and ErrorCode are shared by every ProcessResult call. Concurrent
        /// requests overwrite each other's values, so read them right after the call they belong
        /// to.
        /// </summary>
        public Command.CommandResultTypes Result { get; private set; }
        public string ErrorMessage { get; private set; }
        public ErrorCodes ErrorCode { get; private set; }

        private ConnectResponse SendConnectCommand(string publicKey, TimeSpan timeout)
        {
            IAsyncResult result = SendConnectCommand(publicKey);
            ProcessResult(result, timeout);
            return (ConnectResponse)result.AsyncState;
        }

        private bool SendDisconnectCommand(TimeSpan timeout)
        {
            IAsyncResult result = SendDisconnectCommand();
            ProcessResult(result, timeout);
            // Success comes from the shared Result property, not from this request's own result
            // object.
            return Result == Command.CommandResultTypes.Success;
        }

        #region sync functions

        public bool LogIn(String username, String password, TimeSpan timeout)
        {
            IAsyncResult result = LogIn(username, password);
            ProcessResult(result, timeout);
            return Result == Command.CommandResultTypes.Success;
        }

        public Video RequestStream(VideoParams tVideoParams, TimeSpan timeout)
        {
            IAsyncResult result = RequestStream(tVideoParams);
            ProcessResult(result, timeout);
            return (Video)result.AsyncState;
        }

        public PushVideo RequestUploadStream(TimeSpan timeout)
        {
            IAsyncResult result = RequestUploadStream();
            ProcessResult(result, timeout);
            return (PushVideo)result.AsyncState;
        }

        public GetThumbnailResponse GetThumbnail(VideoParams tVideoParams, TimeSpan timeout)
        {
            IAsyncResult result = GetThumbnail(tVideoParams);
            ProcessResult(result, timeout);
            return (GetThumbnailResponse)result.AsyncState;
        }

        public GetSubItemsResponse GetSubItems(Guid itemId, TimeSpan timeout)
        {
            IAsyncResult result = GetSubItems(itemId);
            ProcessResult(result, timeout);
            return (GetSubItemsResponse)result.AsyncState;
        }

        /// <summary>
        /// This sends a status command rather than the live command, and reports only whether it
        /// succeeded.
        /// </summary>
        public bool LiveMessage(TimeSpan timeout)
        {
            IAsyncResult result = GetServerStatus();
            ProcessResult(result, timeout);
            return Result == Command.CommandResultTypes.Success;
        }

        public StartExportResponse StartExport(ExportParams pParams, TimeSpan timeout)
        {
            IAsyncResult result = StartExport(pParams);
            ProcessResult(result, timeout);
            return (StartExportResponse)result.AsyncState;
        }

        public GetExportResponse GetExport(Guid exportId, TimeSpan timeout)
        {
            IAsyncResult result = GetExport(exportId);
            ProcessResult(result, timeout);
            return (GetExportResponse)result.AsyncState;
        }

        public bool DeleteExport(Guid exportId, TimeSpan timeout)
        {
            IAsyncResult result = DeleteExport(exportId);
            ProcessResult(result, timeout);
            // As with ApplySettings, this is true whenever the request completed, even if the
            // server refused the delete.
            return result.IsCompleted;
        }

        #endregion

        #region async

        public IAsyncResult StartExport(ExportParams pParams)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.startexport);
            pParams.ConvertToCommand(ref command);
            return this.SendCommand(command);
        }

        public IAsyncResult GetExport(Guid exportId)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.getexport);
            command.InputParams.Add(new Parameter("ExportId", exportId.ToString()));
            return this.SendCommand(command);
        }

        public IAsyncResult DeleteExport(Guid exportId)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.deleteexport);
            command.InputParams.Add(new Parameter("ExportId", exportId.ToString()));
            return this.SendCommand(command);
        }

        /// <summary>
        /// The heartbeat runs only when this is true and the server gave a positive timeout.
        /// </summary>
        public bool RunHeartBeat { get; set; }

        /// <summary>
        /// Set from the connect response. Zero disables the heartbeat check.
        /// </summary>
        public int ConnectionTimeoutS { get; private set; }
        #endregion

        /// <summary>
        /// Class constructor, creates and sends the connect
        /// command to the server to establish the
        /// communication base.
        /// </summary>
        public Connection(ChannelTypes channelType, String ipAddress, uint port, TimeSpan timeout, bool plainAuthentication = false, string alias = "MeltaLioMobile/Communication")
        {
            // The queues and the channel must exist before Start, because the worker thread begins
            // dequeuing at once.
            _disposed = false;
            _commandNumber = 0;
            _commandsQueue = new Queue<QueueEntry>();
            _responsesQueue = new Dictionary<uint, QueueEntry>();
            _lastSendCommandTime = DateTime.Now;
            _encryption = new DHEncryption();
            // The key pair is created even for plain authentication. The public key is simply not
            // sent in that case.
            string publicKey = _encryption.GetPublicKey();
            _plainAuthentication = plainAuthentication;

            _ipAddress = ipAddress;
            _port = port;

            _thread = new CycleThreadMember(Run);
            _thread.Name = "Connection.Run";
            switch (channelType)
            {
                case ChannelTypes.TcpChannel:
                    _iChannel = new TcpChannel(ipAddress, port);
                    break;
                case ChannelTypes.HttpChannel:
                    _iChannel = new HttpChannel(ipAddress, port, alias);
                    break;
                case ChannelTypes.HttpSecureChannel:
                    _iChannel = new HttpSecureChannel(ipAddress, port, alias);
                    break;
                default:
                    throw new NotImplementedException("This ChannelType is NOT supported !");
            }
            // Responses arrive through this callback. It must be set before any command is sent,
            // or the connect response would have nowhere to go.
            _iChannel.OnResponse = OnResponse;

            // The thread has to run before the connect command is queued; otherwise the blocking
            // wait below could only time out.
            Start();

            try
            {
                // The connect command goes out with a null connection ID, because _connectionID is
                // assigned only from this response.
                ConnectResponse response = SendConnectCommand(publicKey, timeout);
                // If the wait timed out, the response is null and this throws a
                // NullReferenceException. The catch below turns that into the timeout message.
                _connectionID = response.ConnectionID.ToString();
                ConnectionTimeoutS = response.ConnectionTimeoutS;
                if (!_plainAuthentication)
                {
                    if (response.PlainAuthentication)
                    {
                        // Without the server key no secret key can be derived, so the
                        // constructor aborts here.
                        ErrorMessage = "Server didn't respond with public key";
                        throw new Exception(ErrorMessage);
                    }
                    _encryption.GenerateSecretKey(response.ServerPublicKey);
                }
            }
            catch (Exception)
            {
                // Stops the thread and closes the channel without sending disconnect, since no
                // session was established.
                DisposeInternal();

                // A failed or timed-out command throws with the server or timeout message. An
                // exception after a successful command is rethrown unchanged.
                if (Result != Command.CommandResultTypes.Success)
                {
                    throw new Exception(ErrorMessage);
                }
                else
                {
                    throw;
                }
            }
        }

        #region queue

        internal delegate IAsyncResult OnSendCommand(Command tCommand);

        internal delegate void OnReceivedResponse(CommunicationEntry response);

        public IAsyncResult SendCommand(CommunicationEntry entry, string connectionID)
        {
            var qentry = new QueueEntry();
            qentry.Entry = entry;
            // The connection ID is stamped onto every outgoing entry, overwriting any ID the
            // caller set.
            qentry.Entry.ConnectionID = connectionID;
            qentry.Result = new CommandAsyncResult(this);

            lock (_commandsQueue)
            {
                _commandsQueue.Enqueue(qentry);
            }
            return qentry.Result;
        }

        public IAsyncResult SendCommand(CommunicationEntry entry)
        {
            return this.SendCommand(entry, _connectionID);
        }

        private void OnResponse(CommunicationEntry response)
        {
            try
            {
                foreach (Command command in response.Commands)
                {
                    // Only responses are matched. Any other command type in the entry is ignored.
                    if (command.GetCommandType() == Command.CommandTypes.Response)
                    {
                        // Output parameters are turned into a dictionary before the async result
                        // reads them.
                        command.ConvertToDictionary(Command.ParamsType.OutputParams);
                        // Each response command is wrapped in its own entry, so the result sees
                        // exactly one command at index 0.
                        var tmpEntry = new CommunicationEntry();
                        tmpEntry.ConnectionID = response.ConnectionID;
                        tmpEntry.Commands.Add(command);
                        QueueEntry request = null;
                        lock (_responsesQueue)
                        {
                            // The indexer throws for an unknown command number. The catch then
                            // logs the error, and any later commands in the same entry are
                            // skipped.
                            request = _responsesQueue[tmpEntry.Commands[0].CommandNumber];
                            _responsesQueue.Remove(tmpEntry.Commands[0].CommandNumber);
                        }
                        // The entry is removed before the result is processed, so each command
                        // number completes at most once.
                        if (request != null)
                        {
                            request.Result.ProcessResult(tmpEntry, request.Entry);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Log.Error("Connection.OnResponse", e.Message);
            }
        }

        #endregion

        /// <summary>
        /// One cycle sends at most one queued command, then checks whether a heartbeat is due.
        /// </summary>
        private void Run()
        {
            CheckSendCommand();
            CheckSendHeartBreate();
        }

        private void CheckSendCommand()
        {
            try
            {
                QueueEntry request = null;
                lock (_commandsQueue)
                {
                    if (_commandsQueue.Count > 0)
                    {
                        request = _commandsQueue.Dequeue();
                    }
                }
                if (request != null)
                {
                    // Only the first command of an entry is numbered and tracked. Entries built
                    // here always hold exactly one command.
                    request.Entry.Commands[0].CommandNumber = _commandNumber++;
                    lock (_responsesQueue)
                    {
                        // The entry is registered before it is sent, so a fast response always
                        // finds its request.
                        _responsesQueue.Add(request.Entry.Commands[0].CommandNumber, request);
                    }
                    // If the send throws, the entry stays registered. Its caller then waits until
                    // the timeout.
                    _iChannel.SendCommandEntry(request.Entry);
                    _lastSendCommandTime = DateTime.Now;
                }
            }
            catch (Exception e)
            {
                Log.Log.Error("Connection.CheckSendCommand", e.Message);
            }
        }
        private void CheckSendHeartBreate()
        {
            try
            {
                // The shift binds tighter than the comparison, so this fires after half the server
                // timeout of idle time. For example, a 30 s timeout sends a live message once 15 s
                // pass without a send.
                if (RunHeartBeat && ConnectionTimeoutS > 0 &&
                    (DateTime.Now - _lastSendCommandTime).TotalSeconds > ConnectionTimeoutS >> 1)
                {
                    // The heartbeat result is never awaited. It only enqueues the command, which
                    // the next cycle sends and which resets the idle time.
                    LiveMessage();
                }
            }
            catch (Exception e)
            {
                Log.Log.Error("Connection.CheckSendHeartBreate", e.Message);
            }
        }

        ///<summary>
        ///Starts a Mobile Server connection.
        /// </summary>
        public void Start()
        {
            _thread.StartThread();
        }

        /// <summary>
        /// Signals the <see cref="Connection"/> thread to stop running and
        /// clears the command queue.
        /// </summary>
        public void Stop()
        {
            // Queued commands that were not sent are dropped, and their async results never
            // complete.
            _thread.SignalThreadToStop();

            lock (_commandsQueue)
            {
                _commandsQueue.Clear();
            }
        }

        /// <summary>
        /// Destructor.
        /// </summary>		
        ~Connection()
        {
            // The finalizer skips the managed path, so it neither queues a disconnect nor sleeps
            // on the finalizer thread.
            Dispose(false);
        }

        /// <summary>
        /// Disposes resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes resources, specializable in derived classes or in wrapping classes,
        /// such frameworks will call Dispose(bool disposing)
        /// </summary>
        /// <param name="disposing">True to send the disconnect command and release the managed resources</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Free other state (managed objects).
                    SendDisconnectCommand();
                    // Disconnect is only queued, not awaited. The pause gives the worker thread
                    // time to send it before the channel is disposed.
                    Thread.Sleep(200); // to make sure last message was communicated before socket is free'd

                    DisposeInternal();
                }
                // This guard makes repeated Dispose calls do nothing.
                _disposed = true;
            }
        }

        private void DisposeInternal()
        {
            // The thread is disposed before the channel, so no cycle sends on a channel that is
            // already disposed.
            Disposing.DisposeMember(ref _thread);
            Disposing.DisposeMember(ref _iChannel);
        }

        /// <summary>
        /// Marks the specified command as a request and adds it to the
        /// command queue of the connection.
        /// </summary>
        /// <param name="tCommand">
        /// The command that will be added the command queue.
        /// </param>
        public IAsyncResult SendCommand(Command tCommand)
        {
            // Every command built by the public methods is marked as a request, because OnResponse
            // matches only responses.
            tCommand.SetCommandType(Command.CommandTypes.Request);
            var entry = new CommunicationEntry();
            entry.Commands.Add(tCommand);
            return SendCommand(entry);
        }

        public void ProcessResult(IAsyncResult iResult, TimeSpan timeout)
        {
            // The return value of WaitOne is not used. The completion flag decides between the
            // server outcome and a timeout.
            iResult.AsyncWaitHandle.WaitOne(timeout);
            if (iResult.IsCompleted)
            {
                // The result is expected to implement IErrorResult. Any other result type causes a
                // null reference here.
                var hResult = iResult as IErrorResult;
                Result = hResult.Result;
                ErrorMessage = hResult.ErrorMessage;
                ErrorCode = hResult.ErrorCode;
            }
            else
            {
                // A timeout is reported as Failed with InternalServerError, the same code a server
                // error may carry. ErrorMessage tells the two apart.
                Result = Command.CommandResultTypes.Failed;
                ErrorMessage = "Command Timed Out !";
                ErrorCode = ErrorCodes.InternalServerError;
            }
        }
        /// <summary>
        /// Get the server IP address the client is connect to.
        /// </summary>
        public string IpAddress
        {
            get { return _ipAddress; }
        }

        /// <summary>
        /// Get the server Port the client is connect to.
        /// </summary>
        public uint Port
        {
            get { return _port; }
        }


        /// <summary>
        /// This tells the server that we want to get the ServerStatus for current state. Calls back in
        /// the form of SendCommand with the correct parameter types.
        /// The AyncState in the IAsyncResult holds the GetServerStatusResponse response when request is done.
        /// </summary>
        public IAsyncResult GetServerStatus()
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.status);
            return SendCommand(command);
        }


        public IAsyncResult ApplySettings(Dictionary<string, string> settings)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.applysettings);
            // Settings are copied into the command's dictionary view and then written back into
            // its input parameters. Without that second step the settings would not be sent.
            CollectionsHelper.DeepCopy(settings, command.ConvertToDictionary(Command.ParamsType.InputParams));
            command.ConvertFromDictionary(Command.ParamsType.InputParams);
            return SendCommand(command);
        }

        public IAsyncResult GetConfiguration(string name, Guid id)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.getconfiguration);
            // A blank name and an empty Guid are both left out, so either or both filters may be
            // absent.
            if (!string.IsNullOrWhiteSpace(name))
            {
                command.InputParams.Add(new Parameter("Name", name));
            }
            if (id != Guid.Empty)
            {
                command.InputParams.Add(new Parameter("Id", id.ToString()));
            }
            return SendCommand(command);
        }

        /// <summary>
        /// Tells the server that we want to connect.  The server will respond with an
        /// ok signal, plus other data.  Calls back in the form of SendCommand with the
        /// correct parameter types.  The AyncState in the IAsyncResult holds the connectcommand 
        /// and response when request is done.
        /// In case authentication is not plain text the public key of the connection object is sent to the server.
        /// </summary>
        private IAsyncResult SendConnectCommand(string publicKey)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.connect);
            // In plain mode the server receives no key, and later credentials go out as given.
            if (!_plainAuthentication)
            {
                command.InputParams.Add(new Parameter("PublicKey", publicKey));
            }
            return SendCommand(command);
        }

        /// <summary>
        /// Tells the server that we want to disconnect.  Happens when the application
        /// is shutting down.
        /// </summary>
        private IAsyncResult SendDisconnectCommand()
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.disconnect);
            return SendCommand(command);
        }

        /// <summary>
        /// Sends the login command to the server.  In case authentication is not
        /// plain text the username and password are encrypted.  This is kept
        /// separated from the connect command, so connect and login are handled seperately.
        /// The AyncState in the IAsyncResult holds the LogInResponse response when request is done. 
        /// </summary>
        public IAsyncResult LogIn(String username, string password)
        {
            // Encryption needs the secret key from the connect step. The constructor derives it
            // before any caller can reach this method.
            if (!_plainAuthentication)
            {
                username = _encryption.Encrypt(username);
                password = _encryption.Encrypt(password);
            }
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.login);
            command.InputParams.Add(new Parameter("Username", username));
            command.InputParams.Add(new Parameter("Password", password));
            return SendCommand(command);
        }

        /// <summary>
        /// This tells the server that we want to retrieve a certain stream of video and
        /// parameters that are packed inside the VideoParams tVideoParams.
        /// To request the video stream from a server, you must invoke
        /// the RequestStream method supplying a VideoStreamParams
        /// object initialized with the criteria for the requested video as the
        /// parameter.
        /// After requesting a video stream,
        /// the actual video frames of the video stream are delivered to the client
        /// program with the event handler for the Video.Frame
        /// event(s) instead of as a return value associated to the initiating request.
        /// This allows the application to continue and to process and show received video
        /// frames while more frames are being retrieved.
        /// The AyncState holds the Video object associated with loading video when request is done. 
        /// </summary>
        public IAsyncResult RequestStream(VideoParams tVideoParams)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.video);
            tVideoParams.ConvertToCommand(ref command);
            return SendCommand(command);
        }

        /// <summary>
        /// This tells the server that we want to upload a certain stream of video
        /// </summary>
        public IAsyncResult RequestUploadStream()
        {
            var command = new Command();
            // Upload uses the same video command as viewing. Only the PushVideo signal type marks
            // it as an upload.
            command.SetCommandKind(Command.CommandKinds.video);

            //Add default upload params
            command.InputParams.Add(new Parameter("SignalType", EnumsHelper.GetDescription(VideoParamsHelper.SignalType.PushVideo)));
            return SendCommand(command);
        }

        /// <summary>
        /// This tells the server that we want a thumbnail for the video described by
        /// the parameters packed inside the VideoParams tVideoParams.
        /// The AyncState in the IAsyncResult holds the GetThumbnailResponse response when request is done. 
        /// </summary>
        public IAsyncResult GetThumbnail(VideoParams tVideoParams)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.getthumbnail);
            tVideoParams.ConvertToCommand(ref command);
            return SendCommand(command);
        }

        /// <summary>
        /// This tells the server that we want to get the sub items of the specified item.
        /// The AyncState in the IAsyncResult holds the GetSubItemsResponse response when request is done. 
        /// </summary>
        public IAsyncResult GetSubItems(Guid itemId)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.getsubitems);
            // The item ID is sent under the ViewId parameter name.
            command.InputParams.Add(new Parameter("ViewId", itemId.ToString()));
            return SendCommand(command);
        }

        /// <summary>
        /// This tells the server that we want to send a message back
        /// to see if it is still alive. If the server doesn't receive a return message on this then
        /// the connection is considered dead.  On the other hand, if this is disabled, and the connection
        /// times out then the connection will still be considered dead.
        /// If message is not send within connection timout the connection is assumed dead and can not be used any more.
        /// To recover create new connection.
        /// </summary>
        public IAsyncResult LiveMessage()
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.live);
            return SendCommand(command);
        }

        #region IAsyncModeCallback

        /// <summary>
        /// Carries one blocking wait onto a task, so callers of the async mode get a callback
        /// without blocking.
        /// </summary>
        internal class ProcessAsyncTask
        {
            public IAsyncResult Result { get; set; }
            public AsyncCallback Callback { get; set; }
            public TimeSpan Timeout { get; set; }
            public IConnection Processor { get; set; }
            public void Run()
            {
                try
                {
                    // ProcessResult updates the connection's shared Result fields before the
                    // callback runs, so the callback can read them.
                    Processor.ProcessResult(Result, Timeout);
                    Callback(Result);
                }
                catch (Exception e)
                {
                    // An exception from the callback is logged and dropped. It is never reported
                    // to the caller.
                    Log.Log.Error("ProcessAsyncTask.Run()", e.Message);
                }
            }
        }

        public void ProcessIAsyncResult(IAsyncResult result, AsyncCallback callback, TimeSpan timeout)
        {
            var asyncTask = new ProcessAsyncTask();
            asyncTask.Result = result;
            asyncTask.Callback = callback;
            asyncTask.Timeout = timeout;
            asyncTask.Processor = this;

            // Each call starts its own task, so callbacks from several requests can run at the
            // same time and in any order.
            new System.Threading.Tasks.Task(asyncTask.Run).Start();
        }

        #endregion
    }

}
