/*
 * Asks the security service whether the user may access an item, and shares one check among
 * concurrent calls for the same item id. The first caller runs the check while overlapping callers
 * wait and return its result. A slot exists only while its first request runs, so nothing is
 * cached afterwards.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.EventServer.Common.Domain;
using VideoOS.Event.Server.Security.Authorization;

namespace VideoOS.EventServer.Security.Authorization
{
    internal class DirectDataFetcher : IDataFetcher
    {
        /// <summary>
        /// Shared slot for one in-flight check; its monitor makes waiters block until the starter
        /// is done.
        /// </summary>
        private class RequestData
        {
            public bool HasResult { get; set; }
            public Tuple<AuthorizationType, DateTime> Result { get; set; }
        }

        private ISecurityService SecurityService { get; }
        private ITimeService TimeService { get; }

        private IUser UserId { get; }

        /// <summary>
        /// In-flight requests keyed by item id only, guarded by locking the dictionary itself.
        /// </summary>
        private Dictionary<string, RequestData> Requests { get; } = new Dictionary<string, RequestData>(100);

        public DirectDataFetcher(IUser userId, ISecurityService securityService, ITimeService timeService)
        {
            SecurityService = securityService;
            TimeService = timeService;
            UserId = userId;
        }

        public Tuple<AuthorizationType, DateTime> FetchPermissionCheckResult(string itemId, Guid itemType)
        {
            RequestData requestData;
            bool startRequest = false;
            lock (Requests)
            {
                // The first caller for an id creates the slot and is the only one that removes it.
                if (!Requests.TryGetValue(itemId, out requestData))
                {
                    requestData = new RequestData();
                    Requests.Add(itemId, requestData);
                    startRequest = true;
                }
            }

            try
            {
                lock (requestData)
                {
                    if (requestData.HasResult)
                    {
                        return requestData.Result;
                    }

                    // Marked done and preset to Error, stamped before the check, so if CheckAccess
                    // throws, waiting callers return Error instead of rerunning it.
                    requestData.HasResult = true;
                    var timestampGeneratedUtc = TimeService.UtcNow;
                    requestData.Result = new Tuple<AuthorizationType, DateTime>(AuthorizationType.Error, timestampGeneratedUtc);
                    var hasAccess = SecurityService.CheckAccess(new Tuple<string, Guid>(itemId, itemType), UserId);
                    requestData.Result = new Tuple<AuthorizationType, DateTime>(hasAccess ? AuthorizationType.Ok : AuthorizationType.NotOk, timestampGeneratedUtc);
                    return requestData.Result;
                }
            }
            finally
            {
                // Once the starter removes the slot, a later call runs a fresh check.
                if (startRequest)
                {
                    lock (Requests)
                    {
                        Requests.Remove(itemId);
                    }
                }
            }
        }
    }
}
