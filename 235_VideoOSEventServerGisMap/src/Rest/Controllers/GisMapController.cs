/*
 * Exposes REST endpoints under /maps to browse, read, add, update and delete maps. Each action
 * creates a map component from the component factory inside a using block, so it is disposed
 * before the action returns; reading a map also creates a layer component for the map's layers.
 * For add and update, the request DTO is turned into GisMapData and then into a map business
 * object before it reaches the component, while results go back through their WcfObject into
 * response DTOs. Every action except browsing passes the caller as a one-element user id array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Rest.Dto;
using VideoOS.EventServer.GisMap.Rest.Extensions;
using VideoOS.EventServer.GisMap.Rest.RestApi;
using VideoOS.GisMapSharedData.DataContracts.Map;
using VideoOS.GisMapSharedData.Log;

namespace VideoOS.EventServer.GisMap.Rest.Controllers
{
    [Route(Resource)]
    [OpenApiTag("Maps")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class GisMapController : ControllerBase
    {
        /// <summary>
        /// Route prefix; action routes such as {mapId} and add resolve beneath it, e.g. /maps/add.
        /// </summary>
        internal const string Resource = "/maps";
        
        private readonly IUserAuthorization _userAuthorization;
        private readonly IServiceContainer _serviceContainer;
        private readonly IComponentFactory _componentFactory;

        public GisMapController(IUserAuthorization userAuthorization, IServiceContainer serviceContainer, IComponentFactory componentFactory)
        {
            _userAuthorization = userAuthorization;
            _serviceContainer = serviceContainer;
            _componentFactory = componentFactory;
        }

        [HttpGet(Name = "BrowseGisMaps")]
        public async Task<ActionResult<BrowseGisMapsResponse>> BrowseMaps([FromQuery] string namePattern, [FromQuery] long maxResults)
        {
            // The resolved user is discarded; the browse query takes only the name pattern and the
            // maximum result count, not user ids.
            await _userAuthorization.GetUserAsync();
            using(var mapComponent = _componentFactory.CreateMapComponent())
            {
                var result = await mapComponent.QueryBrowseMapsBySearchParameters(namePattern, maxResults);
                // Each result's WcfObject is mapped to a browse DTO.
                return new BrowseGisMapsResponse { Maps = result.Select(r => GisMapBrowseDto.FromGisMapData(r.WcfObject)).ToArray() };
            }
        }
        
        [HttpGet("{mapId}", Name = "GetGisMapById")]
        public async Task<ActionResult<GetGisMapResponse>> GetByIdAsync(Guid mapId, [FromQuery] string language)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new UserId[] { GisMapUserId.ConvertToGisMapUserId(user) };
            using (var mapComponent = _componentFactory.CreateMapComponent()) {
                // Only the map-not-found and layer-not-found command exceptions become a 404
                // response; any other exception leaves the action unhandled.
                try {
                    // The map is loaded first, so a missing map fails before any layers or view
                    // points are queried.
                    var map = await mapComponent.QueryMapByMapId(userIds, mapId);
                    var layers = new List<BusinessObjects.Layers.ILayer>();
                    var mapViewPoints = new List<BusinessObjects.MapViewPoint>();
                    // The layer component lives only long enough to load the map's layers in the
                    // requested language.
                    using (var layerComponent = _componentFactory.CreateLayerComponent()) {
                        layers.AddRange(await layerComponent.QueryLayersByMapId(userIds, mapId, language));
                    }
                    mapViewPoints.AddRange(await mapComponent.QueryMapViewPointsByMapId(mapId));
                    // Layers and view points are set on the business object before its WcfObject
                    // is taken for the response.
                    map.Layers = layers.ToArray();
                    map.MapViewPoints = mapViewPoints.ToArray();
                    GisMapData gisMapData = map.WcfObject;
                    // Server capabilities are written into the map data on every read; each
                    // capability's Name and Generation become one MapCapability, e.g. two server
                    // capabilities give a two-element array.
                    gisMapData.Capabilities = _serviceContainer.ServerCapabilities.Capabilities.Select(x =>
                        new MapCapability { Name = x.Name, Generation = x.Generation }).ToArray();
                    return new GetGisMapResponse { Map = GisMapDto.FromGisMapData(gisMapData) };
                }
                catch (Exception e) when (e is GisMapSharedData.CommandExceptions.MapCommandMapNotFoundException ||
                                          e is GisMapSharedData.CommandExceptions.MapCommandLayerNotFoundException) {
                    return NotFound();
                }
            }
        }
        
        [HttpPost("add", Name = "AddGisMap")]
        public async Task<ActionResult<AddGisMapResponse>> AddAsync([FromBody] AddGisMapRequest addRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new UserId[] { GisMapUserId.ConvertToGisMapUserId(user) };
            // The DTO is converted to GisMapData and wrapped in a map business object, which is
            // the form the map component takes.
            var addMap = DatagramClassFactory<BusinessObjects.Maps.IMap>.CreateBusinessObject(GisMapDto.ToGisMapData(addRequest.Map));
            using (var mapComponent = _componentFactory.CreateMapComponent()) {
                var addedLayers = await mapComponent.AddMap(userIds, addMap);
                // The response lists the layers returned by AddMap, each wrapped in a browse layer
                // DTO, rather than the map itself.
                return new AddGisMapResponse { Layers = addedLayers.Select(l => new GisMapBrowseLayerDto(l.WcfObject)).ToArray() };
            }
        }

        [HttpPost("update", Name = "UpdateGisMap")]
        public async Task<ActionResult<UpdateGisMapResponse>> UpdateAsync([FromBody] UpdateGisMapRequest updateRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new UserId[] { GisMapUserId.ConvertToGisMapUserId(user) };
            var updatedMap = DatagramClassFactory<BusinessObjects.Maps.IMap>.CreateBusinessObject(GisMapDto.ToGisMapData(updateRequest.Map));
            using (var mapComponent = _componentFactory.CreateMapComponent()) {
                var updatedMapId = await mapComponent.UpdateMap(userIds, updatedMap);
                // Returns the id handed back by UpdateMap, not the one sent in the request.
                return new UpdateGisMapResponse { Id = updatedMapId };
            }
        }

        [HttpPost("delete", Name = "DeleteGisMap")]
        public async Task<ActionResult<DeleteGisMapResponse>> DeleteAsync([FromBody] DeleteGisMapRequest deleteRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new UserId[] { GisMapUserId.ConvertToGisMapUserId(user) };
            using (var mapComponent = _componentFactory.CreateMapComponent()) {
                // Only the id from the request is sent, and the response carries the id the
                // component returns.
                var deletedMapId = await mapComponent.DeleteMap(userIds, deleteRequest.Id);
                return new DeleteGisMapResponse { Id = deletedMapId };
            }
        }
    }
}
