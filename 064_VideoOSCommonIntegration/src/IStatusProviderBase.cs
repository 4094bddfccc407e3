using System;
using System.ServiceModel;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Defines a status provider interface.
    /// </summary>
    [ServiceContract]
    public interface IStatusProviderBase
    {
        /// <summary>
        /// Start a new status session, only one session is needed for a client to communicate with single server.
        /// </summary>
        [OperationContract]
        Guid StartStatusSession();

        /// <summary>
        /// Stop the specific status session.
        /// </summary>
        [OperationContract]
        void StopStatusSession(Guid statusSessionId);

        /// <summary>
        /// Blocking method to get status back until timeout.
        /// </summary>
        /// <param name="statusSessionId">Status session to connect to.</param>
        /// <param name="timeoutMs">Timeout until method may return if nothing new has happened to report.</param>
        [OperationContract]
        StatusBase[] GetStatus(Guid statusSessionId, int timeoutMs);
    }
}
