/*
 * Service contract that reads failover status once, or waits for updates through an asynchronous
 * Begin/End pair.
 */
using System;
using System.ServiceModel;

namespace VideoOS.Management.Common
{
    [ServiceContract]
    public interface IFailoverStatus
    {
        [OperationContract]
        FailoverStatusDto GetFailoverStatus();

        /// <summary>
        /// AsyncPattern pairs this with EndGetFailoverStatusUpdates as one operation.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetFailoverStatusUpdates(Guid sessionId, TimeSpan timeout, AsyncCallback callback, object state);

        FailoverStatusDto EndGetFailoverStatusUpdates(IAsyncResult asyncResult);
    }
}
