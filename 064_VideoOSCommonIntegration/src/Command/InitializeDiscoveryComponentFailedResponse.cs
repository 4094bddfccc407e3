namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Response message when the scan hardware command couldn't start because the scanning component was busy.
	/// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class InitializeDiscoveryComponentFailedResponse : CommonResponseBase
    {
	    /// <summary>
		/// Constructor.
		/// </summary>
		public InitializeDiscoveryComponentFailedResponse()
        {
        }

		/// <summary>
		/// Convert the message to a friendly string. These messages are logged to disk.
		/// </summary>
		/// <returns>A friendly string version of the message.</returns>
		public override string ToString()
        {
            // The message carries no data, so its type name is the whole log text.
            return GetType().Name;
        }

		/// <summary>
		/// Orders a visitor to execute special functionality for a concrete message.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor throws. Dispatch by concrete type lets the handler tell this failure
            // apart from the other scan failures.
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
