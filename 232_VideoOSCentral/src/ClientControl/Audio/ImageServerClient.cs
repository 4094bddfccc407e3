using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Diagnostics.Logging;


namespace VideoOS.Central.ClientControl.Audio
{
	/// <summary>
	/// ImageServerClient implements a socket interface to an Image Server, allowing voice data to be sent from the client 
	/// to cameras connected to an Image Server.
	/// <remarks>
	/// Encoding assumes a PCM audio stream with the following configuration:
	///    - 1 channel (Mono)
	///    - 8000 hz
	///    - 16 bits per sample
	/// </remarks>
	/// </summary>
	public class ImageServerClient
	{
		/// <summary>
		/// UTF-8 decodes both the header lines and the XML bodies of responses.
		/// </summary>
		private Encoding _encoding = Encoding.UTF8;
		private System.Text.Decoder _decoder;

		private string _recorderName = string.Empty;
		private string _serverIPAddress = string.Empty;
		private int _serverPort = -1;
		private volatile bool _stopped; 

		/// <summary>
		/// Holds received bytes from index 0 to _inputPos. Consumers shift the rest to the front,
		/// so unread data always starts at index 0.
		/// </summary>
		private byte[] _inputBuffer = new byte[5000];
		private Queue _outputMessageQueue = new Queue();
		private Thread _processingThread;
		private object _lockObject = new object();
		private List<Guid> _deviceIds;
		private List<Guid> _failedDeviceIds;
		private string _token;
		
		/// <summary>
		/// Both counters are touched on the caller's thread and on the worker thread without
		/// locking; only the public properties are guarded by _lockObject.
		/// </summary>
		private int _requestId = 1;
		private int _seqNumber = 1;

		internal IPEndPoint _endPoint;
		internal Socket _serverSocket;

		private ClientState _clientState;

		private int _inputPos;

		/// <summary>
		/// Constructor
		/// </summary>
		public ImageServerClient()
		{
			_decoder = _encoding.GetDecoder();
			_failedDeviceIds = new List<Guid>();
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~ImageServerClient()
		{
		}


		#region Events
		/// <summary>
		/// Client State Event
		/// </summary>
		public event ClientStateEventHandler ClientStateEvent;
		/// <summary>
		/// Definition of delegate for ClientState events
		/// </summary>
		public delegate void ClientStateEventHandler(object sender, ClientStateEventArgs e);

		protected virtual void FireClientStateEvent(ClientState clientState, string ErrorMessage, ArrayList failedDevices)
		{
			// Events are raised on the worker thread, not the UI thread. Windows Forms handlers
			// must marshal before touching controls.
			if (ClientStateEvent != null && _stopped == false)
				ClientStateEvent(this, new ClientStateEventArgs(clientState, ErrorMessage, failedDevices));
		}

		/// <summary>
		/// ClientStateEvent event arguments
		/// </summary>
		public class ClientStateEventArgs : EventArgs
		{
			protected ClientState _clientState;
			protected string _errorMessage;
			protected ArrayList _failedDevices;

			/// <summary>
			/// ClientStateEvent event arguments constructor
			/// </summary>
			public ClientStateEventArgs(ClientState clientState, string errorMessage, ArrayList failedDevices)
			{
				_clientState = clientState;
				_errorMessage = errorMessage;
				_failedDevices = failedDevices;
			}

			/// <summary>
			/// Current state of the client
			/// </summary>
			public virtual ClientState ClientState
			{
				set { _clientState = value; }
				get { return _clientState; }
			}
			/// <summary>
			/// Error message in case ClientState is ErrorDetected
			/// </summary>
			public virtual string ErrorMessage
			{
				set { _errorMessage = value; }
				get { return _errorMessage; }
			}
			/// <summary>
			/// List of devices that failed Speak extension. Normally contains all devices in the list
			/// from Initialize unless more than one device was provided in the list and one or more, 
			/// but not all, devices failed BeginSpeak
			/// </summary>
			public virtual ArrayList FailedDevices
			{
				set { _failedDevices = value; }
				get { return _failedDevices; }
			}
		}
		#endregion //Events

		#region Public Properties
		/// <summary>
		/// Name of the recorder. This must be handled by the calling code prior to "connecting" to the 
		/// server. It will be sent back in the response from the server after the request has been made.
		/// At this point the application can do whatever it needs with the information.
		/// </summary>
		public string RecorderName
		{
			// The properties lock each read or write, but the worker and the public methods use
			// the backing fields directly, so the locks do not cover the protocol state.
			set { lock (_lockObject) { _recorderName = value; } }
			get { string result; lock (_lockObject) { result = _recorderName; }; return result; }
		}
		/// <summary>
		/// The IP address of the server that is part of the server information passed to the client
		/// when speach extension is requested. 
		/// </summary>
		public string ServerIPAddress
		{
			set { lock (_lockObject) { _serverIPAddress = value; } }
			get { string result; lock (_lockObject) { result = _serverIPAddress; }; return result; }
		}
		/// <summary>
		/// The Port number of the server that is part of the server information passed to the client
		/// when speach extension is requested. 
		/// </summary>
		public int ServerPort
		{
			set { lock (_lockObject) { _serverPort = value; } }
			get { int result; lock (_lockObject) { result = _serverPort; }; return result; }
		}
		/// <summary>
		/// List of Guids containing the devices that speech extension will be requested for.
		/// </summary>
		public List<Guid> DeviceIds
		{
			set { lock (_lockObject) { _deviceIds = value; } }
			get { List<Guid> result; lock (_lockObject) { result = _deviceIds; }; return result; }
		}
		/// <summary>
		/// List of Guids containing the devices that were passed to the server in the initialize message but
		/// returned false from the component during BeginSpeak.
		/// </summary>
		public List<Guid> FailedDeviceIds
		{
			set { lock (_lockObject) { _failedDeviceIds = value; } }
			get { List<Guid> result; lock (_lockObject) { result = _failedDeviceIds; }; return result; }
		}
		/// <summary>
		/// The authentication token provided by Management Application. It must be present in the 
		/// message to the server for speech extension to work.
		/// </summary>
		public string Token
		{
			set { lock (_lockObject) { _token = value; } }
			get { string result; lock (_lockObject) { result = _token; }; return result; }
		}
		/// <summary>
		/// Current state of the component
		/// </summary>
		public ClientState ClientState
		{
			get { ClientState result; lock (_lockObject) { result = _clientState; }; return result; }
		}

		#endregion // Public Properties

		#region Public Methods
		/// <summary>
		/// Connect to a remote server at the specified IP Address and Port.
		/// </summary>
		/// <remarks>
		/// Method properties RecorderName, DeviceIds, Token, ServerIPAddress and ServerPort must all be
		/// initialized prior to calling this method.
		/// </remarks>
		/// <returns>true - connect was successful
		///		    false - error occurred</returns>
		public bool Connect()
		{
			if( StartThread() == false )
			{
				return false;
			}

			if( ConnectDevices() == false )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Disconnect from the remote server.
		/// </summary>
		/// <returns>true - disconnect was successful
		///		    false - error occurred</returns>
		public bool Disconnect()
		{
			// The uninitialize request is queued before _stopped is set; QueueOutputMessage would
			// drop it afterwards. The thread then sends it while draining the queue.
			UninitializeDevices();

			if( StopThread() == false )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Checks current state of component and returns the connected status
		/// </summary>
		/// <returns>
		/// true - if the component is connected to the server and ready for speech extension
		/// false - if not connected to the server or speech extension has been terminated
		/// </returns>
		public bool IsConnected()
		{
            // These are the states between a confirmed initialize and the request to uninitialize.
            // Connecting and Connected are not counted as connected.
            return _clientState == ClientState.Initialized || 
                _clientState == ClientState.BeginningSpeak ||
                _clientState == ClientState.Speaking ||
                _clientState == ClientState.EndingSpeak;
		}

		/// <summary>
		/// Begin speach extension with the server. Expects a response of ClientState.Speaking.
		/// </summary>
        public bool BeginSpeak()
        {
			if (_clientState != ClientState.Initialized) 
			{
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - BeginSpeak - Not in a state for BeginSpeak.");
				return false;
			}

			// Sequence numbers restart at 1 for every talk session; each Speak call then advances
			// them by one.
			_seqNumber = 1;

			System.Collections.ArrayList deviceList = new System.Collections.ArrayList();
			// Devices that already failed in an earlier session are left out of the new begin
			// request. A 409 makes the session fail only when every device has failed.
			foreach (Guid deviceId in _deviceIds)
			{
				if (!_failedDeviceIds.Contains(deviceId))
					deviceList.Add(deviceId);
			}

			// Every request takes the next request id; the first request sent is numbered 2
			// because the counter starts at 1 and is pre-incremented.
			byte[] message = OutgoingAudioServerMessages.BuildBeginSpeakRequest(++_requestId, "speak", 
                deviceList, true);

			_clientState = ClientState.BeginningSpeak;
			QueueOutputMessage(message);

			return true;
		}

		/// <summary>
		/// The EndSpeak method ends the speech extension. The response received should be ClientState.Initialized
		/// </summary>
		public bool EndSpeak()
		{
			if (_clientState != ClientState.Speaking) 
			{
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - EndSpeak - Not in a state for EndSpeak.");
				return false;
			}

			byte[] message = OutgoingAudioServerMessages.BuildEndSpeakRequest(++_requestId);
				
			_clientState = ClientState.EndingSpeak;
			QueueOutputMessage(message);
			return true;
		}

        /// <summary>
        /// Checks to see if current state of client is speaking
        /// </summary>
        /// <returns>
        /// true - if clientstate is ClientState.BeginningSpeak or ClientState.Speaking
        /// false - for all other client states
        /// </returns>
        public bool IsSpeaking()
        {
            return _clientState == ClientState.BeginningSpeak || _clientState == ClientState.Speaking;
        }

        /// <summary>
        /// Sends the captured audio data to the server. Expects a response of ClientState.Speaking if some
        /// of the devices failed the beginspeak or ClientState.ErrorDetected if all of them failed.
		/// </summary>
		/// <remarks>
        /// The captureData buffer must be based on the wave PCM format
        /// with the following attributes:
        ///        Sample Rate= 8000 Hz.;
        ///        Sample Size= 16 bits;
        ///        Encoding = PCM;
        ///        No. Of Channels= 1;
        /// </remarks>
        public bool Speak(byte[] captureData)
        {
            if (_clientState == ClientState.Speaking)
            {
                // Audio is sent only while Speaking. Calls during BeginningSpeak are dropped and
                // return false, so capture that starts before the server confirms loses those
                // samples.
                byte[] message = OutgoingAudioServerMessages.BuildSpeakRequest(++_requestId, _seqNumber++,
                    captureData, 1, 16, 8000);

                QueueOutputMessage(message);
                return true;
            }
            return false;
        }
        #endregion //Public Methods

		#region Private Methods
		/// <summary>
		/// Validate inputs and create the thread
		/// </summary>
		/// <returns>true if successful</returns>
		private bool StartThread()
		{
			if (DeviceIds == null)
				return false;
			if (string.IsNullOrEmpty(Token))
				return false;
			if (string.IsNullOrEmpty(ServerIPAddress))
				return false;
			// -1 is the unset default of _serverPort, so it marks a port that was never assigned.
			if (ServerPort == -1)
				return false;

			// Connect can be called only once per thread lifetime; a second call without
			// Disconnect throws here.
			if (_processingThread != null)
				throw (new Exception("Processing thread is already started."));

			_processingThread = new Thread(new ThreadStart(ThreadFunction));
			_processingThread.IsBackground = true;
            _processingThread.Name = "OutgoingAudioSocket-WorkThread";
			_processingThread.Start();

			return true;
		}

		/// <summary>
		/// Stop the worker thread
		/// </summary>
		/// <returns>true if successful</returns>
		private bool StopThread()
		{
			// Setting _stopped first also silences FireClientStateEvent, so no state events reach
			// listeners once shutdown has begun.
			_stopped = true;

			if (_processingThread != null)
			{
				// wait up to 500 ms. Thread should respond as soon as a new message is delivered
				// or it will timeout on 20 ms. after queues are empty.
				_processingThread.Join(500);
			}

			_processingThread = null;

			return true;
		}

		/// <summary>
		/// Thread function waits for output message availability, processes one and then returns
		/// to check for more. It should be triggered whenever a new message is majed to the out bound queue
		/// </summary>
		private void ThreadFunction()
		{
			// The connect runs on the worker thread, so Connect() returns before the socket is
			// open; failures are reported only through ClientStateEvent.
			bool blnConnectResult = ConnectSocket();
			// If stopped then return
			if (_stopped == true)
				return;

			// After a failed connect the loop still runs so queued messages are drained; Send does
			// nothing useful without a connected socket.
			if (blnConnectResult == false)
			{
				_clientState = ClientState.ErrorDetected;
				FireClientStateEvent(_clientState, "Not able to connect to socket.", null);
			}

			while (true)
			{
				// If stopped then empty output queue be ignoring all messages and return
				if (_stopped == true && EmptyQueue())
					break;

				// Process one outbound message if available.
				ProcessOutput();

				// Check for input. Waits for 1 ms for data to become available..
				ProcessInput();

				// Wait for 20 ms. for more outbound messages to become available
				Thread.Sleep(20);
			}

			DisconnectSocket();
		}

		/// <summary>
		/// Process one outbound message from the queue, if available.
		/// </summary>
		private void ProcessOutput()
		{
			byte[] message = null;

			lock (_outputMessageQueue)
			{
				if (_outputMessageQueue.Count > 0)
					message = _outputMessageQueue.Dequeue() as byte[];
			}

			if (message != null)
				Send(message);

		}

        /// <summary>
        /// Process inbound messages if available. This check normally occurs any time after a new
        /// message has been process from the out bound queue, after a wait time. If a complete message 
        /// is available then it will process the message.
        /// </summary>
        private void ProcessInput()
		{
			int ret = Receive();

			// -1 means that the socket has been shut down. Report an error.
			if (ret == -1 && _clientState != ClientState.ErrorDetected)
			{
				_clientState = ClientState.ErrorDetected;
				FireClientStateEvent(_clientState, "Network connection has been closed, reset, or terminated", null);
			}

			// Any buffered bytes are taken as the start of a response; HandleResponse reads
			// further data from the socket itself until the response is complete.
			if (_inputPos > 0)
			{
				HandleResponse();
			}
		}

		/// <summary>
		/// Check to see if the output message queue is empty. It locks the queue
		/// while it checks the queue.
		/// </summary>
		private bool EmptyQueue()
		{
			bool empty = false;

			lock (_outputMessageQueue)
			{
				if (_outputMessageQueue.Count == 0)
					empty = true;
			}

			return empty;
		}


		#region Process Responses
		private int ReadResponse(out int requestId, out string methodCall, out ArrayList guids)
		{
			int iReturnCode = -1;
			requestId = -1;
			methodCall = string.Empty;
			guids = null;

			string line = ReadResponseLine();

			// Read the response header "SIP/2.0 200 description"
			string[] words = line.Split(new char[] { ' ' }, 3);
			if (words.Length != 3)
			{
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Response - ReturnCode: " + iReturnCode.ToString());
				return iReturnCode;
			}
			string returnCode = words[1];

			try
			{
				iReturnCode = Convert.ToInt32(returnCode);
			}
			catch
			{
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Response - ReturnCode: " + iReturnCode.ToString());
				return iReturnCode;
			}

			switch (iReturnCode)
			{
				case 200:
				case 401:
				case 404:
				case 409:
				case 500:
					StringDictionary headerDictionary = new StringDictionary();

					// Read headers until blank line		
					bool blankLine = false;
					// At most 1000 header lines are read, which bounds the loop if the blank line
					// that ends the headers never arrives.
					for (int i = 1000; !blankLine && i > 0; i--)
					{
						line = ReadResponseLine();
						if (line.Length == 0)
							blankLine = true;
						else
						{
							int pos = line.IndexOf(":");
							if (pos != -1)
							{
								// Header names are normalised to lower case; the value is
								// everything after the first colon, so values containing colons
								// stay whole.
								string key = line.Substring(0, pos).ToLower(System.Globalization.CultureInfo.InvariantCulture);
								string value = line.Substring(pos + 1).Trim();
								headerDictionary[key] = value;
							}
						}
					}

					// Check content length header
					int contentLength;
					// StringDictionary keys are case-insensitive, so this finds the header even
					// though keys were stored lower-cased above. A missing or non-numeric length
					// means no body.
					if (!int.TryParse(headerDictionary["Content-Length"], out contentLength))
						contentLength = 0;
					if (contentLength > 0)
					{
						byte[] content = ReadResponseContent(contentLength);
						if (content != null)
						{
							char[] chars = _encoding.GetChars(content, 0, contentLength);
							string inputXml = new string(chars);
							OutgoingAudioServerMessages.ReadResponseXml(inputXml, out guids);
						}
						else
						{
							LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Response - Content could not be read. Content-Length: " + contentLength.ToString());
						}
					}

					// A missing X-RequestId header yields null, which Convert.ToInt32 turns into
					// 0.
					requestId = Convert.ToInt32(headerDictionary["X-RequestId"]);
					methodCall = headerDictionary["X-MethodName"];
					break;
				// Unlisted status codes leave requestId as -1 and methodCall empty; the remaining
				// header lines are drained so the next response starts at a clean line boundary.
				default: // break out and skip remaining response lines (if any)
					LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Response - ReturnCode: " + iReturnCode.ToString());

					// The loop ends on a blank line or a null line, whichever comes first.
					do
					{
						line = ReadResponseLine();
					} while (line != null && line.Length > 0);
					break;
			}

			return iReturnCode;
		}

		/// <summary>
		/// Read a single line from the input buffer.
		/// </summary>
		private string ReadResponseLine()
		{
			int endPos = 0;
			int retries = 1000;
			bool foundEOL = false;
			// Each pass rescans from the start of the buffer because Receive may have appended
			// more bytes; up to 1000 receive attempts are made before giving up on finding the end
			// of line.
			while (foundEOL == false && retries > 0)
			{
				endPos = 0;
				// The bound endPos + 1 < _inputPos keeps the CR LF test from reading past the
				// filled part of the buffer.
				for (; endPos + 1 < _inputPos; endPos++)
				{
					if (_inputBuffer[endPos] == 13 && _inputBuffer[endPos + 1] == 10)
					{
						foundEOL = true;
						break;
					}
				}

				if (foundEOL == false)
				{
					Receive();
					retries--;
				}
			}

			// Skips the CR LF pair. Example: a buffer holding "SIP/2.0 200 OK\r\n" has the CR at
			// index 14, so 16 bytes are consumed and the returned line has 14 characters without
			// the terminator.
			int consumed = endPos + 2;
			// With no CR LF after all retries, the whole buffered content becomes the line and the
			// buffer is emptied, so the caller always makes progress instead of spinning on
			// partial data.
			if (foundEOL == false)
			{
				endPos = _inputPos;
				consumed = _inputPos;
			}

			char[] chars = _encoding.GetChars(_inputBuffer, 0, endPos);
			string line = new string(chars);

			// Update input buffer
			Buffer.BlockCopy(_inputBuffer, consumed, _inputBuffer, 0, _inputPos - consumed);
			_inputPos -= consumed;

			return line;
		}

		private byte[] ReadResponseContent(int contentLength)
		{
			// Content larger than the input buffer could never be assembled in it, so it is
			// rejected up front rather than waiting through all retries.
			if (contentLength <= 0 || contentLength > _inputBuffer.Length)
				return null;

			// Polls up to 10000 times for the body to arrive, pausing briefly whenever nothing was
			// received, and stops early if the connection has been closed.
			int retries = 10000;
			do
			{
				int received = Receive();
				if (received == -1)
					break;
				if (received == 0 && _inputPos < contentLength)
					Thread.Sleep(1);
				retries--;
			} while (_inputPos < contentLength && retries > 0);

			if (_inputPos < contentLength)
				return null;

			byte[] content = new byte[contentLength];

			// Copy requested number of bytes to return buffer
			Buffer.BlockCopy(_inputBuffer, 0, content, 0, contentLength);

			// Shift back input buffer to clean up used bytes
			Buffer.BlockCopy(_inputBuffer, contentLength, _inputBuffer, 0, _inputPos - contentLength);
			_inputPos -= contentLength;

			return content;
		}

		private void HandleResponse()
		{
			int requestId = -1;
			string methodCall = "";
			ArrayList guids = null;
			bool errorReported = false;

			int result = ReadResponse(out requestId, out methodCall, out guids);
			if (result != 200)
			{
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Error code received:" + result.ToString());
				// A 409 adds only devices not already listed as failed. The session continues
				// while at least one requested device remains usable; when every device has
				// failed, it becomes an error.
				if (result == 409)		//ConflictObject indicates one or more device failure
				{
					if (guids != null)
					{
						foreach (Guid guid in guids)
						{
							if (_failedDeviceIds.Contains(guid) == false)
							{
								_failedDeviceIds.Add(guid);
								errorReported = true;
								LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - failed device: " + guid.ToString());
							}
						}
					}
					// The comparison relies on _failedDeviceIds holding only ids from _deviceIds,
					// each once; the Contains check above keeps duplicates out.
					if (_failedDeviceIds.Count == _deviceIds.Count)
					{
						_clientState = ClientState.ErrorDetected;
						FireClientStateEvent(_clientState, "Error code:" + result.ToString(), guids);
						return;
					}
				}
				else
				{
					// Any other non-200 status ends processing here, so the method-specific state
					// change below never runs for it.
					_clientState = ClientState.ErrorDetected;
					FireClientStateEvent(_clientState, "Error code:" + result.ToString(), guids);
					return;
				}
			}

			switch (methodCall)
			{
				// Connect is the one response that triggers the next step itself: after reaching
				// Connected it immediately queues the initialize request.
				case "connect":
					if (_clientState == ClientState.Connecting)
					{
						_clientState = ClientState.Connected;
						FireClientStateEvent(_clientState, "", null);
						InitializeDevices();
					}
					else
					{
						LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Unexpected 'connect' response received.");
						_clientState = ClientState.ErrorDetected;
						FireClientStateEvent(_clientState, "Unexpected 'connect' response received.", null);
					}
					break;
				case "initialize":
					if (_clientState == ClientState.Initializing)
					{
						_clientState = ClientState.Initialized;
						FireClientStateEvent(_clientState, "", null);
					}
					else
					{
						LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Unexpected 'initialize' response received.");
						_clientState = ClientState.ErrorDetected;
						FireClientStateEvent(_clientState, "Unexpected 'initialize' response received.", null);
					}
					break;
				case "beginspeak":
					if (_clientState == ClientState.BeginningSpeak)
					{
						_clientState = ClientState.Speaking;
						FireClientStateEvent(_clientState, "", null);
					}
					else
					{
						LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Unexpected 'beginspeak' response received.");
						_clientState = ClientState.ErrorDetected;
						FireClientStateEvent(_clientState, "Unexpected 'beginspeak' response received.", null);
					}
					break;
				// A speak response causes no state change; it notifies listeners only when a newly
				// failed device was recorded from a 409 in this response.
				case "speak":
					{
						if (errorReported)
							FireClientStateEvent(_clientState, "", null);
					}
					break;
				case "endspeak":
					if (_clientState == ClientState.EndingSpeak)
					{
						_clientState = ClientState.Initialized;
						FireClientStateEvent(_clientState, "", null);
					}
					else
					{
						LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Unexpected 'endspeak' response received." + _clientState.ToString());
						_clientState = ClientState.ErrorDetected;
						FireClientStateEvent(_clientState, "Unexpected 'endspeak' response received.", null);
					}
					break;
				case "uninitialize":
					if (_clientState == ClientState.UnInitializing)
					{
						_clientState = ClientState.Disconnected;
						FireClientStateEvent(_clientState, "", null);
					}
					else
					{
						LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Unexpected 'uninitialize' response received." + _clientState.ToString());
						_clientState = ClientState.ErrorDetected;
						FireClientStateEvent(_clientState, "Unexpected 'uninitialize' response received.", null);
					}
					break;
				default:
					LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Unknown response received:" + methodCall);
					break;
			}
		}
		#endregion // Process responses

		#region Send and Receive Data
		/// <summary>
		/// Connect to the destination server.
		/// </summary>
		private bool ConnectSocket()
		{
		    IPAddress ipAddress = null;

			try
			{
			    // Accepts a host name or a literal address. The first IPv4 address is preferred;
			    // otherwise the first address of any family is used.
			    IPAddress[] addressList = Dns.GetHostAddresses(ServerIPAddress);
                bool textSet = false;
                foreach( IPAddress a in addressList )
                {
                    if( a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork )
                    {
                        ipAddress = a;
                        textSet = true;
                        break;
                    }
                }
                if( !textSet && addressList.Length > 0 )
                {
                    ipAddress = addressList[0];	
                }
			}
			catch(Exception exception)
			{
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - GetHostEntry.Exception: " + exception.Message);
			}
			if (ipAddress == null)
				return false;

			_endPoint = new IPEndPoint(ipAddress, ServerPort);
			// The socket family follows the chosen address, so an IPv6-only result still gets a
			// matching socket.
			_serverSocket = new Socket(_endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

			try
			{
				//Blocking
				_serverSocket.Connect(_endPoint);
			}
			catch (Exception exception)
			{
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - ConnectSocket.Exception: " + exception.Message);
				return false;
			}

			if (!_serverSocket.Connected)
			{
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Connect.Could not connect to server.");
				return false;
			}
				
			return true;
		}

		/// <summary>
		/// Disconnect from the destination server.
		/// </summary>
		private bool DisconnectSocket()
		{
			try
			{
				if (_serverSocket.Connected)
					_serverSocket.Disconnect(false);
				_serverSocket.Close();
			}
			catch (Exception exception)
			{
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Disconnect.Exception: " + exception.Message);
				return false;
			}

			return true;
		}
   
		/// <summary>
		/// Connect the client to the server.
		/// </summary>
		private bool ConnectDevices()
		{
            // Only a freshly constructed client is Idle. After Disconnect the state remains
            // UnInitializing or later, so this instance cannot connect again.
            if (_clientState != ClientState.Idle)
            {
			    LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - ConnectDevices - Not in a state for Connect.");
			    return false;
            }

            byte[] message = OutgoingAudioServerMessages.BuildConnectRequest(++_requestId, Token);
			_clientState = ClientState.Connecting;
			QueueOutputMessage(message);

			return true;
		}

		/// <summary>
		/// Notify server of devices that will be speak targets.
		/// </summary>
		private bool InitializeDevices()
		{
			if (_clientState != ClientState.Connected)
			{
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - initializeDevices - Not in a state for Initialize.");
				return false;
			}

			byte[] message = OutgoingAudioServerMessages.BuildInitializeRequest(++_requestId, "speak", DeviceIds);
			_clientState = ClientState.Initializing;
			QueueOutputMessage(message);

			return true;
		}

		/// <summary>
		/// Uninitialize the server connection.
		/// </summary>
		private bool UninitializeDevices()
		{
			// This request is sent whatever the current state is, even if the connection never got
			// past connecting.
			byte[] message = OutgoingAudioServerMessages.BuildUninitializeRequest(++_requestId);
			_clientState = ClientState.UnInitializing;
			QueueOutputMessage(message);

			return true;
		}

		/// <summary>
		/// Queue a message to the output buffer.
		/// </summary>
		private void QueueOutputMessage(byte[] message)
		{
			if (_stopped == true)
				return;

			lock (_outputMessageQueue)
			{
				_outputMessageQueue.Enqueue(message);
			}
		}
		
		/// <summary>
		/// Send the supplied message buffer to the remote endpoint.
		/// </summary>
		private int Send(byte[] message)
		{
			try
			{
				int sent = 0;

				if (_serverSocket != null)
				    sent = _serverSocket.Send(message, message.Length, SocketFlags.None);

				// A short or zero send, including one with no socket, is only logged; the
				// remainder of the message is not retried.
				if (sent != message.Length)
					LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Only sending [" + sent + "] out of [" + message.Length + "] characters");
			}
			catch (SocketException socketException) 
			{
				// Socket errors are returned as the error code rather than thrown; ProcessOutput
				// ignores the result.
				return socketException.ErrorCode;
			}

			return 0;
		}

        /// <summary>
        /// This method receives from the _serverSocket.
        /// </summary>
        /// <returns>
        /// This value is no negative number, if a communication was successful in a period of time.
        /// This value is -1, if the connection has been closed.
        /// </returns>
        private int Receive()
        {
            int receivedCount = 0;

            // Poll with 1 microsecond is effectively non-blocking. A readable socket with nothing
            // available means the peer closed or reset the connection, which is reported as -1.
            if (_serverSocket != null && _serverSocket.Poll(1, SelectMode.SelectRead))
            {
                if (_serverSocket.Available > 0)
                {
                    try
                    {
                        // SocketFlags.Partial lets the read return whatever is buffered; the read
                        // is capped at the free space from _inputPos to the end of the 5000-byte
                        // buffer, so a full buffer asks for zero bytes.
                        receivedCount = _serverSocket.Receive(_inputBuffer, _inputPos, _inputBuffer.Length - _inputPos, SocketFlags.Partial);
                        _inputPos += receivedCount;

                        char[] chars = _encoding.GetChars(_inputBuffer, 0, _inputPos);
                        string input = new string(chars);
                    }
                    catch (SocketException e)
                    {
                        LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Receive. Exception: " + e.Message);
                    }
                }
                else
                    return -1;
            }

            return receivedCount;
        }
		#endregion // Send and Receive Data
		#endregion // Private Methods
	}
}
