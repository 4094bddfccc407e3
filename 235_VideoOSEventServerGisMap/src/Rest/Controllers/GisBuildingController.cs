/*
 * Exposes GIS map buildings, their levels and level layers as a bearer-authenticated REST resource
 * under "/buildings". Every action first awaits the user authorization service, then asks the
 * factory for a fresh building component. It makes one query or command call on that component
 * inside a using block and wraps the result in a response contract. Write actions turn the caller
 * into a one-element GisMapUserId array and map incoming contracts to business objects with
 * DatagramClassFactory. Read actions answer NotFound when the component returns null.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Rest.Dto;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.Rest.Controllers
{
    /// <summary>
    /// The constant begins with "/", so this template is absolute and each action's template is
    /// appended to it, for example GET /buildings/{buildingId} or POST /buildings/levels/add.
    /// </summary>
    [Route(Resource)]
    [OpenApiTag("Buildings")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class GisBuildingController : ControllerBase
    {
        /// <summary>
        /// Shared with the Route attribute above, so changing it moves every endpoint in this
        /// controller.
        /// </summary>
        internal const String Resource = "/buildings";

        private readonly IUserAuthorization _userAuthorization;
        private readonly IComponentFactory _componentFactory;

        /// <summary>
        /// Only the factory is kept, not a component, so each request builds and disposes its own
        /// building component.
        /// </summary>
        public GisBuildingController(IUserAuthorization userAuthorization, IComponentFactory componentFactory)
        {
            _userAuthorization = userAuthorization;
            _componentFactory = componentFactory;
        }

        #region Building Actions

        [HttpGet("{buildingId}", Name = "GetGisMapBuildingById")]
        public async Task<ActionResult<GetGisMapBuildingResponse>> GetByIdAsync(Guid buildingId)
        {
            // The returned user is discarded in read actions, but the call is still awaited before
            // any component is created.
            await _userAuthorization.GetUserAsync();
            // The using block disposes the component on every exit path, including the NotFound
            // returned from the catch below.
            using (var buildingComponent = _componentFactory.CreateBuildingComponent())
            {
                try
                {
                    var building = await buildingComponent.QueryBuildingByBuildingId(buildingId);
                    // The null-conditional check gives 404 both when no building comes back and
                    // when the building carries no WcfObject.
                    if (building?.WcfObject == null)
                    {
                        return NotFound();
                    }

                    var response = new GetGisMapBuildingResponse { Building = building.WcfObject };
                    return response;
                }
                catch (MapCommandBuildingNotFoundException)
                {
                    // A missing building can surface either as a null result or as this exception,
                    // and both map to the same 404.
                    return NotFound();
                }
            }
        }
        [HttpGet("byMap/{mapId}", Name = "GetGisMapBuildingsByMapId")]
        public async Task<ActionResult<GetGisMapBuildingsResponse>> GetByMapIdAsync(Guid mapId)
        {
            await _userAuthorization.GetUserAsync();
            using (var buildingComponent = _componentFactory.CreateBuildingComponent())
            {
                var buildings = await buildingComponent.QueryBuildingsByMapId(mapId);
                // Only a null collection gives 404; an empty collection gives 200 with an empty
                // Buildings array.
                if (buildings == null)
                {
                    return NotFound();
                }

                // Each entry's WcfObject is copied into the array as is; unlike GetByIdAsync,
                // entries are not checked for a null WcfObject.
                var response = new GetGisMapBuildingsResponse
                {
                    Buildings = buildings.Select(x => x.WcfObject).ToArray()
                };
                return response;
            }
        }

        [HttpPost("add", Name = "AddGisMapBuildings")]
        public async Task<ActionResult<AddGisMapBuildingsResponse>> AddAsync([FromBody]AddGisMapBuildingsRequest addRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            // The component takes a sequence of user ids, so the single caller is wrapped in a
            // one-element array.
            var userId = new[] { GisMapUserId.ConvertToGisMapUserId(user) };
            // Select is lazy, so the business objects are only created when AddBuildings
            // enumerates the sequence, inside the component's using block.
            var buildings = addRequest.Buildings.Select(DatagramClassFactory<BusinessObjects.Buildings.IBuilding>.CreateBusinessObject);
            using (var buildingComponent = _componentFactory.CreateBuildingComponent())
            {
                await buildingComponent.AddBuildings(userId, buildings);
                // The response has no content; a 200 with this empty object is the only sign that
                // the add succeeded.
                var response = new AddGisMapBuildingsResponse { };
                return response;
            }
        }

        [HttpPost("update", Name = "UpdateGisMapBuildings")]
        public async Task<ActionResult<UpdateGisMapBuildingsResponse>> UpdateAsync([FromBody]UpdateGisMapBuildingsRequest updateRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userId = new[] { GisMapUserId.ConvertToGisMapUserId(user) };
            var buildings = updateRequest.Buildings.Select(DatagramClassFactory<BusinessObjects.Buildings.IBuilding>.CreateBusinessObject);
            using (var buildingComponent = _componentFactory.CreateBuildingComponent())
            {
                // The ids come from the component, so they can differ from the ids that were sent
                // if some buildings were not affected.
                var affectedBuildingIds = await buildingComponent.UpdateBuildings(userId, buildings);
                var response = new UpdateGisMapBuildingsResponse
                {
                    Ids = affectedBuildingIds.ToArray()
                };
                return response;
            }
        }

        [HttpPost("delete", Name = "DeleteGisMapBuildings")]
        public async Task<ActionResult<DeleteGisMapBuildingsResponse>> DeleteAsync([FromBody]DeleteGisMapBuildingsRequest deleteRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userId = new[] { GisMapUserId.ConvertToGisMapUserId(user) };
            using (var buildingComponent = _componentFactory.CreateBuildingComponent())
            {
                // The requested ids are passed through unconverted; only the ids the component
                // reports as affected are returned.
                var affectedBuildingIds = await buildingComponent.DeleteBuildingsByBuildingIds(userId, deleteRequest.Ids);
                var response = new DeleteGisMapBuildingsResponse
                {
                    Ids = affectedBuildingIds.ToArray()
                };
                return response;
            }
        }

        #endregion Building Actions

        #region Level Actions

        [HttpGet("{buildingId}/levels", Name = "GetGisMapBuildingLevelsByBuildingId")]
        public async Task<ActionResult<GetGisMapBuildingLevelsResponse>> GetLevelsByBuildingIdAsync(Guid buildingId)
        {
            await _userAuthorization.GetUserAsync();
            using (var buildingComponent = _componentFactory.CreateBuildingComponent())
            {
                // The null-versus-empty rule is the same as for buildings: null gives 404 and an
                // empty list gives an empty Levels array.
                var levels = await buildingComponent.QueryLevelsByBuildingId(buildingId);
                if (levels == null)
                {
                    return NotFound();
                }

                var response = new GetGisMapBuildingLevelsResponse
                {
                    Levels = levels.Select(x => x.WcfObject).ToArray()
                };
                return response;
            }
        }

        [HttpGet("levels/{levelId}/layers", Name = "GetGisMapBuildingLevelLayersByLevelId")]
        public async Task<ActionResult<GetGisMapBuildingLevelLayersResponse>> GetLevelLayersByLevelIdAsync(Guid levelId)
        {
            await _userAuthorization.GetUserAsync();
            using (var buildingComponent = _componentFactory.CreateBuildingComponent())
            {
                // As with levels, only a null result gives 404 and an empty list gives an empty
                // Layers array.
                var layers = await buildingComponent.QueryLayersByLevelId(levelId);
                if (layers == null)
                {
                    return NotFound();
                }

                var response = new GetGisMapBuildingLevelLayersResponse
                {
                    Layers = layers.Select(x => new GisMapBrowseLayerDto(x.WcfObject)).ToArray()
                };
                return response;
            }
        }

        [HttpPost("levels/add", Name = "AddGisMapBuildingLevels")]
        public async Task<ActionResult<AddGisMapBuildingLevelsResponse>> AddLevelsAsync([FromBody]AddGisMapBuildingLevelsRequest addRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userId = new[] { GisMapUserId.ConvertToGisMapUserId(user) };
            // The levels are converted lazily through the ILevel business-object factory, as with
            // buildings, and are created only when AddLevels enumerates them.
            var levels = addRequest.Levels.Select(DatagramClassFactory<BusinessObjects.Buildings.ILevel>.CreateBusinessObject);
            using (var buildingComponent = _componentFactory.CreateBuildingComponent())
            {
                await buildingComponent.AddLevels(userId, levels);
                var response = new AddGisMapBuildingLevelsResponse { };
                return response;
            }
        }

        /// <summary>
        /// This overloads the building UpdateAsync and is told apart by its request type, while
        /// routing uses the "levels/update" template.
        /// </summary>
        [HttpPost("levels/update", Name = "UpdateGisMapBuildingLevels")]
        public async Task<ActionResult<UpdateGisMapBuildingLevelsResponse>> UpdateAsync([FromBody]UpdateGisMapBuildingLevelsRequest updateRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userId = new[] { GisMapUserId.ConvertToGisMapUserId(user) };
            var levels = updateRequest.Levels.Select(DatagramClassFactory<BusinessObjects.Buildings.ILevel>.CreateBusinessObject);
            using (var buildingComponent = _componentFactory.CreateBuildingComponent())
            {
                var affectedLevelIds = await buildingComponent.UpdateLevels(userId, levels);
                var response = new UpdateGisMapBuildingLevelsResponse
                {
                    Ids = affectedLevelIds.ToArray()
                };
                return response;
            }
        }

        /// <summary>
        /// This overloads the building DeleteAsync by request type and routes through
        /// "levels/delete".
        /// </summary>
        [HttpPost("levels/delete", Name = "DeleteGisMapBuildingLevels")]
        public async Task<ActionResult<DeleteGisMapBuildingLevelsResponse>> DeleteAsync([FromBody]DeleteGisMapBuildingLevelsRequest deleteRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userId = new[] { GisMapUserId.ConvertToGisMapUserId(user) };
            using (var buildingComponent = _componentFactory.CreateBuildingComponent())
            {
                var affectedLevelIds = await buildingComponent.DeleteLevelsByLevelIds(userId, deleteRequest.Ids);
                var response = new DeleteGisMapBuildingLevelsResponse
                {
                    Ids = affectedLevelIds.ToArray()
                };
                return response;
            }
        }

        /// <summary>
        /// This is a third DeleteAsync overload, taking the reorder request type; routing relies
        /// only on the "levels/reorder" template and the route name, not on the method name.
        /// </summary>
        [HttpPost("levels/reorder", Name = "ReorderGisMapBuildingLevels")]
        public async Task<ActionResult<ReorderGisMapBuildingLevelsResponse>> DeleteAsync([FromBody]ReorderGisMapBuildingLevelsRequest reorderRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userId = new[] { GisMapUserId.ConvertToGisMapUserId(user) };
            // The levels keep the order in which they arrive in the request, and that sequence is
            // what ReorderLevels receives.
            var levels = reorderRequest.Levels.Select(DatagramClassFactory<BusinessObjects.Buildings.ILevel>.CreateBusinessObject);
            using (var buildingComponent = _componentFactory.CreateBuildingComponent())
            {
                await buildingComponent.ReorderLevels(userId, levels);
                // No ids come back from ReorderLevels, so the response is empty and success is
                // signalled only by the 200 status.
                var response = new ReorderGisMapBuildingLevelsResponse { };
                return response;
            }
        }

        #endregion Level Actions
    }
}
