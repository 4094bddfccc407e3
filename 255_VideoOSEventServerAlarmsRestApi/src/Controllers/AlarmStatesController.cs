/*
 * Exposes the /alarmStates REST resource over IAlarmSettingsRepository. Clients get a paged list
 * of states plus create, update and delete by Guid. Each action resolves the caller with
 * IUserAuthorization and checks IAlarmAuthorization: the list needs read rights and the three
 * writes need settings-edit rights, and a resolved user lacking them gets 403 before the
 * repository is touched. The repository reports conflicts with InvalidOperationException, which
 * the write actions translate into HTTP errors. A clash on create or update becomes a 400 tied to
 * the level field, while a failing delete becomes 403. States leave the controller only through
 * ToDto, which exposes the domain Number as Level.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmState;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;
using NSwag.Annotations;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    /// <summary>
    /// Provides API access to manage alarm states.
    /// </summary>
    [Route("/alarmStates")]
    [OpenApiTag("Alarm States")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmStatesController : ControllerBaseExt
    {
        /// <summary>
        /// Base path passed to Pagination for the page links; it must stay equal to the Route
        /// attribute.
        /// </summary>
        internal const string Resource = "/alarmStates";
        private readonly IUserAuthorization _userAuthorization;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        private readonly IAlarmAuthorization _alarmAuthorization;

        /// <summary>
        /// AlarmStatesController constructor
        /// </summary>
        /// <param name="userAuthorization"></param>
        /// <param name="alarmSettingsRepository"></param>
        /// <param name="alarmAuthorization"></param>
        public AlarmStatesController(IUserAuthorization userAuthorization, IAlarmSettingsRepository alarmSettingsRepository, IAlarmAuthorization alarmAuthorization)
        {
            _userAuthorization = userAuthorization;
            _alarmSettingsRepository = alarmSettingsRepository;
            _alarmAuthorization = alarmAuthorization;
        }

        /// <summary>
        /// List alarm states.
        /// </summary>
        /// <returns></returns>
        [HttpGet("", Name = "GetAlarmStates")]
        [ProducesResponseType(typeof(GetAlarmStatesResponse), (int)System.Net.HttpStatusCode.OK)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        public async Task<ActionResult<GetAlarmStatesResponse>> GetAsync([FromQuery] GetQueryWithPagination query)
        {
            // A user returned without read rights gets 403 before the repository is queried.
            var userValidation = await _userAuthorization.GetUserAsync();
            if (userValidation != null && !_alarmAuthorization.CanRead(userValidation))
            {
                return Forbid();
            }

            // Page and Size are handed to GetStates unchanged, and each returned state is mapped
            // with ToDto.
            var states = _alarmSettingsRepository.GetStates(query.Page, query.Size).Select(ToDto).ToArray();

            var currentStates = states.Length;
            // ItemsInCurrentPage is the number of states actually returned; for example, 3 when a
            // Size of 20 reaches only the last three states. It goes into Pagination together with
            // the query and Resource to build the links.
            var result = new GetAlarmStatesResponse { Array = states, PaginationLinks = new Pagination { ItemsInCurrentPage = currentStates, Query = query, Resource = Resource }.Links };

            return new ActionResult<GetAlarmStatesResponse>(result);
        }

        /// <summary>
        /// Update a state by its ID.
        /// </summary>
        /// <param name="id">State ID</param>
        /// <param name="body"></param>
        /// <returns></returns>
        [HttpPatch("{id}", Name = "PatchAlarmStateById")]
        [ProducesResponseType(typeof(PatchAlarmStateResponse), (int)System.Net.HttpStatusCode.OK)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.NotFound)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        public async Task<ActionResult<PatchAlarmStateResponse>> PatchByIdAsync(Guid id, [FromBody] PatchAlarmStateBody body)
        {
            // Updating, deleting and creating states all require the settings-edit right instead
            // of the read right used by the list.
            var userValidation = await _userAuthorization.GetUserAsync();
            if (userValidation != null && !_alarmAuthorization.CanEditSettings(userValidation))
            {
                return Forbid();
            }

            try
            {
                // Name and Level from the body both go to UpdateState; a null result means no
                // state has this id and becomes 404.
                var state = _alarmSettingsRepository.UpdateState(id, body.Name, body.Level);
                if (state == null)
                {
                    return NotFound();
                }

                var response = new PatchAlarmStateResponse { Data = ToDto(state) };
                return response;
            }
            catch (InvalidOperationException)
            {
                // Any InvalidOperationException from UpdateState is reported as a 400 on the level
                // field, using the two-argument BadRequest that takes a field name and a message,
                // with the message saying another state already holds the level.
                return BadRequest("level", "Level already assigned to another state");                
            }
        }

        /// <summary>
        /// Delete state by its ID.
        /// </summary>
        /// <param name="id">State ID</param>
        /// <returns></returns>
        [HttpDelete("{id}", Name = "DeleteAlarmStateById")]
        [ProducesResponseType(typeof(DeleteAlarmStateResponse), (int)System.Net.HttpStatusCode.OK)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.NotFound)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        public async Task<ActionResult<DeleteAlarmStateResponse>> DeleteByIdAsync(Guid id)
        {
            var userValidation = await _userAuthorization.GetUserAsync();
            if (userValidation != null && !_alarmAuthorization.CanEditSettings(userValidation))
            {
                return Forbid();
            }

            try
            {
                // DeleteState returns false for an id it did not remove, which becomes 404.
                var removed = _alarmSettingsRepository.DeleteState(id);
                return removed ? new ActionResult<DeleteAlarmStateResponse>(new DeleteAlarmStateResponse()) : NotFound();

            }
            catch (InvalidOperationException)
            {
                // An InvalidOperationException from DeleteState is answered with 403, unlike
                // create and update, which answer the same exception type with 400.
                return Forbid();
            }
        }

        /// <summary>
        /// Create an alarm state.
        /// </summary>
        /// <returns></returns>
        [HttpPost("", Name = "PostAlarmState")]
        [ProducesResponseType(typeof(PostAlarmStateResponse), (int)System.Net.HttpStatusCode.Accepted)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        public async Task<ActionResult<PostAlarmStateResponse>> PostAsync([FromBody] PostAlarmStateDto body)
        {
            var userValidation = await _userAuthorization.GetUserAsync();
            if (userValidation != null && !_alarmAuthorization.CanEditSettings(userValidation))
            {
                return Forbid();
            }

            try
            {
                // CreateState chooses the new state's id, and the response is built from the
                // returned state, so clients see the repository's values rather than an echo of
                // the body.
                var state = _alarmSettingsRepository.CreateState(body.Name, body.Level);

                // Send with http status code "202 Accepted" to tell the Rest clients we havn't created any resource - cause we havn't.
                // Its still in a holding location.
                Response.StatusCode = (int)System.Net.HttpStatusCode.Accepted;
                var response = new PostAlarmStateResponse { Data = ToDto(state) };

                return response;
            }
            catch (InvalidOperationException)
            {
                // Any InvalidOperationException from CreateState becomes a 400 on the level field,
                // saying a state with the same level exists.
                return BadRequest("level", "A state with the same level already exists.");
            }
        }

        /// <summary>
        /// Maps a domain state to its DTO; the domain Number appears as Level, the same name
        /// clients use when sending create and patch bodies.
        /// </summary>
        private static AlarmStateDto ToDto(AlarmState state)
        {
            return new AlarmStateDto
            {
                Id = state.Id,
                Name = state.Name,
                Level = state.Number
            };
        }
    }
}
