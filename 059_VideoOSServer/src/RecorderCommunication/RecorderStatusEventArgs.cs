using System;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Contains arguments for the OnRecorderStatus Event
    /// </summary>
    internal sealed class RecorderStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Gets The Id for the recorder
        /// </summary>
        public Guid RecorderId { get; private set; }

        /// <summary>
        /// Gets the Id for the service recorder is part of
        /// </summary>
        public Guid ServiceId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the RecorderStatusEventArgs class
        /// </summary>
        /// <param name="recorderId">the id for the recorder</param>
        /// <param name="serviceId">the id for the service the recorder is part of</param>
        public RecorderStatusEventArgs(Guid recorderId, Guid serviceId)
        {
            // Only the recorder and its owning service are carried; handlers must look up any
            // status themselves, unlike the state-change arguments that include old and new
            // values.
            RecorderId = recorderId;
            ServiceId = serviceId;
        }
    }
}
