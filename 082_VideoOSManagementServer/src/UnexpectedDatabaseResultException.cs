namespace VideoOS.Management.Server
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    using VideoOS.Management.Server.Properties;

    // Thrown when the database was expected to match constraints and the result of the last operation did not meet those contraints.
    [Serializable]
    public class UnexpectedDatabaseResultException : GeminiServiceException
    {
        /// <summary>
        /// Reported when no event ID is set explicitly; the storedProcedureName constructor sets
        /// EventId to UnexpectedDatabaseResult instead.
        /// </summary>
        protected override int ErrorCodeDefault => 60160;

        public UnexpectedDatabaseResultException()
        {
        }

        public UnexpectedDatabaseResultException(string message, Exception ex)
            : base(message, ex)
        {
        }

        /// <summary>
        /// The message is the VMO60160 resource formatted with the procedure name under the
        /// invariant culture, so the text stays the same whatever the server locale is.
        /// </summary>
        public UnexpectedDatabaseResultException(string storedProcedureName)
             : base(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60160, storedProcedureName))
        {
            EventId = GeminiEventId.UnexpectedDatabaseResult;
        }

        /// <summary>
        /// Serialization constructor needed because the type is marked Serializable.
        /// </summary>
        protected UnexpectedDatabaseResultException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
