/*
 * Raised by the legacy message parser to wrap any failure while loading or reading the XML, with
 * the original exception kept as the inner exception. The protected constructor supports runtime
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LogServer.Communication.Legacy.Registration
{
    [Serializable]
    public class LegacyMessageXmlParserException : Exception
    {
        public LegacyMessageXmlParserException()
        {
        }

        public LegacyMessageXmlParserException(string message) : base(message)
        {
        }

        public LegacyMessageXmlParserException(string message, Exception innerException) : base(message, innerException)
        {
            
        }

        protected LegacyMessageXmlParserException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
