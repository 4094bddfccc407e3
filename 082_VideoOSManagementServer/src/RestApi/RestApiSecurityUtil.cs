/*
 * Checks that the caller in a request context holds the CONNECT application permission, turning
 * the UnauthorizedAccessException it raises into the REST API's UnauthorizedException while other
 * exceptions pass through unchanged.
 */
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.SecurityAPI;

namespace VideoOS.Management.Server.RestApi
{
    internal class RestApiSecurityUtil
    {
        internal static void CheckConnect(IGeminiRequestContext requestContext)
        {
            try
            {
                var service = requestContext.GetSecurityManagerService();
                service.CheckApplicationPermission(requestContext, "CONNECT");
            }
            catch (System.UnauthorizedAccessException e)
            {
                throw new UnauthorizedException(e.Message);
            }
        }
    }
}
