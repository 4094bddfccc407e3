namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Input Device. Listen to the interface and wait for input to change
    /// Only fires for driver implementations (server side)
    /// </summary>
    [DeviceInterface("C39579F7-8580-44a2-A41A-9F97EB351FCA")]
    public interface IInputDevice : VideoOS.Common.Drivers.IDevice
    {
        /// <summary>
        /// The current state of this input device.
        /// </summary>
        IOState State { get; }
    }
}
