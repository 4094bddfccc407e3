namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Response message when something went bad when querying the recording server for hardware setup information.
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class HardwareSetupErrorResponse : CommonResponseBase
    {
        /// <summary>
        /// Error code describing what problem was when trying to fetch hardware setup information.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int ErrorCode { get; private set; }

	    /// <summary>
		/// Message describing what problem was when trying to fetch hardware setup information.
		/// </summary>
	    [System.Runtime.Serialization.DataMember]
	    public string ErrorMessageInternal { get; private set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="errorCode">Error code describing what problem was when trying to fetch hardware setup information.</param>
		/// <param name="errorMessage">Message describing what problem was when trying to fetch hardware setup information.</param>
	    public HardwareSetupErrorResponse(int errorCode, string errorMessage)
        {
            // The error code and message are stored unchecked. The message is exposed under the
            // ErrorMessageInternal name.
            ErrorCode = errorCode;
            ErrorMessageInternal = errorMessage;
        }

		/// <summary>
		/// Orders a visitor to execute special functionality for a concrete message.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor throws. Otherwise dispatch goes to the setup-error handler.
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
