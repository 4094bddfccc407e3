namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Definition of an input device
    /// </summary>
    public sealed class InputDeviceDefinition : DeviceDefinitionBase
    {
        /// <summary>
        /// Defines the device type
        /// </summary>
        public override DeviceType DeviceType => DeviceType.Input;
    }

    /// <summary>
    /// Contains information about a metadata device
    /// </summary>
    public sealed class MetadataDeviceDefinition : StreamDeviceDefinition
    {
        /// <summary>
        /// Defines the device type
        /// </summary>
        public override DeviceType DeviceType => DeviceType.Metadata;
    }

    /// <summary>
    /// Contains information about a speaker device
    /// </summary>
    public sealed class SpeakerDeviceDefinition : StreamDeviceDefinition
    {
        /// <summary>
        /// Defines the device type
        /// </summary>
        public override DeviceType DeviceType => DeviceType.Speaker;
    }

    /// <summary>
    /// Defines the device type
    /// </summary>
    public sealed class OutputDeviceDefinition : DeviceDefinitionBase
    {
        /// <summary>
        /// Defines the device type
        /// </summary>
        public override DeviceType DeviceType => DeviceType.Output;

        /// <summary>
        /// Indicates output supports Trigger (binary signal switch)
        /// </summary>
        public bool SupportTrigger { get; set; }

        /// <summary>
        /// Indicates the output supports SetState (The state value is an integer number controling a device).
        /// </summary>
        public bool SupportSetState { get; set; }
    }

    /// <summary>
    /// Device support for preset functionality
    /// </summary>
    public sealed class PresetSupport
    {
        /// <summary>
        /// Supports load a preset from the driver and make it available to MeltaLio.
        /// </summary>
        public bool LoadFromDeviceSupport { get; set; }

        /// <summary>
        /// Supports setting a preset in the driver which is synced to MeltaLio
        /// </summary>
        public bool SetPresetSupport { get; set; }

        /// <summary>
        /// Supports setting/changing the speed in a move to preset position function.
        /// This parameter is mutual exclusive with AbsoluteSpeedSupport
        /// There is no difference between this dimension and the others.
        /// </summary>
        public bool SpeedSupport { get; set; }

        /// <summary>
        /// Support to query the devices field-of-view(takes zoom into account) position in the driver during recording.
        /// The purpose is allowing MeltaLio to get this info and make it available for decoders
        /// doing magic. It is not possible to query the position on-demand.
        /// Tilt,Pan and Zoom values should always exist at the end of a recording for a device.
        /// </summary>
        public bool QueryAbsolutePositionSupport { get; set; }

        /// <summary>
        /// Speed can be applied in an absolute move command (PT_TO_PRESET_MOVE_ABSOLUTE).
        /// This parameter is mutual exclusive with SpeedSupport
        /// </summary>
        public bool AbsoluteSpeedSupport { get; set; }
    }

    /// <summary>
    /// Definition base for a device that can house streams
    /// </summary>
    public class StreamDeviceDefinition : DeviceDefinitionBase
    {
        /// <summary>
        /// Definition for device streams
        /// </summary>
        public System.Collections.Generic.ICollection<StreamDefinition> Streams { get; set; }
    }
}
