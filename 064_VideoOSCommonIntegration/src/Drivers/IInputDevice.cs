using System;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Represents an input device.
    /// </summary>
    public interface IInputDevice : IDriverDevice, IDisposable
    {
        /// <summary>
        /// State of the input device.
        /// </summary>
        IOState State { get; }
    }
}
