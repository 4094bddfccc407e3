using System;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the common event argument for a 'driver-event'
    /// </summary>
    internal abstract class DriverBaseEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DriverBaseEventArgs class.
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
        protected DriverBaseEventArgs(Guid sourceId, string sourceDisplayName, DriverEventArgs driverEventArgs)
        {
            // Stored as given; none of the values is checked for null.
            SourceId = sourceId;
            SourceDisplayName = sourceDisplayName;
            DriverEventArgs = driverEventArgs;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the Driver event arguments
        /// </summary>
        public DriverEventArgs DriverEventArgs { get; private set; }

        /// <summary>
        /// Gets the Event Source Id
        /// </summary>
        public Guid SourceId { get; private set; }

        /// <summary>
        /// Gets the Event Source Display Name
        /// </summary>
        public string SourceDisplayName { get; private set; }
        #endregion
    }
}
