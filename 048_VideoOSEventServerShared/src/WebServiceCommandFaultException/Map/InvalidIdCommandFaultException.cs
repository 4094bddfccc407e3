/*
 * Map fault exception with ErrorReason set to InvalidId by every constructor; only the message,
 * "Invalid Id" by default, and an optional inner exception vary. It is caught as a
 * MapCommandFaultException too.
 */
using System;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException.Map
{
    [Serializable]
    public class InvalidIdCommandFaultException : MapCommandFaultException
    {
        public InvalidIdCommandFaultException()
            : base("Invalid Id", MapCommandFaultExceptionErrorReason.InvalidId)
        {
        }

        public InvalidIdCommandFaultException(string errorDescription)
            : base(errorDescription, MapCommandFaultExceptionErrorReason.InvalidId)
        {
        }

        public InvalidIdCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandFaultExceptionErrorReason.InvalidId, innerException)
        {
        }
    }
}
