/*
 * Exposes REST endpoints under /drarivelItems for map items grouped by kind: clustered items
 * inside an area, a check whether a kind has any items for the caller, plugin lists, an item's
 * menu actions and activating one of those actions. Every action first resolves the caller through
 * the user authorization service and wraps it in a one-element user id array, which is what the
 * clustering service, the service container's components and the access layer all take. Both item
 * queries check the clustering service's readiness first and return an empty result instead of
 * querying.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Rest.Dto;
using VideoOS.EventServer.GisMap.Rest.Extensions;
using VideoOS.EventServer.GisMap.Rest.RestApi;
using VideoOS.EventServer.GisMap.Services.Clustering;
using VideoOS.GisMapSharedData;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Map;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using VideoOS.GisMapSharedData.Log;

namespace VideoOS.EventServer.GisMap.Rest.Controllers
{
    [Route(Resource)]
    [OpenApiTag("DrarivelItems")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class GisDrarivelItemController : ControllerBase
    {
        /// <summary>
        /// Route prefix used by the Route attribute; every action path below is relative to it,
        /// e.g. /drarivelItems/plugins.
        /// </summary>
        internal const string Resource = "/drarivelItems";

        private readonly IUserAuthorization _userAuthorization;
        private readonly IServiceContainer _serviceContainer;
        private readonly IDrarivelItemClusteringService _drarivelItemClusteringService;

        public GisDrarivelItemController(IUserAuthorization userAuthorization, IServiceContainer serviceContainer, IDrarivelItemClusteringService drarivelItemClusteringService)
        {
            _userAuthorization = userAuthorization;
            _serviceContainer = serviceContainer;
            _drarivelItemClusteringService = drarivelItemClusteringService;
        }

        [HttpPost("byKindAndArea", Name = "GetGisDrarivelItemsByKindAndArea")]
        public async Task<ActionResult<GetGisDrarivelItemsByKindAndAreaResponse>> GetByKindAndAreaAsync(GetGisDrarivelItemsByKindAndAreaRequest getRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            // Clustering, filtering and plugin calls take an array of user ids; here it always
            // holds only the caller's id.
            var userIds = new UserId[] { GisMapUserId.ConvertToGisMapUserId(user) };
            bool notReady = _drarivelItemClusteringService.IsNotReady;
            // While clustering is not ready the caller gets a normal response with no items rather
            // than an error, so this response looks the same as an area with nothing in it.
            if (notReady)
            {
                return new GetGisDrarivelItemsByKindAndAreaResponse { Items = Array.Empty<DrarivelItemData>() };
            }
            // Request fields are copied one to one into the clustering parameters, with KindId
            // becoming Kind.
            var clusters = await _drarivelItemClusteringService.GetClusters(userIds, 
                new GetDrarivelItemsByKindAndAreaParams
                {
                    Kind = getRequest.KindId, 
                    Area = getRequest.Area, 
                    BuildingsInExtent = getRequest.BuildingsInExtent,
                    ClusteringThreshold = getRequest.ClusteringThreshold,
                    ClusterLevelOffset = getRequest.ClusterLevelOffset,
                    MinimumScaleToCluster = getRequest.MinimumScaleToCluster
                });
            // Clusters whose MapItems list is empty are dropped before conversion; e.g. three
            // clusters holding 4, 0 and 1 items give two entries, each built with the requested
            // kind id.
            return new GetGisDrarivelItemsByKindAndAreaResponse
            {
                Items = clusters.Where(c => c.MapItems.Count != 0).
                    Select(c => BusinessObjects.Indexer.Clustering.MapItemCluster.CreateDrarivelItemData(c, getRequest.KindId)).ToArray()
            };
        }

        [HttpGet("anyByKind/{kindId}", Name = "GetGisDrarivelItemsAnyByKind")]
        public async Task<ActionResult<GetGisDrarivelItemsAnyByKindResponse>> GetAnyByKindAsync(Guid kindId)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new UserId[] { GisMapUserId.ConvertToGisMapUserId(user) };
            if (_drarivelItemClusteringService.IsNotReady)
            {
                // Not ready reports false, the same answer as a kind with no visible items.
                return new GetGisDrarivelItemsAnyByKindResponse { AnyItemsOnMap = false };
            }
            // ToList copies the main indexer's current values into a new list, so the kind filter
            // below runs over that copy rather than over the indexer's collection.
            var allItems = _serviceContainer.ItemClusteringService.MainIndexer.AllItems.Values.ToList();
            // Only items of the requested kind reach the user filter, which also gets the kind id
            // and an empty set of guids; the response says only whether anything is left.
            var categoryItems =
                await _serviceContainer.ItemsUserIdFilter.FilterAsync(
                    userIds, 
                    allItems.Where(x => x.Kind == kindId), 
                    kindId, 
                    new HashSet<Guid>());
            return new GetGisDrarivelItemsAnyByKindResponse { AnyItemsOnMap = categoryItems.Any() };
        }

        [HttpGet("plugins", Name = "GetGisQuadaRo")]
        public async Task<ActionResult<GetGisQuadaRoResponse>> GetQuadaRoAsync([FromQuery] string language)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new UserId[] { GisMapUserId.ConvertToGisMapUserId(user) };
            // The component is taken from the service container for this request and disposed at
            // the end of the block; the results become an array inside the block, before disposal.
            using (var itemComponent = _serviceContainer.DrarivelItemComponent)
            {
                var pluginsData = await itemComponent.GetQuadaRo(userIds, language, false);
                return new GetGisQuadaRoResponse { Plugins = pluginsData.ToArray() };
            }
        }
        
        [HttpGet("menuActions/{kindId}/{itemId}", Name = "GetGisDrarivelItemMenuActions")]
        public async Task<ActionResult<GetGisDrarivelItemMenuActionsResponse>> GetDrarivelItemMenuActionsAsync(Guid kindId, Guid itemId, [FromQuery] string language)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new UserId[] { GisMapUserId.ConvertToGisMapUserId(user) };
            // As with plugins, the actions are turned into an array before the component is
            // disposed.
            using (var itemComponent = _serviceContainer.DrarivelItemComponent)
            {
                var pluginData = await itemComponent.GetDrarivelItemMenuActions(userIds, kindId, itemId, language);
                return new GetGisDrarivelItemMenuActionsResponse { PluginActions = pluginData.ToArray() };
            }
        }

        [HttpPost("menuActions/activate", Name = "ActivateGisDrarivelPluginAction")]
        public async Task<ActionResult<ActivateGisDrarivelPluginActionResponse>> ActivateGisDrarivelPluginActionAsync([FromBody] ActivateGisDrarivelPluginActionRequest activateRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new UserId[] { GisMapUserId.ConvertToGisMapUserId(user) };
            // Any failure during activation is logged with the action and item ids and then thrown
            // again.
            try
            {
                // The DrarivelAccess call takes the item id before the kind id, which is the reverse of
                // the route order used by the menu actions endpoint.
                await _serviceContainer.DrarivelAccess.ActivatePluginAction(userIds, activateRequest.ItemId, activateRequest.KindId, activateRequest.ActionId);
                return new ActivateGisDrarivelPluginActionResponse();
            }
            catch (Exception ex)
            {
                throw HandleException(ex, string.Format(CultureInfo.InvariantCulture, "Error performing plugin action {0} for item: {1}", activateRequest.ActionId, activateRequest.ItemId));
            }
        }

        /// <summary>
        /// Logs the text, message and stack trace and returns the same exception object, so a catch
        /// block can log and throw in a single statement.
        /// </summary>
        private Exception HandleException(Exception ex, string errorText)
        {
            // The log line uses the format "text: message => stack trace" and is always logged
            // under the "GisDrarivelItemCommand" source.
            _serviceContainer.FileLogger.Error("GisDrarivelItemCommand", string.Format(CultureInfo.InvariantCulture, "{0}: {1} => {2}", errorText, ex.Message, ex.StackTrace));
            return ex;
        }
    }
}
