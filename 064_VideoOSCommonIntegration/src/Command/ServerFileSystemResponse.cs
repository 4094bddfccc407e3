using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Represents operation status
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class ServerFileSystemResponse : CommonResponseBase
    {
        /// <summary>
        /// Requested operation
        /// </summary>
        [DataMember]
        public ServerFileSystemOperation Operation { get; internal set; }

        /// <summary>
        /// Status of the response
        /// </summary>
        [DataMember]
        public ServerFileSystemResponseStatus Status { get; internal set; }

        /// <summary>
        /// Message for info
        /// </summary>
        [DataMember]
        public string Message { get; internal set; }

        /// <summary>
        /// Create a new response with default values (Success)
        /// </summary>
        /// <param name="operation">Operation</param>
        public ServerFileSystemResponse(ServerFileSystemOperation operation)
        {
            // A response built this way always reports Success with an empty message, never null.
            Operation = operation;
            Status = ServerFileSystemResponseStatus.Success;
            Message = string.Empty;
        }


        /// <summary>
        /// Create a new file system response
        /// </summary>
        /// <param name="operation">Operation</param>
        /// <param name="status">Status of operation</param>
        /// <param name="message">Message for info</param>
        public ServerFileSystemResponse(ServerFileSystemOperation operation, ServerFileSystemResponseStatus status, string message)
        {
            // Status and message are stored as given; a null message is kept as null.
            Operation = operation;
            Status = status;
            Message = message;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // The invariant culture keeps this text the same on every machine; the message is left
            // out.
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1} - {2})", GetType().Name, Operation, Status);
        }
    }
}
