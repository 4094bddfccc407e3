namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Definition of a microphone device, this type can house audio streams, have recording specific settings etc
    /// </summary>
    public sealed class MicrophoneDeviceDefinition : StreamDeviceDefinition
    {
        /// <summary>
        /// Defines the device type
        /// </summary>
        public override DeviceType DeviceType => DeviceType.Microphone;
    }
}
