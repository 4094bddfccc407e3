/*
 * Status fault exception that every constructor tags with the InvalidVisualizationState reason;
 * the message defaults to "Invalid Visualization State" and can be replaced, with an optional
 * inner exception. Deriving from StatusCommandFaultException lets handlers for that type or for
 * CommonCommandFaultException catch it.
 */
using System;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException.Status
{
    [Serializable]
    public class InvalidVisualizationStateCommandFaultException : StatusCommandFaultException
    {
        public InvalidVisualizationStateCommandFaultException()
            : base("Invalid Visualization State", StatusCommandFaultExceptionErrorReason.InvalidVisualizationState)
        {
        }

        public InvalidVisualizationStateCommandFaultException(string errorDescription)
            : base(errorDescription, StatusCommandFaultExceptionErrorReason.InvalidVisualizationState)
        {
        }

        public InvalidVisualizationStateCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, StatusCommandFaultExceptionErrorReason.InvalidVisualizationState, innerException)
        {
        }
    }
}
