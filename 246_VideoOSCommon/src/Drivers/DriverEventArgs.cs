using System;

namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// The event data for driver events
    /// </summary>
    public class DriverEventArgs : EventArgs
    {
        private System.Guid _deviceID;
        private System.Guid _type;
        private object _data;

        /// <summary>
        /// Initializes a new instance of the class with the specific device Id, device type Id and event data.
        /// </summary>
        public DriverEventArgs(System.Guid deviceID, System.Guid type, object data)
            : base()
        {
            // Values are stored as given. Data may be null, and its runtime type depends on the
            // event Type.
            _data = data;
            _type = type;
            _deviceID = deviceID;
        }

        /// <summary>
        /// Gets Type of event.
        /// </summary>
        public System.Guid Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the data object associated with the event.
        /// For macro and specific event types the data will be of type <see cref="VideoOS.Common.EventMessage"/>.
        /// </summary>
        public object Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Gets the Id of the device that the event occurred on
        /// </summary>
        public System.Guid IDDevice
        {
            get { return _deviceID; }
        }
    }
}
