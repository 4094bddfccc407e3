/*
 * Map fault exception fixed to the InvalidBounds reason in all constructors, differing only by
 * message, which defaults to "Invalid Bounds", and an optional inner exception; handlers for
 * MapCommandFaultException see it as well.
 */
using System;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException.Map
{
    [Serializable]
    public class InvalidBoundsCommandFaultException : MapCommandFaultException
    {
        public InvalidBoundsCommandFaultException()
            : base("Invalid Bounds", MapCommandFaultExceptionErrorReason.InvalidBounds)
        {
        }

        public InvalidBoundsCommandFaultException(string errorDescription)
            : base(errorDescription, MapCommandFaultExceptionErrorReason.InvalidBounds)
        {
        }

        public InvalidBoundsCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandFaultExceptionErrorReason.InvalidBounds, innerException)
        {
        }
    }
}
