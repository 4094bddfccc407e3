/*
 * Exception type with no data of its own: every constructor and GetObjectData forward to
 * Exception, so it differs from its base only by type, which lets callers catch it separately.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security;
using System.Windows.Forms;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.DB
{
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    public class DbHandlerException : Exception
    {
        public DbHandlerException()
        {
        }

        public DbHandlerException(string message) : base(message)
        {
        }

        public DbHandlerException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor; GetObjectData below stores only what the base class stores.
        /// </summary>
        protected DbHandlerException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
