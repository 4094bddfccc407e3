/*
 * Supplies per-request headers: each CreateHeaders call returns a lazy sequence holding a
 * client-session-id header, or nothing when no session id is set.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Communication.Rest.Client
{
    public class RestApiCustomHeaderFactory : IRestApiCustomHeaderFactory
    {
        public Func<IEnumerable<KeyValuePair<string, string>>> CreateHeaders => () => Custom();

        internal static IEnumerable<KeyValuePair<string, string>> Custom()
        {
            // Custom is an iterator, so the session id is read when the sequence is enumerated,
            // not when CreateHeaders is invoked.
            Guid clientSessionId = ClientSessionManager.ClientSessionId;
            if (clientSessionId != Guid.Empty)
                yield return new KeyValuePair<string, string>("client-session-id", clientSessionId.ToString());
        }
    }
}
