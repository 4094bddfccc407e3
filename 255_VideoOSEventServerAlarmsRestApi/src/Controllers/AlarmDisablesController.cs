/*
 * Serves the REST endpoints that list, fetch, create or replace, and delete alarm disables, which
 * are records that suppress chosen event types for one source until an expiration time. Each
 * handler first asks _userAuthorization for the caller. A null caller becomes an empty users
 * array, and that is passed to _disableAlarmManager as isAdmin true. A real caller must pass
 * CanRead for reads, CanDisable on the source for PUT, and both for DELETE. Stored
 * DisableAlarmItem records are read with the "en-US" locale and shaped by ToDto. POST forwards to
 * PUT with a fresh Guid, so creation and replacement share one validation path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using NSwag.Annotations;
using VideoOS.EventServer.Alarms.Domain.AlarmDisables;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDisables;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.Platform;

namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    [Route(Resource)]
    [OpenApiTag("Alarm Disables")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmDisablesController : ControllerBase
    {
        /// <summary>
        /// Lists the disables the caller can see, optionally narrowed to one source, then returns
        /// one page of them as DTOs.
        /// </summary>
        [ProducesResponseType(typeof(GetAlarmDisablesResponse), 200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [HttpGet("", Name = "GetAlarmDisables")]
        public async Task<ActionResult<GetAlarmDisablesResponse>> GetAsync([FromQuery] GetAlarmsDisablesQuery query)
        {
            // Stays as the default pair, whose Value is null, when no Equals filter on the source
            // id is supplied, which selects the unfiltered branch below.
            KeyValuePair<Common.Domain.Communication.Operator, object> source;

            VideoOS.Common.UserAuthentication.IUser[] users;
            try
            {
                users = await GetUsersOrThrowIfUnauthorized();
            }
            catch (UnauthorizedAccessException)
            {
                return Forbid();
            }

            // The result may be null, which is why the lookup below uses the null-conditional
            // operator and falls back to the default pair.
            var sourceIdOrListQuery = FiltersBySourceIdValidator.GetFilterBySourceId(_restResourceConverter, query.SourceId);
            
            source =
                sourceIdOrListQuery?
                    .SingleOrDefault(
                        f => f.Key == Common.Domain.Communication.Operator.Equals)
                ?? default(KeyValuePair<Common.Domain.Communication.Operator, object>);

            Common.Domain.Items.DisableAlarmItem[] disableAlarmsItems;

            try
            {
                // An ArgumentException from the manager becomes a 400 on source.id, and an
                // UnauthorizedAccessException becomes a 403.
                disableAlarmsItems = (source.Value != null
                    ? _disableAlarmManager.GetDisableAlarmItemsForSource(Guid.Parse(source.Value.ToString()),
                        users,
                        "en-US",
                        isAdmin: users.Length == 0)
                    : _disableAlarmManager.GetDisableAlarmItems(users, "en-US", isAdmin: users.Length == 0)).ToArray();
            }
            catch (ArgumentException)
            {
                return BadRequest("source.id", "Invalid source format or unknown source.");
            }
            catch (UnauthorizedAccessException)
            {
                return Forbid();
            }

            // Paging is applied in memory after the full list is loaded; for example, Page 2 and
            // Size 10 skip 20 items and return items 20 to 29, or an empty array past the end.
            var result = new GetAlarmDisablesResponse
            {
                Array = disableAlarmsItems
                .Skip(query.Page * query.Size)
                .Take(query.Size)
                .Select(ToDto)
                .ToArray(),
                PaginationLinks = new Pagination
                {
                    ItemsInCurrentPage = disableAlarmsItems.Length,
                    Query = query,
                    Resource = Resource
                }.Links
            };

            return result;
        }

        [ProducesResponseType(typeof(GetAlarmDisableResponse), 200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(404)]
        [HttpGet("{id}", Name = "GetAlarmDisableById")]
        public async Task<ActionResult<GetAlarmDisableResponse>> GetAsync(Guid id)
        {
            VideoOS.Common.UserAuthentication.IUser[] users;
            try
            {
                users = await GetUsersOrThrowIfUnauthorized();
            }
            catch (UnauthorizedAccessException)
            {
                return Forbid();
            }

            // Returns 404 both for an unknown id and for an id the caller's filtered list does not
            // contain.
            var disable = GetById(users, id, isAdmin: users.Length == 0);
            return disable == null
                ? NotFound()
                : new GetAlarmDisableResponse
                {
                    Data = ToDto(disable)
                };
        }

        /// <summary>
        /// The checks run in a fixed order: the source must resolve, the caller must be allowed to
        /// disable it, at least one event type is required, and an existing disable with this id
        /// must keep its source. Only after all of these are the event types resolved and the item
        /// written.
        /// </summary>
        [ProducesResponseType(typeof(PostPutAlarmDisableResponse), 200)]
        [ProducesResponseType(404)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(400)]
        [HttpPut("{id}", Name = "PutAlarmDisableById")]
        public async Task<ActionResult<PostPutAlarmDisableResponse>> PutByIdAsync(Guid id, [FromBody] SimpleAlarmDisableDto body)
        {
            var user = await _userAuthorization.GetUserAsync();
            // There is no CanRead check here, so a non-null caller needs only CanDisable on the
            // source.
            var users = user is null ? Array.Empty<VideoOS.Common.UserAuthentication.IUser>() : new[] { user };

            var source = _restResourceConverter.GetFQID(body.Source);
            if (source == null)
            {
                return BadRequest("source", "Invalid device");
            }

            if (users.Length != 0 && !_alarmAuthorization.CanDisable(users, source))
            {
                return Forbid();
            }

            if (body.DisabledEventTypes.Length == 0)
            {
                return BadRequest("disabledEventTypes", "Empty array");
            }

            var existingDisable = GetById(users, id, isAdmin: users.Length == 0);
            // Moving a disable to a different source is rejected; a missing item is treated as a
            // new one under this id.
            if (existingDisable != null && source.ObjectId != existingDisable.SourceId)
            {
                return BadRequest("source", "Invalid source for this disable");
            }

            // The IDs returned from the category lookup and the IDs passed back through the out
            // parameter are joined into one list, so both kinds of entry are resolved in the loop.
            var allEventTypeIds = _disableAlarmManager.GetEventTypeIdsFromEventCategoryIds(body.DisabledEventTypes, out var eventTypeIds)
                .Concat(eventTypeIds)
                .ToList();
            var allEventTypes = new List<EventType>();
            foreach (var eventTypeId in allEventTypeIds)
            {
                try
                {
                    allEventTypes.Add(_configFilterManager.GetEventType(eventTypeId));
                }
                catch (KeyNotFoundException)
                {
                    // The first ID that cannot be resolved stops the request with a 400 that names
                    // that ID, and nothing is written.
                    return BadRequest("disabledEventTypes", $"Invalid event type: {eventTypeId}");
                }
            }
            
            // An Unspecified kind is marked as UTC here, because ToUniversalTime would otherwise
            // treat it as local time and shift it by the server's offset.
            if (body.ExpirationTime.Kind == DateTimeKind.Unspecified)
            {
                body.ExpirationTime = DateTime.SpecifyKind(body.ExpirationTime, DateTimeKind.Utc);
            }
            
            // A Local time is converted; for example, 10:00 at UTC+2 is stored as 08:00Z.
            body.ExpirationTime = body.ExpirationTime.ToUniversalTime(); 
            
            var disable = new DisableAlarmItem(id, source.ObjectId, TryGetName(source), body.ExpirationTime,
                allEventTypes) { Comment = body.Comment };

            // For PUT this writes under the caller's id; for POST it writes under the new Guid
            // from PostAsync.
            _disableAlarmManager.ModifyDisableAlarmItem(disable, users, isAdmin: users.Length == 0);

            // The item is read back so the response shows the stored state, including
            // AvailableEventTypes, which the request does not supply.
            var dto = new PostPutAlarmDisableResponse
            {
                Data = ToDto(GetById(users, id, isAdmin: user is null))
            };

            return dto;
        }

        [ProducesResponseType(typeof(DeleteAlarmDisableResponse), 200)]
        [ProducesResponseType(404)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(400)]
        [HttpDelete("{id}", Name = "DeleteAlarmDisableById")]
        public async Task<ActionResult<DeleteAlarmDisableResponse>> DeleteByIdAsync(Guid id)
        {
            VideoOS.Common.UserAuthentication.IUser[] users;
            try
            {
                users = await GetUsersOrThrowIfUnauthorized();
            }
            catch (UnauthorizedAccessException)
            {
                return Forbid();
            }

            var disable = GetById(users, id, isAdmin: users.Length == 0);
            if (disable == null)
            {
                return NotFound();
            }

            // The stored SourceId is resolved to an FQID so the CanDisable check uses the same
            // source the disable was created for.
            var source = _fqidProvider.GetFQID(disable.SourceId);
            if (users.Length != 0 && !_alarmAuthorization.CanDisable(users, source))
            {
                return Forbid();
            }

            // isAdmin is passed as true for a null user, as in the other calls.
            _disableAlarmManager.DeleteDisableAlarmItem(disable.SourceId, id, users, isAdmin: users.Length == 0);

            var dto = new DeleteAlarmDisableResponse();

            return dto;
        }

        [ProducesResponseType(typeof(PostPutAlarmDisableResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(400)]
        [HttpPost("", Name = "PostAlarmDisable")]
        public async Task<ActionResult<PostPutAlarmDisableResponse>> PostAsync([FromBody] SimpleAlarmDisableDto body) =>
            await PutByIdAsync(Guid.NewGuid(), body);

        /// <summary>
        /// Wraps a single field error in a ModelStateDictionary, so the 400 body keys the message
        /// by the offending field name.
        /// </summary>
        private BadRequestObjectResult BadRequest(string key, string reason)
        {
            var modelState = new ModelStateDictionary();

            modelState.AddModelError(key, reason);

            return BadRequest(modelState);
        }

        /// <summary>
        /// Falls back to a text that contains the object id when the item repository has no entry
        /// or the entry has no name.
        /// </summary>
        private string TryGetName(FQID source)
        {
            return _itemStatus.GetItem(source.ObjectId)?.Name ?? $"Unknown name ({source.ObjectId})";
        }

        /// <summary>
        /// Converts the source id into a REST resource path and reduces both event type lists to
        /// their IDs.
        /// </summary>
        private AlarmDisableDto ToDto(DisableAlarmItem disableAlarmItem)
        {
            return new AlarmDisableDto
            {
                Id = disableAlarmItem.DisableAlarmItemId,
                Source = _restResourceConverter.GetRestResourcePath(_fqidProvider.GetFQID(disableAlarmItem.SourceId)),
                Comment = disableAlarmItem.Comment,
                DisabledEventTypes = disableAlarmItem.EventTypes.Select(e => e.ID).ToArray(),
                EnabledEventTypes =
                    disableAlarmItem.AvailableEventTypes.Select(e => e.ID).ToArray(),
                ExpirationTime = disableAlarmItem.Time
            };
        }

        /// <summary>
        /// Loads every disable visible to the users with the "en-US" locale and scans for the id,
        /// giving null when none matches.
        /// </summary>
        private DisableAlarmItem GetById(VideoOS.Common.UserAuthentication.IUser[] userIds, Guid id, bool isAdmin = false)
        {
            return _disableAlarmManager.GetDisableAlarmItems(userIds, "en-US", isAdmin: isAdmin)
                .FirstOrDefault(x => x.DisableAlarmItemId == id);
        }

        /// <summary>
        /// A null user returns an empty array and skips the CanRead check. Callers turn the
        /// UnauthorizedAccessException into Forbid.
        /// </summary>
        private async Task<VideoOS.Common.UserAuthentication.IUser[]> GetUsersOrThrowIfUnauthorized()
        {
            VideoOS.Common.UserAuthentication.IUser user = await _userAuthorization.GetUserAsync();
            var users = user is null ? Array.Empty<VideoOS.Common.UserAuthentication.IUser>() : new[] { user };

            if (user is not null && !_alarmAuthorization.CanRead(users))
            {
                throw new UnauthorizedAccessException();
            }

            return users;
        }


        /// <summary>
        /// Used both as the controller route and as the base path for the pagination links.
        /// </summary>
        internal const string Resource = "/alarmDisables";

        private readonly IUserAuthorization _userAuthorization;
        private readonly IDisableAlarmManager _disableAlarmManager;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly IRestResourceConverter _restResourceConverter;
        private readonly IFullyQualifiedIdentifierProvider _fqidProvider;
        private readonly IConfigFilterManager _configFilterManager;
        private readonly IItemRepository _itemStatus;

        public AlarmDisablesController(
            IUserAuthorization userAuthorization,
            IDisableAlarmManager disableAlarmManager,
            IAlarmAuthorization alarmAuthorization,
            IRestResourceConverter restResourceConverter,
            IFullyQualifiedIdentifierProvider fqidProvider,
            IConfigFilterManager configFilterManager,
            IItemRepository itemStatus)
        {
            _userAuthorization = userAuthorization;
            _disableAlarmManager = disableAlarmManager;
            _alarmAuthorization = alarmAuthorization;
            _restResourceConverter = restResourceConverter;
            _fqidProvider = fqidProvider;
            _configFilterManager = configFilterManager;
            _itemStatus = itemStatus;
        }
    }
}
