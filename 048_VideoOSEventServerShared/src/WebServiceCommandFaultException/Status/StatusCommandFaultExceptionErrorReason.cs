/*
 * Adds the single status reason string, InvalidVisualizationState, to the inherited common
 * reasons; the sealed class with a private constructor is never instantiated.
 */
namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException.Status
{
    public sealed class StatusCommandFaultExceptionErrorReason : CommonCommandFaultExceptionErrorReason
    {
        private static string _invalidVisualizationState = "InvalidVisualizationState";

        private StatusCommandFaultExceptionErrorReason()
        {
        }

        public static string InvalidVisualizationState
        {
            get { return _invalidVisualizationState; }
        }
    }
}
