/*
 * An exception that carries a KeyStorageErrorCode alongside its message and keeps that code
 * through serialization.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.EnvironmentServices.KeyManagement
{
    [Serializable]
    public sealed class KeyStorageException : Exception
    {
        public KeyStorageErrorCode ErrorType { get; }

        public KeyStorageException(KeyStorageErrorCode errorType, string message) : base(message)
        {
            ErrorType = errorType;
        }

        /// <summary>
        /// This constructor is internal, so code outside this assembly can only create the
        /// exception without an inner exception.
        /// </summary>
        internal KeyStorageException(KeyStorageErrorCode errorType, string message, Exception innerException) : base(message, innerException)
        {
            ErrorType = errorType;
        }

        private KeyStorageException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads the code under the key "ErrorType" that GetObjectData writes, so renaming
            // either side breaks deserialization.
            ErrorType = (KeyStorageErrorCode)info.GetValue("ErrorType", typeof(KeyStorageErrorCode));
        }

        /// <summary>
        /// We need to override GetObjectData since the exception is serializable.
        /// Read more here: https://social.msdn.microsoft.com/Forums/en-US/4ef6a323-3602-4628-a16d-b66292a3010d/how-to-additionally-serialize-a-custom-exception?forum=csharpgeneral
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data goes first, so the message and inner exception are stored alongside the
            // added code.
            base.GetObjectData(info, context);
            info.AddValue("ErrorType", ErrorType);
        }
    }
}
