/*
 * Abstract base for replies to database operations, carrying the operation kind, a status and a
 * message. Subclasses add their own payload. The KnownType attributes let the data contract
 * serializer carry those subclasses where a DatabaseResponse is declared. The three constructors
 * cover a plain success, an explicit status and message, and the translation of a response
 * produced by another command.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Base command class for response from database commands
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(DatabaseResponseDiskUsage))]
    [KnownType(typeof(DatabaseResponseDiskUsages))]
    [KnownType(typeof(DatabaseResponseArchiveInformation))] 
    public abstract class DatabaseResponse : CommonResponseBase
    {
        /// <summary>
        /// Gets the database operation type
        /// </summary>
        [DataMember]
        public DatabaseOperation DatabaseOperationType { get; private set; }

        /// <summary>
        /// Gets the response status
        /// </summary>
        [DataMember]
        public DatabaseResponseStatus Status { get; private set; }

        /// <summary>
        /// Gets status text for Warning or Error
        /// </summary>
        [DataMember]
        public string Message { get; private set; }

        /// <summary>
        /// Instantiate a new database response command
        /// </summary>
        public DatabaseResponse(DatabaseOperation databaseOperationType)
        {
            DatabaseOperationType = databaseOperationType;
            // The default is success with an empty message. The response-translating constructor
            // overwrites both when it recognises the source response.
            Status = DatabaseResponseStatus.Success;
            Message = String.Empty;
        }

        /// <summary>
        /// Instantiates a new database response command
        /// </summary>
        public DatabaseResponse(
            DatabaseOperation databaseOperationType,
            DatabaseResponseStatus status,
            string message)
        {
            DatabaseOperationType = databaseOperationType;
            Status = status;
            Message = message;
        }

        /// <summary>
        /// Instantiates a database response from the response of the command that carried out the
        /// operation: a database response gives its status and message, an exception response an error
        /// with the exception's message, anything else success.
        /// </summary>
        public DatabaseResponse(DatabaseOperation databaseOperationType, ResponseBase response)
            : this(databaseOperationType)
        {
            // Both casts give null for a null or unrelated response, so such a response keeps the
            // success defaults. For example, passing a SuccessResponse gives Success with an empty
            // message.
            var databaseResponse = response as DatabaseResponse;
            var exceptionResponse = response as ExceptionResponse;
            if (databaseResponse != null)
            {
                Status = databaseResponse.Status;
                Message = databaseResponse.Message;
            }
            else if (exceptionResponse != null)
            {
                Status = DatabaseResponseStatus.Error;
                // Handles an ExceptionResponse whose Exception is null by using an empty message
                // instead of null.
                Message = exceptionResponse.Exception?.Message ?? string.Empty;
            }
        }

        /// <summary>
        /// Get a string representation of this object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For example, a failed DatabaseResponseDiskUsage for VerifyPath renders as
            // "DatabaseResponseDiskUsage (VerifyPath - Error)". The message is not included.
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1} - {2})", GetType().Name, DatabaseOperationType, Status);
        }
    }
}
