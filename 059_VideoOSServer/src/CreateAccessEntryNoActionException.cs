using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;
using VideoOS.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// Localized exception.
    /// </summary>
    [Serializable]
    public class CreateAccessEntryNoActionException : SecuritySubsystemException
    {
        /// <summary>
        /// ErrorCode value used in this class.
        /// </summary>
        protected override int ErrorCodeDefault => 60022;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ex">Original database exception</param>
        /// <param name="databaseError">Database error</param>
        [SqlErrorAttribute(60022)]
        public CreateAccessEntryNoActionException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }
            // The code is replaced with the number the database reported, so callers see the
            // actual error rather than only the default 60022.
            this.ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CreateAccessEntryNoActionException()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message.</param>
        public CreateAccessEntryNoActionException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message.</param>
        /// <param name="inner">Wrapped exception.</param>
        public CreateAccessEntryNoActionException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected CreateAccessEntryNoActionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Extended properties are not serialized.
        }
    }
}
