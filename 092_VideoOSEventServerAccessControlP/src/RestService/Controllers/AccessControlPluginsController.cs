/*
 * Exposes HTTP GET endpoints under the plugins route that list access control plugins and return
 * one plugin, a plugin's icons, a plugin's systems, or one system. Each action builds a parameter
 * object and gives a handler to the base class's CallWithUserValidation, so the request is counted
 * and the user set is resolved before the handler runs. The handlers call static methods on
 * AccessControlServiceImplementation. The single-item actions fetch the whole list and pick the
 * entry with the matching Id, returning 404 with a message when none matches.
 */
using System;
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

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Controllers
{
    [Route("plugins")]
    [OpenApiTag("AccessControl")]
    public class AccessControlPluginsController : AccessControlBaseController
    {
        public AccessControlPluginsController(IUserAuthorization userAuthorization, AccessControlServiceImplementation service, ISessionCacheManager sessionCacheManager, IPerformanceCounter accessControlRequestsPerSec) : base(userAuthorization, service, sessionCacheManager, accessControlRequestsPerSec)
        {
        }

        /// <summary>
        /// GET plugins returns every plugin the service reports.
        /// </summary>
        [HttpGet]
        [Route("")]
        public async Task<ActionResult<GetAccessControlPluginsResponse>> GetAccessControlPlugins()
        {
            var parameters = new GetAccessControlPluginsParams();
            // The lambda's result converts to ActionResult through the implicit conversion, so the
            // handler returns the DTO directly.
            return await CallWithUserValidation<GetAccessControlPluginsParams, GetAccessControlPluginsResponse>(parameters, nameof(GetAccessControlPlugins), (userIds, p) =>
            {
                // The service result is copied into a List for the REST response DTO.
                var resp = AccessControlServiceImplementation.GetAccessControlPlugins(p);
                var response = new GetAccessControlPluginsResponse()
                {
                    AccessControlPlugins = resp.AccessControlPlugins.ToList()
                };
                return response;
            }).ConfigureAwait(false);
        }

        [HttpGet]
        [Route("{pluginId}")]
        public async Task<ActionResult<GetAccessControlPluginResponse>> GetAccessControlPlugin(Guid pluginId)
        {
            // The parameters carry no plugin id. The full plugin list is fetched and filtered by
            // pluginId inside the handler.
            var parameters = new GetAccessControlPluginsParams();
            return await CallWithUserValidation<GetAccessControlPluginsParams, GetAccessControlPluginResponse>(parameters, nameof(GetAccessControlPlugin), (userIds, p) =>
            {
                var resp = AccessControlServiceImplementation.GetAccessControlPlugins(p);
                // Null-conditional access means a null response or a null plugin list gives 404
                // rather than an exception.
                var plugin = resp?.AccessControlPlugins?.FirstOrDefault(pl => pl.Id == pluginId);
                if (plugin == null)
                {
                    // The 404 body is an anonymous object holding only a Message string.
                    return NotFound(new { Message = $"Plugin with ID {pluginId} not found" });
                }

                // A matching plugin is wrapped in the Data property of the single-plugin response.
                return new GetAccessControlPluginResponse()
                {
                    Data = plugin
                };
            }).ConfigureAwait(false);
        }

        [HttpGet]
        [Route("{pluginId}/icons")]
        public async Task<ActionResult<GetAccessControlPluginIconsResp>> GetAccessControlPluginIcons(Guid pluginId)
        {
            // Unlike the list endpoints, the icon request passes the route's pluginId to the
            // service. The service result is returned unchanged.
            var parameters = new GetAccessControlPluginIconsParams() { AccessControlPluginId = pluginId };
            return await CallWithUserValidation<GetAccessControlPluginIconsParams, GetAccessControlPluginIconsResp>(parameters, nameof(GetAccessControlPluginIcons), (userIds, p) =>
            {
                var resp = AccessControlServiceImplementation.GetAccessControlPluginIcons(p);
                return resp;
            }).ConfigureAwait(false);
        }

        [HttpGet]
        [Route("{pluginId}/systems")]
        public async Task<ActionResult<GetAccessControlSystemsResponse>> GetAccessControlSystems(Guid pluginId)
        {
            // Systems are requested for one plugin. The route value becomes AccessControlPluginId.
            var parameters = new GetAccessControlSystemsParams() { AccessControlPluginId = pluginId };
            return await CallWithUserValidation<GetAccessControlSystemsParams, GetAccessControlSystemsResponse>(parameters, nameof(GetAccessControlSystems), (userIds, p) =>
            {
                var resp = AccessControlServiceImplementation.GetAccessControlSystems(p);
                var response = new GetAccessControlSystemsResponse()
                {
                    AccessControlSystems = resp.AccessControlSystems.ToList()
                };
                return response;
            }).ConfigureAwait(false);
        }

        [HttpGet]
        [Route("{pluginId}/systems/{systemId}")]
        public async Task<ActionResult<GetAccessControlSystemResponse>> GetAccessControlSystem(Guid pluginId, Guid systemId)
        {
            // Only pluginId goes to the service. systemId is matched in the handler against the
            // systems returned for that plugin.
            var parameters = new GetAccessControlSystemsParams() { AccessControlPluginId = pluginId };
            return await CallWithUserValidation<GetAccessControlSystemsParams, GetAccessControlSystemResponse>(parameters, nameof(GetAccessControlSystem), (userIds, p) =>
            {
                var resp = AccessControlServiceImplementation.GetAccessControlSystems(p);
                // A system id that exists under another plugin is not found here, because only
                // this plugin's systems are searched.
                var system = resp?.AccessControlSystems?.FirstOrDefault(s => s.Id == systemId);
                if (system == null)
                {
                    // A null response, a null system list, or no matching Id gives 404.
                    return NotFound(new { Message = $"System with ID {systemId} not found" });
                }

                return new GetAccessControlSystemResponse()
                {
                    Data = system
                };
            }).ConfigureAwait(false);
        }
    }
}
