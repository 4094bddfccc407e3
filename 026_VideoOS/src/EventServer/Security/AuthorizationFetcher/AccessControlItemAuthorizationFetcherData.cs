/*
 * Shared state for one pending personalized configuration request. The waiting fetch creates it
 * with its semaphore; the status event handler fills in the result, sets Finished and releases
 * Signal. The strings start empty, so the emptiness checks read them as no result.
 */
using System;
using System.Threading;

namespace VideoOS.EventServer.Security.AuthorizationFetcher
{
    public class AccessControlItemAuthorizationFetcherData
    {
        public Guid AccessControlSystemId { get; private set; }
        public string UserName { get; private set; }
        public SemaphoreSlim Signal { get; private set; }
        public string ErrorMessage { get; set; }
        public string SerializedACConfiguration { get; set; }
        public bool Finished { get; set; }

        public AccessControlItemAuthorizationFetcherData(Guid accessControlSystemId, string userName, SemaphoreSlim signal)
        {
            AccessControlSystemId = accessControlSystemId;
            UserName = userName;
            Signal = signal;
            ErrorMessage = string.Empty;
            SerializedACConfiguration = string.Empty;
            Finished = false;
        }
    }
}
