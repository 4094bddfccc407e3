namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Failover response
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class FailoverStatusResponse : CommonResponseBase
    {
        /// <summary>
        /// The id and status are stored unchecked. The status type belongs to
        /// VideoOS.Management.Common.
        /// </summary>
        public FailoverStatusResponse(System.Guid id, VideoOS.Management.Common.FailoverStatusDto status)
        {
            FailoverServerId = id;
            Status = status;
        }
        /// <summary>
        /// This is the id of the failover server whose status is reported.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public System.Guid FailoverServerId { get; private set; }
        /// <summary>
        /// Status of failover server
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public VideoOS.Management.Common.FailoverStatusDto Status { get; private set; }

        /// <summary>
        /// Orders a visitor to execute special functionality for a concrete message.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor throws. Otherwise dispatch goes to the failover-status handler.
            if (visitor == null)
                throw new System.ArgumentNullException(nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Orders a visitor to execute special functionality for a concrete message.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async System.Threading.Tasks.Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            // Inside the async method a null visitor faults the returned task.
            if (visitor == null)
                throw new System.ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
