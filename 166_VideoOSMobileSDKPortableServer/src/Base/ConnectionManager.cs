namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Base.CommandResults;

    using VideoOS.Mobile.Portable.Log;
    using VideoOS.Mobile.Portable.MetaChannel;
    using static VideoOS.Mobile.Portable.MetaChannel.Command;
    using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
    using VideoOS.Mobile.Portable.VideoChannel.Params;
    using VideoOS.Mobile.Portable.Utilities;

    using Server.Interfaces;
    using Connection;

    /// <summary>
    /// Tries every endpoint whose scheme matches at the same time and keeps the first connection
    /// that answers OK; all the others are disposed.
    /// </summary>
    public class ConnectionManager : IErrorResult
    {
        private readonly List<ServerEndpoint> _endpoints = new List<ServerEndpoint>();
        private readonly object _lockObject = new object();

        private bool _isRunning;
        private bool _isSecured = false;

        private readonly List<ResponseHandler<ConnectResponse>> _responseHandlers = new List<ResponseHandler<ConnectResponse>>();
        private Task _taskProcessResult;
        private string _uriScheme;
        private ChannelTypes _httpChannel;
        private ManualResetEvent _waitEvent = new ManualResetEvent(false);

        /// <summary>
        /// Constructs the ConnectionManager object.
        /// </summary>
        /// <param name="endpoints">List of possible ServerEndpoints to connect to.</param>
        /// <param name="isSecured">Whether or not to use HTTPS.</param>
        public ConnectionManager(List<ServerEndpoint> endpoints, bool isSecured)
        {
            // A null endpoint list becomes an empty list, so Connect then finds no servers and
            // finishes without a connection.
            _endpoints = endpoints ?? new List<ServerEndpoint>();
            this.IsSecured = isSecured;            
        }

        /// <summary>
        /// Returns whether or not is HTTPS used to connect.
        /// When value is changed, also value of property "HttpChannel" is set correspondingly.
        /// </summary>
        public bool IsSecured
        {
            get
            {
                return _isSecured;
            }

            set
            {
                _isSecured = value;
                // The channel type and the URI scheme are set together here, so a change to
                // IsSecured also changes which endpoints Connect keeps.
                _httpChannel = _isSecured ? ChannelTypes.Https : ChannelTypes.Http;
                _uriScheme = _isSecured ? "https" : "http";
            }
        }

        /// <summary>
        /// Alias for connection.
        /// </summary>
        private string _alias;
        public string Alias
        {
            get
            {
                return _alias;
            }
            set
            {
                _alias = value;
            }
        }

        /// <summary>
        /// Returns connection created in "Connect" method, null if connecting fails.
        /// </summary>
        private Connection.Connection _connection;
        public Connection.Connection Connection
        {
            get
            {
                return _connection;
            }
        }

        /// <summary>
        /// Returns result of last command that was invoked.
        /// </summary>
        public CommandResultTypes Result { get; private set; }

        /// <summary>
        /// Returns error message returned by server, where command was processed.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Returns error code returned by server, where command was processed.
        /// </summary>
        public ErrorCodes ErrorCode { get; private set; }

        /// <summary>
        /// Connects a new Connection to the selected Server, with the desired ChannelType and Timeout.
        /// </summary>
        /// <param name="timeout">TimeSpan of the maximum execution time, after which the command should timeout and return.</param>
        /// <param name="connectParams">ConnectParams object with the configuration parameters for connect operation.</param>
        /// <returns></returns>
        public Connection.Connection Connect(TimeSpan timeout, ConnectParams connectParams = null)
        {
            var iResult = this.Connect(connectParams);
            this.ProcessResult(iResult, timeout);
            return this.Connection;
        }

        public void ProcessResult(IAsyncResult iResult, TimeSpan timeout)
        {
            // The wait result is not used; IsCompleted is checked again so that a timeout is
            // reported as Timeout and not as Success.
            iResult.AsyncWaitHandle.WaitOne(timeout);

            if (iResult.IsCompleted)
            {
                this.Result = CommandResultTypes.ResultOk;
                this.ErrorMessage = "";
            }
            else
            {
                this.Result = CommandResultTypes.ResultError;
                this.ErrorMessage = "Command Timed Out !";
                this.ErrorCode = ErrorCodes.TimeOut;
            }

            //Return connections that are not returned correctly.
            ClearConnections();
        }

        private void ClearConnections()
        {
            List<ResponseHandler<ConnectResponse>> responseHandlersTemp;

            // Clear list of response handlers and move item(s) to another list.
            lock (_lockObject)
            {
                // The handlers are copied under the lock, and Dispose runs outside it, so
                // OnResponse can still take the lock while this loop runs.
                responseHandlersTemp = new List<ResponseHandler<ConnectResponse>>(_responseHandlers);
                _responseHandlers.Clear();
            }

            // Clean all unused connections
            foreach (var responseHandler in responseHandlersTemp)
            {
                responseHandler.Connection.Dispose();
            }

        }

        private void OnResponse(Object sender, ResponseHandlerEventArgs<ConnectResponse> eventArgs)
        {
            ResponseHandler<ConnectResponse> responseHandler = sender as ResponseHandler<ConnectResponse>;
            Connection.Connection dispConnection = null;

            bool disposeConnection = true;

            if (responseHandler != null)
            {
                lock (_lockObject)
                {
                    // Only the first OK response is kept; later successes fall through and their
                    // connections are disposed.
                    if (eventArgs.Response.ErrorCode == ErrorCodes.OK && _connection == null && _responseHandlers.Contains(responseHandler))
                    {
                        _connection = responseHandler.Connection;
                        disposeConnection = false;
                    }

                    // A handler already removed by ClearConnections is not disposed again here,
                    // because ClearConnections has already disposed it.
                    if (_responseHandlers.Contains(responseHandler))
                    {
                        _responseHandlers.Remove(responseHandler);
                        if (disposeConnection)
                        {
                            dispConnection = responseHandler.Connection;
                        }
                    }
                }
            }
            dispConnection?.Dispose();
        }


        private void ProcessConnectResult()
        {
            // Polls every 10 ms until one connection wins or every handler has answered.
            while (this.Connection == null && _responseHandlers.Count > 0)
            {
                _waitEvent.WaitOne(10);
            }

            //Return connections that are not returned correctly.
            ClearConnections();

            _isRunning = false;
        }

        /// <summary>
        /// Connects a new Connection to the selected Server, with the desired ChannelType.
        /// </summary>
        /// <returns>Task that can be used to check periodically to check if connection is completed yet.</returns>
        public IAsyncResult Connect(ConnectParams connectParams = null)       
        {
            // A second call made while an attempt is still running returns the same task and does
            // not start a new attempt.
            if (!_isRunning)
            {
                _isRunning = true;

                this.ClearConnection();

                var uriList = new List<Uri>();

                foreach (var ep in _endpoints)
                {
                    try
                    {
                        // An endpoint with a connection string that cannot be parsed is logged and
                        // skipped; the other endpoints are still tried.
                        var uri = new Uri(ep.ConnectionString);
                        uriList.Add(uri);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Log(LogContent.Error, "ConnectionManager.Connect", ex.Message);
                    }
                }

                // Only URIs whose scheme matches IsSecured are used, compared without regard to
                // case, so with HTTPS on, http endpoints are ignored.
                var filteredUriList = uriList.Where(uri => uri.Scheme.Equals(_uriScheme, StringComparison.CurrentCultureIgnoreCase));

                lock (_lockObject)
                {
                    foreach (var uri in filteredUriList)
                    {
                        // With no alias the default MeltaLioMobile paths are used; with an alias,
                        // the communication and video paths are built from the alias and audio
                        // stays at the default path.
                        var connection = string.IsNullOrEmpty(_alias) ?

                                new Connection.Connection(
                                    _httpChannel,
                                    uri.Host,
                                    (UInt32)uri.Port,
                                    null,
                                    false,
                                    false,
                                    null,
                                    null,
                                    Constants.HttpVideoAlias,
                                    Constants.HttpAudioAlias) :

                                new Connection.Connection(
                                    _httpChannel,
                                    uri.Host,
                                    (UInt32)uri.Port,
                                    string.Format("{0}{1}", _alias, Constants.CommunicationAliasExtension),
                                    false,
                                    false,
                                    null,
                                    null,
                                    string.Format("{0}{1}", _alias, Constants.VideoAliasExtension),
                                    Constants.HttpAudioAlias);

                        connection.CommandsQueueing = CommandsQueueing.PerCommandTask;
                        var responseHandler = new ResponseHandler<ConnectResponse> (connection);
                        responseHandler.OnResponse += this.OnResponse;
                        _responseHandlers.Add(responseHandler);
                    }
                }

                // Connects from a copy of the handler list, because OnResponse can remove handlers
                // from the list while this loop runs.
                foreach (var responseHandler in new List<ResponseHandler<ConnectResponse>>(_responseHandlers))
                {
                    var iAsyncResult = responseHandler.Connection.Connect(connectParams, responseHandler.OnResponseHandler);
                    responseHandler.AsyncResult = iAsyncResult;
                }

                _taskProcessResult = Task.Factory.StartNew(ProcessConnectResult);
            }

            return _taskProcessResult;
        }

        /// <summary>
        /// Disposes any previously established connection.
        /// </summary>
        private void ClearConnection()
        {
            if (_connection != null)
            {
                Disposing.DisposeMember(ref _connection);
            }
        }
    }
}
