using System;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains event argument for device change, e.g. a Device have been added, deleted or modified.
    /// </summary>
    internal sealed class DeviceChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Reference to Device with change
        /// </summary>
        public Device Device;
        /// <summary>
        /// Performed action
        /// </summary>
        public DeviceChangeActionType Action;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="device">Device with change</param>
        /// <param name="action">Performed action</param>
        public DeviceChangeEventArgs(Device device, DeviceChangeActionType action)
        {
            // The fields are public and writable, so handlers can change them after construction.
            Device = device;
            Action = action;
        }
    }
}
