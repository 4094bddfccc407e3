using System;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Aggregate Guids of events this driver base can generate
    /// </summary>
    public sealed class DriverEventDefinitions
    {
        ///<summary>Errors during communicatino with hardware</summary>
        public static readonly Guid HardwareCommunicationErrorEventID = BuiltInEventTypes.EventIDs.HardwareCommunicationError;
        ///<summary>Re-established communication with hardware</summary>
        public static readonly Guid HardwareCommunicationEstablishedEventID = BuiltInEventTypes.EventIDs.HardwareCommunicationStarted;
        ///<summary>Terminated communicatino with hardware</summary>
        public static readonly Guid HardwareCommunicationStoppedEventID = BuiltInEventTypes.EventIDs.HardwareCommunicationStopped;
        ///<summary>Reset of the device connection</summary>
        public static readonly Guid ResetDeviceConnectionID = BuiltInEventTypes.EventIDs.ResetDeviceConnection;
        ///<summary>Communication problems specific to device with communicate</summary>
        public static readonly Guid DeviceCommunicationErrorEventID = BuiltInEventTypes.EventIDs.CommunicationError;
        ///<summary>Communication with device established</summary>
        public static readonly Guid DeviceCommunicationEstablishedEventID = BuiltInEventTypes.EventIDs.CommunicationStarted;
        ///<summary>Stopped communication with device </summary>
        public static readonly Guid DeviceCommunicationStoppedEventID = BuiltInEventTypes.EventIDs.CommunicationStopped;
        /// <summary>
        /// Device settings were (re)loaded and applied.
        /// </summary>
        public static readonly Guid DeviceSettingsChangedEventID = BuiltInEventTypes.EventIDs.DeviceSettingsChanged;
        /// <summary>
        /// Device settings were (re)loaded, but could not be applied.
        /// </summary>
        public static readonly Guid DeviceSettingsChangedErrorEventID = BuiltInEventTypes.EventIDs.DeviceSettingsChangedError;
        /// <summary>
        /// Hardware settings were (re)loaded and applied.
        /// </summary>
        public static readonly Guid HardwareSettingsChangedEventID = BuiltInEventTypes.EventIDs.HardwareSettingsChanged;
        /// <summary>
        /// Hardware settings were (re)loaded, but could not be applied.
        /// </summary>
        public static readonly Guid HardwareSettingsChangedErrorEventID = BuiltInEventTypes.EventIDs.HardwareSettingsChangedError;
        /// <summary>
        /// Input was triggered
        /// </summary>
        public static readonly Guid InputActivatedEventID = BuiltInEventTypes.EventIDs.InputActivated;
        /// <summary>
        /// Input was deactivated. This event is rarely used.
        /// </summary>
        public static readonly Guid InputDeactivatedEventID = BuiltInEventTypes.EventIDs.InputDeactivated;
        /// <summary>
        /// Input event id taken as is from the built-in event types.
        /// </summary>
        public static readonly Guid InputChangedEventID = BuiltInEventTypes.EventIDs.InputChanged;
        /// <summary>
        /// Input sensor event id taken as is from the built-in event types.
        /// </summary>
        public static readonly Guid InputSensorEventID = BuiltInEventTypes.EventIDs.InputSensor;
        /// <summary>
        /// Output was activated
        /// </summary>
        public static readonly Guid OutputActivatedEventID = BuiltInEventTypes.EventIDs.OutputActivated;
        /// <summary>
        /// Output was deactivated
        /// </summary>
        public static readonly Guid OutputDeactivatedEventID = BuiltInEventTypes.EventIDs.OutputDeactivated;
        /// <summary>
        /// Output event id taken as is from the built-in event types.
        /// </summary>
        public static readonly Guid OutputChangedEventID = BuiltInEventTypes.EventIDs.OutputChanged;
        ///<summary>
        ///See driver base documentation for description on how this event is used. Specifically used for drivers that don't support non-zero Pre-recording,
        /// to inform mass storage that driver knows of media overflow
        ///</summary>
        public static readonly Guid SetMediaOverflowModeEventID = BuiltInEventTypes.EventIDs.FeedOverflowStarted;
        ///<summary>
        ///See driver base documentation for description on how this event is used
        ///</summary>
        public static readonly Guid ClearMediaOverflowModeEventID = BuiltInEventTypes.EventIDs.FeedOverflowStopped;
    }
}
