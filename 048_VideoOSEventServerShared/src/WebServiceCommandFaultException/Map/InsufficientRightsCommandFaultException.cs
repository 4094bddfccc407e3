/*
 * Map fault exception that always carries the InsufficientRights reason; the three constructors
 * supply either the default message "Insufficient Rights" or the caller's, plus an optional inner
 * exception. Catching MapCommandFaultException also catches it.
 */
using System;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException.Map
{
    [Serializable]
    public class InsufficientRightsCommandFaultException : MapCommandFaultException
    {
        public InsufficientRightsCommandFaultException()
            : base("Insufficient Rights", MapCommandFaultExceptionErrorReason.InsufficientRights)
        {
        }

        public InsufficientRightsCommandFaultException(string errorDescription)
            : base(errorDescription, MapCommandFaultExceptionErrorReason.InsufficientRights)
        {
        }

        public InsufficientRightsCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandFaultExceptionErrorReason.InsufficientRights, innerException)
        {
        }
    }
}
