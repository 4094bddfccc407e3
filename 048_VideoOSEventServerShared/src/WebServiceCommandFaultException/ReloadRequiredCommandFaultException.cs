/*
 * Fault exception whose ErrorReason is always ReloadRequired; the overloads change only the
 * message, "Reload Required" by default, and an optional inner exception. It derives directly from
 * CommonCommandFaultException rather than from a command-area base.
 */
using System;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException
{
    [Serializable]
    public class ReloadRequiredCommandFaultException : CommonCommandFaultException
    {
        public ReloadRequiredCommandFaultException()
            : base("Reload Required", CommonCommandFaultExceptionErrorReason.ReloadRequired)
        {
        }

        public ReloadRequiredCommandFaultException(string errorDescription)
            : base(errorDescription, CommonCommandFaultExceptionErrorReason.ReloadRequired)
        {
        }

        public ReloadRequiredCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, CommonCommandFaultExceptionErrorReason.ReloadRequired, innerException)
        {
        }
    }
}
