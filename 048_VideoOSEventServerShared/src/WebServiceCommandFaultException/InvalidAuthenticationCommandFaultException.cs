/*
 * Fault exception for failed authentication: ErrorReason is always InvalidAuthentication, and the
 * overloads vary only the message, "Invalid authentication" unless one is given, and an optional
 * inner exception. It derives directly from CommonCommandFaultException.
 */
using System;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException
{
    [Serializable]
    public class InvalidAuthenticationCommandFaultException : CommonCommandFaultException
    {
        public InvalidAuthenticationCommandFaultException()
            : base("Invalid authentication", CommonCommandFaultExceptionErrorReason.InvalidAuthentication)
        {
        }

        public InvalidAuthenticationCommandFaultException(string errorDescription)
            : base(errorDescription, CommonCommandFaultExceptionErrorReason.InvalidAuthentication)
        {
        }

        public InvalidAuthenticationCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, CommonCommandFaultExceptionErrorReason.InvalidAuthentication, innerException)
        {
        }
    }
}
