/*
 * Serves alarm categories under /alarmCategories: a paged list, create, update by id and delete by
 * id. Each action first resolves the caller through the user authorization service and hands them
 * to the permissions manager. It then requires read access for the list, or edit-settings access
 * for changes, and answers 403 otherwise. The work itself goes to the alarm settings repository,
 * and ToDto maps each stored category to the response shape. On create and update, an
 * InvalidOperationException from the repository becomes a 400 about a clashing name and level.
 */
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCategory;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    [Microsoft.AspNetCore.Mvc.Route("/alarmCategories")]
    [OpenApiTag("Alarm Categories")]
    [Microsoft.AspNetCore.Mvc.ApiController]
    [Microsoft.AspNetCore.Authorization.Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmCategoriesController : ControllerBaseExt
    {
        /// <summary>
        /// Handed to Pagination so the generated page links point back at this controller's route.
        /// </summary>
        internal const string Resource = "/alarmCategories";

        private readonly IUserAuthorization _userAuthorization;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        private readonly IAlarmAuthorization _alarmAuthorization;
        /// <summary>
        /// Used only to call CheckUserPermissionsLoaded on the resolved user before every
        /// authorization check in this controller.
        /// </summary>
        private readonly ISecurityPermissionsManager _securityPermissionsManager;

        public AlarmCategoriesController(
            IUserAuthorization userAuthorization,
            IAlarmSettingsRepository alarmSettingsRepository,
            IAlarmAuthorization alarmAuthorization,
            ISecurityPermissionsManager securityPermissionsManager)
        {
            _userAuthorization = userAuthorization;
            _alarmSettingsRepository = alarmSettingsRepository;
            _alarmAuthorization = alarmAuthorization;
            _securityPermissionsManager = securityPermissionsManager;
        }

        /// <summary>
        /// Get the list of alarm categories.
        /// </summary>
        /// <remarks>
        /// Returns a paginated list of alarm categories.
        ///
        /// ## 🔐 Required Role
        ///
        /// - User must have at least 🔹 **Read** access to the alarms.
        /// </remarks>
        [Microsoft.AspNetCore.Mvc.HttpGet("", Name = "GetAlarmCategories")]
        [ProducesResponseType(typeof(GetAlarmCategoriesResponse), (int)System.Net.HttpStatusCode.OK)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        public async Task<ActionResult<GetAlarmCategoriesResponse>> GetAsync([Microsoft.AspNetCore.Mvc.FromQuery] GetQueryWithPagination query)
        {
            // The user is resolved and passed to the permissions manager before CanRead is asked,
            // and both happen before any repository access.
            var user = await _userAuthorization.GetUserAsync();
            _securityPermissionsManager.CheckUserPermissionsLoaded(user, true);
            // A null user skips the read check entirely and goes on to the repository query.
            if (user != null && !_alarmAuthorization.CanRead(user))
            {
                return Forbid();
            }

            // ToArray materializes the mapped page once, so Length is the number of items actually
            // returned. For example, asking for page 2 with size 10 when only 3 items remain gives
            // ItemsInCurrentPage = 3.
            var categories = _alarmSettingsRepository.GetCategories(query.Page, query.Size).Select(ToDto).ToArray();
            // Pagination builds the links from the original query, the resource path and that item
            // count. Only its Links are kept in the response.
            var response = new GetAlarmCategoriesResponse
            {
                Array = categories,
                PaginationLinks = new Pagination
                {
                    ItemsInCurrentPage = categories.Length,
                    Query = query,
                    Resource = Resource,
                }.Links
            };

            return response;
        }

        /// <summary>
        /// Update alarm category by id.
        /// </summary>
        /// <remarks>
        /// ## 🔐 Required Role
        ///
        /// - User must have 🔸 **Edit settings** permission for alarm settings.
        /// </remarks>
        [Microsoft.AspNetCore.Mvc.HttpPatch("{id}", Name = "PatchAlarmCategoryById")]
        [ProducesResponseType(typeof(PatchAlarmCategoryResponse), (int)System.Net.HttpStatusCode.OK)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.NotFound)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        public async Task<ActionResult<PatchAlarmCategoryResponse>> PatchByIdAsync(System.Guid id, [Microsoft.AspNetCore.Mvc.FromBody] PatchAlarmCategoryBody body)
        {
            // Same order as in GetAsync: resolve the user, check the permissions are loaded, then
            // require edit-settings access before touching the repository.
            var user = await _userAuthorization.GetUserAsync();
            _securityPermissionsManager.CheckUserPermissionsLoaded(user, true);
            if (user != null && !_alarmAuthorization.CanEditSettings(user))
            {
                return Forbid();
            }

            try
            {
                // Name and Level from the body go to the repository unchanged. A null result means
                // no category has this id and becomes 404, while a name and level clash surfaces
                // as InvalidOperationException.
                var entry = _alarmSettingsRepository.UpdateCategory(id, body.Name, body.Level);
                if (entry == null)
                {
                    return NotFound();
                }

                return new PatchAlarmCategoryResponse
                {
                    Data = ToDto(entry)
                };
            }
            catch (System.InvalidOperationException)
            {
                return BadRequest("", "Level and name already assigned to another category");
            }
        }

        /// <summary>
        /// Delete alarm category by id.
        /// </summary>
        /// <remarks>
        /// ## 🔐 Required Role
        ///
        /// - User must have 🔸 **Edit settings** permission for alarm settings.
        /// </remarks>
        [Microsoft.AspNetCore.Mvc.HttpDelete("{id}", Name = "DeleteAlarmCategoryById")]
        [ProducesResponseType(typeof(DeleteAlarmCategoryResponse), (int)System.Net.HttpStatusCode.OK)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.NotFound)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        public async Task<ActionResult<DeleteAlarmCategoryResponse>> DeleteByIdAsync(System.Guid id)
        {
            // Same authorization sequence as the other write actions, requiring edit-settings
            // access.
            var user = await _userAuthorization.GetUserAsync();
            _securityPermissionsManager.CheckUserPermissionsLoaded(user, true);
            if (user != null && !_alarmAuthorization.CanEditSettings(user))
            {
                return Forbid();
            }

            // DeleteCategory reports success as a bool. False maps to 404, and true returns an
            // empty DeleteAlarmCategoryResponse.
            return _alarmSettingsRepository.DeleteCategory(id) ? new DeleteAlarmCategoryResponse() : NotFound();
        }

        /// <summary>
        /// Create new alarm category.
        /// </summary>
        /// <remarks>
        /// ## 🔐 Required Role
        ///
        /// - User must have 🔸 **Edit settings** permission for alarm settings.
        ///
        /// </remarks>
        [Microsoft.AspNetCore.Mvc.HttpPost("", Name = "PostAlarmCategory")]
        [ProducesResponseType(typeof(PostAlarmCategoryResponse), (int)System.Net.HttpStatusCode.Accepted)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        public async Task<ActionResult<PostAlarmCategoryResponse>> PostAsync([Microsoft.AspNetCore.Mvc.FromBody] PostAlarmCategoryDto body)
        {
            var user = await _userAuthorization.GetUserAsync();
            _securityPermissionsManager.CheckUserPermissionsLoaded(user, true);
            if (user != null && !_alarmAuthorization.CanEditSettings(user))
            {
                return Forbid();
            }

            try
            {
                // A name and level pair that already exists makes the repository throw
                // InvalidOperationException, which the catch below turns into a 400.
                var entry = _alarmSettingsRepository.CreateCategory(body.Name, body.Level);
                // 202 Accepted is written to the response only after CreateCategory has returned,
                // matching the Accepted status declared for this action. A failed create never
                // reaches this line.
                Response.StatusCode = (int)System.Net.HttpStatusCode.Accepted;
                return new PostAlarmCategoryResponse()
                {
                    Data = ToDto(entry)
                };
            }
            catch (System.InvalidOperationException)
            {
                return BadRequest("", "A category with the same level and name already exists");
            }
        }

        /// <summary>
        /// The domain Number becomes the DTO's Level, mirroring how a request's Level is passed as
        /// the repository's level argument.
        /// </summary>
        private static AlarmCategoryDto ToDto(AlarmCategory category)
        {
            return new AlarmCategoryDto
            {
                Id = category.Id,
                Name = category.Name,
                Level = category.Number
            };
        }
    }
}
