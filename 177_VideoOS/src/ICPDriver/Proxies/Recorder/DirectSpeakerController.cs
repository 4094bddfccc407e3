/*
 * Runs outgoing talk audio for one device through ImageServerClient connections, stored per
 * recorder host. Connect hooks the enable-state event and creates and connects a client, then
 * polls the shared _connectState, which HandleClientState advances as client state events arrive.
 * TransmitStart and TransmitStop begin or end speaking, and SendData and SendWrappedData pass
 * audio only to clients that are Speaking. When connecting or starting fails and DoRetryConnect is
 * set, the clients are torn down and a timer retries, backing off from 2 to 60 seconds in steps of
 * 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Timers;
using System.Diagnostics;

namespace VideoOS.ICPDriver.Proxies.Recorder
{
	public class DirectSpeakerController : IDisposable
	{
		private Guid _deviceId;
		private IInfoProvider _infoProvider;

		// Used to control our various clients
		private Dictionary<string, ImageServerClient> _isClients = new Dictionary<string, ImageServerClient>();
		/// <summary>
		/// Starts as UnInitialised; the caller's threads and client state callbacks both move it,
		/// and Connected/Busy report from it.
		/// </summary>
		private ConnectState _connectState;
		/// <summary>
		/// Set by TransmitStart/TransmitStop; transmission restarts on an enable-state change only
		/// while this is true.
		/// </summary>
		private bool _sendAudioToServer;
		private bool _outgoingAudioTransmitEnableState;
		private System.Timers.Timer _retryConnectTimer = new System.Timers.Timer();
		/// <summary>
		/// Reset to 2 once a connect succeeds.
		/// </summary>
		private int _retryConnectTimerInterval = 2; // in seconds, We back this off

		public bool DoRetryConnect { get; set; }

		/// <summary>
		/// Connect clamps its timeout to the range 100 to 10000 ms.
		/// </summary>
		public const int MaxAllowableTimeoutMs = 10000; // in milli seconds
		public const int DefAllowableTimeoutMs = 100;   // in milli seconds

		public bool Connected
		{
			get { return _connectState == ConnectState.Connected; }
		}

		public bool Busy
		{
			get
			{
				// Busy is true while Connecting, Connected or Disconnecting.
				switch (_connectState)
				{
					case ConnectState.UnInitialised:
					case ConnectState.Disconnected:
						return false;
					default:
						return true;
				}
			}
		}

		public bool OutgoingAudioTransmitEnableState
		{
			get
			{
				return _outgoingAudioTransmitEnableState;
			}

			set
			{
				// The event fires only on a real change, so setting the same value again is
				// silent.
				if (_outgoingAudioTransmitEnableState != value)
				{
					_outgoingAudioTransmitEnableState = value;
					OnOutgoingAudioTransmitEnableStateChangedEvent();
				}
			}
		}

		public DirectSpeakerController(Guid deviceId, IInfoProvider infoProvider)
		{
			_deviceId = deviceId;
			_infoProvider = infoProvider;
			DoRetryConnect = false;

			// The timer is only started by RetryConnectLater.
			_retryConnectTimer.Elapsed += RetryConnectTimerTick;
		}

		public virtual void Close()
		{
			// The clamp never changes the 100 ms default, so DisconnectClients waits about one 200
			// ms poll before forcing Disconnected.
			int timeoutMs = DefAllowableTimeoutMs;
			if (timeoutMs > MaxAllowableTimeoutMs)
			{
				timeoutMs = MaxAllowableTimeoutMs;
			}
			else if (timeoutMs < DefAllowableTimeoutMs)
			{
				timeoutMs = DefAllowableTimeoutMs;
			}
			DisconnectClients(timeoutMs);
			_sendAudioToServer = false;
			// If the flag was true, the change raises the event, and a handler hooked by Connect
			// calls OutgoingAudioTransmissionStop.
			OutgoingAudioTransmitEnableState = false;
		}

		internal void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_retryConnectTimer != null)
				{
					_retryConnectTimer.Stop();
					_retryConnectTimer.Elapsed -= RetryConnectTimerTick;
					_retryConnectTimer.Dispose();
					_retryConnectTimer = null;
				}
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(Boolean disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public virtual bool Connect(int timeoutMs)
		{
			// The lock covers only this check; ConnectClients checks again under its own lock
			// before moving to Connecting.
			lock (this)
			{
				switch (_connectState)
				{
					case ConnectState.Connected:
					case ConnectState.Connecting:
					case ConnectState.Disconnecting:
						return false;
					default:
						break;
				}
			}
			// Example: 50 becomes 100 and 20000 becomes 10000.
			if (timeoutMs > MaxAllowableTimeoutMs)
			{
				timeoutMs = MaxAllowableTimeoutMs;
			}
			else if (timeoutMs < DefAllowableTimeoutMs)
			{
				timeoutMs = DefAllowableTimeoutMs;
			}
			// Hooks this controller's own handler, so later enable-state changes start or stop
			// transmission.
			OutgoingAudioTransmitEnableStateChangedEvent += AudioController_OutgoingAudioTransmitEnableStateChangedEvent;
			// The state is not yet Connected here, so this clears the enable flag before
			// connecting.
			SetOutgoingSpeaker();
			return ConnectClients(timeoutMs);
		}

		public void TransmitStart()
		{
			// Set before starting, so a later enable-state change also starts transmission.
			_sendAudioToServer = true;
			OutgoingAudioTransmissionStart();
		}

		public void TransmitStop()
		{
			_sendAudioToServer = false;
			OutgoingAudioTransmissionStop();
		}

		public virtual void SendData(byte[] audioData)
		{
			if (audioData != null)
			{
				SendDataToImageServers(audioData, false);
			}
		}

		// Pass in our sending channel information.  Needed for our headers
		private int _outgoingWaveFormatChannels;
		private int _outgoingWaveFormatBitsPerSample;
		private int _outgoingAudioWaveFormatSamplesPerSecond;
		public void InitOutgoingWaveFormat(int channelsCount, int bitsPerSample, int samplesPerSecond)
		{
			_outgoingWaveFormatChannels = channelsCount;
			_outgoingWaveFormatBitsPerSample = bitsPerSample;
			_outgoingAudioWaveFormatSamplesPerSecond = samplesPerSecond;
		}

		public void SendWrappedData(byte[] audioData)
		{
			// Wrapped sends need the format that InitOutgoingWaveFormat stores.
			if (_outgoingWaveFormatChannels == 0 || _outgoingWaveFormatBitsPerSample == 0 || _outgoingAudioWaveFormatSamplesPerSecond == 0)
			{
				throw new ArgumentException("Wave format channels, bits per sample or samples per seccond is 0. Call InitOutgoingWaveFormat with non-zero values.");
			}
			if (audioData != null)
			{
				SendDataToImageServers(audioData, true);
			}
		}

		enum ConnectState
		{
			UnInitialised,
			Disconnected,
			Connecting,
			Connected,
			Disconnecting,
		}

		private void AudioController_OutgoingAudioTransmitEnableStateChangedEvent(object sender,
			EventArgs e)
		{
			// Both the caller's request and the enable flag must be true to start; otherwise
			// speaking is ended.
			if (_sendAudioToServer && _outgoingAudioTransmitEnableState)
			{
				OutgoingAudioTransmissionStart();
			}
			else
			{
				OutgoingAudioTransmissionStop();
			}
		}

		/// <summary>
		/// OutgoingAudioTransmitEnableStateChanged event.  This driver uses this to 
		/// tell gui when speal button is allowed to be pressed
		/// </summary>
		public event EventHandler OutgoingAudioTransmitEnableStateChangedEvent;
		protected virtual void OnOutgoingAudioTransmitEnableStateChangedEvent()
		{
			if (OutgoingAudioTransmitEnableStateChangedEvent != null)
			{
				OutgoingAudioTransmitEnableStateChangedEvent(this, new EventArgs());
			}
		}

		internal virtual void ISClient_ClientStateEvent(object sender, ImageServerClient.ClientStateEventArgs e)
		{
			// Exceptions from state handling are swallowed, so they do not reach the client that
			// raised the event.
			try
			{
				HandleClientState(e.ClientState, e.FailedDevices);
			}
			catch (Exception) { }
		}

		private void RetryConnectTimerTick(object sender, ElapsedEventArgs e)
		{
			// Stopping first makes each RetryConnectLater call yield a single attempt.
			_retryConnectTimer.Stop();

			if (!DoRetryConnect)
				return;

			// Retries go ahead only when _deviceId is Guid.Empty.
			if (_deviceId != Guid.Empty)
				return;

			if (Connected)
				return; // Already connected

			// With a timeout of 0, ConnectClients sleeps once for 200 ms and returns false if
			// still Connecting; later callbacks can still finish the connect.
			ConnectClients(0);
		}

		internal void HandleClientState(ClientState clientState, ArrayList failedDevices)
		{
			if (failedDevices != null)
				foreach (Guid deviceId in failedDevices)
				{
				}

			// State changes are ignored while UnInitialised or Disconnected.
			switch (_connectState)
			{
				case ConnectState.Connected:
				case ConnectState.Connecting:
					{
						bool atLeastOneResponded = false;

						// allDone stays true once no client is still connecting or initializing;
						// with no clients, nothing responds, so a retry follows if enabled.
						bool allDone = true;
						foreach (ImageServerClient client in _isClients.Values)
						{
							ClientState lcd = client.ClientState; // Just make local copy
							switch (lcd)
							{
								case ClientState.Connected:
								case ClientState.Connecting:
								case ClientState.Initializing:
									allDone = false;
									break;
								case ClientState.Initialized:
								case ClientState.BeginningSpeak:
								case ClientState.Speaking:
									atLeastOneResponded = true;
									break;
								case ClientState.ErrorDetected:
								case ClientState.Disconnected:
									break;
							}
						}

						// Example: one client Initialized and one ErrorDetected gives allDone and
						// atLeastOneResponded, so the state becomes Connected.
						if (allDone)
						{
							if (atLeastOneResponded)
							{
								_retryConnectTimer.Stop();
								_retryConnectTimerInterval = 2;	// Reset to starting value

								_connectState = ConnectState.Connected;
							}
							else if (DoRetryConnect)
							{
								RetryConnectLater();
							}
						}

						// Recomputed on every callback, so the flag drops whenever a client goes
						// back to connecting.
						OutgoingAudioTransmitEnableState = allDone && atLeastOneResponded;

						break;
					}
				// Disconnecting ends only when every client reports Disconnected.
				case ConnectState.Disconnecting:
					{
						bool allDone = true;
						foreach (ImageServerClient client in _isClients.Values)
						{
							ClientState lcd = client.ClientState; // Just make local copy
							switch (lcd)
							{
								case ClientState.Disconnected:
									break;
								default:
									allDone = false;
									break;
							}
						}
						if (allDone)
						{
							_connectState = ConnectState.Disconnected;
						}
					}
					break;
			}
		}

		private void OutgoingAudioTransmissionStart()
		{
			if (!StartTransmission())
			{
				if (DoRetryConnect)
				{
					RetryConnectLater();
				}
			}
		}

		private void OutgoingAudioTransmissionStop()
		{
			// The flag is cleared only when every speaking client ended its speak. That clear can
			// re-enter through the event handler, but the second clear changes nothing and raises
			// no event.
			bool done = StopTransmission();
			if (done)
			{
				OutgoingAudioTransmitEnableState = false;
			}
		}

		protected virtual void SetOutgoingSpeaker()
		{
			// The flag is left alone only for an empty device id while Connected.
			if (_deviceId != Guid.Empty || _connectState != ConnectState.Connected)
			{
				OutgoingAudioTransmitEnableState = false;
			}
		}

		protected void RetryConnectLater()
		{
			// Tears the clients down first, so the timer tick starts from Disconnected.
			DisconnectClients(0);

			OutgoingAudioTransmitEnableState = false;
			// Example: the first retry waits 2000 ms, then 4 s, 6 s and so on. Growth stops at 60
			// s, since 60 is not below 60.
			_retryConnectTimer.Interval = _retryConnectTimerInterval * 1000;
			_retryConnectTimer.Start();

			// Back off...
			if (_retryConnectTimerInterval < 60)
			{
				_retryConnectTimerInterval = _retryConnectTimerInterval + 2;
			}
			Trace.WriteLine("ReConnTInterval: " + _retryConnectTimerInterval.ToString(CultureInfo.InvariantCulture));
		}

		protected virtual bool ConnectClients(int timeoutMsec)
		{
			bool allDone = true;

			// Setup our client...
			ImageServerClient isClient = new ImageServerClient(_outgoingWaveFormatChannels, _outgoingWaveFormatBitsPerSample, _outgoingAudioWaveFormatSamplesPerSecond);
			lock (this)
			{
				switch (_connectState)
				{
					case ConnectState.Connected:
					case ConnectState.Connecting:
						return true;
					case ConnectState.Disconnecting:
						return false;
					default:
						break;
				}
				// Moving to Connecting under the lock makes a concurrent Connect return early.
				_connectState = ConnectState.Connecting;
			}
			// Subscribed before Connect, so every state change reaches HandleClientState.
			isClient.ClientStateEvent += ISClient_ClientStateEvent;

			// Setup our client properties
			isClient.RecorderName = _infoProvider.Uri.Host;
			isClient.ServerUri = _infoProvider.Uri;
			try
			{
				isClient.Token = _infoProvider.QueryToken();
			}
			catch (VideoOS.IO.Drivers.ICPDriverStoppedException)
			{
				// Without a token, a fixed string is used so the connect attempt still goes ahead.
				isClient.Token = "DummmyToken";
			}

			// Start them up...
			// Set our full device list
			isClient.DeviceIds = new List<Guid>();
			// The client serves just this controller's device.
			isClient.DeviceIds.Add(_deviceId);
			// Now store away in our client list...
			_isClients[_infoProvider.Uri.Host] = isClient;

			// Connects every stored client. The new one replaces any earlier client under the same
			// host key.
			foreach (ImageServerClient client in _isClients.Values)
			{
				if (!client.Connect())
				{
					allDone = false;
				}
			}
			// If we failed start anything
			if (!allDone)
			{
				// This sets the state to Disconnected, so the wait loop returns false on its first
				// pass.
				DisconnectClients(0);
			}

			// Polls every 200 ms until callbacks reach Connected, or until the timeout ends the
			// wait with false.
			DateTime startWaitTime = DateTime.Now;
			do
			{
				lock (this)
				{
					switch (_connectState)
					{
						case ConnectState.Connected:
							// True only if every client's Connect call succeeded.
							return allDone;
						case ConnectState.Disconnected:
						case ConnectState.UnInitialised:
							return false;
						case ConnectState.Connecting:
						case ConnectState.Disconnecting:
							break;
					}
				}
				Thread.Sleep(200);
				// If no callback was made and we timed out, just abort
				TimeSpan deltaTime = DateTime.Now - startWaitTime;
				if (deltaTime.TotalMilliseconds >= timeoutMsec)
				{
					break;
				}
			} while (true);

			return false;
		}

		protected virtual bool DisconnectClients(int timeoutMsec)
		{
			// Immediately indicate state
			lock (this)
			{
				// Already down or going down: report success at once.
				switch (_connectState)
				{
					case ConnectState.UnInitialised:
					case ConnectState.Disconnected:
					case ConnectState.Disconnecting:
						return true;
					default:
						_connectState = ConnectState.Disconnecting;
						break;
				}
			}

			bool allDone = true;

			// Names are collected because the dictionary cannot be changed inside the foreach.
			// RecorderName equals the host key set in ConnectClients.
			ArrayList retryRecorders = new ArrayList();
			foreach (ImageServerClient client in _isClients.Values)
			{
				if (client != null)
				{
					if (!client.Disconnect())
					{
						allDone = false;
					}
					// After this, the client's state changes no longer reach HandleClientState.
					client.ClientStateEvent -= new ImageServerClient.ClientStateEventHandler
						(ISClient_ClientStateEvent);
					string recorderName = client.RecorderName;
					retryRecorders.Add(recorderName);
				}
			}

			// Once we disconnect we are done processing.  We can not expect
			// any more events to change our state.  Make sure our msec time is reasonable
			if (timeoutMsec > MaxAllowableTimeoutMs)
			{
				// Only the upper bound is applied, so 0 is allowed.
				timeoutMsec = MaxAllowableTimeoutMs;
			}

			// Sleeps at least once even when the timeout is 0.
			DateTime startWaitTime = DateTime.Now;
			allDone = false;
			do // Wait until finished, this is handled by other threads while we wait here.
			{
				switch (_connectState)
				{
					case ConnectState.Disconnected:
					case ConnectState.UnInitialised:
						allDone = true;
						break;
				}
				Thread.Sleep(200);
				// If no callback was made and we timed out, just abort
				TimeSpan deltaTime = DateTime.Now - startWaitTime;
				if (deltaTime.TotalMilliseconds >= timeoutMsec)
				{
					break;
				}
			} while (!allDone);

			foreach (string recorderName in retryRecorders)
			{
				_isClients.Remove(recorderName);
			}
			// Set unconditionally, so the controller can connect again whatever the clients
			// reported.
			_connectState = ConnectState.Disconnected;

			// True only if Disconnected was seen before the timeout.
			return allDone;
		}

		protected virtual bool StartTransmission()
		{
			bool allDone = true;

			foreach (ImageServerClient client in _isClients.Values)
			{
				// Clients in error are skipped, and clients already speaking are left as they are.
				if (client != null && client.ClientState != ClientState.ErrorDetected)
				{
					if (!client.IsSpeaking())
					{
						if (!client.BeginSpeak())
						{
							allDone = false;
						}
					}
				}
			}
			return allDone;
		}

		protected virtual bool StopTransmission()
		{
			bool allDone = true;

			foreach (ImageServerClient client in _isClients.Values)
			{
				if (client != null)
				{
					// Only clients that are speaking are asked to end.
					if (client.IsSpeaking())
					{
						if (!client.EndSpeak())
						{
							allDone = false;
						}
					}
				}
			}
			return allDone;
		}

		protected void SendDataToImageServers(byte[] audioData, bool wrapData)
		{
			foreach (ImageServerClient client in _isClients.Values)
			{
				if (client != null)
				{
					// Clients not Speaking silently get no data.
					if (client.ClientState == ClientState.Speaking)
					{
						client.Speak(audioData, wrapData);
					}
				}
			}
		}
	}
}
