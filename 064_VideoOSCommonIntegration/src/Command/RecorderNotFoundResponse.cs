namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Response message indicating that the recorder id couldn't be found on this management server.
	/// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
	public sealed class RecorderNotFoundResponse : CommonResponseBase
    {
		/// <summary>
		/// Id of recording server to act on. All commands have that information.
		/// </summary>
	    [System.Runtime.Serialization.DataMember]
        public System.Guid RecorderId { get; private set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="recorderId">Id of recording server to act on. All commands have that information.</param>
        public RecorderNotFoundResponse(System.Guid recorderId)
        {
            // This echoes back the id that could not be found, so the caller can match the reply
            // to its request.
            RecorderId = recorderId;
        }

		/// <summary>
		/// Orders a visitor to execute special functionality for a concrete message.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor throws. Otherwise dispatch goes to the recorder-not-found handler.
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
