/*
 * Speaker driver that forwards audio frames to the interop device owned by the parent hardware
 * driver, addressing each frame by this device's hardware id type and index.
 */
using System;

using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers.Interop;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers
{
	[InteropAudioOutputDevice]
	public class InteropAudioOutputDeviceDriver : InteropMediaDeviceDriverBase, ISpeaker
	{
		public InteropAudioOutputDeviceDriver(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
			: base(deviceId, parent, deviceDefinition, settingsXml, tag)
		{
		}

		#region ISpeaker implementation...

		public bool PutFrame(IReadOnlyBuffer frame)
		{
			try
			{
				var checkState = DeviceState;
				// Frames are sent only while the device is Started or Starting; in any other state
				// nothing is sent and the method falls through to return false.
				if (checkState == InternalState.Started || checkState == InternalState.Starting)
				{
					return interopParent.InteropDevice.PutMediaDataBlock((int)Hwid.Type, Index, frame);
				}
			}
			catch (DriverProxyServerUnavailableException e)
			{
				// A lost proxy server is reported to the aggregator's subscribers instead of
				// thrown, and the frame counts as not delivered.
				var eventArgs = ProxyConvert.ToDriverProxyEventArgs(e);
				DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, eventArgs);
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch
			{
				// Ignore other exceptions
			}

			return false;
		}

		#endregion

		public override string DeviceType => "AudioOutput";
	}
}
