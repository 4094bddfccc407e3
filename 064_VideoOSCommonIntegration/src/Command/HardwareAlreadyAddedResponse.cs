namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Response message for informing that the hardware is already added.
	/// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class HardwareAlreadyAddedResponse : CommonResponseBase
    {
	    /// <summary>
		/// Constructor.
		/// </summary>
		public HardwareAlreadyAddedResponse()
        {
        }

		/// <summary>
		/// Orders a visitor to execute special functionality for a concrete message.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor throws. The message carries no data, so its type alone tells the
            // handler that the hardware already exists.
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
