/*
 * Serves the alarm REST resource: reading one alarm or a filtered, paged list, triggering a new
 * alarm, changing one alarm or many at once, and reading history and reading or attaching
 * snapshots. Each action first resolves the caller through the REST authorization helper. It then
 * passes the resulting user list and the administrator and service flags to every repository call,
 * so the repositories decide which alarms the caller can see. Query objects become either an
 * AlarmFilter of conditions and sort orders or, when related hardware is requested, an array of
 * AlarmSearchCriteria. Domain alarms go back out through the DTO converter, and writes answer 202
 * Accepted after handing the change to the processor or repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.RestApi.Dto.Alarm;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmHistory;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSnapshot;
using VideoOS.EventServer.Alarms.RestApi.Helpers;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Analytics;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.EventsData;
using VideoOS.Platform.Proxy.Alarm;
using Rule = VideoOS.Platform.Data.Rule;
using AlarmFilter = VideoOS.EventServer.Alarms.Domain.AlarmFilter;
using AlarmSearchCriteria = VideoOS.EventServer.Alarms.Domain.AlarmSearchCriteria;
using Condition = VideoOS.EventServer.Common.Domain.Communication.Condition;
using OrderBy = VideoOS.EventServer.Common.Domain.Communication.OrderBy;
using Target = VideoOS.EventServer.Common.Domain.Communication.Target;
using Operator = VideoOS.EventServer.Common.Domain.Communication.Operator;
using AlarmLine = VideoOS.EventServer.Alarms.Domain.AlarmLine;

namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    /// <summary>
    /// Every action sits under the "/alarms" route and needs a bearer token; the individual actions
    /// add their own sub-paths such as "{id}", "Bulk", "{id}/history" and "{id}/snapshots".
    /// </summary>
    [Route(Resource)]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmsController : ControllerBaseExt
    {
        /// <summary>
        /// Besides routing, these three paths are joined with the alarm id to build the Resource
        /// string that the pagination links are generated from.
        /// </summary>
        internal const string Resource = "/alarms";
        internal const string HistoryResource = "/history";
        internal const string SnapshotsResource = "/snapshots";
        /// <summary>
        /// Message sent back with a 400 when a priority, state or category id does not resolve
        /// through the settings repository.
        /// </summary>
        private const string UnknownLevel = "Unknown level";
        private const string UnknownState = "Unknown state";
        private const string UnknownSourceId = "Unknown source id";

        /// <summary>
        /// String form of the rule type that marks an alarm as raised by an alarm definition;
        /// PatchAsync compares rule types against it exactly, while the bulk lookup compares
        /// ignoring case.
        /// </summary>
        private static readonly string AlarmRuleType_AlarmDefinitionAsString = Central.Util.Constants.AlarmRuleType_AlarmDefinition.ToString();
        private readonly IUserAuthorization _userAuthorization;
        private readonly IAlarmHistoryRepository _alarmHistoryRepository;
        private readonly IAlarmRepository _alarmRepository;
        private readonly IAlarmDefinitionsRepository _alarmDefitionsRepository;
        /// <summary>
        /// Translates REST source references into FQIDs and back, and is also used when snapshots
        /// and references are converted to and from DTOs.
        /// </summary>
        private readonly IRestResourceConverter _restResourceConverter;
        /// <summary>
        /// Receives newly triggered alarms from PostAsync; the controller does not wait for any
        /// result from it.
        /// </summary>
        private readonly IAlarmProcessor _alarmProcessor;
        /// <summary>
        /// Resolves priority, state and category ids or levels into the named settings objects; a
        /// null answer is treated as unknown input.
        /// </summary>
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        private readonly IAlarmSnapshotsRepository _alarmSnapshotsRepository;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly AlarmToDtoConverter _alarmToDtoConverter;
        private readonly IUserIdTransformer _userIdTransformer;
        /// <summary>
        /// Decides when a closing reason is required and checks reason and comment against the
        /// alarm definition and field length rules, for both the single and bulk updates.
        /// </summary>
        private readonly IAlarmUpdateValidator _alarmUpdateValidator;
        private readonly IRestApiAuthorization _restApiAuthorizationHelper;

        /// <summary>
        /// All dependencies come from dependency injection and are stored unchanged; no null checks
        /// are made here.
        /// </summary>
        public AlarmsController(
            IUserAuthorization userAuthorization,
            IAlarmHistoryRepository alarmHistoryRepository,
            IAlarmRepository alarmRepository,
            IAlarmDefinitionsRepository alarmDefitionsRepository,
            IRestResourceConverter restResourceConverter,
            IAlarmProcessor alarmProcessor,
            IAlarmSettingsRepository alarmSettingsRepository,
            IAlarmSnapshotsRepository alarmSnapshotsRepository,
            IAlarmAuthorization alarmAuthorization,
            AlarmToDtoConverter alarmToDtoConverter,
            IUserIdTransformer userIdTransformer,
            IAlarmUpdateValidator alarmUpdateValidator,
            IRestApiAuthorization restApiAuthorizationHelper)
        {
            _userAuthorization = userAuthorization;
            _alarmHistoryRepository = alarmHistoryRepository;
            _alarmRepository = alarmRepository;
            _alarmDefitionsRepository = alarmDefitionsRepository;
            _restResourceConverter = restResourceConverter;
            _alarmProcessor = alarmProcessor;
            _alarmSettingsRepository = alarmSettingsRepository;
            _alarmSnapshotsRepository = alarmSnapshotsRepository;
            _alarmAuthorization = alarmAuthorization;
            _alarmToDtoConverter = alarmToDtoConverter;
            _userIdTransformer = userIdTransformer;
            _alarmUpdateValidator = alarmUpdateValidator;
            _restApiAuthorizationHelper = restApiAuthorizationHelper;
        }

        /// <summary>
        /// Returns a single alarm by id
        /// </summary>
        /// <returns></returns>
        [HttpGet("{id}", Name = "GetAlarmById")]
        [ProducesResponseType(typeof(GetAlarmResponse), (int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.NotFound)]
        [ProducesResponseType((int)HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)HttpStatusCode.BadRequest)]
        public async Task<ActionResult<GetAlarmResponse>> GetByIdAsync(Guid id, [FromQuery] GetAlarmQuery query)
        {
#pragma warning disable IDE0060
            (bool isServiceUser, bool isVmsAdministrator, var userItem, var users) = await _restApiAuthorizationHelper.ResolveUsers();
#pragma warning restore IDE0060
            // The repository applies the caller's visibility, so an alarm the caller may not see
            // is reported the same way as one that does not exist.
            var alarm = await _alarmRepository.GetAlarmByIdAsync(id, users, isVmsAdministrator, isServiceUser);

            // A missing or hidden alarm ends the request with 404 before any DTO work is done.
            if (alarm == null)
            {
                return NotFound();
            }

            // The filter has one condition, AlarmId equal to the route id, so the list query below
            // returns at most this alarm.
            var filter = new AlarmFilter
            {
                Conditions = new []
                {
                    new Condition
                    {
                        Target = Target.AlarmId,
                        Operator = Operator.EqualTo,
                        Value = id,
                    }
                }
            };

            // The local id is read from the list query rather than from the alarm fetched above;
            // offset 0 and limit 1 keep SingleOrDefault from seeing more than one line, and when
            // nothing comes back LocalId stays null.
            var localId = (
                await _alarmRepository
                    .GetAlarmsAsync(0, 1, filter, users, isVmsAdministrator, isServiceUser))
                .SingleOrDefault()
                ?.LocalId;

            // The lambda writes the local id onto the converted DTO after conversion; analytics
            // data is included only when the query's Include option asks for it.
            return new GetAlarmResponse
            {
                Data = _alarmToDtoConverter.ToDto(alarm, query.Include.AnalyticsData)
            }.Tap(x => x.Data.LocalId = localId);
        }

        /// <summary>
        /// Post alarm
        /// </summary>
        /// <returns></returns>
        [HttpPost("", Name = "PostAlarm")]
        [ProducesResponseType(typeof(PostAlarmResponse), (int)HttpStatusCode.Accepted)]
        [ProducesResponseType((int)HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)HttpStatusCode.BadRequest)]
        public async Task<ActionResult<PostAlarmResponse>> PostAsync([FromBody] PostAlarmBody body)
        {
            (bool _, bool _, IUser userItem, _) = await _restApiAuthorizationHelper.ResolveUsers();

            // A message made only of spaces, such as "   ", is rejected just like a null or empty
            // one.
            if (string.IsNullOrWhiteSpace(body.Message))
            {
                return BadRequest("message", "Can't be null, empty string or white spaces.");
            }

            // GetFQID returns null both for a badly formed source and for one it cannot resolve,
            // and both end in a 400 on the "source" field.
            var source = _restResourceConverter.GetFQID(body.Source);
            if (source == null)
            {
                return BadRequest("source", "Invalid source format or unknown source.");
            }

            // Builds the alarm from the body before any permission check so that the trigger check
            // can inspect the full alarm, including its source.
            var alarm = ToAlarm(source, _restResourceConverter);

            // When the authorization helper resolves no user item, the trigger permission check is
            // skipped entirely.
            if (userItem != null)
            {
                _alarmAuthorization.ThrowIfCannotTrigger(new[] { userItem }, alarm);
            }

            // Without a priority in the body the high priority constant is looked up instead;
            // either way a lookup that returns null becomes a 400.
            AlarmPriority priority = body.Priority.HasValue
                    ? _alarmSettingsRepository.LookupPriority(body.Priority.Value)
                    : _alarmSettingsRepository.LookupPriority(Central.Util.Constants.PriorityHigh);
            if (priority == null)
            {
                return BadRequest("priority", UnknownLevel);
            }

            // The priority number is narrowed to ushort to fit the event header field.
            alarm.EventHeader.Priority = (ushort)priority.Number;
            alarm.EventHeader.PriorityName = priority.Name;

            // A missing state in the body falls back to the "new" state constant.
            AlarmState state = body.State.HasValue
                    ? _alarmSettingsRepository.LookupState(body.State.Value)
                    : _alarmSettingsRepository.LookupState(Central.Util.Constants.StateNew);
            if (state == null)
            {
                return BadRequest("state", UnknownLevel);
            }

            alarm.State = (ushort)state.Number;
            alarm.StateName = state.Name;

            // Category is the only optional setting with no default: when it is absent, the
            // category fields on the alarm are never set.
            if (body.Category.HasValue)
            {
                AlarmCategory category = _alarmSettingsRepository.LookupCategory(body.Category.Value);
                if (category == null)
                {
                    return BadRequest("category", UnknownLevel);
                }

                alarm.Category = (ushort)category.Number;
                alarm.CategoryName = category.Name;
            }

            // The alarm is handed to the processor and the response code is set to 202, since the
            // response carries the alarm as built here rather than a stored copy.
            _alarmProcessor.Process(alarm);
            Response.StatusCode = (int)HttpStatusCode.Accepted;

            // Analytics data is never included in the returned DTO, even when the body supplied
            // it.
            return new PostAlarmResponse
            {
                Data = _alarmToDtoConverter.ToDto(alarm, false)
            };

            // Local function that captures body; it maps the request fields onto a platform alarm,
            // with the timestamp defaulting to the current UTC time when the body gives none.
            Platform.Data.Alarm ToAlarm(FQID source, IRestResourceConverter restResourceConverter)
            {
                var result = new Platform.Data.Alarm
                {
                    EventHeader = new EventHeader
                    {
                        Name = body.Name,
                        Message = body.Message,
                        Source = new EventSource
                        {
                            FQID = source
                        },
                        Timestamp = body.Time ?? DateTime.UtcNow,
                        CustomTag = body.Tag
                    },
                    AssignedTo = body.AssignedTo
                };

                // Analytics fields are copied only when the body has an analytics block; without
                // one, description, counts, times and lists all stay unset.
                if (body.AnalyticsData != null)
                {
                    result.Description = body.AnalyticsData.Description;
                    result.Count = body.AnalyticsData.Count;
                    // A start or end time left at default(DateTime), which is 0001-01-01, is
                    // replaced with the current UTC time.
                    result.StartTime = body.AnalyticsData.StartTime == default(DateTime) ? DateTime.UtcNow : body.AnalyticsData.StartTime;
                    result.EndTime = body.AnalyticsData.EndTime == default(DateTime) ? DateTime.UtcNow : body.AnalyticsData.EndTime;
                    result.Location = body.AnalyticsData.Location;
                    result.Vendor = body.AnalyticsData.Vendor?.FromDto();
                    // References and snapshots need the resource converter to resolve their
                    // sources, while rules and objects are converted without it.
                    result.ReferenceList = body.AnalyticsData.References.CreateReferenceList(restResourceConverter);
                    result.RuleList = body.AnalyticsData.Rules.CreateRuleList();
                    result.ObjectList = body.AnalyticsData.Objects.CreateAnalyticsObjectList();
                    result.SnapshotList = body.AnalyticsData.Snapshots.CreateSnapshotList(restResourceConverter);
                }

                return result;
            }
        }

        /// <summary>
        /// Modify a single alarm by id
        /// </summary>
        /// <returns></returns>
        [HttpPatch("{id:guid}", Name = "PatchAlarm")]
        [ProducesResponseType(typeof(PatchAlarmResponse), (int)HttpStatusCode.Accepted)]
        [ProducesResponseType((int)HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)HttpStatusCode.BadRequest)]
        public async Task<ActionResult<PatchAlarmResponse>> PatchAsync(Guid id, [FromBody] PatchAlarmBody body)
        {
            (bool isServiceUser, bool isVmsAdministrator, var userItem, var users) = await _restApiAuthorizationHelper.ResolveUsers();
            // The alarm is loaded first so later steps can compare the requested values with the
            // current ones; a missing or hidden alarm gives 404.
            var alarm = await _alarmRepository.GetAlarmByIdAsync(id, users, isVmsAdministrator, isServiceUser);

            if (alarm == null)
            {
                return NotFound();
            }

            AlarmPriority priority = null;
            // Guid.Empty stands for "priority not supplied", so the priority is left as it is; any
            // other id must resolve or the request fails with 400.
            if (body.Priority != Guid.Empty)
            {
                priority = _alarmSettingsRepository.LookupPriority(body.Priority);
                if (priority == null)
                {
                    return BadRequest("priority", UnknownLevel);
                }
            }

            AlarmState state = null;
            // Same rule as for priority: Guid.Empty keeps the current state, and any other id must
            // name a known state.
            if (body.State != Guid.Empty)
            {
                state = _alarmSettingsRepository.LookupState(body.State);
                if (state == null)
                {
                    return BadRequest("state", UnknownState);
                }
            }

            // Counts as a change only when a state was supplied and its number or name differs
            // from the alarm's current values.
            bool stateChanged = state != null && (alarm.State != state.Number || alarm.StateName != state.Name);
            // Closing-reason checks are skipped only when the reason is exactly "AUTO_CLOSED",
            // compared case-sensitively, and the caller is a service user; anyone else sending
            // that text goes through normal validation.
            bool isAutoClosed = StringComparer.Ordinal.Equals(body.ReasonForClosing, "AUTO_CLOSED") && isServiceUser;

            if (!isAutoClosed)
            {
                // Validate close reason settings using shared method
                if (_alarmUpdateValidator.IsCloseReasonValidationNeeded(stateChanged, state))
                {
                    // The alarm definition id is the ID of the first rule whose type equals the
                    // alarm-definition rule type exactly; alarms with no such rule, or no rule
                    // list, pass null to the validator.
                    var alarmDefinitionId = alarm.RuleList?.FirstOrDefault(r =>
                            StringComparer.Ordinal.Equals(r.Type, AlarmRuleType_AlarmDefinitionAsString))?.ID;

                    var (isValid, validationError) = _alarmUpdateValidator.ValidateCloseReasonAndComment(
                        alarmDefinitionId,
                        body.ReasonForClosing,
                        body.Comment);

                    // The validator's error pair is turned into a 400 whose field key is mapped to
                    // the DTO member name by MapFieldKey.
                    if (!isValid)
                    {
                        return BadRequest(validationError.Value);
                    }
                }
                else if (!string.IsNullOrEmpty(body.ReasonForClosing))
                {
                    // When no closing-reason validation applies, for example when the state does
                    // not change, sending a reason for closing is itself rejected.
                    return BadRequest(
                        "reasonForClosing",
                        AlarmUpdateValidationErrors.ReasonForClosingFieldNotAllowed);
                }
            }

            // Validate business field lengths independently (always required)
            if (!_alarmUpdateValidator.ValidateReasonComment(body.Comment, "comment", out var commentError))
            {
                return BadRequest(commentError);
            }

            // Only fields that were supplied and actually differ are sent to the repository. For
            // example, a body repeating the current priority adds no "Priority" entry, but a
            // comment or reason is always added when it is non-empty.
            var properties = new List<KeyValuePair<string, string>>();
            if (!string.IsNullOrEmpty(body.Comment))
            {
                properties.Add(new KeyValuePair<string, string>("Comment", body.Comment));
            }

            if (!string.IsNullOrEmpty(body.ReasonForClosing))
            {
                properties.Add(new KeyValuePair<string, string>("ReasonCode", body.ReasonForClosing));
            }
            if (priority != null)
            {
                if (alarm.EventHeader.Priority != priority.Number || alarm.EventHeader.PriorityName != priority.Name)
                {
                    // Priority and state are sent to the repository by their settings Id as a
                    // string, not by their number or name.
                    properties.Add(new KeyValuePair<string, string>("Priority", priority.Id.ToString()));
                }
            }

            if (state != null)
            {
                if (alarm.State != state.Number || alarm.StateName != state.Name)
                {
                    properties.Add(new KeyValuePair<string, string>("State", state.Id.ToString()));
                }
            }

            // A null AssignedTo means "unchanged"; an empty string differs from a set value and is
            // passed on, which clears the assignment.
            if (body.AssignedTo != null && alarm.AssignedTo != body.AssignedTo)
            {
                properties.Add(new KeyValuePair<string, string>("AssignedTo", body.AssignedTo));
            }

            // The in-memory alarm is updated only so the response DTO shows the new values; the
            // stored alarm changes through the property list passed below.
            alarm.State = (ushort?)state?.Number ?? alarm.State;
            alarm.StateName = state?.Name ?? alarm.StateName;
            alarm.EventHeader.Priority = (ushort?)priority?.Number ?? alarm.EventHeader.Priority;
            alarm.EventHeader.PriorityName = priority?.Name ?? alarm.EventHeader.PriorityName;
            alarm.AssignedTo = body.AssignedTo ?? alarm.AssignedTo;

            // Service clients are recorded as "Service client (clientId)", and other callers by
            // their formatted user id, as the author of the change.
            var userId = isServiceUser ? $"Service client ({_userAuthorization.GetClientId()})" : UserIdFormatter.FormatUserId(userItem);
            // The update is not awaited and returns nothing, which is why the response is 202
            // Accepted rather than 200.
            _alarmRepository.UpdateAlarm(id, properties.ToArray(), userId, users, isVmsAdministrator, isServiceUser);

            Response.StatusCode = (int)HttpStatusCode.Accepted;

            return new PatchAlarmResponse
            {
                Data = _alarmToDtoConverter.ToDto(alarm, false)
            };
        }

        /// <summary>
        /// Turns a validator error pair into a 400, renaming the field key through MapFieldKey so
        /// it matches the single-alarm DTO.
        /// </summary>
        private ObjectResult BadRequest(KeyValuePair<string, string> validationError)
        {
            return BadRequest(MapFieldKey(validationError.Key), validationError.Value);
        }

        /// <summary>
        /// Maps property keys from CLI responses to API DTO property names for the Modify Alarm (single) endpoint.
        /// </summary>
        internal static string MapFieldKey(string key)
        {
            // Only "definitionId" is renamed, to "id"; the other listed keys and any unlisted key
            // pass through unchanged.
            return key switch
            {
                "definitionId" => "id",
                "reasonForClosing" => "reasonForClosing",
                "comment" => "comment",
                _ => key
            };
        }

        /// <summary>
        /// Maps validation field keys to API DTO member names for the Modify Alarms (bulk) endpoint.
        /// Unlike <see cref="MapFieldKey"/>, the comment field is intentionally excluded because
        /// bulk updates apply the same comment to all alarms and do not permit per-alarm comments.
        /// </summary>
        internal static string MapBulkFieldKey(string key)
        {
            // Same renaming as MapFieldKey: "definitionId" becomes "id", and every other key,
            // including "comment", passes through as given.
            return key switch
            {
                "definitionId" => "id",
                "reasonForClosing" => "reasonForClosing",
                _ => key
            };
        }

        #region Modify Alarms (bulk)

        /// <summary>
        /// Modify multiple alarms, applying the same state change to selected alarms based on optional filters.
        /// </summary>
        /// <returns></returns>
        [HttpPatch("Bulk", Name = "PatchAlarmsBulk")]
        [ProducesResponseType(typeof(PatchAlarmResponse), (int)HttpStatusCode.Accepted)]
        [ProducesResponseType((int)HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)HttpStatusCode.BadRequest)]
        public async Task<ActionResult<BulkPatchAlarmResponse>> PatchAlarmsBulkAsync([FromQuery][BindRequired] BulkPatchAlarmQuery query, [FromBody] BulkPatchAlarmBody body)
        {
            (bool isServiceUser, bool isVmsAdministrator, var userItem, var users) = await _restApiAuthorizationHelper.ResolveUsers();

            // Validate target state
            AlarmState state = _alarmSettingsRepository.LookupState(body.State);
            // The target state in the body is required here, unlike the single update where
            // Guid.Empty means no change.
            if (state == null)
            {
                return BadRequest("state", UnknownState);
            }

            // The query's state level must resolve to a single EqualTo value; that value is the
            // current state of the alarms being changed and is passed to the repository as the
            // "from" state.
            if (!query.StateLevel.TryGetSingleValue(Operator.EqualTo, out int stateId))
            {
                return BadRequest("state.level", UnknownState);
            }

            // The source id filter must likewise resolve to a single EqualTo value, though the ids
            // actually used come from the validated filter below.
            if (!query.SourceId.TryGetSingleValue(Operator.EqualTo, out string sourceId))
            {
                return BadRequest("source.id", UnknownSourceId);
            }

            var sourceIdFilter = FiltersBySourceIdValidator.GetFilterBySourceId(_restResourceConverter, query.SourceId);
            // Each filter value is parsed as a Guid, so a value that is not in Guid format throws
            // a FormatException instead of producing a 400.
            var sourceIds = sourceIdFilter.Select(x => Guid.Parse(x.Value.ToString())).ToArray();
            if (sourceIds == null || sourceIds.Length == 0)
            {
                return BadRequest("source.id", UnknownSourceId);
            }

            // Compares the current level from the filter with the target state's number. For
            // example, state.level eq 1 with a target state numbered 11 counts as a change and may
            // require a closing reason.
            bool stateChanged = stateId != state.Number;
            // This empty string is what the bulk path passes to the validator in the comment
            // position, because bulk updates take no per-alarm comment.
            string assignedTo = string.Empty;

            // Validate close reason and comment using shared validator
            if (_alarmUpdateValidator.IsCloseReasonValidationNeeded(stateChanged, state))
            {
                // Since bulk doesn't take individual definitionIds per alarm, we resolve them internally.
                var selectedAlarms = await GetSelectedAlarmsDefinitionIds();
                // If the filter matches no alarm raised by a definition, the request ends with 200
                // and an empty response, and no update is made.
                if (selectedAlarms.Count == 0)
                {
                    return Ok(new BulkPatchAlarmResponse());
                }

                // Each distinct definition id is validated against the one reason for closing; the
                // first failure stops the request before any alarm is changed.
                foreach (var alarmDefId in selectedAlarms)
                {
                    var (isValid, validationError) = _alarmUpdateValidator.ValidateCloseReasonAndComment(
                        alarmDefId,
                        body.ReasonForClosing,
                        assignedTo);

                    if (!isValid)
                    {
                        // Errors are mapped through MapBulkFieldKey, so field names follow the
                        // bulk DTO.
                        return BulkBadRequest(validationError.Value);
                    }
                }
            }
            else if (!string.IsNullOrEmpty(body.ReasonForClosing))
            {
                // Without a state change that needs validation, a reason for closing is not
                // allowed in bulk either.
                return BadRequest("reasonForClosing", AlarmUpdateValidationErrors.ReasonForClosingFieldNotAllowed);
            }

            string userId = isServiceUser ? $"Service client ({_userAuthorization.GetClientId()})" : UserIdFormatter.FormatUserId(userItem);

            // The repository gets the parsed source ids, the current and target state numbers, the
            // closing reason, a single UTC timestamp shared by every alarm, and the assignee;
            // body.AssignedTo is passed as given, including null.
            _alarmRepository.UpdateMultipleAlarmsState(sourceIds.ToArray(), stateId, state.Number, body.ReasonForClosing, DateTime.UtcNow, body.AssignedTo, userId, users, isVmsAdministrator, isServiceUser);

            Response.StatusCode = (int)HttpStatusCode.Accepted;

            return new BulkPatchAlarmResponse();

            // Local function, so it can only be used inside the bulk action.
            ObjectResult BulkBadRequest(KeyValuePair<string, string> validationError)
            {
                return BadRequest(MapBulkFieldKey(validationError.Key), validationError.Value);
            }

            // Resolves the set of distinct alarm definition IDs for the alarms matching the current bulk patch query filters.
            async Task<HashSet<Guid>> GetSelectedAlarmsDefinitionIds()
            {
                // Offset 0 with a limit of one million is meant to return every alarm matching the
                // bulk filter. The query passes an empty user list with the admin and service
                // flags set instead of the caller's own values.
                var alarms = await _alarmRepository.GetAlarmsAsync(
                            0,
                            1000000, // Large limit, to get all alarms
                            ToFilter(query),
                            Array.Empty<IUser>(),
                            isVmsAdmin: true,
                            isServiceUser: true);

                // Keeps only alarms whose rule type matches the alarm-definition type, ignoring
                // case, and collects their rule ids; the HashSet drops duplicates, so alarms
                // sharing a definition are validated once.
                return alarms
                    .Where(a => StringComparer.OrdinalIgnoreCase.Equals(a.RuleType, AlarmRuleType_AlarmDefinitionAsString))
                    .Select(a => a.RuleId)
                    .ToHashSet();
            }
        }

        #endregion

        /// <summary>
        /// Returns a list of alarm histories for specific alarm
        /// </summary>
        /// <returns></returns>
        [HttpGet("{id}/history", Name = "GetAlarmHistoryById")]
        [ProducesResponseType(typeof(GetAlarmHistoryResponse), (int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.NotFound)]
        [ProducesResponseType((int)HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)HttpStatusCode.BadRequest)]
        [ProducesResponseType((int)HttpStatusCode.Forbidden)]
        public async Task<ActionResult<GetAlarmHistoryResponse>> GetHistoryAsync(Guid id, [FromQuery] GetQueryWithPagination query)
        {
            (bool isServiceUser, bool isVmsAdministrator, var userItem, var users) = await _restApiAuthorizationHelper.ResolveUsers();

            // Unlike the snapshot query, the page and size are passed to the history repository as
            // they are, and the returned entries are converted into alarm-update DTOs in a
            // continuation.
            var alarmsHistory = await _alarmHistoryRepository.GetHistoryAsync(id, query.Page, query.Size, users, isVmsAdministrator, isServiceUser).
                 ContinueWith(result => AlarmHistoryAlarmUpdatesConverter.ToAlarmUpdatesDtoArray(result.Result.ToArray()));

            // An empty page can mean either "no such alarm" or "no history on this page", so only
            // then is the alarm looked up to tell a 404 apart from an empty list.
            if (alarmsHistory.Length == 0)
            {
                var alarm = await _alarmRepository.GetAlarmByIdAsync(id, users, isVmsAdministrator, isServiceUser);
                if (alarm == null)
                {
                    return NotFound();
                }
            }

            return new GetAlarmHistoryResponse
            {
                Array = alarmsHistory,
                PaginationLinks = new Pagination
                {
                    ItemsInCurrentPage = alarmsHistory.Length,
                    Query = query,
                    Resource = $"{Resource}/{id}{HistoryResource}"
                }.Links
            };
        }

        /// <summary>
        /// Returns a list of alarm snapshots for specific alarm
        /// </summary>
        /// <returns></returns>
        [HttpGet("{id}/snapshots", Name = "GetAlarmSnapshots")]
        [ProducesResponseType(typeof(GetAlarmSnapshotsResponse), (int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.NotFound)]
        [ProducesResponseType((int)HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)HttpStatusCode.BadRequest)]
        [ProducesResponseType((int)HttpStatusCode.Forbidden)]
        public async Task<ActionResult<GetAlarmSnapshotsResponse>> GetSnapshotsAsync(Guid id, [FromQuery] GetQueryWithPagination query)
        {
            (bool isServiceUser, bool isVmsAdministrator, var userItem, var users) = await _restApiAuthorizationHelper.ResolveUsers();

            // Existence and visibility are checked before reading snapshots, so an unknown id
            // gives 404 rather than an empty list.
            var alarm = await _alarmRepository.GetAlarmByIdAsync(id, users, isVmsAdministrator, isServiceUser);
            if (alarm == null)
            {
                return NotFound();
            }

            // The offset is page times size; for example page 2 with size 10 asks the repository
            // to skip 20 snapshots.
            var snapshots = await _alarmSnapshotsRepository.GetSnapshotsAsync(id, query.Page * query.Size, query.Size, users, isVmsAdministrator, isServiceUser);

            // A null result from the repository becomes an empty array, so the response and its
            // pagination links always have an array to describe.
            var dtoList = snapshots?
                .Select(item => item.ToDto(_restResourceConverter))
                .ToArray() ?? Array.Empty<AnalyticsSnapshot>();

            return new GetAlarmSnapshotsResponse
            {
                Array = dtoList,
                PaginationLinks = new Pagination
                {
                    ItemsInCurrentPage = dtoList.Length,
                    Query = query,
                    Resource = $"{Resource}/{id}{SnapshotsResource}"
                }.Links
            };
        }

        /// <summary>
        /// Attach a snapshot to an alarm
        /// </summary>
        /// <param name="id">Alarm id (unique identifier)</param>
        /// <param name="body">Snapshot to attach.</param>
        /// <returns></returns>
        [HttpPost("{id}/snapshots", Name = "PostAlarmSnapshot")]
        [ProducesResponseType(typeof(PostAlarmSnapshotResponse), (int)HttpStatusCode.Accepted)]
        [ProducesResponseType((int)HttpStatusCode.NotFound)]
        [ProducesResponseType((int)HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)HttpStatusCode.Forbidden)]
        [ProducesResponseType((int)HttpStatusCode.BadRequest)]
        public async Task<ActionResult<PostAlarmSnapshotResponse>> PostSnapshotAsync(Guid id, [FromBody] PostAlarmSnapshotBody body)
        {
            (bool isServiceUser, bool isVmsAdministrator, var userItem, var users) = await _restApiAuthorizationHelper.ResolveUsers();

            // The target alarm must exist and be visible to the caller before anything is
            // attached.
            var alarm = await _alarmRepository.GetAlarmByIdAsync(id, users, isVmsAdministrator, isServiceUser);
            if (alarm == null)
            {
                return NotFound();
            }

            // The body is converted back to a domain snapshot, with its source resolved by the
            // resource converter, before it is stored.
            await _alarmSnapshotsRepository.AttachSnapshotAsync(id, body.FromDto(_restResourceConverter), users, isVmsAdministrator, isServiceUser);

            // Snapshot bytes should not be returned over API. They are only needed to attach to alarm (done above)
            body.Image = null;
            // The response echoes the request body with the image bytes cleared, and not the
            // stored snapshot.
            Response.StatusCode = (int)HttpStatusCode.Accepted;

            return new PostAlarmSnapshotResponse
            {
                Data = body
            };
        }

        /// <summary>
        /// Returns a list of alarms
        /// </summary>
        /// <returns></returns>
        [HttpGet("")]
        [ProducesResponseType(typeof(GetAlarmsResponse), (int)HttpStatusCode.OK)]
        [ProducesResponseType((int)HttpStatusCode.Unauthorized)]
        [ProducesResponseType((int)HttpStatusCode.BadRequest)]
        [ProducesResponseType((int)HttpStatusCode.Forbidden)]
        public async Task<ActionResult<GetAlarmsResponse>> GetAsync([FromQuery] GetAlarmsQuery query)
        {
#pragma warning disable IDE0060
            (bool isServiceUser, bool isVmsAdministrator, var userItem, var users) = await _restApiAuthorizationHelper.ResolveUsers();
#pragma warning restore IDE0060

            // Two query paths: asking for related hardware uses AlarmSearchCriteria and a call
            // that is not awaited, while the normal path uses an AlarmFilter with conditions and
            // sort orders.
            AlarmLine[] alarms = null;
            if(query.Include.RelatedHardware)
            {
                // The offset is page times size; for example page 3 with size 25 starts at alarm
                // 75.
                alarms = _alarmRepository.GetAlarmsWithRelatedHardware(
                    query.Page * query.Size,
                    query.Size,
                    ToAlarmSearchCriterias(query),
                    users,
                    isVmsAdministrator,
                    isServiceUser);
            }
            else
            {
                alarms = await _alarmRepository.GetAlarmsAsync(
                    query.Page * query.Size,
                    query.Size,
                    ToFilter(query),
                    users,
                    isVmsAdministrator,
                    isServiceUser);
            }

            // ItemsInCurrentPage is the number of alarms returned, which the pagination links use
            // to decide whether to offer a next page.
            return new GetAlarmsResponse
            {
                Array = alarms.Select(x => _alarmToDtoConverter.ToDto(x, false)).ToArray(),
                PaginationLinks = new Pagination
                {
                    Query = query,
                    ItemsInCurrentPage = alarms.Length,
                    Resource = Resource
                }.Links
            };
        }

        /// <summary>
        /// Every supplied query field becomes one condition per operator. Fields that are null add
        /// nothing, so an empty query gives a filter with no conditions.
        /// </summary>
        private AlarmFilter ToFilter(GetAlarmsQuery query)
        {
            var conditions = new List<Condition>();

            conditions.AddRange(GetConditionsFromQueryFilter<int>(query.LocalId, Target.LocalId));
            conditions.AddRange(GetConditionsFromQueryFilter<string>(query.Message, Target.Message));
            conditions.AddRange(GetConditionsFromQueryFilter<string>(query.AssignedToDisplayName, Target.AssignedTo));
            conditions.AddRange(GetConditionsFromQueryFilter<DateTime>(query.Time, Target.Timestamp));
            conditions.AddRange(GetConditionsFromQueryFilter<DateTime>(query.LastUpdatedTime, Target.LastChangedTime));
            conditions.AddRange(GetConditionsFromQueryFilter<int>(query.StateLevel, Target.EventState));
            conditions.AddRange(GetConditionsFromQueryFilter<string>(query.StateName, Target.EventStateName));
            conditions.AddRange(GetConditionsFromQueryFilter<int>(query.PriorityLevel, Target.Priority));
            conditions.AddRange(GetConditionsFromQueryFilter<string>(query.PriorityName, Target.PriorityName));
            conditions.AddRange(GetConditionsFromQueryFilter<int>(query.CategoryLevel, Target.Category));
            conditions.AddRange(GetConditionsFromQueryFilter<string>(query.CategoryName, Target.CategoryName));
            conditions.AddRange(GetConditionsFromQueryFilter<string>(query.SourceName, Target.SourceName));
            // Source ids go through the validator first so that the REST source references become
            // Guid filter values.
            conditions.AddRange(GetConditionsFromQueryFilter<Guid>(FiltersBySourceIdValidator.GetFilterBySourceId(_restResourceConverter, query.SourceId), Target.SourceId));
            conditions.AddRange(GetConditionsFromQueryFilter<string>(query.ZoneNames, Target.ZoneName));

            return new AlarmFilter
            {
                Conditions = conditions.ToArray(),
                Orders = GetOrderBysFromQueryFilter(query).ToArray(),
            };
        }

        /// <summary>
        /// The bulk filter uses only the state level and source id conditions and no sort order,
        /// matching the two values PatchAlarmsBulkAsync requires.
        /// </summary>
        private AlarmFilter ToFilter(BulkPatchAlarmQuery query)
        {
            var conditions = new List<Condition>();

            conditions.AddRange(GetConditionsFromQueryFilter<int>(query.StateLevel, Target.EventState));
            conditions.AddRange(GetConditionsFromQueryFilter<Guid>(FiltersBySourceIdValidator.GetFilterBySourceId(_restResourceConverter, query.SourceId), Target.SourceId));

            return new AlarmFilter
            {
                Conditions = conditions.ToArray(),
                Orders = Array.Empty<OrderBy>(),
            };
        }

        /// <summary>
        /// Maps the field names a client may sort by to repository targets; source name and source
        /// id have no entry and cannot be used for sorting.
        /// </summary>
        private static readonly Dictionary<string, Target> OrderByFieldToTarget = new Dictionary<string, Target>
        {
            { "localId", Target.LocalId },
            { "time", Target.Timestamp },
            { "lastUpdatedTime", Target.LastChangedTime },
            { "assignedTo.displayName", Target.AssignedTo },
            { "message", Target.Message },
            { "priority.level", Target.Priority },
            { "state.level", Target.EventState },
            { "category.level", Target.Category },
            { "priority.name", Target.PriorityName },
            { "state.name", Target.EventStateName },
            { "category.name", Target.CategoryName },
            { "zone.name", Target.ZoneName },
        };

        /// <summary>
        /// Sort fields not found in the map are dropped silently, and a null OrderBy list gives no
        /// ordering, so the repository uses its own default order.
        /// </summary>
        private static IEnumerable<OrderBy> GetOrderBysFromQueryFilter(GetAlarmsQuery query)
        {
            return query.OrderBy?.Where(item => OrderByFieldToTarget.ContainsKey(item.Field)).Select(item => new OrderBy
            {
                Target = OrderByFieldToTarget[item.Field],
                Order = item.Order
            }) ?? Enumerable.Empty<OrderBy>();
        }

        /// <summary>
        /// FiltersBy is enumerated as operator and value pairs; each pair becomes one condition on
        /// the given target. For example, {GreaterThan: 5, LessThan: 9} on LocalId gives two
        /// conditions.
        /// </summary>
        private static IEnumerable<Condition> GetConditionsFromQueryFilter<T>(FiltersBy<T> filters, Target target)
        {
            return filters?.Select(filter => new Condition
            {
                Target = target,
                Operator = filter.Key,
                Value = filter.Value,
            }) ?? Enumerable.Empty<Condition>();
        }

        /// <summary>
        /// Builds the criteria for the related-hardware path; priority, category and state pair
        /// each name with its level, and zone names have no criteria here.
        /// </summary>
        private AlarmSearchCriteria[] ToAlarmSearchCriterias(GetAlarmsQuery query)
        {
            var alarmSearchCriteriaList = new List<AlarmSearchCriteria>();
            alarmSearchCriteriaList.AddRange(GetAlarmSearchCriteriaFromQueryFilter<int>(query.LocalId, Target.LocalId));
            alarmSearchCriteriaList.AddRange(GetAlarmSearchCriteriaFromQueryFilter<string>(query.Message, Target.Message));
            alarmSearchCriteriaList.AddRange(GetAlarmSearchCriteriaFromQueryFilter<string>(query.AssignedToDisplayName, Target.AssignedTo));
            alarmSearchCriteriaList.AddRange(GetAlarmSearchCriteriaFromQueryFilter<DateTime>(query.Time, Target.Timestamp));
            alarmSearchCriteriaList.AddRange(GetAlarmSearchCriteriaFromQueryFilter<DateTime>(query.LastUpdatedTime, Target.LastChangedTime));
            alarmSearchCriteriaList.AddRange(GetNameNumberPairSearchCriteriaFromQueryFilter(query.PriorityName, query.PriorityLevel, Target.PriorityName));
            alarmSearchCriteriaList.AddRange(GetNameNumberPairSearchCriteriaFromQueryFilter(query.CategoryName, query.CategoryLevel, Target.CategoryName));
            alarmSearchCriteriaList.AddRange(GetNameNumberPairSearchCriteriaFromQueryFilter(query.StateName, query.StateLevel, Target.EventStateName));
            alarmSearchCriteriaList.AddRange(GetAlarmSearchCriteriaFromQueryFilter<string>(query.SourceName, Target.SourceName));
            alarmSearchCriteriaList.AddRange(GetAlarmSearchCriteriaFromQueryFilter<Guid>(FiltersBySourceIdValidator.GetFilterBySourceId(_restResourceConverter, query.SourceId), Target.SourceId));
            return alarmSearchCriteriaList.ToArray();
        }

        /// <summary>
        /// Produces a single criteria per target, and the operators are dropped. Every value is
        /// appended to it, and list values are flattened, so {EqualTo: [1, 2]} gives Values [1, 2].
        /// </summary>
        private static IEnumerable<AlarmSearchCriteria> GetAlarmSearchCriteriaFromQueryFilter<T>(FiltersBy<T> filters, Target target)
        {
            if (filters == null)
                return Enumerable.Empty<AlarmSearchCriteria>();

            var alarmSearchCriteria = new AlarmSearchCriteria
            {
                Criteria = target.ToString(),
            };

            for (int filterIndex = 0; filterIndex < filters.Count; filterIndex++)
            {
                var key = filters.ElementAt(filterIndex).Key;
                if (filters.TryGetValue(key, out var value))
                {
                    if (value is List<object> objectList)
                    {
                        foreach (var item in objectList)
                        {
                            AddValueToCriteria(alarmSearchCriteria, item);
                        }
                    }
                    else
                    {
                        AddValueToCriteria(alarmSearchCriteria, value);
                    }
                }
            }

            return new List<AlarmSearchCriteria> { alarmSearchCriteria };
        }

        /// <summary>
        /// Needs both the name and the number filter; if either is null, no criteria is made, so
        /// for example a priority name with no priority level is ignored on this path.
        /// </summary>
        private static IEnumerable<AlarmSearchCriteria> GetNameNumberPairSearchCriteriaFromQueryFilter(FiltersBy<string> nameFilters, FiltersBy<int> numberFilters, Target target)
        {
            if (nameFilters == null || numberFilters == null)
                return Enumerable.Empty<AlarmSearchCriteria>();

            var alarmSearchCriteria = new AlarmSearchCriteria
            {
                Criteria = target.ToString(),
            };

            // The two filters are paired by position and stop at the shorter one; the operator key
            // is taken from the number filter.
            for (int filterIndex = 0; filterIndex < nameFilters.Count && filterIndex < numberFilters.Count; filterIndex++)
            {
                var key = numberFilters.ElementAt(filterIndex).Key;
                var valueName = nameFilters.ElementAt(filterIndex).Value;
                var valueNumber = numberFilters.ElementAt(filterIndex).Value;

                // A single number value that parses as an integer pairs with the name at the same
                // position, so name "High" with level 1 gives one pair (High, 1).
                if (TryCreateNameNumberPairValue(valueName, valueNumber, out var nameNumberPair))
                {
                    AddValueToCriteria(alarmSearchCriteria, nameNumberPair);
                }
                else if (numberFilters.TryGetValue(key, out var objectNumberValues) && nameFilters.TryGetValue(key, out var objectNameValues))
                {
                    AddMultipleValuesToCriteria(alarmSearchCriteria, objectNameValues, objectNumberValues);
                }
            }

            return new List<AlarmSearchCriteria> { alarmSearchCriteria };
        }

        /// <summary>
        /// The number is parsed from its string form, so the int 3 and the string "3" both work;
        /// the name is stored as its ToString result.
        /// </summary>
        private static bool TryCreateNameNumberPairValue(object nameValue, object numberValue, out NameNumberPairValue value)
        {
            value = null;

            if (int.TryParse(numberValue.ToString(), out var valueNumber))
            {
                value = new NameNumberPairValue
                {
                    Name = nameValue.ToString(),
                    Number = valueNumber
                };
                return true;
            }

            return false;
        }

        /// <summary>
        /// Values starts as an empty array and each call copies it into a new array one element
        /// longer, which requires Values to hold an object[].
        /// </summary>
        private static void AddValueToCriteria(AlarmSearchCriteria criteria, object value)
        {
            if (criteria.Values == null)
            {
                criteria.Values = Array.Empty<object>();
            }

            criteria.Values = ((object[])criteria.Values).Concat(new object[] { value }).ToArray();
        }

        /// <summary>
        /// Both values must be List&lt;object&gt;, or nothing is added; pairs run to the shorter
        /// list, so names [High, Low, Mid] with numbers [1, 3] give (High, 1) and (Low, 3).
        /// </summary>
        private static void AddMultipleValuesToCriteria(AlarmSearchCriteria criteria, object nameObjValues, object numberObjValues)
        {
            var nameList = nameObjValues as List<object>;
            var numberList = numberObjValues as List<object>;
            if (nameList == null || numberList == null)
            {
                return;
            }

            for (int i = 0; i < nameList.Count && i < numberList.Count; i++)
            {
                // Pairs whose number does not parse are skipped, and the remaining pairs are still
                // added.
                if (TryCreateNameNumberPairValue(nameList.ElementAt(i), numberList.ElementAt(i), out var value))
                {
                    AddValueToCriteria(criteria, value);
                }
            }
        }
    }
}
