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
    public class DeleteAccessEntryException : SecuritySubsystemException
    {
        /// <summary>
        /// ErrorCode value used in this class.
        /// </summary>
        protected override int ErrorCodeDefault => 60024;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ex">Original database exception</param>
        /// <param name="databaseError">Database error</param>
        [SqlErrorAttribute(60024)]
        public DeleteAccessEntryException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }
            // The code is replaced with the number the database reported, so callers see the
            // actual error rather than the default 60024.
            this.ErrorCode = databaseError.Number;
            // The parameter indexes 0, 1 and 2 give the order in which object, action and user ids
            // fill the localized message, so they must stay in this order.
            MessageParameters.Add(0, new MessageParameter(0, "IDObject", databaseError.ExtractString("IDObject")));
            MessageParameters.Add(1, new MessageParameter(1, "IDAction", databaseError.ExtractString("IDAction")));
            MessageParameters.Add(2, new MessageParameter(2, "IDUser", databaseError.ExtractString("IDUser")));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DeleteAccessEntryException()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message.</param>
        public DeleteAccessEntryException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message.</param>
        /// <param name="inner">Wrapped exception.</param>
        public DeleteAccessEntryException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DeleteAccessEntryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Extended properties are not serialized.
        }
    }
}
