/*
 * Runs an access-control command for one user over a token-based client. The token comes from the
 * user's first login setting, and the call goes through the base class's exception-handling
 * wrapper.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.Mobile.Server.Service.AccessControl
{
    internal class AccessControlMultiUserClientToken : AccessControlClientToken
    {
        internal AccessControlMultiUserClientToken(ServerId serverId, Version eventServerVersion, Uri uri, TimeSpan requestTimeout):base(serverId, eventServerVersion, uri, requestTimeout)
        {
        }

        public async Task<ExecuteCommandResp> ExecuteCommandAsync(ExecuteCommandParams parameters, UserContext userContext)
        {
            // Only the first login setting is read. An empty list or a null first entry leaves
            // token null.
            string token = userContext.LoginSettings.FirstOrDefault()?.Token;
            if (string.IsNullOrWhiteSpace(token))
            {
                // Without a usable token no call is made, and the caller gets
                // default(ExecuteCommandResp) instead of an exception.
                return default(ExecuteCommandResp);
            }
            return await CallWithExceptionHandling(client =>
            {
                return client.ExecuteCommandAsync(token, parameters);
            }).ConfigureAwait(false);

        }
    }

}
