/*
 * Reads and replaces the list of enabled columns held by _alarmSettingsRepository. Both handlers
 * resolve the caller first. A null caller skips the permission check, while a real caller needs
 * CanRead to read and CanEditSettings to write. The PUT response reads the list back from the
 * repository rather than echoing the request body.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmManagerColumns;
using VideoOS.EventServer.Common.RestApi.Services;

namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    [Route(Resource)]
    [OpenApiTag("Alarm Manager Columns")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmManagerColumnsController : ControllerBase
    {
        [ProducesResponseType(typeof(GetAlarmManagerColumnsResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [HttpGet("", Name = "GetAlarmManagerColumns")]
        public async Task<ActionResult<GetAlarmManagerColumnsResponse>> GetAsync()
        {
            // The user is wrapped in a one-element array because the authorization methods take a
            // set of users.
            VideoOS.Common.UserAuthentication.IUser user = await _userAuthorization.GetUserAsync();
            if (user is not null && !_alarmAuthorization.CanRead(new[] { user }))
            {
                return Forbid();
            }

            var dto = new GetAlarmManagerColumnsResponse
            {
                Data = new AlarmManagerColumnsDto
                {
                    EnabledColumns = _alarmSettingsRepository.ListColumns
                }
            };

            return dto;
        }

        [ProducesResponseType(typeof(PutAlarmManagerColumnsResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(400)]
        [HttpPut("", Name = "PutAlarmManagerColumns")]
        public async Task<ActionResult<PutAlarmManagerColumnsResponse>> PutAsync([FromBody] AlarmManagerColumnsDto body)
        {
            VideoOS.Common.UserAuthentication.IUser user = await _userAuthorization.GetUserAsync();
            // Editing needs the settings permission rather than the read permission, so a reader
            // alone gets 403.
            if (user is not null && !_alarmAuthorization.CanEditSettings(new[] { user }))
            {
                return Forbid();
            }

            // The incoming list is assigned as given, with no check on its entries.
            _alarmSettingsRepository.ListColumns = body.EnabledColumns;

            // The value is read back through the property so the response shows what the
            // repository holds after the assignment.
            var dto = new PutAlarmManagerColumnsResponse
            {
                Data = new AlarmManagerColumnsDto
                {
                    EnabledColumns = _alarmSettingsRepository.ListColumns
                }
            };

            return dto;
        }

        internal const string Resource = "/alarmManagerColumns";

        private readonly IUserAuthorization _userAuthorization;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        private readonly IAlarmAuthorization _alarmAuthorization;

        public AlarmManagerColumnsController(
            IUserAuthorization userAuthorization,
            IAlarmSettingsRepository alarmSettingsRepository,
            IAlarmAuthorization alarmAuthorization)
        {
            _userAuthorization = userAuthorization;
            _alarmSettingsRepository = alarmSettingsRepository;
            _alarmAuthorization = alarmAuthorization;
        }
    }
}
