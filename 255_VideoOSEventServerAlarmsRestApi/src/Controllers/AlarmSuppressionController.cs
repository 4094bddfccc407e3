/*
 * Exposes REST endpoints to create, change, delete and page through alarm suppression entries,
 * each tied to a source item and an expiration time. Every action first resolves the caller
 * through GetUsersOrThrowIfUnauthorized. It then passes the resulting zero-or-one user array to
 * the suppression manager, along with whether that array is empty. Unauthorized-access exceptions
 * from either step become 403 responses, and argument exceptions from the manager become 404 or
 * 400. Source identifiers are converted between REST path form and FQID form by the resource
 * converter, both when reading a POST body and when building each response DTO.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using NSwag.Annotations;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSuppression;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Alarms.Domain.AlarmDisables;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.Platform;

namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    [Route(Resource)]
    [OpenApiTag("Alarm Suppression")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmSuppressionController : ControllerBaseExt
    {
        private readonly IUserAuthorization _userAuthorization;
        private readonly ISuppressAlarmManager _suppressAlarmManager;
        private readonly IPermissionManager _permissionManager;
        private readonly IAlarmAuthorization _alarmAuthorization;
        /// <summary>
        /// Base path of this controller, also passed to Pagination so that page links point back to
        /// this route.
        /// </summary>
        internal const string Resource = "/alarmSuppression";
        private readonly IRestResourceConverter _restResourceConverter;

        public AlarmSuppressionController(IUserAuthorization userAuthorization, ISuppressAlarmManager suppressAlarmManager, IPermissionManager permissionManager, IAlarmAuthorization alarmAuthorization, IRestResourceConverter restResourceConverter)
        {
            _userAuthorization = userAuthorization;
            _suppressAlarmManager = suppressAlarmManager;
            _permissionManager = permissionManager;
            _alarmAuthorization = alarmAuthorization;
            _restResourceConverter = restResourceConverter;
        }

        [HttpPost(Name ="PostAlarmSuppression")]
        [ProducesResponseType(typeof(PostAlarmSuppressionResponse), 201)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(404)]
        public async Task<ActionResult<PostAlarmSuppressionResponse>> PostAsync([FromBody] PostAlarmSuppressionBody body)
        {
            IUser[] users;
            try
            {
                // Forbid covers only a resolved user who fails the alarm read check; with no
                // resolved user the array is empty and this call does not throw.
                users = await GetUsersOrThrowIfUnauthorized();
            }
            catch (UnauthorizedAccessException)
            {
                return Forbid();
            }

            // Turns the REST source path into a new item with a freshly generated id, and that id
            // is the one echoed back in the response.
            SuppressStatusItem item = ConvertPostAlarmSuppressionDtoBodyToSuppressStatusItem(body);

            try
            {
                // The third argument is true exactly when no user was resolved. An
                // ArgumentException from the manager is reported as 404 carrying the submitted
                // source, and an UnauthorizedAccessException as 403.
                _suppressAlarmManager.AddSuppressStatusItems(
                    new List<SuppressStatusItem>()
                        {
                            item
                        }
                    , users
                    , users.Length == 0);
            }
            catch (ArgumentException _)
            {
                return NotFound(body.Source);
            }
            catch (UnauthorizedAccessException _)
            {
                return Forbid();
            }

            // The returned object carries no status code of its own, so the 201 set on the
            // response is what the client receives instead of the default 200.
            Response.StatusCode = 201;
            return new PostAlarmSuppressionResponse
            {
                Data = new AlarmSuppressionDto
                {
                    Id = item.SuppressStatusItemId,
                    Source = GetSource(item.SourceId),
                    ExpirationTime = item.Time,
                    Comment = item.Comment
                }
            };
        }

        [HttpPatch("{id}", Name = "PatchAlarmSuppression")]
        [ProducesResponseType(typeof(PatchAlarmSuppressionResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(404)]
        public async Task<ActionResult<PatchAlarmSuppressionResponse>> PatchAsync(Guid id, [FromBody] PatchAlarmSuppressionBody body)
        {
            IUser[] users;
            try
            {
                users = await GetUsersOrThrowIfUnauthorized();
            }
            catch (UnauthorizedAccessException)
            {
                return Forbid();
            }

            SuppressStatusItem item;
            try
            {
                // Fetching the stored item first lets a missing id, signalled by
                // ArgumentException, become 404 and a permission failure become 403 before
                // anything is changed.
                item = _suppressAlarmManager.TryGetExistingSuppressStatusItem(id, users, users.Length == 0);
            }
            catch (UnauthorizedAccessException)
            {
                return Forbid();
            }
            catch (ArgumentException)
            {
                return NotFound(id);
            }

            // Both fields are replaced with the body's values as they stand; nothing from the
            // stored item is merged in.
            item.Comment = body.Comment;
            item.Time = body.ExpirationDate;
                    
            // The changed item goes back to the manager with the same user array and flag used for
            // the lookup.
            _suppressAlarmManager.ModifySuppressStatusItem(
                item
                , users
                , users.Length == 0);

            Response.StatusCode = 200;
            return new PatchAlarmSuppressionResponse
            {
                Data = new AlarmSuppressionDto
                {
                    Id = item.SuppressStatusItemId,
                    Source = GetSource(item.SourceId),
                    ExpirationTime = item.Time,
                    Comment = item.Comment
                }
            };
        }

        [HttpDelete("{id}", Name = "DeleteAlarmSuppressionById")]
        [ProducesResponseType(typeof(DeleteAlarmSuppressionResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(404)]
        public async Task<ActionResult<DeleteAlarmSuppressionResponse>> DeleteByIdAsync(Guid id)
        {
            IUser[] users;
            try
            {
                users = await GetUsersOrThrowIfUnauthorized();
            }
            catch (UnauthorizedAccessException)
            {
                return Forbid();
            }

            try
            {
                // The result is discarded, because this call only confirms that the id exists and
                // is reachable for the caller, so 404 or 403 is returned before deletion is
                // attempted.
                _suppressAlarmManager.TryGetExistingSuppressStatusItem(id, users, users.Length == 0);
            }
            catch (UnauthorizedAccessException)
            {
                return Forbid();
            }
            catch (ArgumentException _)
            {
                return NotFound(id);
            }

            _suppressAlarmManager.DeleteSuppressStatusItem(id, users, users.Length == 0);

            Response.StatusCode = 200;
            return new DeleteAlarmSuppressionResponse();
        }

        [HttpGet]
        [ProducesResponseType(typeof(GetAlarmSuppressionResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(400)]
        [ProducesResponseType(403)]
        public async Task<ActionResult<GetAlarmSuppressionResponse>> GetAsync([FromQuery] GetAlarmsSuppressionQuery query)
        {
            IUser[] users;
            try
            {
                users = await GetUsersOrThrowIfUnauthorized();
            }
            catch (UnauthorizedAccessException)
            {
                return Forbid();
            }

            // Turns the optional source.id query value into operator/value filter entries;
            // sourceFilter is null when there is nothing to filter on.
            var sourceFilter = FiltersBySourceIdValidator.GetFilterBySourceId(_restResourceConverter, query.SourceId);
            // Only the EqualTo entry is used, and SingleOrDefault throws if more than one EqualTo
            // entry is present.
            var sourceFilterValue = sourceFilter?.SingleOrDefault(f => f.Key == Operator.EqualTo);

            ReadOnlyCollection<SuppressStatusItem> allSuppressStatusItems;
            try
            {
                // With an EqualTo value, its text is parsed as a Guid and only that source's items
                // are loaded; otherwise every item available to the caller is loaded. An
                // ArgumentException from the manager becomes a 400 keyed on source.id.
                allSuppressStatusItems = sourceFilterValue?.Value != null
                    ? _suppressAlarmManager.GetSuppressStatusItemsForSource(Guid.Parse(sourceFilterValue.Value.Value.ToString()), users, users.Length == 0)
                    : _suppressAlarmManager.GetSuppressStatusItems(users, users.Length == 0);
            }
            catch (ArgumentException _)
            {
                return BadRequest("source.id", "Invalid source format or unknown source.");
            }
            catch (UnauthorizedAccessException)
            {
                return Forbid();
            }

            // Paging happens in memory after the full load: Page 2 with Size 10 skips 20 items and
            // returns items 20 to 29, or fewer at the end. Pagination builds its links from the
            // query, the count of all loaded items and the Resource path.
            return new GetAlarmSuppressionResponse
            {
                Array = allSuppressStatusItems
                    .Skip(query.Page * query.Size)
                    .Take(query.Size)
                    .Select(x=>new AlarmSuppressionDto { Id = x.SuppressStatusItemId, Source = GetSource(x.SourceId), ExpirationTime = x.Time, Comment = x.Comment }).ToArray(),
                PaginationLinks = new Pagination
                {
                    Query = query,
                    ItemsInCurrentPage = allSuppressStatusItems.Count,
                    Resource = Resource
                }.Links,
            };

        }

        /// <summary>
        /// With no resolved user, returns an empty array and skips the read check. Otherwise
        /// returns a one-element array holding the user, after checking CanRead. A user who fails
        /// CanRead causes UnauthorizedAccessException, which every action turns into 403. The
        /// array's length also supplies the flag each action passes to the manager.
        /// </summary>
        private async Task<IUser[]> GetUsersOrThrowIfUnauthorized()
        {
            IUser user = await _userAuthorization.GetUserAsync();
            IUser[] assignedToEvaluatedForTheseUsers = user == null ? Array.Empty<IUser>() : new[] { user };
            if (user != null && !_alarmAuthorization.CanRead(assignedToEvaluatedForTheseUsers))
            {
                throw new UnauthorizedAccessException();
            }
            return assignedToEvaluatedForTheseUsers;
        }

        /// <summary>
        /// Maps a stored source Guid to its REST resource path by way of its FQID, the reverse of
        /// the conversion done for POST bodies.
        /// </summary>
        private string GetSource(Guid argSourceId)
        {
            FQID sourceFqid = _restResourceConverter.GetFQID(argSourceId.ToString());
            var restResourcePath = _restResourceConverter.GetRestResourcePath(sourceFqid);
            return restResourcePath;
        }

        /// <summary>
        /// Returns null when the source path cannot be resolved to an FQID. Otherwise it builds an
        /// item with a new Guid id, the FQID's object id in both Guid and string form, the
        /// requested expiration time and the comment.
        /// </summary>
        private SuppressStatusItem ConvertPostAlarmSuppressionDtoBodyToSuppressStatusItem(PostAlarmSuppressionBody dto)
        {
            FQID fqid = _restResourceConverter.GetFQID(dto.Source);
            if (fqid == null)
                return null;

            return new SuppressStatusItem(Guid.NewGuid(), fqid.ObjectId, fqid.ObjectIdString, dto.ExpirationTime) { Comment = dto.Comment };
        }
    }
}
