using System;

namespace VideoOS.Common.MulticastRegistration
{
	/// <summary>
	/// One camera's multicast state in the client: how many viewers hold it, and the stream address,
	/// session and keep-alive schedule the server returned.
	/// </summary>
	public class MulticastDevice
	{
		public enum MulticastMode
		{
			Stopped,
			Starting,
			Started,
			Error,
		}

		private readonly Guid _deviceId;
		private int _refCount = 0;
		private MulticastMode _deviceMode = MulticastMode.Stopped;
		private Guid _sessionId = Guid.Empty;
		private DateTime _nextKeepAlive = DateTime.Now;

		public MulticastDevice(Guid deviceId)
		{
			_deviceId = deviceId;
		}

		public Guid DeviceID
		{
			get { return _deviceId; }
		}

		/// <summary>
		/// Setting the session the server started marks the device Started.
		/// </summary>
		public Guid SessionID
		{
			get { return _sessionId; }
			set
			{
				_sessionId = value;
				_deviceMode = MulticastMode.Started;
			}
		}

		public MulticastMode Mode
		{
			get { return _deviceMode; }
		}

		public string IPAddress { get; set; } = string.Empty;

		public int Port { get; set; }

		public int SSRC { get; set; }

		public string PrivacyMask { get; set; } = string.Empty;

		public int PrivacyMaskVersion { get; set; }

		public TimeSpan KeepAliveInterval { get; set; }

		public bool Encrypted { get; set; }

		public int NumUsers
		{
			get { return _refCount; }
		}

		/// <summary>
		/// One more viewer. The address is handed out only once the session has started; until then the
		/// viewer learns it through the manager's config event.
		/// </summary>
		public void Register(out string ipAddress, out int port, out int ssrc, out string privacyMask, out int privacyMaskVersion)
		{
			_refCount++;
			bool started = _deviceMode == MulticastMode.Started;
			ipAddress = started ? IPAddress : string.Empty;
			port = started ? Port : 0;
			ssrc = started ? SSRC : 0;
			privacyMask = started ? PrivacyMask : string.Empty;
			privacyMaskVersion = started ? PrivacyMaskVersion : 0;
		}

		public void Unregister()
		{
			if (_refCount > 0)
				_refCount--;
		}

		/// <summary>
		/// A device with viewers that is stopped or in error is now Starting.
		/// </summary>
		public bool Start()
		{
			if (_deviceMode != MulticastMode.Stopped && _deviceMode != MulticastMode.Error)
				return false;
			if (_refCount <= 0)
				return false;

			_deviceMode = MulticastMode.Starting;
			return true;
		}

		/// <summary>
		/// A device no viewer holds any more is now Stopped.
		/// </summary>
		public bool Stop()
		{
			if (_deviceMode == MulticastMode.Stopped)
				return false;
			if (_refCount > 0)
				return false;

			_deviceMode = MulticastMode.Stopped;
			return true;
		}

		/// <summary>
		/// With no viewers left there is nothing to retry: the device keeps its state.
		/// </summary>
		public void SetError()
		{
			if (_refCount <= 0)
				return;

			_deviceMode = MulticastMode.Error;
		}

		/// <summary>
		/// True when a started session is due a keep-alive; the next one is scheduled one timer tick early
		/// so the tick around the interval's end is not missed.
		/// </summary>
		public bool KeepAlive(TimeSpan timerInterval)
		{
			if (_sessionId == Guid.Empty || _deviceMode != MulticastMode.Started)
				return false;
			if (_nextKeepAlive >= DateTime.Now)
				return false;

			_nextKeepAlive = DateTime.Now + KeepAliveInterval - timerInterval;
			return true;
		}
	}
}
