/*
 * Tags a driver event with the source device's id and display name, handing all three to
 * DriverBaseEventArgs and adding nothing of its own.
 */
using System;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// Defines device driver event arguments.
    /// </summary>
    internal sealed class DeviceDriverEventArgs : DriverBaseEventArgs
    {
        public DeviceDriverEventArgs(Guid sourceId, string sourceDisplayName, DriverEventArgs driverEventArgs) : base(sourceId, sourceDisplayName, driverEventArgs)
        {
        }
    }
}
