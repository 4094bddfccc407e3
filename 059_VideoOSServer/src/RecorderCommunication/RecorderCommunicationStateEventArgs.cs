using System;

using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Contains arguments for the OnRecorderStatus Event
    /// </summary>
    internal sealed class RecorderCommunicationStateEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the Id for the recorder.
        /// </summary>
        public Guid RecorderId { get; private set; }

        /// <summary>
        /// Gets the Id for the service (Recorder is part of)
        /// </summary>
        public Guid ServiceId { get; private set; }

        /// <summary>
        /// Gets the new Status for the recorder
        /// </summary>
        public RecorderStatuses Status { get; private set; }

        /// <summary>
        /// Gets the new RecorderConnectionStatus
        /// </summary>
        public RecorderConnectionStatus RecorderConnectionStatus { get; private set; }

        /// <summary>
        /// Gets the new AttachStatus
        /// </summary>
        public RecorderAttachStatus AttachStatus { get; private set; }

        /// <summary>
        /// Gets the previous status
        /// </summary>
        public RecorderStatuses PreviousStatus { get; private set; }

        /// <summary>
        /// Gets the previous connection status
        /// </summary>
        public RecorderConnectionStatus PreviousRecorderConnectionStatus { get; private set; }

        /// <summary>
        /// Gets the previous Attach Status
        /// </summary>
        public RecorderAttachStatus PreviousAttachStatus { get; private set; }

        /// <summary>
        /// Initializes a new instance of the RecorderCommunicationStateEventArgs class
        /// </summary>
        /// <param name="recorderId">The Id for the recorder</param>
        /// <param name="serviceId">the Id for the recorderservice the recorder is part of</param>
        /// <param name="recorderStatus">the New Recorder status</param>
        /// <param name="commStatus">The new recorder communication status</param>
        /// <param name="attachStatus">The new recorder attach status</param>
        /// <param name="previousRecorderStatus">The old recorder status</param>
        /// <param name="previousCommStatus">The old communication status</param>
        /// <param name="previousAttachStatus">The old attach status</param>
        public RecorderCommunicationStateEventArgs(Guid recorderId, Guid serviceId, RecorderStatuses recorderStatus, RecorderConnectionStatus commStatus, RecorderAttachStatus attachStatus, RecorderStatuses previousRecorderStatus, RecorderConnectionStatus previousCommStatus, RecorderAttachStatus previousAttachStatus)
        {
            // Setters are private and only this constructor assigns them, so handlers see a fixed
            // snapshot of the transition and cannot alter what later subscribers receive.
            RecorderId = recorderId;
            ServiceId = serviceId;
            // The recorder status, connection status and attach status travel as three separate
            // values, so one event can report a change in any of them while the other two stay
            // unchanged.
            Status = recorderStatus;
            RecorderConnectionStatus = commStatus;
            AttachStatus = attachStatus;
            // The previous values sit beside the new ones so a handler can compare them and tell
            // which of the three statuses actually changed without keeping its own copy of the
            // last state.
            PreviousStatus = previousRecorderStatus;
            PreviousRecorderConnectionStatus = previousCommStatus;
            PreviousAttachStatus = previousAttachStatus;
        }
    }
}
