namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Response message containing information about unsupported hardware.
	/// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class HardwareUnsupportedResponse : CommonResponseBase
    {
        /// <summary>
        /// Name of unsupported hardware.
        /// </summary>
        /// <summary>Error codes: the remote system's type, or its version, is unknown; the version is not supported.</summary>
        public const int UnknownType = 1;
        public const int UnknownVersion = 2;
        public const int Unsupported = 3;

        [System.Runtime.Serialization.DataMember]
        public string ProductName { get; private set; }

        /// <summary>
        /// Version of unsupported hardware.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string ProductVersion { get; private set; }

	    /// <summary>
		/// Error code describing why hardware is unsupported from underlying driver.
		/// </summary>
	    [System.Runtime.Serialization.DataMember]
        public int ErrorCode { get; private set; }

		/// <summary>
		/// Constructor.
		/// </summary>
        public HardwareUnsupportedResponse(string productName, string productVersion, int errorCode)
        {
            // The values are stored unchecked. A null name or version is sent as null.
            ProductName = productName;
            ProductVersion = productVersion;
            // The error code is passed through from the driver, and its meaning is defined there.
            ErrorCode = errorCode;
        }

		/// <summary>
		/// Orders a visitor to execute special functionality for a concrete message.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor throws. Otherwise dispatch goes to the handler for unsupported
            // hardware.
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
