using System;
using System.ServiceModel;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    /// <summary>
    /// Distinguishes the failures of the event server endpoint which may pass with a retry from those which won't.
    /// </summary>
    /// <remarks>
    /// Communication failures and timeouts are transient; a fault reported by the endpoint is not.
    /// </remarks>
    internal sealed class EventServerCommunicationFailureClassifier : IEventServerCommunicationFailureClassifier
    {
        /// <summary>
        /// Used to decide whether a failed capacity increase is rolled back or ends the session.
        /// </summary>
        public bool IsTransient(Exception exception)
        {
            //  A fault reported by a working endpoint is a deliberate answer to the request; retrying won't avail.
            if (exception is FaultException)
            {
                return false;
            }

            // Tested after FaultException, which itself derives from CommunicationException and
            // would otherwise count as transient.
            return exception is CommunicationException || exception is TimeoutException;
        }
    }
}
