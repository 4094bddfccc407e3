using System;
using System.Runtime.Serialization;

using VideoOS.Server.Properties;

namespace VideoOS.Server
{
    /// <summary>
    /// This has error code 61005 and no database constructor, so it is only raised directly; the
    /// parameterless form uses the localized missing-row message.
    /// </summary>
    [Serializable]
    public class DatabaseConfigMissingRowException : AdministrationSubsystemException
    {
        /// <summary>
        /// ErrorCode value used in this class.
        /// </summary>
        protected override int ErrorCodeDefault => 61005;

        /// <summary>
        /// Constructor
        /// </summary>
        public DatabaseConfigMissingRowException() : this(Resources.DatabaseConfigMissingRow)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message</param>
        public DatabaseConfigMissingRowException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message</param>
        /// <param name="inner">Wrapped exception</param>
        public DatabaseConfigMissingRowException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DatabaseConfigMissingRowException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Extended properties are not serialized.
        }
    }
}
