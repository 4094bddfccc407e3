using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Items;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.Rest.Dto;
using VideoOS.GisMapSharedData.CommandExceptions;

namespace VideoOS.EventServer.GisMap.Rest.Controllers
{
    #region class GisItemController

    [Route(Resource)]
    [OpenApiTag("Items")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class GisItemController : ControllerBase
    {
        #region Private fields

        /// <summary>
        /// Route prefix for every action in this controller. Each action's template is appended to
        /// it, e.g. "/items/byLayer/{layerId}".
        /// </summary>
        internal const string Resource = "/items";

        private readonly IUserAuthorization _userAuthorization;
        private readonly IComponentFactory _componentFactory;

        #endregion

        #region Constructor

        /// <summary>
        /// Both dependencies are only stored here. A new item component is created and disposed for
        /// each request.
        /// </summary>
        public GisItemController(IUserAuthorization userAuthorization, IComponentFactory componentFactory)
        {
            _userAuthorization = userAuthorization;
            _componentFactory = componentFactory;
        }

        #endregion

        #region HTTP GET methods

        /// <summary>
        /// Retrieves the GIS-map item with specified id.
        /// </summary>
        /// <param name="itemId">ID for the GIS-map item to be retrieved.</param>
        /// <returns>The GIS-map item with the requested ID.</returns>
        /// <remarks>
        /// Sample request (this request retrieves the GIS-map with the specified ID):
        ///
        ///     GET /items/{itemId}
        ///
        /// </remarks>
        [HttpGet("{itemId}", Name = "GetGisMapItemById")]
        public async Task<ActionResult<GetGisMapItemResponse>> GetByIdAsync(Guid itemId)
        {
            // Resolves the signed-in caller. Every query and change below is scoped by the
            // resulting user id array, which always holds exactly one entry.
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new[] { GisMapUserId.ConvertToGisMapUserId(user) };

            // The component is disposed when the using block ends. Any sequence read from it is
            // therefore turned into an array before the block exits.
            using (var itemComponent = _componentFactory.CreateItemComponent())
            {
                // Not found can arrive by two routes: a null result, or a
                // MapCommandItemNotFoundException. Both are mapped to 404, so callers cannot tell
                // them apart.
                try
                {
                    var item = await itemComponent.QueryItemByItemId(userIds, itemId);
                    // A null item and an item without a WcfObject are treated alike, because the
                    // DTO is built from WcfObject.
                    if (item?.WcfObject == null)
                    {
                        return NotFound();
                    }

                    return new GetGisMapItemResponse
                    {
                        Item = new GisMapItemDto(item.WcfObject)
                    };
                }
                catch (MapCommandItemNotFoundException)
                {
                    return NotFound();
                }
            }
        }

        /// <summary>
        /// Retrieves the GIS-map items assigned to a GIS-map layer with specified id.
        /// </summary>
        /// <param name="layerId">ID for the GIS-map layer.</param>
        /// <returns>The GIS-map items assigned to the GIS-map layer with the requested ID.</returns>
        /// <remarks>
        /// Sample request (this request retrieves the GIS-map items assigned to the GIS-map layer with the specified ID):
        ///
        ///     GET /items/byLayer/{layerId}
        ///
        /// </remarks>
        [HttpGet("byLayer/{layerId}", Name = "GetGisMapItemsByLayerId")]
        public async Task<ActionResult<GetGisMapItemsResponse>> GetByLayerIdAsync(Guid layerId)
        {
            // A null result from the layer query gives 404. An empty sequence gives 200 with an
            // empty Items array.
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new[] { GisMapUserId.ConvertToGisMapUserId(user) };

            using (var itemComponent = _componentFactory.CreateItemComponent())
            {
                var items = await itemComponent.QueryItemsByLayerId(userIds, layerId);
                if (items == null)
                {
                    return NotFound();
                }

                return new GetGisMapItemsResponse
                {
                    Items = items.Select(x => new GisMapItemDto(x.WcfObject)).ToArray()
                };
            }
        }

        #endregion

        #region HTTP POST methods

        /// <summary>
        /// Adds the specified GIS-map items.
        /// </summary>
        /// <param name="addRequest">The GIS-map items to add.</param>
        /// <returns>Empty.</returns>
        /// <remarks>
        /// Sample request (this request adds a collection of new GIS-map items):
        ///
        ///     POST /items/add
        ///     {
        ///         "item":
        ///         [
        ///             {
        ///                 "name": "A GIS-map item",
        ///                 "geoReference": { "lat": 4339537.5060500000, "lon": 513880.7490500000, "zoom": 17.0}
        ///             }
        ///         ]
        ///     }
        ///
        /// </remarks>
        [HttpPost("add", Name = "AddGisMapItems")]
        public async Task<ActionResult<AddGisMapItemsResponse>> AddAsync([FromBody] AddGisMapItemsRequest addRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new[] { GisMapUserId.ConvertToGisMapUserId(user) };
            // The Select is lazy, so CreateBusinessObject runs only when AddItems enumerates the
            // sequence. Conversion errors are therefore thrown inside the using block. A null
            // Items list throws as soon as Select is called.
            var items = addRequest.Items.Select(x => DatagramClassFactory<IItem>.CreateBusinessObject(x.Data));

            using (var itemComponent = _componentFactory.CreateItemComponent())
            {
                // The component's result is not returned to the caller. The response is always an
                // empty AddGisMapItemsResponse.
                await itemComponent.AddItems(userIds, items);

                return new AddGisMapItemsResponse();
            }
        }

        /// <summary>
        /// Updates the specified GIS-map items.
        /// </summary>
        /// <param name="updateRequest">The GIS-map items to update.</param>
        /// <returns>The IDs for the updated GIS-map items.</returns>
        /// <remarks>
        /// Sample request (this request updates a collection of existing GIS-map items):
        ///
        ///     POST /items/update
        ///     {
        ///         "item":
        ///         [
        ///             {
        ///                 "name": "A GIS-map item",
        ///                 "geoReference": { "lat": 4339537.5060500000, "lon": 513880.7490500000, "zoom": 17.0}
        ///             }
        ///         ]
        ///     }
        ///
        /// </remarks>
        [HttpPost("update", Name = "UpdateGisMapItems")]
        public async Task<ActionResult<UpdateGisMapItemsResponse>> UpdateAsync([FromBody] UpdateGisMapItemsRequest updateRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new[] { GisMapUserId.ConvertToGisMapUserId(user) };
            // As in AddAsync, each item is converted only when UpdateItems enumerates the
            // sequence.
            var items = updateRequest.Items.Select(x => DatagramClassFactory<IItem>.CreateBusinessObject(x.Data));

            using (var itemComponent = _componentFactory.CreateItemComponent())
            {
                // The ids reported back are those UpdateItems returns, not the ids that were sent.
                var updatedItemIds = await itemComponent.UpdateItems(userIds, items);

                return new UpdateGisMapItemsResponse
                {
                    Ids = updatedItemIds.ToArray()
                };
            }
        }

        /// <summary>
        /// Deletes the GIS-map items with the specified IDs.
        /// </summary>
        /// <param name="deleteRequest">The IDs for the GIS-map items to delete.</param>
        /// <returns>The IDs for the deleted GIS-map items.</returns>
        /// <remarks>
        /// Sample request (this request deletes a collection of GIS-map items identified by their IDs):
        ///
        ///     POST /items/delete
        ///     {
        ///         "ids": [ "f27f4c0f-d9fb-4f37-b231-a64833166f5dce", "f27f4c0f-d9fb-4f37-b231-a64833166eec" ]
        ///     }
        ///
        /// </remarks>
        [HttpPost("delete", Name = "DeleteGisMapItems")]
        public async Task<ActionResult<DeleteGisMapItemsResponse>> DeleteAsync([FromBody] DeleteGisMapItemsRequest deleteRequest)
        {
            var user = await _userAuthorization.GetUserAsync();
            var userIds = new[] { GisMapUserId.ConvertToGisMapUserId(user) };

            using (var itemComponent = _componentFactory.CreateItemComponent())
            {
                // The requested ids are passed on unchanged. The response lists only what
                // DeleteItemsByItemIds reports as deleted, so it can be shorter than the request.
                var deletedItemIds = await itemComponent.DeleteItemsByItemIds(userIds, deleteRequest.Ids);

                return new DeleteGisMapItemsResponse
                {
                    Ids = deletedItemIds.ToArray()
                };
            }
        }

        #endregion
    }

    #endregion
}
