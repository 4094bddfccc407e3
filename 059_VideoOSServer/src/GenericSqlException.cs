using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;
using VideoOS.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    /// <summary>
    /// Localized exception object.
    /// </summary>
    [Serializable]
    public class GenericSqlException : VmoServiceException
    {
        #region Possible error number from sp calls

        /// <summary>
        /// ErrorCode value used in this class.
        /// </summary>
        protected override int ErrorCodeDefault => 60000;

        #endregion Possible error number from sp calls

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ex">Original database exception</param>
        /// <param name="databaseError">Database error from response parser</param>
        [SqlErrorAttribute(60000)]
        public GenericSqlException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }
            // This maps database error 60000, and the reported number replaces the default, so the
            // exception carries whatever code the database actually returned.
            this.ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GenericSqlException()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message.</param>
        public GenericSqlException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message.</param>
        /// <param name="inner">Wrapped exception.</param>
        public GenericSqlException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected GenericSqlException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Extended properties are not serialized.
        }
    }
}
