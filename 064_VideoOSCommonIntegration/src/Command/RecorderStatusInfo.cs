namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Contains status information about a recorder
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    [System.Diagnostics.DebuggerDisplay("Id: {Id}; Service: {ServiceId}; {ConnectionStatus}; {AttachStatus}; {Status}")]
    public class RecorderStatusInfo
    {
        /// <summary>
        /// The recording server id.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public System.Guid Id { get; private set; }

        /// <summary>
        /// The recording server service id.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public System.Guid ServiceId { get; private set; }

        /// <summary>
        /// The recording server status.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public RecorderStatuses Status { get; private set; }

        /// <summary>
        /// Is communication with the recording server ok.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public RecorderConnectionStatus ConnectionStatus { get; private set; }

        /// <summary>
        /// Is the recording server up?
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public RecorderAttachStatus AttachStatus { get; private set; }

        /// <summary>
        /// An instance of the RecorderStatusInfo class
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="serviceId">The service id.</param>
        /// <param name="status">The recorder status.</param>
        /// <param name="connectionStatus">The recorder connection status.</param>
        /// <param name="attachStatus">The recorder attach status.</param>
        /// <returns>An instance of the RecorderStatusInfo class</returns>
        public RecorderStatusInfo(System.Guid recorderId, System.Guid serviceId, RecorderStatuses status, RecorderConnectionStatus connectionStatus, RecorderAttachStatus attachStatus)
        {
            // The properties have private setters, so an instance cannot change after construction
            // apart from serialization.
            Id = recorderId;
            ServiceId = serviceId;
            Status = status;
            ConnectionStatus = connectionStatus;
            AttachStatus = attachStatus;
        }

        /// <summary>
        /// Creates a copy of this status information.
        /// </summary>
        public RecorderStatusInfo Clone()
        {
            // Clone copies only value-type fields, so the copy shares no state with the original.
            return new RecorderStatusInfo(Id, ServiceId, Status, ConnectionStatus, AttachStatus);
        }
    }
}
