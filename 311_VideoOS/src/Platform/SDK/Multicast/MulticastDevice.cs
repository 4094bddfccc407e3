/*
 * Tracks one device's multicast stream: how many users hold it, its start state, and the address,
 * port, SSRC, privacy mask and keep-alive timing a recorder returned. Start moves a Stopped or
 * Error device to Starting, and setting SessionID moves it to Started. Stop returns it to Stopped
 * once no users remain, and SetError moves it to Error while users remain. Register hands out the
 * stream details only once the device is Started.
 */
using System;
namespace VideoOS.Platform.SDK.Multicast
{
	internal class MulticastDevice
	{
        public enum MulticastMode
        {
            Stopped,
            Starting,
            Started,
            Error,
        }

		private Guid _deviceId = Guid.Empty;
		private volatile int _refCount = 0;
		private MulticastMode _deviceMode = MulticastMode.Stopped;
		private Guid _sessionId = Guid.Empty;
		/// <summary>
		/// Set at construction, so the first KeepAlive check after the device is Started is already
		/// due.
		/// </summary>
		private DateTime _nextKeepAlive = DateTime.Now;
		private TimeSpan _keepAliveInterval = TimeSpan.Zero;
		private TimeSpan _keepAliveTimerInterval = TimeSpan.Zero;
		private string _ipAddress = string.Empty;
		private int _port = 0;
		private bool _encrypted = false;
		private int _ssrc = 0;
		private string _privacyMask = string.Empty;
		private int _privacyMaskVersion = 0;

        public MulticastDevice(Guid deviceId)
		{
			_deviceId = deviceId;
		}

        public Guid DeviceID
        {
            get { return _deviceId; }
        }

        public Guid SessionID
        {
            get { return _sessionId; }
            // Setting any session ID, even Guid.Empty, marks the device Started, but KeepAlive
            // still refuses a Guid.Empty session.
            set
            {
                _sessionId = value;
                _deviceMode = MulticastMode.Started;
            }
        }

        public string IPAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public int SSRC
        {
            get { return _ssrc; }
            set { _ssrc = value; }
        }

        public string PrivacyMask
        {
            get { return _privacyMask; }
            set { _privacyMask = value; }
        }

        public int PrivacyMaskVersion
        {
            get { return _privacyMaskVersion; }
            set { _privacyMaskVersion = value; }
        }

        public TimeSpan KeepAliveInterval
        {
            get { return _keepAliveInterval; }
            set { _keepAliveInterval = value; }
        }

        public bool Encrypted
        {
            get { return _encrypted; }
            set { _encrypted = value; }
        }

        public TimeSpan KeepAliveTimerInterval
        {
            get { return _keepAliveTimerInterval; }
            set { _keepAliveTimerInterval = value; }
        }

        public int NumUsers
        {
            get { return _refCount; }
        }

        public void Register(out string ipAddress, out int port, out int ssrc, out string privacyMask, out int privacyMaskVersion)
        {
			ipAddress = string.Empty;
			port = 0;
			ssrc = 0;
			privacyMask = string.Empty;
			privacyMaskVersion = 0;

			// Counted before the state check, so a user who registers while the device is still
			// Starting is counted but gets the empty address, port 0 and the other defaults.
			_refCount++;

			MulticastLogger.LogDebug("MulticastDevice.Register", "Multicast - New refcount: " + _refCount.ToString() + "(Dev:" + _deviceId.ToString() + ")");
            if (_deviceMode == MulticastMode.Started)
			{
				ipAddress = _ipAddress;
				port = _port;
				ssrc = _ssrc;
				privacyMask = _privacyMask;
				privacyMaskVersion = _privacyMaskVersion;
            }
        }

        public void Unregister()
        {
            _refCount--;
            MulticastLogger.LogDebug("MulticastDevice.Unregister", "Multicast - New refcount: " + _refCount.ToString() + "(Dev:" + _deviceId.ToString() + ")");
		}

        public bool Start()
        {
			// Only a stopped or failed device with at least one user may move to Starting; false
			// means the state was left unchanged.
			if (_deviceMode != MulticastMode.Stopped && _deviceMode != MulticastMode.Error)
                return false;

            if ( _refCount <= 0)
				return false;

			_deviceMode = MulticastMode.Starting;
            return true;
        }

        public bool Stop()
        {
            if (_deviceMode == MulticastMode.Stopped)
                return false;

            // A device that still has users is never stopped; false means the state was kept.
            if (_refCount > 0)
                return false;

            _deviceMode = MulticastMode.Stopped;
            return true;
		}

        public void SetError()
        {
			// With no users the state is left unchanged, so an unused device never enters Error.
			if(_refCount <= 0)
				return;

			_deviceMode = MulticastMode.Error;
		}

        public bool KeepAlive(bool forceAll)
        {
            if (_sessionId == Guid.Empty)
                return false;

            if (_deviceMode != MulticastMode.Started)
                return false;

            // Due when forced or once the scheduled time has passed, and the next send is
            // scheduled one timer period early. Example: a 60 s interval and a 10 s timer period
            // schedule the next send 50 s later, so a tick every 10 s sends before 60 s have
            // passed.
            if (forceAll || _nextKeepAlive < DateTime.Now)
            {
                _nextKeepAlive = DateTime.Now + _keepAliveInterval - _keepAliveTimerInterval;
                return true;
            }
            return false;
        }

		
        public bool InError()
        {
			if (_deviceMode == MulticastMode.Error)
				return true;

			return false;
		}

        public bool HasPendingDevices()
		{
			// Starting and Error both count as pending; Started and Stopped do not.
			if(_deviceMode == MulticastMode.Starting || _deviceMode == MulticastMode.Error)
				return true;
			
			return false;
		}
	}
}
