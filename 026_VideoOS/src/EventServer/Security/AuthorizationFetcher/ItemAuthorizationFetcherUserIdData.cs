/*
 * A tracked user and the time its next refresh is due; DateTime.MinValue makes a new user due at
 * once.
 */
using System;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Security.AuthorizationFetcher
{
    public class ItemAuthorizationFetcherUserIdData
    {
        public IUser User { get; private set; }

        public DateTime NextUpdate { get; set; }

        public ItemAuthorizationFetcherUserIdData(IUser user)
        {
            User = user;
            NextUpdate = DateTime.MinValue;
        }
    }
}
