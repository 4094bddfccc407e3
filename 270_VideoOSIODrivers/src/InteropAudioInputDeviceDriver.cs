using System;
using System.Diagnostics;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Base class for wrapping an interop driver microphone device driver within the system.
    /// </summary>
    [InteropAudioInputDeviceAttribute]
    public class InteropAudioInputDeviceDriver : InteropMediaDeviceDriverBase, Common.Integration.Drivers.IMicrophone
    {
        /// <summary>
        /// Create an InteropAudioInputDeviceDriver.
        /// </summary>
        /// <param name="deviceId">An id for the device.</param>
        /// <param name="parent">The parent driver hosting all devices.</param>
        /// <param name="deviceDefinition">The device definition from driver definition.</param>
        /// <param name="settingsXml"></param>
        /// <param name="tag"></param>
        public InteropAudioInputDeviceDriver(Guid deviceId, HardwareDriverBase parent, VideoOS.Common.Integration.Definition.DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
        }

        /// <summary>
        /// This fixed type name identifies the device as a microphone to the framework. Everything
        /// else comes from the media base.
        /// </summary>
        public override string DeviceType
        {
            [DebuggerStepThrough]
            get { return "AudioInput"; }
        }
    }
}
