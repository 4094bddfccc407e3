/*
 * Lets callers operate a Device through the recorder that owns it. The DeviceProxy constructor
 * resolves the device ID, its recorder's ID and that recorder's RecorderApiProxy from
 * StaticApp.App once, and the derived proxies forward their operations to that RecorderApiProxy,
 * passing the stored device ID. PtzDeviceProxy, PresetDeviceProxy, OutputDeviceProxy and
 * CameraDeviceProxy add PTZ, preset, output and camera calls on top of this shared state, and the
 * static DeviceProxies factory builds one of each from a Device.
 */
using System;
using System.Drawing;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.RecorderWebservice.Shared;

namespace VideoOS.Administration.Client
{
	public static class DeviceProxies
	{
		/// <summary>
		/// Each factory call builds a new proxy and caches nothing, so each call repeats the
		/// recorder lookup done in the DeviceProxy constructor.
		/// </summary>
		public static DeviceProxy GetDeviceProxy(Device device)
		{
			return new DeviceProxy(device);
		}

		public static PtzDeviceProxy GetDeviceProxyPtz(Device device)
		{
			return new PtzDeviceProxy(device);
		}

		public static PresetDeviceProxy GetDeviceProxyPreset(Device device)
		{
			return new PresetDeviceProxy(device);
		}

		public static OutputDeviceProxy GetDeviceProxyOutput(Device device)
		{
			return new OutputDeviceProxy(device);
		}

		public static CameraDeviceProxy GetDeviceProxyCamera(Device device)
		{
			return new CameraDeviceProxy(device);
		}
	}

	public class DeviceProxy
	{
		public Guid DeviceId { get; private set; }
		protected Guid RecorderId { get; private set; }
		protected RecorderApiProxy RecorderApiProxy { get; private set; }

		public DeviceProxy(Device device)
		{
			// Rejects a null device before any of its properties are read.
			if (null == device)
				throw new ArgumentNullException("device");

			// The IDs and the recorder proxy are captured once here, so later changes to the
			// Device object are not seen by this proxy.
			DeviceId = device.ID;
			RecorderId = device.IPHardware.Recorder.ID;
			// The proxy used for every forwarded call is whatever RecorderApiProxies returns for
			// this recorder ID at construction time.
			RecorderApiProxy = StaticApp.App.RecorderApiProxies[RecorderId];
		}

		/// <summary>
		/// userState and responseAction are handed through unchanged, together with the stored
		/// device ID.
		/// </summary>
		public void SendDriverCommandWithResponseAsync(string command, string parameter, object userState, Action<string, object> responseAction)
		{
			RecorderApiProxy.SendDriverCommandWithResponseAsync(DeviceId, command, parameter, userState, responseAction);
		}
	}

	public class PtzDeviceProxy : DeviceProxy, IPtz
	{
		public PtzDeviceProxy(Device device) : base(device) { }

		public void CenterAndZoomToRectangle(double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight, double actualWidth, double actualHeight)
		{
			RecorderApiProxy.PtzRectangle(DeviceId, positionLeft, positionTop, positionRight, positionBottom, imageWidth, imageHeight);
		}

		public void CenterOnPositionInView(double positionX, double positionY, double imageWidth, double imageHeight, double actualWidth, double actualHeight, double zoom)
		{
			RecorderApiProxy.PtzCenter(DeviceId, positionX, positionY, imageWidth, imageHeight, zoom);
		}

		public PtzArgs GetAbsolutePosition()
		{
			return RecorderApiProxy.PtzGetAbsolutePosition(DeviceId);
		}

		/// <summary>
		/// Forwards to PtzMoveStart; MoveStop is the matching call that forwards PtzMoveStop for
		/// the same device.
		/// </summary>
		public void Move(PtzArgs ptzArguments)
		{
			RecorderApiProxy.PtzMoveStart(DeviceId, ptzArguments);
		}

		public void MoveAbsolute(PtzArgs ptzArguments)
		{
			RecorderApiProxy.PtzMoveAbsolute(DeviceId, ptzArguments);
		}

		public void MoveHome()
		{
			RecorderApiProxy.PtzMoveHome(DeviceId);
		}

		public void MoveRelative(PtzArgs ptzArguments)
		{
			RecorderApiProxy.PtzMoveRelative(DeviceId, ptzArguments);
		}

		public void MoveStop()
		{
			RecorderApiProxy.PtzMoveStop(DeviceId);
		}

		public bool IsPtzEnabled
		{
			get { throw new NotSupportedException("The method or operation is not implemented."); }
		}

		public void MoveJoystick(string command)
		{
			throw new NotSupportedException("The method or operation is not implemented.");
		}
	}

	public class PresetDeviceProxy : DeviceProxy, IPresetDevice
	{
		public PresetDeviceProxy(Device device) : base(device) { }
		public void GotoPreset(string presetKey)
		{
			RecorderApiProxy.PresetMoveTo(DeviceId, presetKey);
		}
	}

	public class OutputDeviceProxy : DeviceProxy
	{
		public OutputDeviceProxy(Device device) : base(device) { }
		public void SetOutput(IOState state)
		{
			// Only Active and Inactive send a command; any other IOState value returns without
			// contacting the recorder.
			if (state == IOState.Active)
				RecorderApiProxy.OutputActivate(DeviceId);
			else if (state == IOState.Inactive)
				RecorderApiProxy.OutputDeactivate(DeviceId);
		}

		/// <summary>
		/// Passes the duration to the recorder in a single call, unlike SetOutput, which sets a
		/// state.
		/// </summary>
		public void TriggerOutput(TimeDuration duration)
		{
			RecorderApiProxy.OutputTrigger(DeviceId, duration);
		}
	}

	public class CameraDeviceProxy : DeviceProxy
	{
		public CameraDeviceProxy(Device device) : base(device) { }

		public Bitmap JpegGetLive(int width, int height)
		{
			return RecorderApiProxy.JpegGetLive(DeviceId, width, height);
		}

		public void SendDriverCommand(string command)
		{
			RecorderApiProxy.SendDriverCommand(DeviceId, command);
		}
	}
}
