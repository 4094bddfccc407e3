using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.Common.MulticastRegistration
{
	/// <summary>
	/// The client's multicast devices. Viewers register and unregister devices; the server command
	/// controller asks which devices to start or stop, reports the server's answers back, and hears
	/// when sessions need a keep-alive (MulticastContinueEvent), when failed devices should be started
	/// again (MulticastRestartEvent) and when a device's stream address is known or gone (MulticastConfigEvent).
	/// </summary>
	public class MulticastManager
	{
		public class MulticastCommandEventArgs : EventArgs
		{
			public MulticastCommandEventArgs(Guid[] deviceIds, Guid[] sessionIds)
			{
				DeviceIds = deviceIds;
				SessionIds = sessionIds;
			}

			public Guid[] DeviceIds { get; private set; }

			public Guid[] SessionIds { get; private set; }
		}

		public class MulticastConfigEventArgs : EventArgs
		{
			public MulticastConfigEventArgs(Guid deviceId, string ipAddress, int port, int ssrc, string privacyMask, int privacyMaskVersion, Guid existingSessionId)
			{
				DeviceId = deviceId;
				IPAddress = ipAddress;
				Port = port;
				SSRC = ssrc;
				PrivacyMask = privacyMask;
				PrivacyMaskVersion = privacyMaskVersion;
				ExistingSessionId = existingSessionId;
			}

			public Guid DeviceId { get; private set; }

			public string IPAddress { get; private set; }

			public int Port { get; private set; }

			public int SSRC { get; private set; }

			public string PrivacyMask { get; private set; }

			public int PrivacyMaskVersion { get; private set; }

			public Guid ExistingSessionId { get; private set; }
		}

		private readonly ILogger _logger;
		private readonly Dictionary<Guid, MulticastDevice> _devices = new Dictionary<Guid, MulticastDevice>();
		private readonly object _lockObject = new object();
		private readonly System.Timers.Timer _multicastKeepAliveTimer = new System.Timers.Timer(10000);
		private readonly System.Timers.Timer _multicastRestartTimer = new System.Timers.Timer(5000);

		public event EventHandler<MulticastCommandEventArgs> MulticastContinueEvent;

		public event EventHandler<MulticastConfigEventArgs> MulticastConfigEvent;

		public event EventHandler MulticastRestartEvent;

		public MulticastManager(ILogger logger)
		{
			_logger = logger;
		}

		/// <summary>
		/// The configuration of the server logged in to (null while logged out).
		/// </summary>
		public IServerConfiguration ServerConfig { get; set; }

		/// <summary>
		/// Starts the keep-alive timer; the restart timer runs only while a device is in error.
		/// </summary>
		public void Init()
		{
			_multicastKeepAliveTimer.Elapsed += (sender, e) => MulticastKeepAlive();
			_multicastKeepAliveTimer.Start();
			_multicastRestartTimer.Elapsed += (sender, e) => MulticastRestart();
		}

		/// <summary>
		/// Forgets every device (logout).
		/// </summary>
		public void Clear()
		{
			lock (_lockObject)
			{
				_devices.Clear();
				_multicastRestartTimer.Stop();
			}
		}

		public void RegisterDevice(Guid deviceId, out string ipAddress, out int port, out int ssrc, out string privacyMask, out int privacyMaskVersion)
		{
			lock (_lockObject)
			{
				MulticastDevice device;
				if (!_devices.TryGetValue(deviceId, out device))
				{
					device = new MulticastDevice(deviceId);
					_devices[deviceId] = device;
				}
				device.Register(out ipAddress, out port, out ssrc, out privacyMask, out privacyMaskVersion);
				_logger?.LogDebug("Multicast - Register device: {DeviceId}, users: {Users}", deviceId, device.NumUsers);
			}
		}

		public void UnregisterDevice(Guid deviceId)
		{
			lock (_lockObject)
			{
				_logger?.LogDebug("Multicast - Unregister device: {DeviceId}", deviceId);
				GetDevice(deviceId)?.Unregister();
			}
		}

		public MulticastDevice GetDevice(Guid deviceId)
		{
			lock (_lockObject)
			{
				MulticastDevice device;
				return _devices.TryGetValue(deviceId, out device) ? device : null;
			}
		}

		/// <summary>
		/// The server could not start or keep the device's session: it is started again on the next restart tick.
		/// </summary>
		public void SetError(Guid deviceId)
		{
			lock (_lockObject)
			{
				MulticastDevice device = GetDevice(deviceId);
				if (device != null)
				{
					device.SetError();
					_multicastRestartTimer.Start();
				}
			}
		}

		/// <summary>
		/// The server's answer to a start. A started, unencrypted session of a device that still has viewers
		/// announces its address (with the session it replaces, which must be stopped). A failed or encrypted
		/// start drops the registration and announces the device with an empty address, so its viewers go
		/// without multicast; an answer for a device nobody holds any more announces an empty address with no
		/// device, which makes the controller stop what is unused.
		/// </summary>
		public void SetDeviceInfo(Guid deviceId, Guid sessionId, string ipAddress, int port, int ssrc, string privacyMask, int privacyMaskVersion, TimeSpan keepAliveInterval, bool encrypted, bool success)
		{
			MulticastConfigEventArgs args;
			lock (_lockObject)
			{
				MulticastDevice device = GetDevice(deviceId);
				if (device == null)
					return;

				if (encrypted || !success)
				{
					device.Unregister();
					args = new MulticastConfigEventArgs(deviceId, string.Empty, 0, 0, string.Empty, 0, Guid.Empty);
				}
				else if (device.NumUsers <= 0)
				{
					args = new MulticastConfigEventArgs(Guid.Empty, string.Empty, 0, 0, string.Empty, 0, Guid.Empty);
				}
				else
				{
					Guid existingSessionId = device.SessionID != Guid.Empty && device.SessionID != sessionId ? device.SessionID : Guid.Empty;
					device.IPAddress = ipAddress;
					device.Port = port;
					device.SSRC = ssrc;
					device.PrivacyMask = privacyMask;
					device.PrivacyMaskVersion = privacyMaskVersion;
					device.KeepAliveInterval = keepAliveInterval;
					device.Encrypted = encrypted;
					device.SessionID = sessionId;
					args = new MulticastConfigEventArgs(deviceId, ipAddress, port, ssrc, privacyMask, privacyMaskVersion, existingSessionId);
				}
			}
			MulticastConfigEvent?.Invoke(this, args);
		}

		/// <summary>
		/// The devices to start (they are now Starting), or null when there are none.
		/// </summary>
		public MulticastDevice[] ProcessStart()
		{
			lock (_lockObject)
			{
				MulticastDevice[] devices = _devices.Values.Where(device => device.Start()).ToArray();
				_logger?.LogDebug("Multicast - Starting # devices: {Count}", devices.Length);
				return devices.Length > 0 ? devices : null;
			}
		}

		/// <summary>
		/// The devices with a session that no viewer holds any more (they are now Stopped), or null when
		/// there are none. Every device without viewers is forgotten.
		/// </summary>
		public MulticastDevice[] ProcessStop()
		{
			lock (_lockObject)
			{
				MulticastDevice[] devices = _devices.Values.Where(device => device.Stop()).ToArray();
				foreach (MulticastDevice unused in _devices.Values.Where(device => device.NumUsers <= 0).ToArray())
				{
					_devices.Remove(unused.DeviceID);
				}
				_logger?.LogDebug("Multicast - Stopping # devices: {Count}", devices.Length);
				return devices.Length > 0 ? devices : null;
			}
		}

		public int Counter()
		{
			lock (_lockObject)
			{
				return _devices.Count;
			}
		}

		private void MulticastKeepAlive()
		{
			MulticastDevice[] due;
			lock (_lockObject)
			{
				TimeSpan timerInterval = TimeSpan.FromMilliseconds(_multicastKeepAliveTimer.Interval);
				due = _devices.Values.Where(device => device.KeepAlive(timerInterval)).ToArray();
			}
			if (due.Length > 0)
			{
				MulticastContinueEvent?.Invoke(this, new MulticastCommandEventArgs(due.Select(device => device.DeviceID).ToArray(), due.Select(device => device.SessionID).ToArray()));
			}
		}

		/// <summary>
		/// Devices in error are started again; the timer stops once no device is starting or in error.
		/// </summary>
		private void MulticastRestart()
		{
			bool restart;
			lock (_lockObject)
			{
				restart = _devices.Values.Any(device => device.Mode == MulticastDevice.MulticastMode.Error);
				if (!_devices.Values.Any(device => device.Mode == MulticastDevice.MulticastMode.Error || device.Mode == MulticastDevice.MulticastMode.Starting))
				{
					_multicastRestartTimer.Stop();
				}
			}
			if (restart)
			{
				MulticastRestartEvent?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
