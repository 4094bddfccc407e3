using System;
using System.Runtime.Serialization;

using VideoOS.Server.Properties;

namespace VideoOS.Server
{
    /// <summary>
    /// This has error code 61004 and no database constructor, so it is only raised directly; the
    /// parameterless form uses the localized extra-rows message.
    /// </summary>
    [Serializable]
    public class DatabaseConfigExtraRowsException : AdministrationSubsystemException
    {
        /// <summary>
        /// ErrorCode value used in this class.
        /// </summary>
        protected override int ErrorCodeDefault => 61004;

        /// <summary>
        /// Constructor
        /// </summary>
        public DatabaseConfigExtraRowsException() : this(Resources.DatabaseConfigExtraRows)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message</param>
        public DatabaseConfigExtraRowsException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message</param>
        /// <param name="inner">Wrapped exception</param>
        public DatabaseConfigExtraRowsException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DatabaseConfigExtraRowsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Extended properties are not serialized.
        }
    }
}
