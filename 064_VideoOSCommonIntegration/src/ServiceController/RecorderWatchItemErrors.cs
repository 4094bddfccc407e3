using System;

namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// Warnings of recording server watchdog monitoring state.
    /// </summary>
    [Serializable]
    [Flags]
    public enum RecorderWatchItemErrors
    {
        /// <summary>
        /// No warnings
        /// </summary>
        None = 0,
        /// <summary>
        /// SSL certificate (possibly) wrongly configured. Recorders are not able to contact
        /// the Management Server and reports:
        /// "Management Server Communication: Failed to publish command. Exception:
        /// System.ServiceModel.CommunicationException reason:
        /// System.ServiceModel.CommunicationException: Could not establish trust relationship
        /// for the SSL/TLS secure channel with authority 'ManagementServerMachineName'
        /// Event type : System.ServiceModel :- StateObject: RecorderWatchItem, CorrId: 04cb9453-95c1-419d-8b19-07836f161505"
        /// </summary>
        SslCommunication = 1,
        /// <summary>
        /// System.ServiceModel.CommunicationException: SSL/TLS Authorization is set to require but the server certificate does not subject match the received SSL server certificate subject name. 
        /// </summary>
        Authorization = 2
    }
}
