/*
 * Lets a Bearer-authenticated caller read and update the general alarm settings: the retention
 * periods for closed alarms and for all other alarms, and the trace flag. Both endpoints resolve
 * the current user, check a permission through the alarm authorization service, and then go
 * through the configuration service. GET maps the service's GeneralSettings fields onto the DTO
 * names. PATCH rejects negative retention values before it saves anything, then returns the values
 * from the request body rather than reading them back from the service.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Authorization;
using Microsoft.AspNetCore.Mvc.Filters;
using NSwag.Annotations;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSettings;
using VideoOS.EventServer.Alarms.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;


namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    [Route("/alarmSettings")]
    [OpenApiTag("Alarm Settings")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmSettingsController : ControllerBaseExt
    {
        /// <summary>
        /// RequestUri path for this endpoint.
        /// </summary>
        internal const string Resource = @"/alarmSettings";

        /// <summary>
        /// Supplies the current user, which both endpoints check against the alarm authorization
        /// service.
        /// </summary>
        private readonly IUserAuthorization _userAuthorization;
        private readonly Domain.Authorization.IAlarmAuthorization _alarmAuthorization;
        private readonly IAlarmConfigurationSettingsService _alarmSettingsConfig;


        /// <summary>
        /// The dependencies are assigned without null checks, so a missing registration shows up
        /// only when an endpoint uses that dependency.
        /// </summary>
        public AlarmSettingsController(
            IUserAuthorization userAuthorization,
            IAlarmConfigurationSettingsService alarmSettingsConfig,
            Domain.Authorization.IAlarmAuthorization alarmAuthorization)
        {
            _userAuthorization = userAuthorization;
            _alarmSettingsConfig = alarmSettingsConfig;
            _alarmAuthorization = alarmAuthorization;
        }

        /// <summary>
        /// Endpoint providing the current alarm settings
        /// </summary>
        /// <returns><see cref="GetAlarmSettingsResponse"/></returns>
        /// <response code="200">Success. Returns <see cref="GetAlarmSettingsResponse"/> with the requested data.</response>
        /// <response code="400">Bad request. <see cref="ErrorResponse"/> provides details.</response>
        /// <response code="401">Unauthorized. Missing or bad access token. Not following RFC 6750. No guarantee for response format.</response>
        /// <response code="403">Forbidden. Active user does not have enough privileges</response>
        [HttpGet("", Name = "GetAlarmSettings")]
        [ProducesResponseType(typeof(GetAlarmSettingsResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        public async Task<ActionResult<GetAlarmSettingsResponse>> GetAsync()
        {
            // The read permission check below runs only when a user is returned here.
            var user = await _userAuthorization.GetUserAsync();

            if (user != null)
            {
                if (!_alarmAuthorization.CanRead(new[] { user }))
                {
                    return Forbid();
                }
            }

            // Field names differ between the domain and the DTO: DaysToKeepClosedAlarms becomes
            // ClosedAlarmsRetentionPeriodDays, DaysToKeepAllOtherAlarms becomes
            // OtherAlarmsRetentionPeriodDays, and Trace becomes TraceEnabled.
            var settingsDto = _alarmSettingsConfig.GetGeneralSettings();

            return new ActionResult<GetAlarmSettingsResponse>(new GetAlarmSettingsResponse()
            {
                Data = new AlarmSettingsDto()
                {
                    ClosedAlarmsRetentionPeriodDays = settingsDto.DaysToKeepClosedAlarms,
                    OtherAlarmsRetentionPeriodDays = settingsDto.DaysToKeepAllOtherAlarms,
                    TraceEnabled = settingsDto.Trace
                }
            });
        }


        /// <summary>
        /// Endpoint to set alarm settings.
        /// </summary>
        /// <param name="body"><see cref="PatchAlarmSettingsBody"/> is the body of the request. </param>
        /// <returns><see cref="PatchAlarmSettingsResponse"/></returns>
        /// <response code="200">Success. Returns <see cref="PatchAlarmSettingsResponse"/> with the current alarm settings.</response>
        /// <response code="400">Bad request. <see cref="ErrorResponse"/> provides details.</response>
        /// <response code="401">Unauthorized. Missing or bad access token. Not following RFC 6750. No guarantee for response format.</response>
        /// <response code="403">Forbidden. Active user does not have enough privileges</response>
        [HttpPatch("", Name = "PatchAlarmSettings")]
        [ProducesResponseType(typeof(PatchAlarmSettingsResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(400)]
        public async Task<ActionResult<PatchAlarmSettingsResponse>> PatchAsync([FromBody] PatchAlarmSettingsBody body)
        {
            var user = await _userAuthorization.GetUserAsync();

            // The edit permission is checked before validation, so an unauthorized caller gets 403
            // even when the body is invalid.
            if (user != null && !_alarmAuthorization.CanEditSettings(new[] { user }))
            {
                return Forbid();
            }
            // Zero is allowed; only negative values are rejected, and the closed-alarms field is
            // checked first, so the error names only that field when both are negative.
            if (body.ClosedAlarmsRetentionPeriodDays < 0) 
            {
                return BadRequest("closedAlarmsRetentionPeriodDays", "Must be non-negative.");
            }
            if (body.OtherAlarmsRetentionPeriodDays < 0)
            {
                return BadRequest("otherAlarmsRetentionPeriodDays", "Must be non-negative.");
            }

            // Nothing is saved until both retention values have passed validation.
            var generalSettings = new GeneralSettings(body.ClosedAlarmsRetentionPeriodDays, body.OtherAlarmsRetentionPeriodDays, body.TraceEnabled);

            // The user is passed along with the new settings to the configuration service.
            _alarmSettingsConfig.SetGeneralSettings(generalSettings, new[] { user });

            // The response echoes the request body rather than reading the settings back from the
            // service.
            return new ActionResult<PatchAlarmSettingsResponse>(new PatchAlarmSettingsResponse()
            {
                Data = new AlarmSettingsDto()
                {
                    ClosedAlarmsRetentionPeriodDays = body.ClosedAlarmsRetentionPeriodDays,
                    OtherAlarmsRetentionPeriodDays = body.OtherAlarmsRetentionPeriodDays,
                    TraceEnabled = body.TraceEnabled
                }
            });
        }
    }
}
