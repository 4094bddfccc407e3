/*
 * Plain exception type with the three standard constructors and no state of its own.
 */
using System;

namespace VideoOS.Common.Crypto
{
    public class UnknownCompressionTypeException : Exception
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
    }
}
