/*
 * Relays the status notifications of one recording server to a CalbeviaSession. The caller fills
 * every property and then calls Start. Start opens an SDK status session for RecorderItem,
 * subscribes to the state changes of DeviceIds and to the events in EventIds, and routes each of
 * the six notification kinds through OnRecorderEvent with a category tag. OnRecorderEvent looks up
 * the device and passes a RecorderEventArgs to ParentSession.FireRecorderEvent. Dispose closes the
 * status session.
 */
using System;
using System.Collections.Generic;
using Calbevia.AxWrapper.Models;
using VideoOS.Platform;
using VideoOS.Platform.SDK.StatusClient;
using VideoOS.Platform.SDK.StatusClient.StatusEventArgs;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// Watches one recording server through the SDK's status session: the state changes of its
	/// devices and the events it fires go to the parent session as recorder events.
	/// </summary>
	internal sealed class RecorderEventMonitor : IDisposable
	{
		private StatusSession _statusSession;

		public CalbeviaSession ParentSession { get; set; }

		public Dictionary<Guid, IDeviceInfo> AllDeviceInfos { get; set; }

		public RecorderInfo RecorderInfo { get; set; }

		public Item RecorderItem { get; set; }

		public HashSet<Guid> DeviceIds { get; set; }

		public HashSet<Guid> EventIds { get; set; }

		public void Start()
		{
			// The session is stored in _statusSession only after StartSession returns. If any step
			// throws, Dispose finds nothing to dispose.
			var statusSession = new StatusSession(RecorderItem);
			statusSession.SetSubscribedDevicesForStateChanges(DeviceIds);
			statusSession.SetSubscribedEvents(EventIds);
			// Fired events are keyed by their SourceId, and state changes by their DeviceId. The
			// first argument becomes EventCategory on the resulting event.
			statusSession.EventFired += (sender, e) => OnRecorderEvent("Event", e.SourceId, e);
			statusSession.CameraStateChanged += (sender, e) => OnRecorderEvent("Camera", e.DeviceId, e);
			statusSession.MicrophoneStateChanged += (sender, e) => OnRecorderEvent("Microphone", e.DeviceId, e);
			statusSession.SpeakerStateChanged += (sender, e) => OnRecorderEvent("Speaker", e.DeviceId, e);
			statusSession.InputDeviceStateChanged += (sender, e) => OnRecorderEvent("Input", e.DeviceId, e);
			statusSession.OutputDeviceStateChanged += (sender, e) => OnRecorderEvent("Output", e.DeviceId, e);
			statusSession.StartSession();
			_statusSession = statusSession;
		}

		private void OnRecorderEvent(string eventCategory, Guid deviceId, StatusApiEventArgs e)
		{
			IDeviceInfo device;
			// On a miss, TryGetValue leaves device null, and an IDeviceInfo that is not a
			// DeviceInfo also becomes null after the cast. The event still fires, with CameraId
			// set to Guid.Empty.
			AllDeviceInfos.TryGetValue(deviceId, out device);
			ParentSession.FireRecorderEvent(new RecorderEventArgs(RecorderInfo, deviceId, device as DeviceInfo, eventCategory, e));
		}

		public void Dispose()
		{
			// Clearing the field makes a second Dispose, or one made before Start, do nothing.
			if (_statusSession != null)
			{
				_statusSession.Dispose();
				_statusSession = null;
			}
		}
	}
}
