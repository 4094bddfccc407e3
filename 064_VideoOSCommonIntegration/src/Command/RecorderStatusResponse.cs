namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Response message containing current recording server status.
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class RecorderStatusResponse : CommonResponseBase
    {
        /// <summary>
        /// Attached recorders each with corresponding status.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public RecorderStatusInfo[] RecorderStatusInfoList { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public RecorderStatusResponse(RecorderStatusInfo[] attachedRecorders)
        {
            // The array is stored by reference with no copy or null check. Changes the caller
            // makes later show up in the response.
            RecorderStatusInfoList = attachedRecorders;
        }

        /// <summary>
        /// Orders a visitor to execute special functionality for a concrete message.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor throws. Otherwise dispatch goes to the recorder-status handler.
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
