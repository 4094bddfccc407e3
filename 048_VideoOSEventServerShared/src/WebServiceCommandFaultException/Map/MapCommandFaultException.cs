/*
 * Base fault exception for map commands with no members of its own: each constructor passes
 * straight through to CommonCommandFaultException. Its subclasses fix a
 * MapCommandFaultExceptionErrorReason value; using it directly without a reason leaves ErrorReason
 * at the Unknown reason.
 */
using System;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException.Map
{
    [Serializable]
    public class MapCommandFaultException : CommonCommandFaultException
    {
        public MapCommandFaultException()
        {
        }

        public MapCommandFaultException(string errorDescription)
            : base(errorDescription)
        {
        }

        public MapCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, innerException)
        {
        }

        public MapCommandFaultException(string errorDescription, string errorReason)
            : base(errorDescription, errorReason)
        {
        }

        public MapCommandFaultException(string errorDescription, string errorReason, Exception innerException)
            : base(errorDescription, errorReason, innerException)
        {
        }
    }
}
