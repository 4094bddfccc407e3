/*
 * Answers the maps REST routes under /maps for bearer-authenticated callers. Each action hands
 * ReadAsync a function that queries the visual element manager. ReadAsync first resolves the
 * caller to a single user, then runs the function and turns the manager's fault reasons into 404
 * or 403. List routes page the manager's full result in memory, after any filtering.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.RestApi
{
    /// <summary>
    /// The four GET routes of the maps REST client. The maps are the top-level map elements (no
    /// owner); a map's visual items are the elements it owns. An element that does not exist or
    /// is marked for deletion is 404, one the user may not see 403.
    /// </summary>
    [Route(Resource)]
    [ApiController]
    [Microsoft.AspNetCore.Authorization.Authorize(AuthenticationSchemes = "Bearer")]
    public class MapsController : ControllerBase
    {
        /// <summary>
        /// Resource serves both as the route template and as the base of the map list's pagination
        /// links.
        /// </summary>
        internal const string Resource = "/maps";
        private readonly IVisualElementManager _visualElementManager;
        private readonly IUserAuthorization _userAuthorization;

        public MapsController(IVisualElementManager visualElementManager, IUserAuthorization userAuthorization)
        {
            _visualElementManager = visualElementManager ?? throw new ArgumentNullException(nameof(visualElementManager));
            _userAuthorization = userAuthorization ?? throw new ArgumentNullException(nameof(userAuthorization));
        }

        [HttpGet("{id}")]
        public Task<ActionResult<GetMapResponse>> GetByIdAsync(Guid id)
        {
            // An empty owner id asks for a top-level element, which is what a map is here.
            return ReadAsync(users => new GetMapResponse { Data = VisualElementDto.From(_visualElementManager.GetElement(users, id.ToString(), string.Empty)) });
        }

        [HttpGet]
        public Task<ActionResult<GetMapsResponse>> GetAsync([FromQuery] GetQueryWithPagination query)
        {
            return ReadAsync(users =>
            {
                // Only top-level elements of the Map type are kept, and paging applies after this
                // filter, so page sizes count maps only.
                var maps = Page(_visualElementManager.GetAllElements(users, string.Empty).Where(e => e.ID.Type == VisualElementObjectTypes.Map), query);
                // Pagination receives the number of items on this page together with the query to
                // build its links.
                return new GetMapsResponse { Array = maps, PaginationLinks = new Pagination { ItemsInCurrentPage = maps.Length, Query = query, Resource = Resource }.Links };
            });
        }

        [HttpGet("{mapId}/visualItems/{itemId}")]
        public Task<ActionResult<GetVisualItemResponse>> GetVisualItemOnMapByIdAsync(Guid mapId, Guid itemId)
        {
            // The map id is passed as the item's owner id.
            return ReadAsync(users => new GetVisualItemResponse { Data = VisualElementDto.From(_visualElementManager.GetElement(users, itemId.ToString(), mapId.ToString())) });
        }

        [HttpGet("{mapId}/visualItems")]
        public Task<ActionResult<GetVisualItemsResponse>> GetVisualItemsOnMapAsync(Guid mapId, [FromQuery] GetQueryWithPagination query)
        {
            return ReadAsync(users =>
            {
                var items = Page(_visualElementManager.GetAllElements(users, mapId.ToString()), query);
                // Links for visual items are rooted at the map's own visualItems path rather than
                // at /maps.
                return new GetVisualItemsResponse { Array = items, PaginationLinks = new Pagination { ItemsInCurrentPage = items.Length, Query = query, Resource = $"{Resource}/{mapId}/visualItems" }.Links };
            });
        }

        private static VisualElementDto[] Page(System.Collections.Generic.IEnumerable<VisualElement> elements, GetQueryWithPagination query)
        {
            // Pages are zero-based: Page 2 with Size 10 skips 20 elements and returns elements 21
            // to 30. Size 0 always gives an empty array.
            return elements.Skip(query.Page * query.Size).Take(query.Size).Select(VisualElementDto.From).ToArray();
        }

        private async Task<ActionResult<T>> ReadAsync<T>(Func<IUser[], T> read)
        {
            // The user is resolved outside the try, so a failure there is never turned into 404 or
            // 403.
            var users = new[] { await _userAuthorization.GetUserAsync() };
            try
            {
                // read runs synchronously, and its result converts implicitly to ActionResult<T>.
                return read(users);
            }
            catch (MapServiceFaultException ex) when (ex.ErrorReason == MapFaultType.InvalidID || ex.ErrorReason == MapFaultType.MarkedForDeletion)
            {
                // Both an unknown id and an element marked for deletion answer 404.
                return NotFound();
            }
            catch (MapServiceFaultException ex) when (ex.ErrorReason == MapFaultType.InsufficientRights)
            {
                // Other fault reasons and all other exceptions propagate unchanged.
                return StatusCode(403);
            }
        }
    }
}
