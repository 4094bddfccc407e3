using System;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Represents an output device.
    /// </summary>
    public interface IOutputDevice : IDriverDevice, IDisposable
    {
        /// <summary>
        /// State of the output device.
        /// </summary>
        IOState State { get; set; }

        /// <summary>
        /// Indicates the current output device can set state.
        /// </summary>
        bool SetStateSupported { get; }

        /// <summary>
        /// Indicates the current output device can be triggered.
        /// </summary>
        bool TriggerSupported { get; }

        /// <summary>
        /// Triggers the output device for a default period of time.
        /// </summary>
        void Trigger();

        /// <summary>
        /// Triggers the output device for a specific period of time.
        /// </summary>
        /// <param name="duration">Duration in milliseconds.</param>
        void Trigger(long duration);
    }
}
