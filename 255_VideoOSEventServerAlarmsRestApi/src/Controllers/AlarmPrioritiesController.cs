/*
 * Serves the alarm priority REST resource: listing with pagination, partial update, delete and
 * create. Every action first looks up the calling user and returns 403 when a user is found
 * without the needed permission. Priority fields live in the alarm settings repository, while each
 * priority's sound is a separate mapping held by the sound manager. Writes therefore touch the
 * repository first and the sound mapping second, and ToDto reads that mapping back when building
 * each response.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using NSwag.Annotations;

using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain.Sound;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmPriority;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;

namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    /// <summary>
    ///     Controller to handle alarm priorities.
    /// </summary>
    [Route(Resource)]
    [OpenApiTag("Alarm Priorities")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmPrioritiesController : ControllerBaseExt
    {
        /// <summary>
        /// Serves both as the route template and as the base path from which pagination links are
        /// built.
        /// </summary>
        internal const string Resource = "/alarmPriorities";
        private readonly IUserAuthorization _userAuthorization;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        private readonly ISoundManager _soundManager;
        private readonly IAlarmAuthorization _alarmAuthorization;

        /// <summary>
        ///     Initializes a new instance of the <see cref="AlarmPrioritiesController" /> class.
        /// </summary>
        public AlarmPrioritiesController(IUserAuthorization userAuthorization, IAlarmSettingsRepository alarmSettingsRepository,
                                         ISoundManager soundManager, IAlarmAuthorization alarmAuthorization)
        {
            _userAuthorization = userAuthorization;
            _alarmSettingsRepository = alarmSettingsRepository;
            _soundManager = soundManager;
            _alarmAuthorization = alarmAuthorization;
        }

        /// <summary>
        /// Get all alarm priorities.
        /// </summary>
        [HttpGet("", Name = "GetAlarmPriorities")]
        [ProducesResponseType(typeof(GetAlarmPrioritiesResponse), 200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        public async Task<ActionResult<GetAlarmPrioritiesResponse>> GetAsync([FromQuery] GetQueryWithPagination query)
        {
            var user = await _userAuthorization.GetUserAsync();
            // The permission check runs only for a non-null user; when GetUserAsync returns null,
            // the request goes on to read the priorities.
            if (user != null && !_alarmAuthorization.CanRead(user))
            {
                return Forbid();
            }

            // ToArray materializes the page so its Length is the item count for pagination. Each
            // Select step calls ToDto, which asks the sound manager for that priority's sound.
            var priorities = _alarmSettingsRepository.GetPriorities(query.Page, query.Size).Select(ToDto).ToArray();

            // The links are built from the item count, the original query and Resource, so a short
            // last page yields different links than a full one.
            return new GetAlarmPrioritiesResponse
            {
                Array = priorities,
                PaginationLinks = new Pagination
                {
                    ItemsInCurrentPage = priorities.Length,
                    Query = query,
                    Resource = Resource
                }.Links
            };
        }

        /// <summary>
        /// Update alarm priority by ID.
        /// </summary>
        [HttpPatch("{id}", Name = "PatchAlarmPriorityById")]
        [ProducesResponseType(typeof(PatchAlarmPriorityResponse), 200)]
        [ProducesResponseType(404)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(400)]
        public async Task<ActionResult<PatchAlarmPriorityResponse>> PatchByIdAsync(Guid id, [FromBody] PatchAlarmPriorityBody body)
        {
            var user = await _userAuthorization.GetUserAsync();
            if (user != null && !_alarmAuthorization.CanEditSettings(user))
            {
                return Forbid();
            }

            // The sound is validated before any write, so an unknown soundId leaves both the
            // priority and its sound mapping unchanged.
            if (body.SoundId.HasValue)
            {
                var sound = _soundManager.GetSound(body.SoundId.Value);
                if (sound == null)
                {
                    return BadRequest("soundId", "Sound does not exist.");
                }
            }

            try
            {
                // Looping sound is stored only when a sound is supplied. For example, SoundId null
                // with SoundNotificationsOnLoop true stores false.
                var priority = _alarmSettingsRepository.UpdatePriority(id, body.Name, body.Level, body.SoundId.HasValue && body.SoundNotificationsOnLoop, body.DesktopNotificationsEnabled);

                // A null result means no priority has this id. Returning here keeps the sound
                // manager from gaining a mapping for a missing priority.
                if (priority == null)
                {
                    return NotFound();
                }

                if (body.SoundId.HasValue)
                {
                    // The mapping is written after the repository update, so the ToDto call below
                    // already sees the new sound.
                    _soundManager.AddPrioritySoundMappings(id, body.SoundId.Value);
                }
                else
                {
                    // Omitting soundId in a patch clears any existing sound mapping rather than
                    // leaving it as it was.
                    _soundManager.RemovePriority(id);
                }

                var response = new PatchAlarmPriorityResponse
                {
                    Data = ToDto(priority)
                };

                return response;
            }
            catch (InvalidOperationException)
            {
                // Any InvalidOperationException thrown inside the try block ends up here with an
                // empty field name. That includes exceptions from the sound manager calls, not
                // only from the repository update.
                return BadRequest("", "Level and name already assigned to another priority");
            }
        }

        /// <summary>
        /// Delete alarm priority by ID.
        /// </summary>
        [HttpDelete("{id}", Name = "DeleteAlarmPriorityById")]
        [ProducesResponseType(typeof (DeleteAlarmPriorityResponse), 200)]
        [ProducesResponseType(404)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(400)]
        public async Task<ActionResult<DeleteAlarmPriorityResponse>> DeleteByIdAsync(Guid id)
        {
            var user = await _userAuthorization.GetUserAsync();
            if (user != null && !_alarmAuthorization.CanEditSettings(user))
            {
                return Forbid();
            }

            // The repository reports whether a priority was removed, and the sound mapping is
            // dropped only when it was. An unknown id therefore yields 404 without touching the
            // sound manager.
            var deleted = _alarmSettingsRepository.DeletePriority(id);

            if (deleted)
            {
                _soundManager.RemovePriority(id);
                var response = new DeleteAlarmPriorityResponse();
                return response;
            }

            return NotFound();
        }

        /// <summary>
        /// Add new alarm priority.
        /// </summary>
        [HttpPost("", Name = "PostAlarmPriority")]
        [ProducesResponseType(typeof(PostAlarmPriorityResponse), 202)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(400)]
        public async Task<ActionResult<PostAlarmPriorityResponse>> PostAsync([FromBody] PostAlarmPriorityDto body)
        {
            var user = await _userAuthorization.GetUserAsync();
            if (user != null && !_alarmAuthorization.CanEditSettings(user))
            {
                return Forbid();
            }

            if (body.SoundId.HasValue)
            {
                var sound = _soundManager.GetSound(body.SoundId.Value);
                if (sound == null)
                {
                    return BadRequest("soundId", "Sound does not exist.");
                }
            }

            try
            {
                // Uses the same rule as the patch: the looping flag is forced to false when no
                // sound is given.
                var priority = _alarmSettingsRepository.CreatePriority(body.Name, body.Level, body.SoundId.HasValue ? body.SoundNotificationsOnLoop : false, body.DesktopNotificationsEnabled);

                if (body.SoundId.HasValue)
                {
                    // Uses the id assigned by the repository, so the mapping can only be created
                    // once CreatePriority has returned.
                    _soundManager.AddPrioritySoundMappings(priority.Id, body.SoundId.Value);
                }

                // Sets 202 explicitly; without this line, returning the response object would
                // produce the default 200.
                Response.StatusCode = 202;
                var response = new PostAlarmPriorityResponse
                {
                    Data = ToDto(priority)
                };

                return response;
            }
            catch (InvalidOperationException)
            {
                // Reached when CreatePriority or the mapping call throws
                // InvalidOperationException. The message reports a clash of level and name with an
                // existing priority.
                return BadRequest("", "A priority with the same level and name already exists.");
            }
        }

        /// <summary>
        /// Maps repository names to API names: Number becomes Level, AllowDesktopNotifications
        /// becomes DesktopNotificationsEnabled, and IsRepeatedSound becomes
        /// SoundNotificationsOnLoop. SoundId is not stored on the priority; it is looked up from
        /// the sound manager's current mapping, so it reflects whatever mapping exists at the
        /// moment ToDto runs.
        /// </summary>
        private AlarmPriorityConfigDto ToDto(AlarmPriority priority)
        {
            return new AlarmPriorityConfigDto
            {
                Id = priority.Id,
                Name = priority.Name,
                Level = priority.Number,
                DesktopNotificationsEnabled = priority.AllowDesktopNotifications,
                SoundNotificationsOnLoop = priority.IsRepeatedSound,
                SoundId = _soundManager.GetMappedSound(priority.Id),
            };
        }
    }
}
