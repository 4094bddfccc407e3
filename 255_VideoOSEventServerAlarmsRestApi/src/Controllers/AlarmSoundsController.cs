/*
 * Serves the /alarmSounds REST resource, backed by ISoundManager. Clients can list sounds page by
 * page, fetch or delete one by Guid, and upload a new one. Each action first resolves the caller
 * through IUserAuthorization and checks IAlarmAuthorization: the two GET actions need read rights,
 * and DELETE and POST need settings-edit rights. When the resolved user lacks the right, the
 * action returns 403 before the sound manager is touched. Domain sounds become AlarmSoundDto
 * through the shared ToDto helper, which reads the audio as Base64, so both GET actions return
 * sound content while POST echoes back only id and name.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Sound;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSound;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;
using NSwag.Annotations;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    /// <summary>
    /// Provides API access to manage alarm sound.
    /// </summary>
    [Route("/alarmSounds")]
    [OpenApiTag("Alarm Sounds")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmSoundsController : ControllerBase
    {
        /// <summary>
        /// Base path handed to Pagination so the generated page links point back at this
        /// controller; it matches the Route attribute, and the two must change together.
        /// </summary>
        internal const string Resource = "/alarmSounds";
        private readonly IUserAuthorization _userAuthorization;
        private readonly ISoundManager _soundManager;
        private readonly IAlarmAuthorization _alarmAuthorization;

        /// <summary>
        /// Alarm sound controller constructor
        /// </summary>
        /// <param name="userAuthorization"></param>
        /// <param name="soundManager"></param>
        /// <param name="alarmAuthorization"></param>
        public AlarmSoundsController(IUserAuthorization userAuthorization, ISoundManager soundManager, IAlarmAuthorization alarmAuthorization)
        {
            _userAuthorization = userAuthorization;
            _soundManager = soundManager;
            _alarmAuthorization = alarmAuthorization;
        }

        /// <summary>
        /// List all sounds.
        /// </summary>
        /// <returns></returns>
        [HttpGet("", Name = "GetAlarmSounds")]
        [ProducesResponseType(typeof(GetAlarmSoundsResponse), (int)System.Net.HttpStatusCode.OK)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        public async Task<ActionResult<GetAlarmSoundsResponse>> GetAsync([FromQuery] GetQueryWithPagination query)
        {
            // The caller is resolved on every request; a user returned without read rights ends
            // the request with 403 before any sound is loaded.
            var userValidation = await _userAuthorization.GetUserAsync();
            if (userValidation != null && !_alarmAuthorization.CanRead(userValidation))
            {
                return Forbid();
            }

            // Page and Size from the query go straight to the sound manager, and each result
            // passes through ToDto, which reads its audio as Base64, so a page of sounds carries
            // their full content.
            var sounds = _soundManager.GetSounds(query.Page, query.Size).Select(ToDto).ToArray();

            // The count of items actually returned, not the requested Size, is given to
            // Pagination; for example, a Size of 10 that yields 4 sounds reports 4 items, together
            // with the query and Resource used to build the links.
            var currentSounds = sounds.Length;
            var result = new GetAlarmSoundsResponse { Array = sounds, PaginationLinks = new Pagination { ItemsInCurrentPage = currentSounds, Query = query, Resource = Resource }.Links };

            return new ActionResult<GetAlarmSoundsResponse>(result);
        }

        /// <summary>
        /// Get sound by its ID.
        /// </summary>
        /// <param name="id">Alarm sound ID</param>
        /// <returns></returns>
        [HttpGet("{id}", Name = "GetAlarmSoundById")]
        [ProducesResponseType(typeof(GetAlarmSoundResponse), (int)System.Net.HttpStatusCode.OK)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.NotFound)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        public async Task<ActionResult<GetAlarmSoundResponse>> GetByIdAsync(Guid id)
        {
            var userValidation = await _userAuthorization.GetUserAsync();
            if (userValidation != null && !_alarmAuthorization.CanRead(userValidation))
            {
                return Forbid();
            }

            // A null result means no sound has this id and maps to 404; a found sound has its
            // audio read in ToDto.
            var sound = _soundManager.DownloadSound(id);
            if (sound == null)
            {
                return NotFound();
            }

            var response = new GetAlarmSoundResponse { Data = ToDto(sound) };

            return response;
        }

        /// <summary>
        /// Delete sound by its ID.
        /// </summary>
        /// <param name="id">Alarm sound ID</param>
        /// <returns></returns>
        [HttpDelete("{id}", Name = "DeleteAlarmSoundById")]
        [ProducesResponseType(typeof(DeleteAlarmSoundResponse), (int)System.Net.HttpStatusCode.OK)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.NotFound)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        public async Task<ActionResult<DeleteAlarmSoundResponse>> DeleteByIdAsync(Guid id)
        {
            var userValidation = await _userAuthorization.GetUserAsync();
            // Deleting needs the settings-edit right, which is stricter than the read right the
            // GET actions check.
            if (userValidation != null && !_alarmAuthorization.CanEditSettings(userValidation))
            {
                return Forbid();
            }

            try
            {
                // The caller is passed to RemoveSound as a one-element array; a false result means
                // nothing was removed and becomes 404.
                var removed = _soundManager.RemoveSound(id, new[] { userValidation });
                return removed ? new ActionResult<DeleteAlarmSoundResponse>(new DeleteAlarmSoundResponse()) : NotFound();

            }
            catch (InvalidOperationException)
            {
                // An InvalidOperationException from RemoveSound is answered with 403, so a refusal
                // by the sound manager reaches the client as a permission failure rather than a
                // server error.
                return Forbid();
            }
        }

        /// <summary>
        /// Create an alarm sound.
        /// </summary>
        /// <returns></returns>
        [HttpPost("", Name = "PostAlarmSound")]
        [ProducesResponseType(typeof(PostAlarmSoundResponse), (int)System.Net.HttpStatusCode.Accepted)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)System.Net.HttpStatusCode.BadRequest)]
        public async Task<ActionResult<PostAlarmSoundResponse>> PostAsync([FromBody] PostAlarmSoundDto body)
        {
            var userValidation = await _userAuthorization.GetUserAsync();
            if (userValidation != null && !_alarmAuthorization.CanEditSettings(userValidation))
            {
                return Forbid();
            }

            // The id is generated here rather than by the sound manager, so the response can name
            // it even though the sound is only accepted, not yet stored as a resource.
            var id = Guid.NewGuid();
            _soundManager.UploadSound(id, body.Name, body.Sound, new[] { userValidation });

            // Send with http status code "202 Accepted" to tell the Rest clients we havn't created any resource - cause we havn't.
            // Its still in a holding location.
            Response.StatusCode = (int)System.Net.HttpStatusCode.Accepted;
            // Only the id and the name the client sent are echoed back; the uploaded audio is not
            // returned.
            var response = new PostAlarmSoundResponse { Data = new AlarmSoundDto { Id = id, Name = body.Name } };

            return response;
        }

        /// <summary>
        /// Maps a domain sound to its DTO; ReadBase64Sound runs on every call, so both the list and
        /// the single-sound responses read the audio of each sound they return.
        /// </summary>
        private static AlarmSoundDto ToDto(VideoOS.EventServer.Alarms.Domain.Sound.AlarmSound sound)
        {
            return new AlarmSoundDto
            {
                Id = sound.Id,
                Name = sound.Name,
                Sound = sound.ReadBase64Sound()
            };
        }

    }
}
