/*
 * Sends captured audio to a server over one TCP connection by walking a request/reply state
 * machine: connect, initialize devices, begin speaking, stream audio chunks, end speaking, then
 * uninitialize. Public calls build a request through OutgoingAudioServerMessages, set ClientState
 * to the matching pending state and enqueue the bytes. A background thread opens the socket and
 * then loops every 20 ms, sending at most one queued message and reading replies into a shared
 * input buffer. Each parsed reply is matched by its method name against the pending state, which
 * either advances the state or switches it to ErrorDetected, and replies and errors are reported
 * through ClientStateEvent. RecorderName is not needed, but ServerIPAddress, ServerPort, Token and
 * DeviceIds must be set before Connect, and Disconnect queues the uninitialize request before it
 * stops the thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Globalization;

namespace VideoOS.RemoteClient.Plugin.OutgoingAudio
{
	/// <summary>
	/// Protocol states; each sending method moves to a pending state (Connecting, Initializing,
	/// BeginningSpeak, EndingSpeak, UnInitializing), and the matching reply moves on to Connected,
	/// Initialized, Speaking, Initialized again, or Disconnected.
	/// </summary>
	public enum ClientState
	{
		/// <summary>
		/// Set on socket failure, on a non-OK reply other than a partial Conflict, or on a reply
		/// that does not fit the pending state; UninitializeDevices still overwrites it.
		/// </summary>
		ErrorDetected = -1,
		Disconnected = 0,
		Connecting = 1,
		Connected = 2,
		Initializing = 3,
		Initialized = 4,
		BeginningSpeak = 5,
		Speaking = 6,
		EndingSpeak = 7,
		UnInitializing = 8
	}

	/// <summary>
	/// Owns one socket and one worker thread; the property accessors take _lockObject, while the
	/// protocol code reads and writes _clientState directly from both the caller's thread and the
	/// worker.
	/// </summary>
	public class ImageServerClient
	{
		// member variables
		private string				_recorderName = String.Empty;
		private string				_serverIPAddress = String.Empty;
		private int					_serverPort = -1;
		private Guid				_serverId = Guid.Empty;
		/// <summary>
		/// Must be non-null before Connect, because StartThread refuses to start without it.
		/// </summary>
		private List<Guid>			_deviceIds;
		/// <summary>
		/// Collects devices reported in Conflict replies; BeginSpeak leaves them out, and
		/// HandleResponse compares its count with _deviceIds to detect total failure.
		/// </summary>
		private List<Guid>			_failedDeviceIds;
		private string				_token;
		/// <summary>
		/// Holds received bytes that have not yet been parsed, and _inputPos counts how many are
		/// valid; a reply body larger than these 5000 bytes is rejected.
		/// </summary>
		private byte[]				_inputBuffer = new Byte[5000];
		/// <summary>
		/// Holds byte[] requests, is locked on itself, and the worker drains it one message per
		/// loop iteration.
		/// </summary>
		private Queue				_outputMessageQueue = new Queue();
		private object				_lockObject = new object();
		/// <summary>
		/// Set by StopThread; once true, new messages are dropped, events are suppressed and the
		/// worker exits when the queue is empty.
		/// </summary>
		private volatile bool		_stopped = false;
		private Thread				_processingThread = null;
		private Decoder				_decoder;
		private Encoding			_encoding = System.Text.Encoding.UTF8;
		internal IPEndPoint			_endPoint;
		internal Socket				_serverSocket;
		private ClientState			_clientState;
		/// <summary>
		/// Pre-incremented for every request, so the first request sent carries id 2.
		/// </summary>
		private int					_requestId = 1;
		private volatile int		_inputPos = 0;
		/// <summary>
		/// Reset to 1 by BeginSpeak and post-incremented by Speak, so the first audio chunk of each
		/// session carries 1.
		/// </summary>
		private int					_seqNumber = 1;

		public ImageServerClient()
		{
			_decoder = _encoding.GetDecoder();
			_failedDeviceIds = new List<Guid>();
		}

		~ImageServerClient()
		{
		}

		// events
		public event ClientStateEventHandler ClientStateEvent;
		/// <summary>
		/// Raises the event synchronously on the calling thread, which is usually the worker, so
		/// handlers run on that thread.
		/// </summary>
		protected virtual void FireClientStateEvent(ClientState clientState,
													string ErrorMessage,
													ArrayList failedDevices)
		{
			if (ClientStateEvent != null && !_stopped)
			{
				ClientStateEvent(this, new ClientStateEventArgs(clientState, ErrorMessage, failedDevices));
			}
		}

		public string RecorderName
		{
			get { lock (_lockObject) { return _recorderName;} }
			set { lock (_lockObject) { _recorderName = value; }}
		}

		public string ServerIPAddress
		{
			get { lock (_lockObject) { return _serverIPAddress;} }
			set { lock (_lockObject) { _serverIPAddress = value; }}
		}

		public int ServerPort
		{
			get { lock (_lockObject) { return _serverPort;} }
			set { lock (_lockObject) { _serverPort = value; }}
		}

		/// <summary>
		/// Returns and stores the list reference itself; the lock guards only the field, not the
		/// list's contents.
		/// </summary>
		public List<Guid> DeviceIds
		{
			get { lock (_lockObject) { return _deviceIds;} }
			set { lock (_lockObject) { _deviceIds = value; }}
		}
		public List<Guid> FailedDeviceIds
		{
			get { lock (_lockObject) { return _failedDeviceIds;} }
			set { lock (_lockObject) { _failedDeviceIds = value; }}
		}
		public string Token
		{
			get { lock (_lockObject) { return _token;} }
			set { lock (_lockObject) { _token = value; }}
		}
		public ClientState ClientState
		{
			get { lock (_lockObject) { return _clientState;} }
		}
		public Guid ServerId
		{
			get { lock (_lockObject) { return _serverId; } }
			set { lock (_lockObject) { _serverId = value;} }
		}

		/// <summary>
		/// A true result means the thread started and the connect request was queued, not that the
		/// server accepted it; the outcome arrives later through ClientStateEvent.
		/// </summary>
		public bool Connect()
		{
			if (!StartThread())
				return false;
			// Requires ClientState.Disconnected, which a new instance has because the field
			// defaults to enum value 0.
			if (!ConnectDevices())
				return false;
			return true;
		}

		/// <summary>
		/// UninitializeDevices must run before StopThread, because QueueOutputMessage drops
		/// messages once _stopped is set.
		/// </summary>
		public bool Disconnect()
		{
			UninitializeDevices();
			if (!StopThread())
				return false;
			return true;
		}

		public bool IsConnected()
		{
			return _clientState == ClientState.Initialized ||
					_clientState == ClientState.BeginningSpeak ||
					_clientState == ClientState.Speaking ||
					_clientState == ClientState.EndingSpeak;
		}

		/// <summary>
		/// Allowed only from Initialized; for example, with devices A, B and C where a Conflict
		/// reply marked B as failed, the begin-speak request lists only A and C.
		/// </summary>
		public bool BeginSpeak()
		{
			if (_clientState != ClientState.Initialized)
			{
				VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - BeginSpeak - Not in a state for BeginSpeak.");
				return false;
			}
			_seqNumber = 1;

			ArrayList initIds = new ArrayList();
			foreach (Guid deviceId in _deviceIds)
			{
				if (!_failedDeviceIds.Contains(deviceId))
					initIds.Add(deviceId);
			}

            byte[] message = OutgoingAudioServerMessages.BuildBeginSpeakRequest(++_requestId, "speak", initIds, true);
			// The state is set before queuing so that the worker's reply handler sees
			// BeginningSpeak when the answer arrives.
			_clientState = ClientState.BeginningSpeak;
			QueueOutputMessage(message);

			return true;
		}
		/// <summary>
		/// Allowed only while Speaking; the endspeak reply returns the client to Initialized so
		/// that BeginSpeak can be called again.
		/// </summary>
		public bool EndSpeak()
		{
			if (_clientState != ClientState.Speaking)
			{
				VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - EndSpeak - Not in a state for EndSpeak.");
				return false;
			}
			byte[] message = OutgoingAudioServerMessages.BuildEndSpeakRequest(++_requestId);
			_clientState = ClientState.EndingSpeak;
			QueueOutputMessage(message);
			return true;
		}

		public bool IsSpeaking()
		{
			return _clientState == ClientState.BeginningSpeak ||
					_clientState == ClientState.Speaking;
		}

		/// <summary>
		/// Wraps each chunk as mono, 16-bit, 8000 Hz PCM WAV; chunks offered before the beginspeak
		/// reply arrives (state BeginningSpeak) are refused with false.
		/// </summary>
		public bool Speak(byte[] captureData)
		{
			if (_clientState != ClientState.Speaking)
				return false;
			byte[] message = OutgoingAudioServerMessages.BuildSpeakRequest(++_requestId, _seqNumber++, captureData, 1, 16, 8000);
			QueueOutputMessage(message);

			return true;
		}

		// private methods
		private bool StartThread()
		{
			// Token has no initial value, so it must be assigned before Connect; a null Token
			// throws here instead of returning false.
			if (DeviceIds == null)
				return false;
			if (Token.Length == 0)
				return false;
			if (ServerIPAddress.Length == 0)
				return false;
			if (ServerPort == -1)
				return false;

			// Calling Connect a second time without Disconnect throws.
			if (_processingThread != null)
				throw new Exception("Processing thread is already started.");

			_processingThread = new Thread(new ThreadStart(ThreadFunction));
			// A background thread does not keep the process alive on its own.
			_processingThread.IsBackground = true;
			_processingThread.Name = "OutgoingAudioSocket-WorkThread";
			_processingThread.Start();
			return true;
		}

		private bool StopThread()
		{
			// Join waits at most 500 ms; the field is cleared even if the thread is still running.
			_stopped = true; // signal thread to stop
			if (_processingThread != null)
				_processingThread.Join(500); // give thread 500ms maximum to end and join it
			_processingThread = null;
			return true;
		}

		/// <summary>
		/// Worker body: if the socket connect fails it reports ErrorDetected but still enters the
		/// loop, so queued requests keep being dequeued until Disconnect.
		/// </summary>
		private void ThreadFunction()
		{
			bool socketConnected = ConnectSocket();
			if (_stopped)
				return;
			if (!socketConnected)
			{
				_clientState = ClientState.ErrorDetected;
				FireClientStateEvent(_clientState, "Not able to connect to socket.", null);
			}

			while (true)
			{
				// Exits only when stopped and the queue is drained, so a request queued before the
				// stop, such as uninitialize, is sent first.
				if (_stopped && EmptyQueue())
					break;

				ProcessOutput();
				ProcessInput();
				// Since each pass sends at most one message, outgoing traffic is limited to about
				// 50 messages per second.
				Thread.Sleep(20);
			}
			DisconnectSocket();
		}

		/// <summary>
		/// Dequeues under the lock but sends outside it, so callers that enqueue are not blocked
		/// while the socket sends.
		/// </summary>
		private void ProcessOutput()
		{
			byte[] message = null;
			lock(_outputMessageQueue)
			{
				if (_outputMessageQueue.Count > 0)
					message = _outputMessageQueue.Dequeue() as byte[];
			}
			if (message != null)
			{
				Send(message);
			}
		}

		private void ProcessInput()
		{
			int receiveError = Receive();
			// Receive returns -1 when the socket polls readable with no bytes available, which on
			// a stream socket means the peer closed or reset the connection; the state check
			// reports this only once.
			if (receiveError == -1 && _clientState != ClientState.ErrorDetected)
			{
				_clientState = ClientState.ErrorDetected;
				FireClientStateEvent(_clientState, "Network connection has been closed, reset, or terminated", null);
			}

			if (_inputPos > 0)
			{
				// HandleResponse may itself block inside ReadResponseLine and ReadResponseContent
				// while it waits for the rest of a reply.
				HandleResponse();
			}
		}

		private bool EmptyQueue()
		{
			bool isEmpty = false;
			lock (_outputMessageQueue)
			{
				if (_outputMessageQueue.Count == 0)
					isEmpty = true;
			}
			return isEmpty;
		}

		/// <summary>
		/// Parses one reply from the front of the input buffer, with a status line such as
		/// "RTSP/1.0 409 Conflict" giving returnCode 409; it returns -1 for a malformed or
		/// non-numeric status line.
		/// </summary>
		private int ReadResponse(out int requestId, out string methodCall, out ArrayList guids)
		{
			requestId = -1;
			methodCall = String.Empty;
			guids = null;
			int returnCode = -1;

			string compareLine = ReadResponseLine(); // return value, status message and protocol identifier
			// The limit of 3 keeps a multi-word status phrase in words[2].
			string[] words = compareLine.Split(new char[]{' '}, 3);
			if (words.Length != 3)
			{
				VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Response - ReturnCode: " + returnCode.ToString());
				return returnCode;
			}

			string messageType = words[0];
			string returnCodeString = words[1];
			string protocolId = words[2];
			try
			{
				returnCode = System.Convert.ToInt32(returnCodeString);
			}
			catch
			{
				VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Response - ReturnCode: " + returnCode.ToString());
				return returnCode;
			}

			// Headers and body are consumed only for the listed codes; for any other code the rest
			// of the reply stays in the buffer.
			switch (returnCode)
			{
				// process content as normal
				case Response.OK:
				case Response.Unauthorized:
				case Response.NotFound:
				case Response.Conflict:
				case Response.InternalServerError:
				{
					StringDictionary headers = new StringDictionary();
					{ // read headers
						bool done = false;
						// An empty line ends the headers, and so does a timeout, because
						// ReadResponseLine returns an empty string when it finds no CRLF.
						for (int loop = 1000; !done && loop > 0; loop--)
						{
							string headerLine = ReadResponseLine();
							if (headerLine.Length == 0)
								done = true;
							else
							{
								// Lines without a colon are ignored, and keys are lowercased
								// before they are stored.
								int colon = headerLine.IndexOf(":");
								if (colon != -1)
								{
									string key = headerLine.Substring(0, colon).ToLower(CultureInfo.InvariantCulture);
									string val = headerLine.Substring(colon+1).Trim();
									headers[key] = val;
								}

							}
						}
					}

					{ // read content if any
						// StringDictionary matches keys without regard to case, so this finds
						// "content-length"; a missing header converts from null to 0, which means
						// no body.
						int contentLength = System.Convert.ToInt32(headers["Content-Length"]);
						if (contentLength > _inputBuffer.Length)
						{
							VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Response - Content-Length exceeds buffer size: " + contentLength.ToString());
							return -1;
						}
						if (contentLength > 0)
						{
							byte[] content = ReadResponseContent(contentLength);
							if (content == null)
							{
								VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Response - Insufficient content received for Content-Length: " + contentLength.ToString());
								return -1;
							}
							char[] charArray = _encoding.GetChars(content, 0, contentLength);
							string outputString = new string(charArray);
							OutgoingAudioServerMessages.ReadResponseXml(outputString, out guids);
						}
					}
					// A missing X-RequestId also converts to 0, and a missing X-MethodName leaves
					// methodCall null, which falls to the default case in HandleResponse.
					requestId = System.Convert.ToInt32(headers["X-RequestId"]);
					methodCall = headers["X-MethodName"];
					return returnCode;
				}
				default:
					//no 'Content-Length'
					VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Response - ReturnCode: " + returnCode.ToString());
					return returnCode;
			}
		}

		// read until CRLF is encountered or limit (1000) tries is reached (no CRLF found)
		// the output does not contain the CRLF
		private string ReadResponseLine()
		{
			// Rescans the buffer from the start on each attempt and calls Receive up to 1000 times
			// with no pause; for example, with buffer "AB\r\nC" and _inputPos 5, it returns "AB",
			// shifts "C" to the front and sets _inputPos to 1.
			int index = 0;
			int limit = 1000;
			bool done = false;
			while (!done && limit > 0)
			{
				index = 0;
				// Stopping at index + 1 < _inputPos keeps the LF check inside the valid bytes.
				for (; index + 1 < _inputPos; index++)
				{
					if (_inputBuffer[index] == 13 && _inputBuffer[index+1] == 10) // CRLF found
					{
						done = true;
						break;
					}
				}
				if (!done) // if not found, read more
				{
					Receive();
					limit--;
				}
			}

			if (!done)
				return String.Empty;

			char[] charArray = _encoding.GetChars(_inputBuffer, 0, index);
			string outputString = new string(charArray);
			// move remainder of buffer up to start of buffer
			Buffer.BlockCopy(_inputBuffer, index+2, _inputBuffer, 0, _inputPos - index - 2);
			_inputPos -= index + 2;

			return outputString;
		}

		// read until ContentLength bytes received or limit (10000) tries is reached (insufficient bytes, returns null)
		private byte[] ReadResponseContent(int contentLength)
		{
			if (contentLength < 0 || contentLength > _inputBuffer.Length)
				return null;
			int limit = 10000;
			do
			{
				Receive();
				limit--;
			} while (_inputPos < contentLength && limit > 0);

			if (_inputPos < contentLength)
				return null;

			byte[] output = new byte[contentLength];
			Buffer.BlockCopy(_inputBuffer, 0, output, 0, contentLength);
			Buffer.BlockCopy(_inputBuffer, contentLength, _inputBuffer, 0, _inputPos - contentLength);
			_inputPos -= contentLength;
			return output;
		}

		/// <summary>
		/// A non-OK Conflict only adds the listed devices to _failedDeviceIds and carries on as if
		/// successful, unless every device has now failed; any other non-OK code ends in
		/// ErrorDetected.
		/// </summary>
		private void HandleResponse()
		{
			int responseCode = -1;
			string responseMethodCall = "";
			ArrayList guids = null;

			bool sendClientEvent = false;
			int readCode = ReadResponse(out responseCode, out responseMethodCall, out guids);
			if (readCode != Response.OK)
			{
				VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Error code received:" + readCode.ToString());
				// don't treat conflict as terminal error since it might happen when initialize
				// where some of the devices fail initialize
				if (readCode == Response.Conflict)
				{
					if (guids != null)
					{
						foreach (Guid guid in guids)
						{
							if (!_failedDeviceIds.Contains(guid))
							{
								_failedDeviceIds.Add(guid);
								sendClientEvent = true;
								VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - failed device: " + guid.ToString());
							}
						}
					}
					// With 3 devices and a Conflict listing 1, the counts are 1 and 3, so an
					// initialize reply still moves the client to Initialized.
					if (_failedDeviceIds.Count == _deviceIds.Count)
					{
						_clientState = ClientState.ErrorDetected;
						FireClientStateEvent(_clientState, "Error code:" + readCode.ToString(), guids);
						return;
					}
				}
				else
				{
					_clientState = ClientState.ErrorDetected;
					FireClientStateEvent(_clientState, "Error code:" + readCode.ToString(), guids);
					return;
				}

			}

			// Dispatches on the X-MethodName header, and each case requires the state that the
			// matching request set.
			switch(responseMethodCall)
			{
				case "connect":
					if (_clientState != ClientState.Connecting)
					{
						VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Unexpected 'connect' response received.");
						_clientState = ClientState.ErrorDetected;
						FireClientStateEvent(_clientState, "Unexpected 'connect' response received.", null);
						return;
					}
					_clientState = ClientState.Connected;
					FireClientStateEvent(_clientState, "", null);
					// The connect reply immediately queues initialize with the full DeviceIds
					// list, including any devices recorded as failed earlier.
					InitializeDevices();
					break;
				case "initialize":
					if (_clientState != ClientState.Initializing)
					{
						VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Unexpected 'initialize' response received.");
						_clientState = ClientState.ErrorDetected;
						FireClientStateEvent(_clientState, "Unexpected 'initialize' response received.", null);
						return;
					}
					_clientState = ClientState.Initialized;
					FireClientStateEvent(_clientState, "", null);
					break;
				case "beginspeak":
					if (_clientState != ClientState.BeginningSpeak)
					{
						VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Unexpected 'beginspeak' response received.");
						_clientState = ClientState.ErrorDetected;
						FireClientStateEvent(_clientState, "Unexpected 'beginspeak' response received.", null);
						return;
					}
					_clientState = ClientState.Speaking;
					FireClientStateEvent(_clientState, "", null);
					break;
				// Speak replies leave the state unchanged and raise an event only when this reply
				// added newly failed devices.
				case "speak":
					if (sendClientEvent)
						FireClientStateEvent(_clientState, "", null);
					break;
				case "endspeak":
					if (_clientState != ClientState.EndingSpeak)
					{
						VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Unexpected 'endspeak' response received." + _clientState.ToString());
						_clientState = ClientState.ErrorDetected;
						FireClientStateEvent(_clientState, "Unexpected 'endspeak' response received.", null);
						return;
					}
					_clientState = ClientState.Initialized;
					FireClientStateEvent(_clientState, "", null);
					break;
				case "uninitialize":
					if (_clientState != ClientState.UnInitializing )
					{
						VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Unexpected 'uninitialize' response received." + _clientState.ToString());
						_clientState = ClientState.ErrorDetected;
						FireClientStateEvent(_clientState, "Unexpected 'uninitialize' response received.", null);
						return;
					}
					_clientState = ClientState.Disconnected;
					FireClientStateEvent(_clientState, "", null);
					break;
				default:
					VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Unknown response received:" + responseMethodCall);
					break;
			}
		}

		/// <summary>
		/// Resolves the server name or literal address and prefers the first IPv4 address,
		/// otherwise the first address of any family; the connect call blocks the worker thread.
		/// </summary>
		private bool ConnectSocket()
		{
			IPAddress hostAddress = null;
			try
			{
				IPAddress[] addresses = Dns.GetHostAddresses(ServerIPAddress);
				bool foundIP4 = false;
				foreach (IPAddress address in addresses)
				{
					if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
					{
						hostAddress = address;
						foundIP4 = true;
						break;
					}
				}
				if (!foundIP4 && addresses.Length > 0)
				{
					hostAddress = addresses[0];
				}
			}
			catch (Exception ex)
			{
				VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - GetHostEntry.Exception: " + ex.Message);
			}
			if (hostAddress == null)
				return false;

			_endPoint = new IPEndPoint(hostAddress, ServerPort);
			_serverSocket = new Socket(_endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			try
			{
				_serverSocket.Connect(_endPoint);
			}
			catch (Exception ex)
			{
				VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - ConnectSocket.Exception: " + ex.Message);
				return false;
			}
			if (!_serverSocket.Connected)
			{
				VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Connect.Could not connect to server.");
				return false;
			}
			return true;
		}

		private bool DisconnectSocket()
		{
			try
			{
				if (_serverSocket.Connected)
				{
					_serverSocket.Disconnect(false);
				}
				_serverSocket.Close();
			}
			catch (Exception ex)
			{
				VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Disconnect.Exception: " + ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Queues the connect request on the caller's thread; the later steps are driven from
		/// HandleResponse.
		/// </summary>
		private bool ConnectDevices()
		{
			if (_clientState != ClientState.Disconnected)
			{
				VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - ConnectDevices - Not in a state for Connect.");
				return false;
			}
			byte[] message = OutgoingAudioServerMessages.BuildConnectRequest(++_requestId, Token);
			_clientState = ClientState.Connecting;
			QueueOutputMessage(message);
			return true;
		}

		/// <summary>
		/// Called on the worker from the connect reply handler, and it sends every id in DeviceIds.
		/// </summary>
		private bool InitializeDevices()
		{
			if (_clientState != ClientState.Connected)
			{
				VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - initializeDevices - Not in a state for Initialize.");
				return false;
			}
			byte[] message = OutgoingAudioServerMessages.BuildInitializeRequest(++_requestId, "speak", DeviceIds);
			_clientState = ClientState.Initializing;
			QueueOutputMessage(message);
			return true;
		}
		/// <summary>
		/// Has no state check, so it replaces any state, including ErrorDetected.
		/// </summary>
		private bool UninitializeDevices()
		{
			byte[] message = OutgoingAudioServerMessages.BuildUninitializeRequest(++_requestId);
			_clientState = ClientState.UnInitializing;
			QueueOutputMessage(message);
			return true;
		}

		/// <summary>
		/// Messages arriving after StopThread are dropped silently.
		/// </summary>
		private void QueueOutputMessage(byte[] message)
		{
			if (_stopped)
				return;
			lock(_outputMessageQueue)
			{
				_outputMessageQueue.Enqueue(message);
			}
		}

		/// <summary>
		/// Returns 0 or the socket error code; a short send, including one with no socket, is only
		/// logged.
		/// </summary>
		private int Send(byte[] message)
		{
			try
			{
				int sent = 0;
				if (_serverSocket != null)
				{
					sent = _serverSocket.Send(message, message.Length, SocketFlags.None);
				}
				if (sent != message.Length)
				{
					VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Only sending [" + sent + "] out of [" + message.Length + "] characters");
				}
			}
			catch (SocketException e)
			{
				return e.ErrorCode;
			}
			return 0;
		}

		/// <summary>
		/// Appends into the free space after _inputPos and returns the bytes read, 0 when nothing
		/// is readable or the receive throws, or -1 when the peer has closed.
		/// </summary>
		private int Receive()
		{
			int received = 0;
			// A 1-microsecond poll makes this check close to non-blocking.
			if (_serverSocket != null && _serverSocket.Poll(1, SelectMode.SelectRead))
			{
				if (_serverSocket.Available > 0)
				{
					try
					{
						received = _serverSocket.Receive(_inputBuffer, _inputPos, _inputBuffer.Length-_inputPos, SocketFlags.Partial);
						_inputPos += received;
					}
					catch (SocketException e)
					{
						VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - Receive. Exception: " + e.Message);
					}
				}
				else
					return -1;
			}

			return received;
		}

		/// <summary>
		/// Carries the new state, an error text (empty on success) and the failed device GUIDs from
		/// the reply, or null.
		/// </summary>
		public class ClientStateEventArgs : EventArgs
		{
			protected ClientState	_clientState;
			protected string		_errorMessage;
			protected ArrayList		_failedDevices;

			public ClientStateEventArgs(ClientState clientState, string errorMessage, ArrayList failedDevices)
			{
				_clientState = clientState;
				_errorMessage = errorMessage;
				_failedDevices = failedDevices;
			}

			public virtual ClientState ClientState
			{
				get
				{
					return _clientState;
				}
				set
				{
					_clientState = value;
				}
			}

			public virtual string ErrorMessage
			{
				get
				{
					return _errorMessage;
				}
				set
				{
					_errorMessage = value;
				}
			}

			public virtual ArrayList FailedDevices
			{
				get
				{
					return _failedDevices;
				}
				set
				{
					_failedDevices = value;
				}
			}
		}

		public delegate void ClientStateEventHandler(object sender, ClientStateEventArgs e);
	}
}
