/*
 * Map fault exception that pins ErrorReason to ReferenceExists; its constructors vary only the
 * message, which defaults to "Reference Exists", and whether an inner exception is attached. It is
 * a MapCommandFaultException, so handlers of that type catch it.
 */
using System;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException.Map
{
    [Serializable]
    public class ReferenceExistsCommandFaultException : MapCommandFaultException
    {
        public ReferenceExistsCommandFaultException()
            : base("Reference Exists", MapCommandFaultExceptionErrorReason.ReferenceExists)
        {
        }

        public ReferenceExistsCommandFaultException(string errorDescription)
            : base(errorDescription, MapCommandFaultExceptionErrorReason.ReferenceExists)
        {
        }

        public ReferenceExistsCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandFaultExceptionErrorReason.ReferenceExists, innerException)
        {
        }
    }
}
