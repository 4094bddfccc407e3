/*
 * Asks whether a user belongs to the administrator role, retrying after errors and returning
 * DontKnow instead of throwing when no attempt succeeds.
 */
using System;
using System.Threading;
using VideoOS.Mobile.LoginThread;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.LoginThread
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public static class PribeZoWrapperSecurityAccess
    {
        public static readonly TimeSpan DefaultBetweenRetriesTimeout = TimeSpan.FromSeconds(1);

        public enum Result
        {
            Yes,
            No,
            DontKnow
        }

        public static Result IsInAdministratorRole(UserContext userContext, uint retriesMaxCount = 3, uint betweenRetriesTimeoutMs = 1000)
        {
            uint tryNo = 0;
            var isEnd = false;
            var retVal = Result.DontKnow;
            while (isEnd == false && tryNo < retriesMaxCount)
            {
                try
                {
                    // Membership is checked on the server of PribeZoWrapperServer's own context,
                    // using the identity the given context holds for its own server; if either is
                    // not available the attempt throws and is retried.
                    var serverId = PribeZoWrapperServer.Instance.UserContext.Configuration.ServerFQID.ServerId;
                    var userIdentity = userContext.GetLoginSettings(userContext.Configuration.ServerFQID.ServerId).UserIdentity;
                    var administratorRoleId = SecurityAccess.AdministratorRoleId;
                    retVal = SecurityAccess.IsMember(serverId, userIdentity, administratorRoleId.ToString()) ? Result.Yes : Result.No;
                    isEnd = true;
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                    // Example with defaults: three failing attempts each sleep 1000 ms, so the
                    // call takes about three seconds and returns DontKnow; retriesMaxCount 0
                    // returns DontKnow without trying.
                    Thread.Sleep((int)betweenRetriesTimeoutMs);
                }
                tryNo++;
            }
            return retVal;
        }
    }
}
