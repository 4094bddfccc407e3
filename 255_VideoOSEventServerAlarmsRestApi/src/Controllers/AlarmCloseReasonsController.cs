/*
 * Reads and replaces the alarm close reason settings at /alarmCloseReasons: an enabled flag plus a
 * list of reasons, each with a code, optional data and a comment. GET returns the stored reasons
 * both as full items and as a bare code array in ReasonsOld. PUT accepts either the item list,
 * which wins when both are sent, or the legacy code array. It trims and validates every entry
 * before writing anything, then sets the flag and the reasons in the settings repository. The
 * response is always re-read from the repository, and validation stops at the first bad entry with
 * a 400 naming the field.
 */
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCloseReasons;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.RestApi.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    [Route(Resource)]
    [OpenApiTag("Alarm Close Reasons")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmCloseReasonsController : ControllerBaseExt
    {
        public const string Resource = "/alarmCloseReasons";

        /// <summary>
        /// Both limits apply after trimming and are inclusive: 110 characters pass, while 111 are
        /// rejected.
        /// </summary>
        public const int MaxReasonCodeLength = 110;
        public const int MaxReasonDataLength = 110;

        private readonly IUserAuthorization _userAuthorization;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly IAlarmUpdateValidator _alarmUpdateValidator;

        public AlarmCloseReasonsController(
            IUserAuthorization userAuthorization,
            IAlarmSettingsRepository alarmSettingsRepository,
            IAlarmAuthorization alarmAuthorization,
            IAlarmUpdateValidator alarmUpdateValidator)
        {
            _userAuthorization = userAuthorization;
            _alarmSettingsRepository = alarmSettingsRepository;
            _alarmAuthorization = alarmAuthorization;
            _alarmUpdateValidator = alarmUpdateValidator;
        }

        /// <summary>
        /// Get alarm close reasons.
        /// </summary>
        /// <remarks>
        /// ## 🔐 Required Role
        ///
        /// - User must have 🔹 **Read** access to the alarms.
        /// </remarks>
        [HttpGet("", Name = "GetAlarmCloseReasons")]
        [ProducesResponseType(typeof(GetAlarmCloseReasonsResponse), (int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)HttpStatusCode.Forbidden)]
        public async Task<ActionResult<GetAlarmCloseReasonsResponse>> GetAsync()
        {
            var user = await _userAuthorization.GetUserAsync();
            // A null user skips the read check and receives the stored settings.
            if (user != null && !_alarmAuthorization.CanRead(user))
            {
                return Forbid();
            }

            var response = new GetAlarmCloseReasonsResponse
            {
                Data = LoadAlarmCloseReasonsGetDto()
            };

            return response;
        }

        /// <summary>
        /// Put alarm close reasons.
        /// </summary>
        /// <remarks>
        /// ## 🔐 Required Role
        ///
        /// - User must have 🔸 **Edit settings** permission for alarm settings.
        /// </remarks>
        [HttpPut("", Name = "PutAlarmCloseReasons")]
        [ProducesResponseType(typeof(PutAlarmCloseReasonsResponse), (int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)HttpStatusCode.BadRequest)]
        public async Task<ActionResult<PutAlarmCloseReasonsResponse>> PutAsync([FromBody] AlarmCloseReasonsDto body)
        {
            var user = await _userAuthorization.GetUserAsync();
            if (user != null && !_alarmAuthorization.CanEditSettings(user))
            {
                return Forbid();
            }

            // Reasons is checked first, so a body carrying both Reasons and ReasonsOld uses only
            // Reasons and ignores the legacy array.
            if (body.Reasons != null)
            {
                // Validation runs before any write, so one bad entry leaves the stored flag and
                // reasons untouched. It also trims the body items in place, so the values stored
                // below are the trimmed ones.
                if (!ValidateReasonItems(body.Reasons, out ObjectResult error))
                {
                    return error;
                }

                _alarmSettingsRepository.ReasonCodeEnabled = body.Enabled;
                _alarmSettingsRepository.SetReasons(body.Reasons.Select(r => new AlarmReason(r.Code, r.Data, r.Comment)));
            }
            else if (body.ReasonsOld != null)
            {
                // ValidateReasonCodes trims the array elements in place, so
                // UpdateReasonCodesLegacy receives the trimmed codes.
                if (!ValidateReasonCodes(body.ReasonsOld, out ObjectResult legacyError))
                {
                    return legacyError;
                }

                _alarmSettingsRepository.ReasonCodeEnabled = body.Enabled;
                _alarmSettingsRepository.UpdateReasonCodesLegacy(body.ReasonsOld);
            }
            else
            {
                // With neither list present, enabling reasons is rejected. Otherwise the flag is
                // cleared and the stored reasons are replaced with an empty list.
                if (body.Enabled)
                {
                    return BadRequest("reasons", "Reasons must be defined when reasons are enabled.");
                }

                _alarmSettingsRepository.ReasonCodeEnabled = false;
                _alarmSettingsRepository.SetReasons(Enumerable.Empty<AlarmReason>());
            }

            // Rebuilt from the repository rather than echoed from the body, so the response
            // reflects what was actually stored.
            var response = new PutAlarmCloseReasonsResponse
            {
                Data = LoadAlarmCloseReasonsGetDto()
            };

            return response;
        }

        private AlarmCloseReasonsDto LoadAlarmCloseReasonsGetDto()
        {
            // ReasonsOld repeats just the codes of the same reasons, so callers using the
            // code-array form see the same list as those reading the items.
            var reasons = _alarmSettingsRepository.GetReasons();

            return new AlarmCloseReasonsDto
            {
                Enabled = _alarmSettingsRepository.ReasonCodeEnabled,
                ReasonsOld = reasons.Select(r => r.Code).ToArray(),
                Reasons = reasons.Select(r => new AlarmCloseReasonItemDto { Code = r.Code, Data = r.Data, Comment = r.Comment })
                                 .ToArray(),
            };
        }

        private bool ValidateReasonItems(
            IEnumerable<AlarmCloseReasonItemDto> reasons,
            out ObjectResult error)
        {
            // A single case-insensitive set spans the whole request, so "Door" and "DOOR" in
            // different items count as duplicates.
            HashSet<string> existingCodes = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
            foreach (AlarmCloseReasonItemDto reason in reasons)
            {
                // Trimming happens before validation, so " a " and "A" collide as duplicates and a
                // whitespace-only code becomes empty. Null values stay null through the
                // null-conditional operator.
                reason.Code = reason.Code?.Trim();
                reason.Comment = reason.Comment?.Trim();
                reason.Data = reason.Data?.Trim();

                // Each item is checked for code, then data, then comment, and the first failure
                // returns its error immediately.
                if (!ValidateReasonCode(reason.Code, nameof(reason.Code), existingCodes, out error))
                {
                    return false;
                }
                if (!ValidateReasonData(reason.Data, nameof(reason.Data), out error))
                {
                    return false;
                }
                if (!ValidateReasonComment(reason.Comment, nameof(reason.Comment), out error))
                {
                    return false;
                }
            }

            error = null;
            return true;
        }

        private bool ValidateReasonCodes(
            string[] reasons,
            out ObjectResult error)
        {
            HashSet<string> existingCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            for (int i = 0; i < reasons.Length; i++)
            {
                // Writing the trimmed value back into the caller's array is what makes the legacy
                // update store trimmed codes.
                reasons[i] = reasons[i]?.Trim();
                string reason = reasons[i];

                // nameof(reason) gives "reason" as the field name reported in any error.
                if (!ValidateReasonCode(reason, nameof(reason), existingCodes, out error))
                {
                    return false;
                }
            }

            error = null;
            return true;
        }

        private bool ValidateReasonCode(
            string reason,
            string name,
            HashSet<string> existingCodes,
            out ObjectResult error)
        {
            // Checks run in this order: empty, length, control characters, duplicate. A code is
            // added to the duplicate set only after passing the first three.
            if (string.IsNullOrWhiteSpace(reason))
            {
                error = BadRequest(name, "Reason cannot be empty.");
                return false;
            }

            if (reason.Length > MaxReasonCodeLength)
            {
                error = BadRequest(name, $"Reason cannot be longer than {MaxReasonCodeLength} characters.");
                return false;
            }

            // char.IsControl also matches tabs and line breaks left inside the code after
            // trimming.
            if (reason.Any(char.IsControl))
            {
                error = BadRequest(name, "Reason cannot contain control characters.");
                return false;
            }

            // Add returns false when an equal code, ignoring case, was already accepted earlier in
            // this request.
            if (!existingCodes.Add(reason))
            {
                error = BadRequest(name, "Duplicate reason code: '" + reason + "'.");
                return false;
            }

            error = null;
            return true;
        }

        private bool ValidateReasonData(
            string data,
            string name,
            out ObjectResult error)
        {
            // Null data is accepted, and so is any string that passes the two checks below. Unlike
            // codes, data is not checked for duplicates.
            if (data != null)
            {
                if (data.Any(char.IsControl))
                {
                    error = BadRequest(name, "Reason data cannot contain control characters.");
                    return false;
                }

                if (data.Length > MaxReasonDataLength)
                {
                    error = BadRequest(name, $"Reason data cannot be longer than {MaxReasonDataLength} characters.");
                    return false;
                }
            }

            error = null;
            return true;
        }
        /// <summary>
        /// Comment rules live in the alarm update validator. On failure it supplies the field key
        /// and message used to build the 400.
        /// </summary>
        private bool ValidateReasonComment(string comment, string name, out ObjectResult error)
        {
            if (_alarmUpdateValidator.ValidateReasonComment(comment, name, out KeyValuePair<string, string> keyValuePair))
            {
                error = null;
                return true;
            }
            else
            {
                error = BadRequest(keyValuePair.Key, keyValuePair.Value);
                return false;
            }
        }
    }
}
