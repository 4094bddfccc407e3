using System;
using VideoOS.Common.Integration.Drivers;


namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the event argument for a 'Hardware-driver-event'
    /// </summary>
    internal sealed class HardwareDriverEventArgs : DriverBaseEventArgs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareDriverEventArgs"/> class.
        /// </summary>
        /// <param name="sourceId">
        /// Source id.
        /// </param>
        /// <param name="sourceDisplayName">
        /// Source Display name
        /// </param>
        /// <param name="driverEventArgs">
        /// Driver event arguments
        /// </param>
        public HardwareDriverEventArgs(Guid sourceId, string sourceDisplayName, DriverEventArgs driverEventArgs)
            : base(sourceId, sourceDisplayName, driverEventArgs)
        {
        }
        #endregion
    }
}
