using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.Rest.Dto;
using VideoOS.GisMapSharedData.CommandExceptions;

namespace VideoOS.EventServer.GisMap.Rest.Controllers
{
    #region class GisLayerController

    [Route(Resource)]
    [OpenApiTag("Layers")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class GisLayerController : ControllerBase
    {
        #region Private fields

        /// <summary>
        /// Route prefix for every action in this controller, e.g. "/layers/byMap/{mapId}".
        /// </summary>
        internal const string Resource = "/layers";
        
        private readonly IUserAuthorization _userAuthorization;
        private readonly IComponentFactory _componentFactory;

        #endregion

        #region Constructor

        /// <summary>
        /// Both dependencies are only stored here. A new layer component is created and disposed
        /// for each request.
        /// </summary>
        public GisLayerController(IUserAuthorization userAuthorization, IComponentFactory componentFactory)
        {
            _userAuthorization = userAuthorization;
            _componentFactory = componentFactory;
        }

        #endregion

        #region HTTP GET methods

        /// <summary>
        /// Retrieves the GIS-map layer with specified id.
        /// </summary>
        /// <param name="layerId">ID for the GIS-map layer to be retrieved.</param>
        /// <returns>The GIS-map layer with the requested ID.</returns>
        /// <remarks>
        /// Sample request (this request retrieves the GIS-map with the specified ID):
        ///
        ///     GET /layers/{layerId}
        ///
        /// </remarks>
        [HttpGet("{layerId}", Name = "GetGisMapLayerById")]
        public async Task<ActionResult<GetGisMapLayerResponse>> GetByIdAsync(Guid layerId)
        {
            // The caller is resolved, but the result is discarded. QueryLayerByLayerId takes no
            // user ids, so this lookup is not scoped to the caller, unlike the other actions.
            await _userAuthorization.GetUserAsync();

            using (var layerComponent = _componentFactory.CreateLayerComponent())
            {
                // Not found can arrive by two routes: a null result, or a
                // MapCommandLayerNotFoundException. Both are mapped to 404.
                try
                {
                    var layer = await layerComponent.QueryLayerByLayerId(layerId);
                    // A layer without a WcfObject counts as missing, because the DTO is built from
                    // WcfObject.
                    if (layer?.WcfObject == null)
                    {
                        return NotFound();
                    }

                    return new GetGisMapLayerResponse
                    {
                        Layer = new GisMapBrowseLayerDto(layer.WcfObject)
                    };
                }
                catch (MapCommandLayerNotFoundException)
                {
                    return NotFound();
                }
            }
        }

        /// <summary>
        /// Retrieves the GIS-map layers assigned to a GIS-map with specified id.
        /// </summary>
        /// <param name="mapId">ID for the GIS-map.</param>
        /// <param name="language">The language identifier to replace placeholders with (<c>en</c>, <c>da</c>, etc.) - default is English (<c>en</c>).</param>
        /// <returns>The GIS-map layers assigned to the GIS-map with the requested ID.</returns>
        /// <remarks>
        /// Sample request (this request retrieves the GIS-map layers assigned to the GIS-map with the specified ID):
        ///
        ///     GET /layers/byMap/{mapId}
        ///
        /// </remarks>
        [HttpGet("byMap/{mapId}", Name = "GetGisMapLayersByMapId")]
        public async Task<ActionResult<GetGisMapLayersResponse>> GetByMapIdAsync(Guid mapId, [FromQuery] string language)
        {
            // language comes from the query string and is passed through as given, so it may be
            // null when omitted. How placeholders are replaced depends on QueryLayersByMapId.
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new[] { GisMapUserId.ConvertToGisMapUserId(user) };

            using (var layerComponent = _componentFactory.CreateLayerComponent())
            {
                var layers = await layerComponent.QueryLayersByMapId(userIds, mapId, language);
                // A null result gives 404. An empty sequence gives 200 with an empty Layers array.
                if (layers == null)
                {
                    return NotFound();
                }

                return new GetGisMapLayersResponse
                {
                    Layers = layers.Select(x => new GisMapBrowseLayerDto(x.WcfObject)).ToArray()
                };
            }
        }

        #endregion

        #region HTTP POST methods

        /// <summary>
        /// Adds the specified GIS-map layers.
        /// </summary>
        /// <param name="addRequest">The GIS-map layers to add.</param>
        /// <returns>The GIS-map layers added.</returns>
        /// <remarks>
        /// Sample request (this request adds a collection of new GIS-map layers):
        ///
        ///     POST /layers/add
        ///     {
        ///         "layer":
        ///         [
        ///             {
        ///                 "name": "View_Events"
        ///             }
        ///         ]
        ///     }
        ///
        /// </remarks>
        [HttpPost("add", Name = "AddGisMapLayers")]
        public async Task<ActionResult<AddGisMapLayersResponse>> AddAsync([FromBody] AddGisMapLayersRequest addRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new[] { GisMapUserId.ConvertToGisMapUserId(user) };
            // The conversion is deferred until AddLayers enumerates the sequence. A null Layers
            // list throws immediately.
            var layers = addRequest.Layers.Select(x => DatagramClassFactory<ILayer>.CreateBusinessObject(x.Data));

            using (var layerComponent = _componentFactory.CreateLayerComponent())
            {
                // Unlike adding items, this returns the layers as AddLayers produced them, not the
                // layers that were sent.
                var addedLayers = await layerComponent.AddLayers(userIds, layers);

                return new AddGisMapLayersResponse
                {
                    Layers = addedLayers.Select(x => new GisMapBrowseLayerDto(x.WcfObject)).ToArray()
                };
            }
        }

        /// <summary>
        /// Updates the specified GIS-map layer.
        /// </summary>
        /// <param name="updateRequest">The GIS-map layer to update.</param>
        /// <returns>The ID for the updated GIS-map layer.</returns>
        /// <remarks>
        /// Sample request (this request updates an existing GIS-map layer):
        ///
        ///     POST /layers/update
        ///     {
        ///         "layer":
        ///         {
        ///             "name": "View_Events"
        ///         }
        ///     }
        ///
        /// </remarks>
        [HttpPost("update", Name = "UpdateGisMapLayer")]
        public async Task<ActionResult<UpdateGisMapLayerResponse>> UpdateAsync([FromBody] UpdateGisMapLayerRequest updateRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new[] { GisMapUserId.ConvertToGisMapUserId(user) };
            // Unlike the other calls, this one is eager: a null Layer throws here, before any
            // component is created.
            var layer = DatagramClassFactory<ILayer>.CreateBusinessObject(updateRequest.Layer.Data);

            using (var layerComponent = _componentFactory.CreateLayerComponent())
            {
                // The boolean argument is passed as a fixed false on every call through this
                // endpoint. Only one layer is updated per request.
                var updatedLayerId = await layerComponent.UpdateLayer(userIds, layer, false);

                return new UpdateGisMapLayerResponse
                {
                    Id = updatedLayerId
                };
            }
        }

        /// <summary>
        /// Deletes the GIS-map layers with the specified IDs.
        /// </summary>
        /// <param name="deleteRequest">The IDs for the GIS-map layers to delete.</param>
        /// <returns>The IDs for the deleted GIS-map layers.</returns>
        /// <remarks>
        /// Sample request (this request deletes a collection of GIS-map layers identified by their IDs):
        ///
        ///     POST /layers/delete
        ///     {
        ///         "ids": [ "f27f4c0f-d9fb-4f37-b231-a64833166f5dce", "f27f4c0f-d9fb-4f37-b231-a64833166eec" ]
        ///     }
        ///
        /// </remarks>
        [HttpPost("delete", Name = "DeleteGisMapLayers")]
        public async Task<ActionResult<DeleteGisMapLayersResponse>> DeleteAsync([FromBody] DeleteGisMapLayersRequest deleteRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new[] { GisMapUserId.ConvertToGisMapUserId(user) };

            using (var layerComponent = _componentFactory.CreateLayerComponent())
            {
                // The response holds only the ids that DeleteLayersByLayerIds reports as deleted,
                // not necessarily every id requested.
                var deletedLayerIds = await layerComponent.DeleteLayersByLayerIds(userIds, deleteRequest.Ids);

                return new DeleteGisMapLayersResponse
                {
                    Ids = deletedLayerIds.ToArray()
                };
            }
        }

        /// <summary>
        /// Reorders the GIS-map layers specified.
        /// </summary>
        /// <param name="reorderRequest">The GIS-map layers to reorder and their new layer order.</param>
        /// <returns>Empty.</returns>
        /// <remarks>
        /// Sample request (this request reorders a collection of existing GIS-map layers):
        ///
        ///     POST /layers/reorder
        ///     {
        ///         "layer":
        ///         [
        ///             {
        ///                 "id": "f27f4c0ff9fb4f37b231a64833166f5dce",
        ///                 "layerOrder": 1
        ///             },
        ///             {
        ///                 "id": "f27f4c0ff9fb4f37b231a6483316eeeb",
        ///                 "layerOrder": 2
        ///             },
        ///             {
        ///                 "id": "79f3121x895d4192970a6e72219yw2dx",
        ///                 "layerOrder": 3
        ///             }
        ///         ]
        ///     }
        ///
        /// </remarks>
        [HttpPost("reorder", Name = "ReorderGisMapLayers")]
        public async Task<ActionResult<ReorderGisMapLayersResponse>> ReorderAsync([FromBody] ReorderGisMapLayersRequest reorderRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new[] { GisMapUserId.ConvertToGisMapUserId(user) };

            using (var layerComponent = _componentFactory.CreateLayerComponent())
            {
                // Each entry is wrapped in a BrowseLayer built from its Data. The ids and order
                // values are taken as sent, with no check for duplicates or gaps. The Select is
                // lazy, so wrapping happens while ReorderLayers enumerates.
                await layerComponent.ReorderLayers(userIds, reorderRequest.Layers.Select(x => new BrowseLayer(x.Data)));

                // Returns an empty response. The outcome of the reorder is not reported back to
                // the caller.
                return new ReorderGisMapLayersResponse();
            }
        }

        #endregion
    }

    #endregion
}
