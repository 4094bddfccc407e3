namespace VideoOS.Common.Integration.Command
{
    /// <summary>
	/// Response message containing the hardware setup information.
	/// </summary>
    [System.Serializable]	
    [System.Runtime.Serialization.DataContract]
	public sealed class HardwareSetupInformationResponse : CommonResponseBase
    {
		/// <summary>
		/// Hardware setup information to send to client.
		/// </summary>
	    [System.Runtime.Serialization.DataMember]
        public HardwareSetupInformation HardwareSetupInformation { get; private set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="hardwareSetupInformation">Hardware setup information to send to client.</param>
        public HardwareSetupInformationResponse(HardwareSetupInformation hardwareSetupInformation)
        {
            // A null value is accepted and sent as is, so receivers must handle a response with no
            // setup information.
            HardwareSetupInformation = hardwareSetupInformation;
        }

		/// <summary>
		/// Orders a visitor to execute special functionality for a concrete message.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor throws. Otherwise dispatch goes to the handler for this response
            // type.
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
