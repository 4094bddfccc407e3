/*
 * Serves the set of global access control icons over HTTP GET at the root globalIcons route, using
 * the shared base-class wrapper for request counting and user resolution. The handler converts
 * each entry of the global icon dictionary into an ACPngIcon and returns them as a list.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using VideoOS.EventServer.AccessControl.Plugin.RestService.Dto;
using VideoOS.EventServer.AccessControl.Plugin.SoapService;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Controllers
{
    /// <summary>
    /// An empty route prefix puts these actions at the root, so the action route alone gives the
    /// path globalIcons.
    /// </summary>
    [Route("")]
    [OpenApiTag("AccessControl")]
    public class AccessControlResourcesController : AccessControlBaseController
    {
        public AccessControlResourcesController(IUserAuthorization userAuthorization, AccessControlServiceImplementation service, ISessionCacheManager sessionCacheManager, IPerformanceCounter accessControlRequestsPerSec) : base(userAuthorization, service, sessionCacheManager, accessControlRequestsPerSec)
        {
        }

        [HttpGet]
        [Route("globalIcons")]
        public async Task<ActionResult<GetAccessControlIconsResponse>> GetAccessControlGlobalIcons()
        {
            // An empty plugins parameter object is passed only because the wrapper needs a
            // parameter value. The handler does not read it.
            var parameters = new GetAccessControlPluginsParams();
            return await CallWithUserValidation<GetAccessControlPluginsParams, GetAccessControlIconsResponse>(parameters, nameof(GetAccessControlGlobalIcons), (userIds, p) =>
            {
                // Each dictionary key and icon is converted by ACPngIcon.FromSystemDrawingIcon. An
                // empty dictionary gives an empty list.
                var response = new GetAccessControlIconsResponse()
                {
                    ACPngIcons = IconHandler.GetGlobalIconDictionary().Select(kvp => ACPngIcon.FromSystemDrawingIcon(kvp.Key, kvp.Value)).ToList()
                };
                
                return response;
            }).ConfigureAwait(false);
        }
    }
}
