/*
 * An immutable pair of device id and session main priority, carried by the ManualSessionStopping
 * event of PtzManager; both values are fixed in the constructor because the setters are private.
 */
using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Event arguments describing a ptz session of a device.
    /// </summary>
    internal sealed class PtzSessionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the device id.
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Gets the main priority of the session.
        /// </summary>
        public int SessionPriority { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PtzSessionEventArgs"/> class.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="sessionPriority">The main priority of the session.</param>
        public PtzSessionEventArgs(Guid deviceId, int sessionPriority)
        {
            // No validation: an empty Guid or any priority value is stored as given.
            DeviceId = deviceId;
            SessionPriority = sessionPriority;
        }
    }
}
