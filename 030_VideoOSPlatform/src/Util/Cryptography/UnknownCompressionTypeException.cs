/*
 * Exception raised for an unknown compression type, deriving from DRARIVELException and providing
 * the usual constructors, including the serialization constructor used to rebuild instances of
 * this [Serializable] type.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Util.Cryptography
{
    [Serializable]
    public class UnknownCompressionTypeException : DRARIVELException
    {
        public UnknownCompressionTypeException()
            : base()
        {
        }

        public UnknownCompressionTypeException(string message)
            : base(message)
        {
        }

        public UnknownCompressionTypeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected UnknownCompressionTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
