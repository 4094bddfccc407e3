using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.Platform.SDK.Multicast
{
	/// <summary>
	/// The multicast devices of one recording server: which are registered, started, in error or to be
	/// stopped, and which need a keep-alive. MulticastManager calls it under its lock.
	/// </summary>
	internal class MulticastRecorder
	{
		private readonly Dictionary<Guid, MulticastDevice> _devices = new Dictionary<Guid, MulticastDevice>();

		/// <summary>
		/// What SetDeviceInfo found: whether the device still has viewers, and the session it had before
		/// (Guid.Empty if none), which must then be stopped.
		/// </summary>
		internal struct SetDeviceInfoResult
		{
			public bool InUse;
			public Guid ExistingSessionId;
		}

		public MulticastRecorder(Guid guid)
		{
			Guid = guid;
		}

		public Guid Guid { get; private set; }

		/// <summary>
		/// The recorder the devices were last registered through.
		/// </summary>
		public IRecorder Recorder { get; private set; }

		public bool IsEmpty
		{
			get { return _devices.Count == 0; }
		}

		public void RegisterDevice(IRecorder recorder, Guid deviceId, out string ipAddress, out int port, out int ssrc, out string privacyMask, out int privacyMaskVersion)
		{
			Recorder = recorder;
			MulticastDevice device;
			if (!_devices.TryGetValue(deviceId, out device))
			{
				device = new MulticastDevice(deviceId);
				_devices[deviceId] = device;
			}
			device.Register(out ipAddress, out port, out ssrc, out privacyMask, out privacyMaskVersion);
		}

		public void UnregisterDevice(Guid deviceId)
		{
			MulticastDevice device;
			if (_devices.TryGetValue(deviceId, out device))
			{
				device.Unregister();
			}
		}

		public void SetDeviceInError(Guid deviceId)
		{
			MulticastDevice device;
			if (_devices.TryGetValue(deviceId, out device))
			{
				device.SetError();
			}
		}

		public MulticastDevice GetDevice(Guid deviceId)
		{
			MulticastDevice device;
			return _devices.TryGetValue(deviceId, out device) ? device : null;
		}

		/// <summary>
		/// Stores the session the server started for a device; the device is then Started.
		/// </summary>
		public SetDeviceInfoResult SetDeviceInfo(Guid deviceId, Guid sessionId, string ipAddress, int port, int ssrc, string privacyMask, int privacyMaskVersion,
			TimeSpan keepAliveInterval, bool encrypted, TimeSpan keepAliveTimerInterval)
		{
			var result = new SetDeviceInfoResult();
			MulticastDevice device;
			if (!_devices.TryGetValue(deviceId, out device) || device.NumUsers <= 0)
			{
				return result;
			}

			if (device.SessionID != Guid.Empty && device.SessionID != sessionId)
			{
				result.ExistingSessionId = device.SessionID;
			}
			device.IPAddress = ipAddress;
			device.Port = port;
			device.SSRC = ssrc;
			device.PrivacyMask = privacyMask;
			device.PrivacyMaskVersion = privacyMaskVersion;
			device.KeepAliveInterval = keepAliveInterval;
			device.KeepAliveTimerInterval = keepAliveTimerInterval;
			device.Encrypted = encrypted;
			device.SessionID = sessionId;
			result.InUse = true;
			return result;
		}

		/// <summary>
		/// The devices that have viewers and are stopped or in error; they are now Starting.
		/// </summary>
		public MulticastDevice[] StartDevices()
		{
			return _devices.Values.Where(device => device.Start()).ToArray();
		}

		/// <summary>
		/// The devices of this recorder that no viewer holds any more; they are now Stopped and removed.
		/// </summary>
		public MulticastDevice[] StopDevices(IRecorder recorder)
		{
			if (recorder != null && recorder.Guid != Guid)
			{
				return new MulticastDevice[0];
			}

			var stopped = _devices.Values.Where(device => device.Stop()).ToArray();
			foreach (var device in stopped)
			{
				_devices.Remove(device.DeviceID);
			}
			return stopped;
		}

		/// <summary>
		/// The started devices whose keep-alive is due (all started devices when forceAll), with their sessions.
		/// </summary>
		public Guid[] KeepAliveDevices(bool forceAll, out Guid[] sessionIds)
		{
			var due = _devices.Values.Where(device => device.KeepAlive(forceAll)).ToArray();
			sessionIds = due.Select(device => device.SessionID).ToArray();
			return due.Select(device => device.DeviceID).ToArray();
		}

		public bool HasDevicesToRestart()
		{
			return _devices.Values.Any(device => device.InError());
		}

		public bool HasPendingDevices()
		{
			return _devices.Values.Any(device => device.HasPendingDevices());
		}

		/// <summary>
		/// The number of devices held.
		/// </summary>
		public int Counter()
		{
			return _devices.Count;
		}
	}
}
