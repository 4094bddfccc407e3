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
    public class CreateAccessEntryNoObjectException : SecuritySubsystemException
    {
        /// <summary>
        /// ErrorCode value used in this class.
        /// </summary>
        protected override int ErrorCodeDefault => 60021;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ex">Original database exception</param>
        /// <param name="databaseError">Database error</param>
        [SqlErrorAttribute(60021)]
        public CreateAccessEntryNoObjectException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }
            // The code is replaced with the number the database reported, so callers see the
            // actual error rather than only the default 60021.
            this.ErrorCode = databaseError.Number;
            // The object id from the database error goes in as parameter 0, for the localized
            // message to insert by position or by the name "IDObject".
            MessageParameters.Add(0, new MessageParameter(0, "IDObject", databaseError.ExtractString("IDObject")));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CreateAccessEntryNoObjectException()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message.</param>
        public CreateAccessEntryNoObjectException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message.</param>
        /// <param name="inner">Wrapped exception.</param>
        public CreateAccessEntryNoObjectException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected CreateAccessEntryNoObjectException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Extended properties are not serialized.
        }
    }
}
