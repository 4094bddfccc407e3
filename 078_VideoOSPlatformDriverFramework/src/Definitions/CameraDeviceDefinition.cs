namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Definition of a camera device, this type can house camera streams, have PTZ support etc
    /// </summary>
    public sealed class CameraDeviceDefinition : StreamDeviceDefinition
    {
        /// <summary>
        /// Defines the device type
        /// </summary>
        public override DeviceType DeviceType => DeviceType.Camera;

        /// <summary>
        /// PTZ support for the camera
        /// </summary>
        public PtzSupport PtzSupport { get; set; }
    }
}
