namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Response message indicating that the recorder is not supported by the plugin.
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class RecorderNotSupportedResponse : CommonResponseBase
    {
        /// <summary>
        /// Id of recording server to act on. All commands have that information.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public System.Guid RecorderId { get; private set; }

        /// <summary>
        /// A more detailed explanation on why command is not supported
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Message { get; private set; }

        /// <summary>
        /// Constructoer.
        /// </summary>
        /// <param name="recorderId">Id of recording server to act on. All commands have that information.</param>
        public RecorderNotSupportedResponse(System.Guid recorderId)
            : this(recorderId, string.Empty)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="recorderId">Id of recording server to act on. All commands have that information.</param>
        /// <param name="message">A more detailed explanation on why command is not supported</param>
        public RecorderNotSupportedResponse(System.Guid recorderId, string message)
        {
            // The shorter constructor passes string.Empty, so Message is empty rather than null
            // when no reason is given. A null passed here is kept as null.
            RecorderId = recorderId;
            Message = message;
        }

        /// <summary>
        /// Orders a visitor to execute special functionality for a concrete message.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor throws. Otherwise dispatch goes to the not-supported handler.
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


    /// <summary>
    /// Response message indicating that the recorder is not licensed for this plugin.
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class RecorderNotLicensedResponse : CommonResponseBase
    {
        /// <summary>
        /// Id of recording server to act on. All commands have that information.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public System.Guid RecorderId { get; private set; }

        /// <summary>
        /// A more detailed explanation on why command is not supported
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Message { get; private set; }

        /// <summary>
        /// Constructoer.
        /// </summary>
        /// <param name="recorderId">Id of recording server to act on. All commands have that information.</param>
        public RecorderNotLicensedResponse(System.Guid recorderId)
            : this(recorderId, string.Empty)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="recorderId">Id of recording server to act on. All commands have that information.</param>
        /// <param name="message">A more detailed explanation on why command is not supported</param>
        public RecorderNotLicensedResponse(System.Guid recorderId, string message)
        {
            // The shorter constructor passes string.Empty, so Message is empty rather than null
            // when no reason is given. A null passed here is kept as null.
            RecorderId = recorderId;
            Message = message;
        }

        /// <summary>
        /// Orders a visitor to execute special functionality for a concrete message.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor throws. Otherwise dispatch goes to the not-licensed handler.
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
