/*
 * Streams outgoing audio to a recording server over a TCP connection, wrapped in TLS when the
 * server address uses https, by exchanging HTTP-style request and response messages. The caller
 * sets ServerUri, Token and DeviceIds and calls Connect, which starts a background worker and
 * queues a connect request; from then on the worker sends at most one queued message per pass,
 * polls for input and parses each response. Responses advance the ClientState machine: connect
 * leads to Connected and an automatic initialize, initialize leads to Initialized, BeginSpeak
 * leads through BeginningSpeak to Speaking, EndSpeak returns to Initialized, and Disconnect queues
 * uninitialize and stops the worker. The output queue is shared between the caller's threads and
 * the worker under a lock, while _clientState is read and written from both. Every state change is
 * reported through ClientStateEvent, raised mostly on the worker thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Security;

namespace VideoOS.Platform.Data.Speaker
{
    /// <summary>
    /// Owns a single server session: the worker thread, the input buffer, the request queue and the
    /// state machine. A new thread is created only while _processingThread is null.
    /// </summary>
    internal class ImageServerClient
    {
        #region Private fields

        private Uri _serverUri;
        /// <summary>
        /// Devices the caller wants to talk to; all of them are sent in the initialize request.
        /// </summary>
        private List<Guid> _deviceIds;
        /// <summary>
        /// Devices the server reported in 409 Conflict responses. They are left out of BeginSpeak,
        /// and the session fails once this list is as long as _deviceIds.
        /// </summary>
        private List<Guid> _failedDeviceIds;
        /// <summary>
        /// Volatile because the worker thread polls it. Once set, QueueOutputMessage discards new
        /// messages, events are no longer raised, and the worker exits as soon as the queue is
        /// empty.
        /// </summary>
        private volatile bool _stopped;
        private Thread _processingThread;
        private string _recorderName = String.Empty;
        private Guid _serverId = Guid.Empty;
        private string _token;
        /// <summary>
        /// Current protocol state. The caller's methods and the worker's response handling both
        /// update it, and it is only read and written inside this class.
        /// </summary>
        private ClientState _clientState;
        /// <summary>
        /// Number of valid received bytes at the start of _inputBuffer. Lines and content are
        /// consumed from the front, and the rest is shifted down so that this stays true.
        /// </summary>
        private int _inputPos = 0;
        private Encoding _encoding = Encoding.UTF8;
        /// <summary>
        /// Holds received bytes that have not been parsed yet. A response body must fit here whole,
        /// so content longer than 5000 bytes is rejected.
        /// </summary>
        private byte[] _inputBuffer = new byte[5000];
        /// <summary>
        /// Non-generic queue of byte[] requests, locked on itself by every user. Callers enqueue
        /// and the worker dequeues one message per loop pass.
        /// </summary>
        private Queue _outputMessageQueue = new Queue();
        /// <summary>
        /// Guards only the property accessors. Methods that use the fields directly do not take
        /// this lock.
        /// </summary>
        private object _lockObject = new object();
        /// <summary>
        /// Pre-incremented before each request is built, so the first request carries id 2.
        /// </summary>
        private int _requestId = 1;
        /// <summary>
        /// Sequence number placed in header-wrapped speak messages. BeginSpeak resets it to 1, so
        /// each talk session counts 1, 2, 3 and so on.
        /// </summary>
        private int _seqNumber = 1;
        /// <summary>
        /// The three outgoing wave format values are only read by Speak when a generic byte data
        /// header is requested.
        /// </summary>
        private int _outgoingWaveFormatChannels;
        private int _outgoingWaveFormatBitsPerSample;
        private int _outgoingAudioWaveFormatSamplesPerSecond;
        #endregion Private fields

        #region construction and event raising functions
        /// <summary>
        /// Leaves the wave format fields at zero, which fits callers that only send speak data
        /// without the generic header.
        /// </summary>
        internal ImageServerClient()
        {
            _failedDeviceIds = new List<Guid>();
        }

        internal ImageServerClient(int outgoingWaveFormatChannels, int outgoingWaveFormatBitsPerSample, int outgoingAudioWaveFormatSamplesPerSecond)
        {
            _failedDeviceIds = new List<Guid>();
            _outgoingWaveFormatChannels = outgoingWaveFormatChannels;
            _outgoingWaveFormatBitsPerSample = outgoingWaveFormatBitsPerSample;
            _outgoingAudioWaveFormatSamplesPerSecond = outgoingAudioWaveFormatSamplesPerSecond;
        }

        internal event ClientStateEventHandler ClientStateEvent;

        /// <summary>
        /// Raises the event synchronously on the calling thread, which for responses is the worker
        /// thread, so handlers must not block it for long. Nothing is raised once _stopped is set,
        /// so state changes during Disconnect are not reported.
        /// </summary>
        protected virtual void FireClientStateEvent(ClientState clientState, string ErrorMessage, ArrayList failedDevices, int errorCode = 0)
        {
            if (ClientStateEvent != null && !_stopped)
            {
                ClientStateEvent(this, new ClientStateEventArgs(clientState, ErrorMessage, failedDevices, errorCode));
            }
        }

        /// <summary>
        /// Event payload. FailedDevices is only non-null for server error responses that listed
        /// devices, and ErrorCode holds either a ConnectingErrorCode value or the HTTP status
        /// returned by the server.
        /// </summary>
        internal class ClientStateEventArgs : EventArgs
        {
            #region Private fields
            protected ClientState _clientState;
            protected string _errorMessage;
            protected ArrayList _failedDevices;
            protected int _errorCode;
            #endregion Private fields

            #region internal functions
            internal ClientStateEventArgs(ClientState clientState, string errorMessage, ArrayList failedDevices, int errorCode)
            {
                _clientState = clientState;
                _errorMessage = errorMessage;
                _failedDevices = failedDevices;
                _errorCode = errorCode;
            }
            #endregion internal functions

            #region internal properties 
            internal virtual ClientState ClientState
            {
                get { return _clientState; }
                set { _clientState = value; }
            }

            internal virtual string ErrorMessage
            {
                get { return _errorMessage; }
                set { _errorMessage = value; }
            }

            internal virtual int ErrorCode
            {
                get { return _errorCode; }
                set { _errorCode = value; }
            }

            internal virtual ArrayList FailedDevices
            {
                get { return _failedDevices; }
                set { _failedDevices = value; }
            }
            #endregion internal properties
        }

        internal delegate void ClientStateEventHandler(object sender, ClientStateEventArgs e);

        #endregion construction and event raising functions

        #region internal properties
        internal string RecorderName
        {
            get
            {
                lock (_lockObject)
                {
                    return _recorderName;
                }
            }
            set
            {
                lock (_lockObject)
                {
                    _recorderName = value;
                }
            }
        }

        public Uri ServerUri
        {
            get
            {
                lock (_lockObject)
                {
                    return _serverUri;
                }
            }
            set
            {
                lock (_lockObject)
                {
                    _serverUri = value;
                }
            }
        }

        /// <summary>
        /// The lock guards only the list reference. Callers get the list itself, so changing its
        /// contents is not covered by the lock.
        /// </summary>
        internal List<Guid> DeviceIds
        {
            get
            {
                lock (_lockObject)
                {
                    return _deviceIds;
                }
            }
            set
            {
                lock (_lockObject)
                {
                    _deviceIds = value;
                }
            }
        }

        internal List<Guid> FailedDeviceIds
        {
            get
            {
                lock (_lockObject)
                {
                    return _failedDeviceIds;
                }
            }
            set
            {
                lock (_lockObject)
                {
                    _failedDeviceIds = value;
                }
            }
        }

        internal string Token
        {
            get
            {
                lock (_lockObject)
                {
                    return _token;
                }
            }
            set
            {
                lock (_lockObject)
                {
                    _token = value;
                }
            }
        }

        /// <summary>
        /// Read-only for callers; the state changes only through the protocol methods and the
        /// responses the worker handles.
        /// </summary>
        internal ClientState ClientState
        {
            get
            {
                lock (_lockObject)
                {
                    return _clientState;
                }
            }
        }

        public Guid ServerId
        {
            get
            {
                lock (_lockObject)
                {
                    return _serverId;
                }
            }
            set
            {
                lock (_lockObject)
                {
                    _serverId = value;
                }
            }
        }

        #endregion internal properties

        #region internal members
        /// <summary>
        /// Returns true once the worker has started and the connect request is queued, not when the
        /// server has answered. The outcome arrives later through ClientStateEvent. The worker must
        /// exist first, because only the worker sends queued messages, and the connect request
        /// waits in the queue until the socket is ready.
        /// </summary>
        internal bool Connect()
        {
            if (!StartThread())
            {
                return false;
            }

            if (!ConnectDevices())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The uninitialize request is queued before StopThread sets _stopped, because
        /// QueueOutputMessage discards anything queued afterwards. The worker sends whatever
        /// remains in the queue and then exits without waiting for the reply, and StopThread waits
        /// for it for at most 500 ms.
        /// </summary>
        internal bool Disconnect()
        {
            UninitializeDevices();

            if (!StopThread())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only once the initialize reply has been accepted and the session has not failed or
        /// been torn down. Connecting, Connected and Initializing all count as not connected.
        /// </summary>
        internal bool IsConnected()
        {
            if ((_clientState == ClientState.Initialized) ||
                (_clientState == ClientState.BeginningSpeak) ||
                (_clientState == ClientState.Speaking) ||
                (_clientState == ClientState.EndingSpeak))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Allowed only from Initialized. Devices the server has already rejected are left out. For
        /// example, with three devices of which one was reported in a 409, the request names the
        /// other two. The state is set before the message is queued so that the matching beginspeak
        /// reply is accepted by HandleResponse.
        /// </summary>
        internal bool BeginSpeak()
        {
            if (_clientState != ClientState.Initialized)
            {
                EnvironmentManager.Instance.Log(false, "ImageServerClient", "BeginSpeak - Not in a state for BeginSpeak.");
                return false;
            }
            _seqNumber = 1;
            ArrayList openedDevices = new ArrayList();
            foreach (Guid id in _deviceIds)
            {
                if (!_failedDeviceIds.Contains(id))
                {
                    openedDevices.Add(id);
                }
            }
            byte[] message = OutgoingAudioServerMessages.BuildBeginSpeakRequest(++_requestId, "speak", openedDevices, true);
            _clientState = ClientState.BeginningSpeak;
            QueueOutputMessage(message);
            return true;
        }

        /// <summary>
        /// Also allowed while still in BeginningSpeak, so a talk can be cancelled before the server
        /// confirms it. HandleResponse copes with a late beginspeak reply that arrives while in
        /// EndingSpeak.
        /// </summary>
        internal bool EndSpeak()
        {
            if (!IsSpeaking())
            {
                EnvironmentManager.Instance.Log(false, "ImageServerClient", "EndSpeak - Not in a state for EndSpeak.");
                return false;
            }
            byte[] message = OutgoingAudioServerMessages.BuildEndSpeakRequest(++_requestId);
            _clientState = ClientState.EndingSpeak;
            QueueOutputMessage(message);

            return true;
        }

        internal bool IsSpeaking()
        {
            return (_clientState == ClientState.BeginningSpeak || _clientState == ClientState.Speaking);
        }

        /// <summary>
        /// Sends audio only after the server has confirmed beginspeak. Data passed while still in
        /// BeginningSpeak is not queued, and the method returns false. The direct form carries only
        /// a request id; the header form also carries the sequence number and the wave format, and
        /// only this form advances _seqNumber.
        /// </summary>
        internal bool Speak(byte[] captureData, bool includeGenericByteDataHeader)
        {
            if (_clientState == ClientState.Speaking)
            {
                byte[] message;
                if (!includeGenericByteDataHeader)
                {
                    message = OutgoingAudioServerMessages.BuildDirectSpeakRequest(++_requestId, captureData);
                }
                else
                {
                    message = OutgoingAudioServerMessages.BuildSpeakRequest(++_requestId, _seqNumber++, captureData, _outgoingWaveFormatChannels, _outgoingWaveFormatBitsPerSample, _outgoingAudioWaveFormatSamplesPerSecond);
                }
                QueueOutputMessage(message);
                return true;
            }
            return false;
        }
        #endregion internal members

        #region private actions
        /// <summary>
        /// Returns false without starting anything when DeviceIds, Token or ServerUri are not set,
        /// but throws if a worker already exists. The thread is a background thread, so it does not
        /// keep the process alive.
        /// </summary>
        private bool StartThread()
        {
            if (DeviceIds == null)
            {
                return false;
            }

            if (Token.Length == 0)
            {
                return false;
            }

            if (ServerUri == null)
            {
                return false;
            }

            if (_processingThread != null)
            {
                throw new Exception("Processing thread is already started.");
            }
            _processingThread = new Thread(ThreadFunction);
            _processingThread.IsBackground = true;
            _processingThread.Name = "OutgoingAudioSocket-WorkThread";
            _processingThread.Start();
            return true;
        }

        /// <summary>
        /// Returns true whether or not the worker has ended within the 500 ms wait, and forgets the
        /// thread either way.
        /// </summary>
        private bool StopThread()
        {
            _stopped = true;
            if (_processingThread != null)
            {
                _processingThread.Join(500);
            }
            _processingThread = null;
            return true;
        }

        /// <summary>
        /// Worker body. It connects the socket, adds TLS for https, and then loops: send one queued
        /// message, read and handle input, and sleep 5 ms. Any exception that Send and Receive do
        /// not handle ends the thread with ErrorDetected, and the finally block disposes whatever
        /// is still owned.
        /// </summary>
        private void ThreadFunction()
        {
            Connection connection = null;
            Stream networkStream = null;
            try
            {
                Socket socket = ConnectSocket();
                // The connect can block for a long time, and Disconnect may have been called
                // meanwhile, so the new socket is dropped without reporting anything.
                if (_stopped)
                {
                    socket?.Dispose();
                    return;
                }
                
                if (socket == null)
                {
                    _clientState = ClientState.ErrorDetected;
                    FireClientStateEvent(_clientState, "Not able to connect to socket.", null, (int)ConnectingErrorCode.CouldNotOpenConnection);
                    return;
                }

                // The true argument gives the stream ownership of the socket, so disposing the
                // stream also closes the socket.
                networkStream = new NetworkStream(socket, true);
                if (String.Equals(ServerUri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
                {
                    SslStream sslStream = new SslStream(networkStream, false);
                    networkStream = sslStream;
                    try
                    {
                        // Validates the server certificate against the host name taken from
                        // ServerUri.
                        sslStream.AuthenticateAsClient(ServerUri.Host);
                    }
                    catch (System.Security.Authentication.AuthenticationException e)
                    {
                        EnvironmentManager.Instance.Log(false, "ImageServerClient", "OutgoingAudio thread, SSL exception: " + e.Message);
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState, "OutgoingAudio, authentication to recording server failed", null, (int)ConnectingErrorCode.AuthenticationFailed);
                        return;
                    }
                }

                // The Connection now owns both the socket and the stream. Clearing the local keeps
                // the finally block from disposing the stream a second time.
                connection = new Connection(socket, networkStream);
                networkStream = null;

                // When stopped, the loop keeps running until the queue is drained, so a queued
                // uninitialize still goes out before the connection closes.
                while (true)
                {
                    if (_stopped)
                    {
                        if (EmptyQueue())
                        {
                            break;
                        }
                    }
                    ProcessOutput(connection);
                    ProcessInput(connection);
                    Thread.Sleep(5);
                }
            }
            catch (Exception e)
            {
                _clientState = ClientState.ErrorDetected;
                EnvironmentManager.Instance.Log(false, "ImageServerClient", "OutgoingAudio, exception during data push:" + e.Message);
                FireClientStateEvent(_clientState, "OutgoingAudio, exception during data push:" + e.Message, null, (int)ConnectingErrorCode.Exception);
            }
            finally
            {
                networkStream?.Dispose();
                connection?.Dispose();
            }
        }

        /// <summary>
        /// Dequeues under the lock but writes outside it, so callers queueing messages are not held
        /// up by a slow network write.
        /// </summary>
        private bool ProcessOutput(Connection connection)
        {
            bool wasSuccessful = false;
            byte[] message = null;
            lock (_outputMessageQueue)
            {
                if (_outputMessageQueue.Count > 0)
                {
                    message = _outputMessageQueue.Dequeue() as byte[];
                }
            }
            if (message != null)
            {
                wasSuccessful = Send(connection, message);
            }
            return wasSuccessful;
        }

        /// <summary>
        /// A closed connection is reported only once. Without the state check, a new event would be
        /// raised on every 5 ms pass of the loop. Any buffered bytes are then parsed as one full
        /// response, which may wait for more input inside ReadResponseLine.
        /// </summary>
        private void ProcessInput(Connection connection)
        {
            if (Receive(connection) == -1)
            {
                if (_clientState != ClientState.ErrorDetected)
                {
                    // the connection has been closed
                    _clientState = ClientState.ErrorDetected;
                    FireClientStateEvent(_clientState, "Network connection has been closed, reset, or terminated", null, (int)ConnectingErrorCode.CouldNotOpenConnection);
                }
            }
            if (_inputPos > 0)
            {
                HandleResponse(connection);
            }
        }

        private bool EmptyQueue()
        {
            bool retVal = false;
            lock (_outputMessageQueue)
            {
                if (_outputMessageQueue.Count == 0)
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Parses one response: the status line, then the headers, then an optional XML body that
        /// lists device ids. It returns the status code, or -1 when the status line is malformed or
        /// its code is not a number.
        /// </summary>
        private int ReadResponse(Connection connection, out int requestId, out string methodCall, out ArrayList guids)
        {
            requestId = -1;
            methodCall = string.Empty;
            guids = null;
            int retVal = -1;
            
            string s = ReadResponseLine(connection);
            // The split is limited to three parts so that the reason phrase may contain spaces.
            // For example, "HTTP/1.1 409 Conflict" gives "409" as the code.
            string[] parts = s.Split(new[] { ' ' }, 3);
            if (parts.Length != 3)
            {
                EnvironmentManager.Instance.Log(false, "ImageServerClient", "Response - ReturnCode: " + retVal.ToString(CultureInfo.InvariantCulture));
                return retVal;
            }
            string responseCode = parts[1];
            try
            {
                retVal = Convert.ToInt32(responseCode, CultureInfo.InvariantCulture);
            }
            catch
            {
                EnvironmentManager.Instance.Log(false, "ImageServerClient", "Response - ReturnCode: " + retVal.ToString(CultureInfo.InvariantCulture));
                return retVal;
            }
            switch (retVal)
            {
                case 200:
                case 401:
                case 404:
                case 409:
                case 500:
                    StringDictionary responseHeaders = new StringDictionary();
                    bool endOfHeaders = false;
                    // Reads at most 1000 header lines and stops at the blank line that ends the
                    // headers. Lines without a colon are ignored.
                    for (int j = 1000; !endOfHeaders && j > 0; j--)
                    {
                        s = ReadResponseLine(connection);
                        if (s.Length == 0)
                        {
                            endOfHeaders = true;
                        }
                        else
                        {
                            int pos = s.IndexOf(":");
                            if (pos != -1)
                            {
                                // lowercase key
                                string headerName = s.Substring(0, pos).ToLowerInvariant();
                                string headerValue = s.Substring(pos + 1).Trim();

                                responseHeaders[headerName] = headerValue;
                            }
                        }
                    }
                    // StringDictionary keys are case-insensitive, so the mixed-case lookup finds
                    // the lowercased key. A missing header yields null, which Convert.ToInt32
                    // turns into 0, so no body is read.
                    int contentLength = Convert.ToInt32(responseHeaders["Content-Length"], 
                        CultureInfo.InvariantCulture);
                    if (contentLength > 0)
                    {
                        byte[] responseContent = ReadResponseContent(connection, contentLength);

                        // The body is decoded as UTF-8, and the XML is parsed into the list of
                        // device guids that HandleResponse treats as failed devices.
                        OutgoingAudioServerMessages.ReadResponseXml(new string(_encoding.GetChars(responseContent, 0, contentLength)),
                            out guids);
                    }
                    requestId = Convert.ToInt32(responseHeaders["X-RequestId"],
                        CultureInfo.InvariantCulture);
                    methodCall = responseHeaders["X-MethodName"];
                    break;
                default:
                    EnvironmentManager.Instance.Log(false, "ImageServerClient", "Response - ReturnCode: " + retVal.ToString(CultureInfo.InvariantCulture));

                    // For other status codes, only the header lines up to the blank line are
                    // consumed.
                    do
                    {
                        s = ReadResponseLine(connection);
                    } while (s != null && s.Length > 0);
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Scans the buffer from the start for CR LF on every attempt and reads more only when none
        /// is found. For example, a buffer that starts with "HTTP/1.1 200 OK\r\n" yields a 15-byte
        /// line, and 17 bytes are removed from the front. If no line end turns up, it throws, which
        /// ends the worker with ErrorDetected.
        /// </summary>
        private string ReadResponseLine(Connection connection)
        {
            int startIndex = 0;
            int maxTryAttempts = 1000;
            bool fullLineRead = false;
            while (!fullLineRead && maxTryAttempts > 0)
            {
                startIndex = 0;
                while (startIndex + 1 < _inputPos)
                {
                    if (_inputBuffer[startIndex] == Convert.ToByte((char)13)
                        && _inputBuffer[startIndex + 1] == Convert.ToByte((char)10))
                    {
                        fullLineRead = true;
                        break;
                    }
                    startIndex++;
                }
                // Each attempt does one non-blocking Receive, and waits 5 ms when nothing came,
                // so the rest of a line that arrives in pieces is awaited for about 5 s. Up to
                // 1000 attempts are made before the loop gives up on finding a line end.
                if (!fullLineRead)
                {
                    // A closed connection returns -1, which skips the sleep, so the attempts run
                    // out quickly and the method throws instead of waiting.
                    if (Receive(connection) == 0)
                    {
                        Thread.Sleep(5);
                    }
                    maxTryAttempts--;
                }
            }
            if (!fullLineRead)
            {
                throw new InvalidDataException("Response line is incomplete.");
            }
            string retString = new string(_encoding.GetChars(_inputBuffer, 0, startIndex));
            // Shifts the bytes after the CR LF to the front of the buffer so that _inputPos again
            // counts valid bytes from index 0.
            Buffer.BlockCopy(_inputBuffer, startIndex + 2, _inputBuffer, 0, _inputPos - startIndex - 2);
            _inputPos -= (startIndex + 2);
            return retString;
        }

        private byte[] ReadResponseContent(Connection connection, int contentLength)
        {
            // The whole body must fit in the fixed buffer, so any length above its capacity is
            // rejected up front.
            if (contentLength < 0 || contentLength > _inputBuffer.Length)
            {
                throw new InvalidDataException("Response content length " + contentLength.ToString(CultureInfo.InvariantCulture) + " is out of range.");
            }
            int maxTryAttempts = 10000;
            // Makes up to 10000 reads without sleeping. Each read waits only briefly for data
            // through Socket.Poll.
            while (_inputPos < contentLength && maxTryAttempts > 0)
            {
                Receive(connection);
                maxTryAttempts--;
            }
            if (_inputPos < contentLength)
            {
                throw new InvalidDataException("Response content is incomplete.");
            }
            byte[] retArray = new byte[contentLength];
            // Copies the body out and shifts the rest down. For example, with 200 bytes buffered
            // and a length of 120, the method returns the first 120 bytes and leaves 80.
            Buffer.BlockCopy(_inputBuffer, 0, retArray, 0, contentLength);
            Buffer.BlockCopy(_inputBuffer, contentLength, _inputBuffer, 0, _inputPos - contentLength);
            _inputPos -= contentLength;

            return retArray;
        }

        /// <summary>
        /// Reads one response and moves the state machine forward according to the X-MethodName
        /// header. Each reply is accepted only in the pending state that was set when its request
        /// was queued; any other state marks the session ErrorDetected. The request id is read but
        /// not used for matching.
        /// </summary>
        private void HandleResponse(Connection connection)
        {
            int requestId = -1;
            string methodCall = "";
            ArrayList failedDeviceIds = null;
            bool newFailedDevice = false;
            int returnCode = ReadResponse(connection, out requestId, out methodCall, out failedDeviceIds);
            if (returnCode != (int)HttpStatusCode.OK)
            {
                EnvironmentManager.Instance.Log(false, "ImageServerClient", "Error code received:" + returnCode.ToString(CultureInfo.InvariantCulture));
                // A 409 means only some devices failed. They are added to _failedDeviceIds without
                // duplicates, and processing continues, so the state still advances. For example,
                // if the server rejects one of three devices during initialize, the session
                // reaches Initialized and BeginSpeak leaves that device out.
                if (returnCode == (int)HttpStatusCode.Conflict)
                {
                    // some devices failed to connect
                    foreach (Guid failedDeviceId in failedDeviceIds)
                    {
                        if (!_failedDeviceIds.Contains(failedDeviceId))
                        {
                            _failedDeviceIds.Add(failedDeviceId);
                            newFailedDevice = true;
                            EnvironmentManager.Instance.Log(false, "ImageServerClient", "failed device: " + failedDeviceId.ToString());
                        }
                    }
                    // Compares counts only, so the session fails once as many distinct devices
                    // have been rejected as were requested.
                    if (_failedDeviceIds.Count == _deviceIds.Count)
                    {
                        // all devices failed to connect
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState, "Error code:" + returnCode.ToString(CultureInfo.InvariantCulture), failedDeviceIds, returnCode);
                        return;
                    }
                }
                else
                {
                    // Any other non-200 status ends the session, and the server's status code is
                    // passed on as the event's error code.
                    _clientState = ClientState.ErrorDetected;
                    FireClientStateEvent(_clientState, "Error code:" + returnCode.ToString(CultureInfo.InvariantCulture), failedDeviceIds, returnCode);
                    return;
                }
            }
            switch (methodCall)
            {
                case "connect":
                    if (_clientState != ClientState.Connecting)
                    {
                        EnvironmentManager.Instance.Log(false, "ImageServerClient", "Unexpected 'connect' response received.");
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState, "Unexpected 'connect' response received.", null, (int)ConnectingErrorCode.UnexpectedResponse);
                        return;
                    }
                    _clientState = ClientState.Connected;
                    FireClientStateEvent(_clientState, "", null, 0);
                    // Queuing initialize here chains connect and initialize without any action
                    // from the caller.
                    InitializeDevices();
                    break;
                case "initialize":
                    if (_clientState != ClientState.Initializing)
                    {
                        EnvironmentManager.Instance.Log(false, "ImageServerClient", "Unexpected 'initialize' response received.");
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState, "Unexpected 'initialize' response received.", null, (int)ConnectingErrorCode.UnexpectedResponse);
                        return;
                    }
                    _clientState = ClientState.Initialized;
                    FireClientStateEvent(_clientState, "", null, 0);
                    break;
                case "beginspeak":
                    if (_clientState != ClientState.BeginningSpeak)
                    {
                        // The caller has already called EndSpeak, so the beginspeak reply arrives
                        // late. The state stays EndingSpeak, to wait for the endspeak reply, and
                        // is only re-announced.
                        if (_clientState == ClientState.EndingSpeak)
                        {
                            FireClientStateEvent(_clientState, "", null, 0);
                            return;
                        }
                        EnvironmentManager.Instance.Log(false, "ImageServerClient", "Unexpected 'beginspeak' response received.");
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState, "Unexpected 'beginspeak' response received.", null, (int)ConnectingErrorCode.UnexpectedResponse);
                        return;
                    }
                    _clientState = ClientState.Speaking;
                    FireClientStateEvent(_clientState, "", null, 0);
                    break;
                case "speak":
                    // Speak replies change no state. They matter only when a 409 on a speak reply
                    // has just rejected another device.
                    if (newFailedDevice)
                    {
                        FireClientStateEvent(_clientState, "", null, 0); // this is to update the UI, _clientState is not changed
                    }
                    break;
                case "endspeak":
                    if (_clientState != ClientState.EndingSpeak)
                    {
                        // An endspeak reply that arrives in BeginningSpeak leaves the state
                        // unchanged and re-announces it instead of failing the session.
                        if (_clientState == ClientState.BeginningSpeak)
                        {
                            FireClientStateEvent(_clientState, "", null, 0);
                            return;
                        }
                        EnvironmentManager.Instance.Log(false, "ImageServerClient", "Unexpected 'endspeak' response received." + _clientState.ToString());
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState, "Unexpected 'endspeak' response received.", null, (int)ConnectingErrorCode.UnexpectedResponse);
                        return;
                    }
                    _clientState = ClientState.Initialized;
                    FireClientStateEvent(_clientState, "", null, 0);
                    break;
                case "uninitialize":
                    if (_clientState != ClientState.UnInitializing)
                    {
                        EnvironmentManager.Instance.Log(false, "ImageServerClient", "Unexpected 'uninitialize' response received." + _clientState.ToString());
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState, "Unexpected 'uninitialize' response received.", null, (int)ConnectingErrorCode.UnexpectedResponse);
                        return;
                    }
                    // Because Disconnect sets _stopped right after queuing uninitialize, this
                    // event is usually suppressed by FireClientStateEvent.
                    _clientState = ClientState.Disconnected;
                    FireClientStateEvent(_clientState, "", null, 0);
                    break;
                default:
                    // Unknown method names are only logged and leave the state as it was.
                    EnvironmentManager.Instance.Log(false, "ImageServerClient", "Unknown response received:" + methodCall);
                    break;
            }
        }

        /// <summary>
        /// Resolves the host and connects a TCP socket, returning null on any failure after logging
        /// it. The first IPv4 address is preferred, and otherwise the first address returned is
        /// used. The port comes from ServerUri, which gives the scheme's default port when none is
        /// written.
        /// </summary>
        private Socket ConnectSocket()
        {
            IPAddress ipAddress = null;
            Socket socket = null;
            try
            {
                IPAddress[] hostAddresses = Dns.GetHostAddresses(ServerUri.Host);

                bool ipv4Address = false;
                // prefer ipv4 address
                foreach (IPAddress hostAddress in hostAddresses)
                {
                    if (hostAddress.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ipAddress = hostAddress;
                        ipv4Address = true;
                        break;
                    }
                }
                if (!ipv4Address && hostAddresses.Length > 0)
                {
                    ipAddress = hostAddresses[0];
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(false, "ImageServerClient", "GetHostEntry.Exception: " + e.Message);
            }

            if (ipAddress == null)
                return null;

            IPEndPoint remoteEndPoint = new IPEndPoint(ipAddress, ServerUri.Port);
            socket = new Socket(remoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            // Disables Nagle's algorithm so that small audio messages go out at once instead of
            // being held back to be combined.
            socket.NoDelay = true;

            try
            {
                socket.Connect(remoteEndPoint);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(false, "ImageServerClient", "ConnectSocket.Exception: " + e.Message);
            }
            // Checking Connected covers both a thrown connect error and a connect that did not
            // complete. The socket is disposed so that only a connected socket is ever returned.
            if (!socket.Connected)
            {
                EnvironmentManager.Instance.Log(false, "ImageServerClient", "Connect.Could not connect to server.");
                socket.Dispose();
                socket = null;
            }

            return socket;
        }

        /// <summary>
        /// Allowed only from NotInitialized. The Token is sent in the connect request, and the
        /// server's reply drives the next step in HandleResponse.
        /// </summary>
        private bool ConnectDevices()
        {
            if (_clientState != ClientState.NotInitialized)
            {
                EnvironmentManager.Instance.Log(false, "ImageServerClient", "ConnectDevices - Not in a state for Connect.");
                return false;
            }

            byte[] message = OutgoingAudioServerMessages.BuildConnectRequest(++_requestId, Token);
            _clientState = ClientState.Connecting;
            QueueOutputMessage(message);
            return true;
        }

        /// <summary>
        /// Runs on the worker thread from the connect reply. It names every requested device, and
        /// the server reports rejected ones back through a 409.
        /// </summary>
        private bool InitializeDevices()
        {
            if (_clientState != ClientState.Connected)
            {
                EnvironmentManager.Instance.Log(false, "ImageServerClient", "initializeDevices - Not in a state for Initialize.");
                return false;
            }

            byte[] message = OutgoingAudioServerMessages.BuildInitializeRequest(++_requestId, "speak", DeviceIds);
            _clientState = ClientState.Initializing;
            QueueOutputMessage(message);
            return true;
        }

        /// <summary>
        /// Queues uninitialize from any state except NotInitialized, including Connecting and
        /// ErrorDetected, and moves to UnInitializing.
        /// </summary>
        private bool UninitializeDevices()
        {
            if (_clientState == ClientState.NotInitialized)
            {
                return true;
            }

            byte[] message = OutgoingAudioServerMessages.BuildUninitializeRequest(++_requestId);
            _clientState = ClientState.UnInitializing;
            QueueOutputMessage(message);
            return true;
        }

        private void QueueOutputMessage(byte[] message)
        {
            if (_stopped)   // The client has been disconnected. Throw away messages from now on
                return;

            // Locks on the queue itself, the same object ProcessOutput and EmptyQueue lock on.
            lock (_outputMessageQueue)
            {
                _outputMessageQueue.Enqueue(message);
            }
        }

        /// <summary>
        /// Turns stream I/O failures and writes to a disposed connection into ErrorDetected plus an
        /// event, and returns false. Any other exception propagates to ThreadFunction and ends the
        /// worker.
        /// </summary>
        private bool Send(Connection connection, byte[] message)
        {
            bool retVal = false;
            try
            {
                connection.Write(message, 0, message.Length);
                retVal = true;
            }
            catch (Exception e)
            {
                if(e is System.IO.IOException || e is ObjectDisposedException)
                {
                    EnvironmentManager.Instance.Log(false, "ImageServerClient", "OutgoingAudio, exception writing to stream:" + e.Message);
                    _clientState = ClientState.ErrorDetected;
                    FireClientStateEvent(_clientState, "OutgoingAudio, exception writing to stream", null, (int)ConnectingErrorCode.CouldNotOpenConnection);
                }
                else
                {
                    throw;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Appends newly arrived bytes at _inputPos, limited to the free space left in the buffer.
        /// It returns the number of bytes added, 0 when nothing was waiting, and -1 when the
        /// connection was closed or the read failed with an I/O or disposed error.
        /// </summary>
        private int Receive(Connection connection)
        {
            int bytes = 0;
            try
            {
                bytes = connection.Read(_inputBuffer, _inputPos, (_inputBuffer.Length - _inputPos));
                if (bytes == -1)
                {
                    EnvironmentManager.Instance.Log(false, "ImageServerClient", "OutgoingAudio - Receive. Socket not available");
                    return bytes;
                }

                _inputPos += bytes;
            }
            catch (Exception e)
            {
                if(e is System.IO.IOException || e is ObjectDisposedException)
                {
                    EnvironmentManager.Instance.Log(false, "ImageServerClient", "OutgoingAudio, exception reading from to stream:" + e.Message);
                    bytes = -1;
                }
                else
                {
                    throw;
                }
            }
            return bytes;
        }
        #endregion private actions

        /// <summary>
        /// Pairs the socket with the stream that carries its data, either plain or TLS, so that
        /// reads can first check the socket without blocking before reading from the stream.
        /// </summary>
        private class Connection
        {
            private Socket _socket;
            private Stream _stream;
            private bool _disposed;

            public Connection(Socket socket, Stream stream)
            {
                if (socket == null)
                {
                    throw new ArgumentNullException("socket", "The socket must not be null");
                }
                if (stream == null)
                {
                    throw new ArgumentNullException("stream", "The stream must not be null");
                }
                _socket = socket;
                _stream = stream;
                _disposed = false;
            }

            public bool Write(byte[] buffer, int offset, int count)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException("Connection");
                }
                _stream.Write(buffer, offset, count);
                return true;
            }

            /// <summary>
            /// Poll with a 1 µs wait reports readable both when data is waiting and when the peer
            /// has closed. Zero Available bytes after a readable poll is therefore treated as a
            /// closed connection and returned as -1.
            /// </summary>
            public int Read(byte[] buffer, int offset, int count)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException("Connection");
                }
                if (!_socket.Poll(1, SelectMode.SelectRead))
                {
                    return 0;
                }
                if (_socket.Available == 0)
                {
                    return -1;
                }
                return _stream.Read(buffer, offset, count);
            }

            /// <summary>
            /// Sets _disposed so that later Write or Read calls throw ObjectDisposedException,
            /// which Send and Receive turn into the ErrorDetected path.
            /// </summary>
            public void Dispose()
            {
                _socket?.Dispose();
                _socket = null;

                _stream?.Dispose();
                _stream = null;

                _disposed = true;
            }
        }
    }
}
