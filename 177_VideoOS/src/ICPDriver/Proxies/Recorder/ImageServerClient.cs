/*
 * Streams outgoing audio to a recorder server over one TCP connection, using a line-based
 * request/response protocol with a status line, headers, a blank line and optional XML content.
 * Callers set DeviceIds, Token and ServerUri, then call Connect, which starts a background worker
 * and queues a connect request. The worker opens the socket, then loops: each pass sends at most
 * one queued message and reads and parses any buffered response. Each response's X-MethodName
 * header advances _clientState through connect, initialize, beginspeak/speak/endspeak and
 * uninitialize, and every transition is reported through ClientStateEvent. Disconnect queues an
 * uninitialize request, then stops the worker once the queue has drained.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.ICPDriver.Proxies.Recorder
{
    internal class ImageServerClient
    {
        #region Private Members
        private volatile bool _stopped = false;                         // Initialize _stopped field (volatile because the value is modified by two different threads).
        /// <summary>
        /// Created by StartThread and cleared by StopThread; while it is non-null, a second
        /// StartThread throws instead of starting another worker.
        /// </summary>
        private Thread _processingThread = null;
        private System.Text.Encoding _encoding = Encoding.UTF8;
        private string _recorderName = String.Empty;

        private Uri _serverUri = null;
        private List<Guid> _deviceIds = null;
        /// <summary>
        /// Devices the server rejected with a 409 reply. BeginSpeak leaves them out, and
        /// HandleResponse compares their count with _deviceIds to detect total failure. Nothing in
        /// this class removes entries.
        /// </summary>
        private List<Guid> _failedDeviceIds = new List<Guid>();
        private string _token = null;

        /// <summary>
        /// Current protocol step. Caller methods and the worker thread both read and write it, and
        /// each request method checks it before queuing.
        /// </summary>
        private ClientState _clientState = ClientState.NotConnected;

        /// <summary>
        /// Receive buffer. The first _inputPos bytes are valid. Receive appends after them, and the
        /// line and content readers consume from the front and shift the rest down, so a single
        /// response line or body can never exceed 5000 bytes.
        /// </summary>
        private byte[] _inputBuffer = new byte[5000];
        private int _inputPos = 0;

        /// <summary>
        /// Wave format values, set only by the second constructor, and passed to BuildSpeakRequest
        /// when Speak is asked to include the generic byte data header.
        /// </summary>
        private int _outgoingWaveFormatChannels;
        private int _outgoingWaveFormatBitsPerSample;
        private int _outgoingAudioWaveFormatSamplesPerSecond;

        /// <summary>
        /// Holds byte[] requests. Caller threads enqueue and the worker dequeues, and both sides
        /// lock on the queue itself rather than on _lockObject.
        /// </summary>
        private Queue _outputMessageQueue = new Queue();

        /// <summary>
        /// Guards only the configuration properties below. It does not guard _clientState or the
        /// queue.
        /// </summary>
        private object _lockObject = new Object();

        /// <summary>
        /// Pre-incremented before each use, so the first request (connect) carries id 2, the next
        /// one carries 3, and so on.
        /// </summary>
        private int _requestId = 1;
        /// <summary>
        /// Reset to 1 by BeginSpeak and post-incremented by Speak, so the first chunk of each speak
        /// session is numbered 1, then 2, 3, and so on.
        /// </summary>
        private int _seqNumber = 1;
        #endregion Private Members


        #region Public Events
        /// <summary>
        /// Payload of ClientStateEvent: the new state, a message (empty for normal transitions),
        /// the device list from a failed reply (or null), and a DiagnosticErrors or status code.
        /// </summary>
        internal class ClientStateEventArgs : System.EventArgs
        {

            protected ClientState _clientState;
            protected string _errorMessage;

            protected ArrayList _failedDevices;
            protected int _errorCode;

            internal ClientStateEventArgs(ClientState clientState, string errorMessage, ArrayList failedDevices, int errorCode)
            {
                _clientState = clientState;
                _errorMessage = errorMessage;
                _failedDevices = failedDevices;
                _errorCode = errorCode;
            }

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

        }

        internal delegate void ClientStateEventHandler(object sender, ClientStateEventArgs e);
        internal event ClientStateEventHandler ClientStateEvent;
        #endregion Public Events


        #region Protected Events
        /// <summary>
        /// Raises ClientStateEvent synchronously on the calling thread, which is usually the
        /// worker. Once StopThread has set _stopped, no event is raised, so replies that arrive
        /// during shutdown go unreported. errorCode defaults to 0 for ordinary transitions.
        /// </summary>
        protected virtual void FireClientStateEvent(ClientState clientState, string ErrorMessage, ArrayList failedDevices, int errorCode = 0)
        {
            // only fire event if we are not disconnecting...
            if (ClientStateEvent != null &&
                _stopped == false)
            {
                ClientStateEvent(this, new ClientStateEventArgs(clientState, ErrorMessage, failedDevices, errorCode));
            }
        }
        #endregion Protected Events

        #region Constructors/Destructors
        internal ImageServerClient()
        {
        }

        /// <summary>
        /// Chains to the default constructor, then stores the audio format that Speak uses when it
        /// builds header-carrying speak messages.
        /// </summary>
        internal ImageServerClient(int outgoingWaveFormatChannels, int outgoingWaveFormatBitsPerSample, int outgoingAudioWaveFormatSamplesPerSecond) : this()
        {
            _outgoingWaveFormatChannels = outgoingWaveFormatChannels;
            _outgoingWaveFormatBitsPerSample = outgoingWaveFormatBitsPerSample;
            _outgoingAudioWaveFormatSamplesPerSecond = outgoingAudioWaveFormatSamplesPerSecond;
        }
        #endregion Constructors/Destructors


        #region Properties

        // only really used for display output messages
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

        /// <summary>Gets or sets the server uri. </summary>
        /// <value>The server uri.</value>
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

        /// <summary>Gets or sets the device ids. </summary>
        /// <value>The device ids.</value>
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

        /// <summary>Gets or sets the token. </summary>
        /// <value>The token.</value>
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
        /// Gets the client state.
        /// </summary>
        /// <value>The client state.</value>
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
        #endregion Properties

        #region Internal Methods
        /// <summary>
        /// Returns false without starting anything if DeviceIds, Token or ServerUri is unset. If
        /// the state is not NotConnected, it returns false after the worker has already started.
        /// True means only that the connect request is queued; success or failure arrives later
        /// through ClientStateEvent.
        /// </summary>
        internal bool Connect()
        {
            if (!StartThread())
                return false;

            if (!ConnectDevices())
                return false;

            return true;
        }

        /// <summary>
        /// The order matters: the uninitialize request must be queued before StopThread sets
        /// _stopped, because QueueOutputMessage drops messages after that. The worker then sends
        /// what remains in the queue and exits.
        /// </summary>
        internal bool Disconnect()
        {
            UninitializeDevices();

            if (!StopThread())
                return false;

            return true;
        }

        /// <summary>
        /// Allowed only after the initialize reply has moved the state to Initialized. The state
        /// stays BeginningSpeak until the beginspeak reply moves it to Speaking, and Speak refuses
        /// data until then.
        /// </summary>
        internal bool BeginSpeak()
        {
            if (_clientState != ClientState.Initialized)
            {
                return false;
            }

            _seqNumber = 1;

            // Only devices that have not failed are asked to speak. For example, with configured
            // devices A, B and C where B got a 409, the request lists A and C.
            ArrayList deviceIdList = new ArrayList();
            foreach (Guid id in _deviceIds)
            {
                if (!_failedDeviceIds.Contains(id))
                {
                    deviceIdList.Add(id);
                }
            }

            int requestId = ++_requestId;
            byte[] message = OutgoingAudioServerMessages.BuildBeginSpeakRequest(requestId, "speak", deviceIdList, true);
            _clientState = ClientState.BeginningSpeak;
            QueueOutputMessage(message);
            return true;
        }

        /// <summary>
        /// Accepted in BeginningSpeak as well as Speaking. If the beginspeak reply arrives after
        /// this, HandleResponse keeps EndingSpeak instead of treating the reply as an error.
        /// </summary>
        internal bool EndSpeak()
        {
            if (!IsSpeaking())
            {
                return false;
            }

            int requestId = ++_requestId;
            byte[] message = OutgoingAudioServerMessages.BuildEndSpeakRequest(requestId);
            _clientState = ClientState.EndingSpeak;
            QueueOutputMessage(message);
            return true;
        }

        // supports idle/autostop of Write Commands
        internal bool IsSpeaking()
        {
            return _clientState == ClientState.BeginningSpeak || _clientState == ClientState.Speaking;
        }


        /// <summary>Send audio segment</summary>
        /// <remarks >the value stored in the audiosegment argument is modified by the call to this method</remarks>
        /// <param name="captureData">The audiosegment from the geniconnect lib. After processing this structure will
        /// contain the data in the correct format</param>
        /// <param name="includeGenericByteDataHeader">indicates that the audiosegment contains a GenericByteData structure</param>
        internal bool Speak(byte[] captureData, bool includeGenericByteDataHeader)
        {
            // Data passed in any other state, including BeginningSpeak before the server has
            // answered, is dropped and false is returned.
            if (_clientState == ClientState.Speaking)
            {
                int requestId;
                byte[] message;
                // Two message forms. Only the header form consumes a sequence number and carries
                // the wave format; the direct form sends captureData as given.
                if (includeGenericByteDataHeader)
                {
                    requestId = ++_requestId;
                    message = OutgoingAudioServerMessages.BuildSpeakRequest(requestId, _seqNumber++, captureData,
                        _outgoingWaveFormatChannels, _outgoingWaveFormatBitsPerSample,
                        _outgoingAudioWaveFormatSamplesPerSecond);
                }
                else
                {
                    requestId = ++_requestId;
                    message = OutgoingAudioServerMessages.BuildDirectSpeakRequest(requestId, captureData);
                }
                QueueOutputMessage(message);
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// All three configuration values must be present before a worker is started. A missing
        /// value returns false, while a worker that is already running throws.
        /// </summary>
        private bool StartThread()
        {
            //check if we have all the data we need to connect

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
                throw new InvalidOperationException("Processing thread is already started.");
            }

            _processingThread = new Thread(new ThreadStart(ThreadFunction));
            // A background thread does not keep the process alive if Disconnect is never called.
            _processingThread.IsBackground = true;
            _processingThread.Name = "OutgoingAudioSocket-WorkThread";
            _processingThread.Start();
            return true;

        }

        /// <summary>
        /// Signals the worker through the volatile flag and waits at most 500 ms. The field is
        /// cleared even if the worker is still draining, so the worker only ever sees the flag.
        /// </summary>
        private bool StopThread()
        {
            _stopped = true;
            _processingThread?.Join(500);
            _processingThread = null;
            return true;

        }

        /// <summary>
        /// Runs on the worker thread from connect to shutdown. Every exception that escapes,
        /// including InvalidDataException from response parsing, ends the thread with ErrorDetected
        /// and ErrorGeneral, and the finally block releases the connection.
        /// </summary>
        private void ThreadFunction()
        {
            Connection connection = null;
            Stream stream = null;

            try
            {
                // This loop connects to the server, then processes messages from the
                // client to be sent to the server and messages from the server.
                Socket socket = ConnectSocket();
                // Stop may have been requested during the potentially slow DNS lookup and connect,
                // so the new socket is discarded without reporting anything.
                if (this._stopped)
                {
                    socket?.Dispose();
                    return;
                }
                if (socket == null)
                {
                    _clientState = ClientState.ErrorDetected;
                    FireClientStateEvent(_clientState, "Not able to connect to socket.", null, (int)DiagnosticErrors.ErrorConnecting);
                    return;
                }

                // Passing true gives the NetworkStream ownership of the socket. Once Connection
                // holds both, the local is cleared so that the finally block disposes only the
                // Connection and does not dispose the stream a second time.
                stream = new NetworkStream(socket, true);
                connection = new Connection(socket, stream);
                stream = null;

                // After a stop request, the loop keeps sending until the queue is empty, so the
                // uninitialize message queued by Disconnect still goes out. The 5 ms sleep bounds
                // the polling rate when nothing is happening.
                while (true)
                {
                    if (this._stopped)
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
                FireClientStateEvent(_clientState,
                                     "OutgoingAudio, exception during data push:" + e.Message,
                                     null,
                                     (int)DiagnosticErrors.ErrorGeneral);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Dispose();
                }
                if (connection != null)
                {
                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Dequeues under the lock but writes outside it, so callers can keep queuing while a send
        /// blocks. At most one message is sent per loop pass.
        /// </summary>
        private bool ProcessOutput(Connection connection)
        {
            bool sendResult = false;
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
                sendResult = Send(connection, message);
            }

            return sendResult;
        }

        private void ProcessInput(Connection connection)
        {
            // -1 means the peer closed the connection or the read failed. The state check ensures
            // that a dead connection is reported only once, not on every loop pass.
            if (Receive(connection) == -1 &&
                _clientState != ClientState.ErrorDetected)
            {
                _clientState = ClientState.ErrorDetected;
                FireClientStateEvent(_clientState,
                                     "Network connection has been closed, reset, or terminated",
                                     null,
                                     (int)DiagnosticErrors.ErrorConnecting);
            }
            // Any buffered bytes start a full response parse, which may wait inside
            // ReadResponseLine for the rest of the message to arrive.
            if (_inputPos > 0)
            {
                HandleResponse(connection);
            }
        }

        private bool EmptyQueue()
        {
            bool emptyQueue = false;
            lock (_outputMessageQueue)
            {
                if (_outputMessageQueue.Count == 0)
                {
                    emptyQueue = true;
                }
            }
            return emptyQueue;
        }


        /// <summary>
        /// Returns the status code, or -1 if the status line lacks three space-separated parts or
        /// has a non-numeric code. For example, "X 409 Some text" gives 409. The out values are
        /// filled only for codes whose headers are parsed.
        /// </summary>
        private int ReadResponse(Connection connection, out int requestId_, out string methodCall_, out ArrayList guids)
        {
            requestId_ = -1;
            methodCall_ = string.Empty;
            guids = null;

            int code = -1;

            string line = ReadResponseLine(connection);
            // A count of 3 keeps any spaces in the trailing text inside the third element, so only
            // the second element is parsed as the code.
            string[] statusLine = line.Split(new char[] { ' ' }, 3);

            if (statusLine.Length != 3)
            {
                return code;
            }

            string codeString = statusLine[1];

            try
            {
                code = Convert.ToInt32(codeString, CultureInfo.InvariantCulture);
            }
            catch
            {
                return code;
            }

            // Only these codes have their headers and body parsed. For any other code, the header
            // lines are skipped up to the blank line, and requestId_ and methodCall_ keep -1 and
            // the empty string.
            if (code == 200 || code == 401 || code == 404 || code == 409 || code == 500)
            {
                // Read headers
                StringDictionary headers = new StringDictionary();
                bool blankLine = false;
                // At most 1000 header lines are read. A blank line ends the header block, and
                // lines without a colon are ignored.
                for (int i = 1000; !blankLine && i > 0; --i)
                {
                    line = ReadResponseLine(connection);
                    if (line.Length == 0)
                    {
                        blankLine = true;
                    }
                    else
                    {
                        int colonPos = line.IndexOf(":", StringComparison.OrdinalIgnoreCase);
                        if (colonPos != -1)
                        {
                            string headerName = line.Substring(0, colonPos).ToLowerInvariant();
                            string headerValue = line.Substring(colonPos + 1).Trim();
                            headers[headerName] = headerValue;
                        }
                    }
                }

                // Read content (if any)
                int contentLength = Convert.ToInt32(headers["Content-Length"], CultureInfo.InvariantCulture);

                if (contentLength > 0)
                {
                    byte[] content = ReadResponseContent(connection, contentLength);

                    // The body is decoded as UTF-8 and parsed as XML into guids, which on a 409
                    // reply carries the devices the server rejected.
                    OutgoingAudioServerMessages.ReadResponseXml(new string(_encoding.GetChars(content, 0, contentLength)), out guids);
                }
                // Without these headers, the request id becomes 0 and the method name becomes
                // null, and a null name matches no case in HandleResponse's switch.
                requestId_ = Convert.ToInt32(headers["X-RequestId"], CultureInfo.InvariantCulture);
                methodCall_ = headers["X-MethodName"];
            }
            else
            {
                // ignore anything else.  Hopefully to get reconnected.
                do
                {
                    line = ReadResponseLine(connection);
                } while (line != null && line.Length > 0);
            }

            return code;
        }

        private string ReadResponseLine(Connection connection)
        {
            // Scans the valid bytes for CR LF. If none is found, it receives more data and
            // rescans, up to 1000 rounds, sleeping 1 ms only when a round brought no bytes. A line
            // that cannot fit in the 5000-byte buffer can never be completed, so it ends in the
            // exception below. For example, with buffer "AB\r\nC" and _inputPos 5, eol is 2, the
            // method returns "AB", and one byte remains.
            int eol = 0;
            int i = 1000;
            bool found = false;
            while (!found && i > 0)
            {
                for (eol = 0; eol + 1 < _inputPos; ++eol)
                {
                    if (_inputBuffer[eol] == 13 && _inputBuffer[eol + 1] == 10)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    if (Receive(connection) == 0)
                    {
                        Thread.Sleep(1);
                    }
                    i--;
                }
            }
            if (!found)
            {
                throw new InvalidDataException("Incomplete response line received.");
            }
            string s = new string(_encoding.GetChars(_inputBuffer, 0, eol));
            // Drops the line and its two-byte CRLF terminator by shifting the rest of the buffer
            // to the front. If no CRLF arrived within 1000 receive attempts, an exception has
            // already been thrown above, so no partial line is returned.
            Buffer.BlockCopy(_inputBuffer, eol + 2, _inputBuffer, 0, _inputPos - eol - 2);
            _inputPos -= eol + 2;
            return s;
        }

        /// <summary>
        /// The body must fit in the input buffer, and the receive loop makes up to 10000 attempts
        /// without sleeping. For example, with contentLength 120 and _inputPos 150, the method
        /// returns the first 120 bytes and leaves 30 at the front of the buffer for the next
        /// response.
        /// </summary>
        private byte[] ReadResponseContent(Connection connection, int contentLength)
        {
            if (contentLength < 0 || contentLength > _inputBuffer.Length)
            {
                throw new InvalidDataException("Response content length exceeds the input buffer size.");
            }
            for (int i = 10000; _inputPos < contentLength && i > 0; --i)
            {
                Receive(connection);
            }
            if (_inputPos < contentLength)
            {
                throw new InvalidDataException("Incomplete response content received.");
            }
            byte[] content = new byte[contentLength];
            Buffer.BlockCopy(_inputBuffer, 0, content, 0, contentLength);
            Buffer.BlockCopy(_inputBuffer, contentLength, _inputBuffer, 0, _inputPos - contentLength);
            _inputPos -= contentLength;
            return content;
        }

        /// <summary>
        /// Consumes exactly one response from the buffer and applies it to the state machine. Every
        /// non-200 code except 409 is fatal. A 409 is fatal only once every configured device has
        /// failed; otherwise processing continues to the method switch so that the request still
        /// completes for the remaining devices.
        /// </summary>
        private void HandleResponse(Connection connection)
        {
            int requestId = -1;
            string methodCall = "";
            ArrayList failedDevices = null;

            bool partialDevicesFailed = false;

            int response = ReadResponse(connection, out requestId, out methodCall, out failedDevices);

            if (response != 200)
            {
                if (response == 409)
                {
                    // add the devices that failed.  If all devices fail, signal error.
                    foreach (Guid devId in failedDevices)
                    {
                        if (!_failedDeviceIds.Contains(devId))
                        {
                            _failedDeviceIds.Add(devId);
                            partialDevicesFailed = true;
                        }
                    }

                    // For example, with 3 configured devices, a first 409 naming one device leaves
                    // 1 of 3 failed and continues, while a total of 3 ends in ErrorDetected with
                    // code 409.
                    if (_failedDeviceIds.Count == _deviceIds.Count)
                    {
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState,
                                             "Error code:" + response.ToString(CultureInfo.InvariantCulture),
                                             failedDevices,
                                             response);
                        return;
                    }
                }
                else
                {
                    _clientState = ClientState.ErrorDetected;
                    FireClientStateEvent(_clientState,
                                         "Error code:" + response.ToString(CultureInfo.InvariantCulture),
                                         failedDevices,
                                         response);
                    return;
                }
            }


            // Each reply is accepted only in the state set when its request was queued; a reply in
            // any other state becomes ErrorDetected with ErrorInternalError. Method names not
            // listed here are ignored.
            switch (methodCall)
            {
                case "connect":
                    if (_clientState == ClientState.Connecting)
                    {
                        _clientState = ClientState.Connected;
                        FireClientStateEvent(_clientState, "", null);
                        // The connect reply chains straight into the initialize request, so a
                        // single Connect call leads to Initialized without further caller action.
                        InitializeDevices();
                        return;
                    }
                    else
                    {
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState,
                                             "Unexpected 'connect' response received.",
                                             null,
                                             (int)DiagnosticErrors.ErrorInternalError);
                        return;
                    }
                case "initialize":
                    if (_clientState == ClientState.Initializing)
                    {
                        _clientState = ClientState.Initialized;
                        FireClientStateEvent(_clientState, "", null);
                        return;
                    }
                    else
                    {
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState,
                                             "Unexpected 'initialize' response received.",
                                             null,
                                             (int)DiagnosticErrors.ErrorInternalError);
                        return;
                    }
                case "beginspeak":
                    if (_clientState == ClientState.BeginningSpeak)
                    {
                        _clientState = ClientState.Speaking;
                        FireClientStateEvent(_clientState, "", null);
                        return;
                    }
                    else if (_clientState == ClientState.EndingSpeak) // indicates we are already being stopped via EndSpeak
                    {
                        FireClientStateEvent(_clientState, "", null);
                        return;
                    }
                    else
                    {
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState,
                                             "Unexpected 'beginspeak' response received.",
                                             null,
                                             (int)DiagnosticErrors.ErrorInternalError);
                        return;
                    }
                // Speak replies normally change nothing. Only a 409 that newly failed some devices
                // re-announces the current state.
                case "speak":
                    if (partialDevicesFailed)
                    {
                        // If a subset of devices failed, we want to send back the client state we have so that the server
                        // side of connect can get updated.
                        FireClientStateEvent(_clientState, "", null);
                    }

                    return;

                case "endspeak":
                    if (_clientState == ClientState.EndingSpeak)
                    {
                        _clientState = ClientState.Initialized;
                        FireClientStateEvent(_clientState, "", null);
                        return;
                    }
                    else if (_clientState == ClientState.BeginningSpeak) // indicates we are already being started via BeginSpeak
                    {

                        FireClientStateEvent(_clientState, "", null);
                        return;
                    }
                    else
                    {
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState,
                                             "Unexpected 'endspeak' response received.",
                                             null,
                                             (int)DiagnosticErrors.ErrorInternalError);
                        return;
                    }
                case "uninitialize":
                    if (_clientState == ClientState.UnInitializing)
                    {
                        _clientState = ClientState.Disconnected;
                        FireClientStateEvent(_clientState, "", null);
                        return;
                    }
                    else
                    {
                        _clientState = ClientState.ErrorDetected;
                        FireClientStateEvent(_clientState,
                                             "Unexpected 'uninitialize' response received.",
                                             null,
                                             (int)DiagnosticErrors.ErrorInternalError);
                        return;
                    }
            }

        }

        /// <summary>
        /// Resolves the host, preferring the first IPv4 address and falling back to the first
        /// address of any family. DNS and connect failures are swallowed, and the method returns
        /// null, which ThreadFunction reports as ErrorConnecting.
        /// </summary>
        private Socket ConnectSocket()
        {
            IPAddress ipAddress = null;

            try
            {
                IPAddress[] ipHostInfo = Dns.GetHostAddresses(ServerUri.Host);
                bool found = false;
                foreach (IPAddress addr in ipHostInfo)
                {
                    if (addr.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ipAddress = addr;
                        found = true;
                        break;
                    }
                }

                if (!found &&
                    ipHostInfo.Length != 0)
                {
                    ipAddress = ipHostInfo[0];
                }
            }
            catch (Exception)
            {
            }

            if (ipAddress == null)
            {
                return null;
            }

            IPEndPoint remoteEP = new IPEndPoint(ipAddress, ServerUri.Port);
            Socket socket = null;

            try
            {
                socket = new Socket(remoteEP.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                // Disabling Nagle's algorithm makes small request and audio packets go out
                // immediately instead of being coalesced.
                socket.NoDelay = true;
                socket.Connect(remoteEP);
            }
            catch (Exception)
            {
            }
            if (socket != null)
            {
                if (socket.Connected == false)
                {
                    socket.Dispose();
                    socket = null;
                }
            }
            return socket;
        }

        /// <summary>
        /// Runs on the caller thread inside Connect, after the worker has started; the worker sends
        /// the request once it has connected.
        /// </summary>
        private bool ConnectDevices()
        {
            if (_clientState != ClientState.NotConnected)
            {
                return false;
            }

            int requestId = ++_requestId;
            byte[] message = OutgoingAudioServerMessages.BuildConnectRequest(requestId, Token);
            _clientState = ClientState.Connecting;
            QueueOutputMessage(message);
            return true;
        }

        /// <summary>
        /// Called on the worker thread from the connect reply handler. It registers the full
        /// DeviceIds list, including devices that may later fail.
        /// </summary>
        private bool InitializeDevices()
        {
            if (_clientState != ClientState.Connected)
            {
                return false;
            }

            int requestId = ++_requestId;
            byte[] message = OutgoingAudioServerMessages.BuildInitializeRequest(requestId, "speak", DeviceIds);
            _clientState = ClientState.Initializing;
            QueueOutputMessage(message);
            return true;
        }

        /// <summary>
        /// Queues an uninitialize request from any state except NotConnected, including
        /// ErrorDetected. Its reply is handled only if the worker reads it before the queue drains
        /// and the loop exits.
        /// </summary>
        private bool UninitializeDevices()
        {
            if (_clientState == ClientState.NotConnected)
            {
                return true;
            }

            int requestId = ++_requestId;
            byte[] message = OutgoingAudioServerMessages.BuildUninitializeRequest(requestId);
            _clientState = ClientState.UnInitializing;
            QueueOutputMessage(message);
            return true;
        }

        /// <summary>
        /// After StopThread has set _stopped, new messages are silently discarded, because the
        /// worker is only draining what is already queued.
        /// </summary>
        private void QueueOutputMessage(byte[] message)
        {
            if (_stopped)
                return;
            lock (_outputMessageQueue)
            {
                _outputMessageQueue.Enqueue(message);
            }
        }

        /// <summary>This method will also set the client state to error if it encounters any IO errors.
        /// Callers *should* only check the clientState if they want to know if a socket error occurred</summary>
        private bool Send(Connection connection, byte[] message)
        {
            bool success = false;
            try
            {
                connection.Write(message, 0, message.Length);
                success = true;
            }
            catch (Exception e)
            {
                if (e is IOException ||
                    e is ObjectDisposedException)
                {
                    _clientState = ClientState.ErrorDetected;
                    FireClientStateEvent(_clientState,
                        "OutgoingAudio, exception writing to stream",
                        null,
                        (int)DiagnosticErrors.ErrorConnecting);
                }
                else
                {
                    throw;
                }
            }
            return success;
        }

        /// <summary>
        /// Appends to the buffer after _inputPos, using only the space left. It returns the number
        /// of bytes added, 0 when nothing is ready or the buffer is full, and -1 when the peer has
        /// closed or the read failed.
        /// </summary>
        private int Receive(Connection connection)
        {
            int count = 0;
            try
            {
                count = connection.Read(_inputBuffer, _inputPos, _inputBuffer.Length - _inputPos);
                if (count == -1)
                {
                    return count;
                }
                _inputPos += count;
            }
            catch (Exception e)
            {
                if (e is IOException ||
                    e is ObjectDisposedException)
                {
                    count = -1; // Signal disconnect
                }
                else
                {
                    throw;
                }
            }
            return count;
        }
        #endregion Private Methods

        /// <summary>
        /// Pairs the socket, which is used for non-blocking readiness checks, with the stream that
        /// owns it and carries the actual reads and writes. After Dispose, both Read and Write
        /// throw ObjectDisposedException, which Send and Receive turn into an error state or -1.
        /// </summary>
        private class Connection
        {
            private Socket _socket = null; // Could be used for Socket.Poll
            private Stream _stream = null;
            private bool _disposed = false;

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

            public int Read(byte[] buffer, int offset, int count)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException("Connection");
                }
                // Poll waits 1 microsecond. Not readable means no data yet. Readable with zero
                // bytes available is the standard sign that the peer closed the connection, so it
                // is reported as -1 instead of blocking in Read.
                if (_socket.Poll(1, SelectMode.SelectRead) == false)
                {
                    return 0;
                }
                else if (_socket.Available == 0)
                {
                    return -1;
                }
                return _stream.Read(buffer, offset, count);
            }

            /// <summary>
            /// Releases both objects and marks the connection disposed. Because the fields are
            /// nulled, a second call does nothing further.
            /// </summary>
            public void Dispose()
            {
                if (_socket != null)
                {
                    _socket.Dispose();
                }
                _socket = null;
                if (_stream != null)
                {
                    _stream.Dispose();
                }
                _stream = null;

                _disposed = true;
            }
        }
    }
}
