/*
 * Fault exception whose every constructor sets ErrorReason to InvalidTimeout; callers pick only
 * the message, which defaults to "Invalid timeout", and optionally an inner exception. It sits
 * directly under CommonCommandFaultException.
 */
using System;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException
{
    [Serializable]
    public class InvalidTimeoutCommandFaultException : CommonCommandFaultException
    {
        public InvalidTimeoutCommandFaultException()
            : base("Invalid timeout", CommonCommandFaultExceptionErrorReason.InvalidTimeout)
        {
        }

        public InvalidTimeoutCommandFaultException(string errorDescription)
            : base(errorDescription, CommonCommandFaultExceptionErrorReason.InvalidTimeout)
        {
        }

        public InvalidTimeoutCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, CommonCommandFaultExceptionErrorReason.InvalidTimeout, innerException)
        {
        }
    }
}
