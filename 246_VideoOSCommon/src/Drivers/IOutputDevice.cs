namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Output Device. Only fires for driver implementations (server side)
    /// </summary>
    [DeviceInterface("3B6C0F78-5358-4cb2-BA81-F72645D622A6")]
    public interface IOutputDevice : IDevice
    {
        /// <summary>
        /// Set or get the current state of the device. If device does not support state return 'undefined'
        /// </summary>
        IOState State { get; set; }

        /// <summary>
        /// Is true if the device supports getting and setting state
        /// </summary>
        bool SetStateSupported{get;}

        /// <summary>
        /// Is true if the device supports triggering
        /// </summary>
        bool TriggerSupported{get;}

        /// <summary>
        /// Trigger the device and activate output.
        /// </summary>
        void Trigger();

        /// <summary>
        /// Trigger the device and activate output for a specified amount of time.
        /// </summary>
        /// <param name="duration">Defined in milliseconds for hode long the output should be active.</param>
        void Trigger(long duration);
    }
}
