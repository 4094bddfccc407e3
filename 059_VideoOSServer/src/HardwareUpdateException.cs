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
    public class HardwareUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// ErrorCode value used in this class.
        /// </summary>
        protected override int ErrorCodeDefault => 60058;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ex">Original database exception</param>
        /// <param name="databaseError">Database error</param>
        [SqlErrorAttribute(60058)]
        [SqlErrorAttribute(60245)]
        [SqlErrorAttribute(60246)]
        public HardwareUpdateException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }
            // Three database errors map here, so the reported number is kept to tell them apart;
            // for example, error 60245 gives ErrorCode 60245, not 60058.
            this.ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HardwareUpdateException() : base(VmoResources.VMO60058)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message</param>
        public HardwareUpdateException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Localized exception message</param>
        /// <param name="inner">Wrapped exception</param>
        public HardwareUpdateException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected HardwareUpdateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Extended properties are not serialized.
        }
    }
}
