using System;
using System.Data.SqlClient;
using System.Runtime.Serialization;

using VideoOS.Management.Server;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown when the management server doesn't manage to locate/find and object in the database - in other words the database technically didn't contain the specified object.
    /// </summary>
    [Serializable]
    public class ObjectNotFoundException : VmoServerServiceException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This error code is reported when no other code is supplied, including when the
            // parameterless proxy constructor is used.
            get
            {
                // This code matches the VMO61032 resource used by the parameterless constructor.
                return 61032;
            }
        }

        /// <summary>
        /// Default constructor - meant for the XML web service proxy generator.
        /// </summary>
        public ObjectNotFoundException() : base(VmoResources.VMO61032) {}

        /// <summary>
        /// Intializes an new exception based on a previously thrown <see cref="SqlException">SQL exception</see>.
        /// </summary>
        /// <param name="ex">Previous SQL exception that caused this exception to be thrown.</param>
        /// <param name="databaseError">Type of database error message.</param>
        [SqlError(60316)]
        [SqlError(60367)]
        [SqlError(60375)]
        [SqlError(60350)]
        [SqlError(60411)]
        [SqlError(60412)]
        [SqlError(60414)]
        public ObjectNotFoundException(DatabaseException ex, DatabaseError databaseError) : base(ex, databaseError) { }

        /// <summary>
        /// Initializes an new exception with the given message - used when no element is found in the database. In other words, it will be empty (not return any result).
        /// </summary>
        /// <param name="message">Exception message to display to the user.</param>
        public ObjectNotFoundException(String message) : base(message) { }

        /// <summary>
        /// Initializes an new exception with the given message and inner exception - used when no element is found in the database. In other words, it will be empty (not return any result).
        /// </summary>
        /// <param name="message">Exception message to display to the user.</param>
        /// <param name="inner">Previous exception that caused this exception to be thrown.</param>
        public ObjectNotFoundException(String message, Exception inner) : base(message, inner) {}

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected ObjectNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
