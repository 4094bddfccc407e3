/*
 * Exposes REST endpoints that open, read and close alarm fetch sessions on behalf of the caller. A
 * POST turns the request's filter and order criteria into an AlarmFilter, checking each condition
 * value against its target along the way, and passes it to the line fetch manager, which returns a
 * session id. A later GET with that id asks the manager for the changes since the last read and
 * returns them split into deleted, added and updated alarms, with each alarm converted to a DTO. A
 * DELETE stops the session. Every endpoint first resolves the calling users through the REST
 * authorization helper and hands those users to the fetch manager with each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json.Linq;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.FetchSession;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSession;
using VideoOS.EventServer.Alarms.RestApi.Helpers;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;


namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    /// <summary>
    /// All routes below hang off /alarmSessions and need a Bearer token; the session lifecycle is
    /// POST to create, GET {id}/alarms to read, and DELETE {id} to stop.
    /// </summary>
    [Route("/alarmSessions")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmSessionsController : ControllerBaseExt
    {
        /// <summary>
        /// RequestUri path for this endpoint.
        /// </summary>
        internal const string Resource = @"/alarmSessions";

        private readonly IUserAuthorization _userAuthorization;
        /// <summary>
        /// Shared by all three endpoints; the session id it returns from StartSession is the key
        /// for GetLines and StopSession.
        /// </summary>
        private readonly ILineFetchManager<AlarmFilter> _alarmLineFetchManager;
        private readonly AlarmToDtoConverter _alarmToDtoConverter;
        private readonly IUserIdTransformer _userIdTransformer;
        private readonly ISecurityPermissionsManager _securityPermissionsManager;
        private readonly IRestApiAuthorization _restApiAuthorizationHelper;

        /// <summary>
        /// Every dependency is required, and a null one throws ArgumentNullException when the
        /// controller is constructed rather than on first use.
        /// </summary>
        public AlarmSessionsController(
            IUserAuthorization userAuthorization,
            ILineFetchManager<AlarmFilter> alarmLineFetchManager,
            AlarmToDtoConverter alarmToDtoConverter,
            IUserIdTransformer userIdTransformer,
            ISecurityPermissionsManager securityPermissionsManager,
            IRestApiAuthorization restApiAuthorizationHelper)
        {
            _userAuthorization = userAuthorization ?? throw new ArgumentNullException(nameof(userAuthorization));
            _alarmLineFetchManager = alarmLineFetchManager ?? throw new ArgumentNullException(nameof(alarmLineFetchManager));
            _alarmToDtoConverter = alarmToDtoConverter ?? throw new ArgumentNullException(nameof(alarmToDtoConverter));
            _userIdTransformer = userIdTransformer ?? throw new ArgumentNullException(nameof(userIdTransformer));
            _securityPermissionsManager = securityPermissionsManager ?? throw new ArgumentNullException(nameof(securityPermissionsManager));
            _restApiAuthorizationHelper = restApiAuthorizationHelper ?? throw new ArgumentNullException(nameof(restApiAuthorizationHelper));
        }

        /// <summary>
        /// Endpoint providing an alarm session by id.
        /// </summary>
        /// <param name="id">Alarm session id</param>
        /// <param name="query">Query for what information is wanted</param>
        /// <returns><see cref="GetAlarmsSessionResponse"/></returns>
        /// <response code="200">Success. Returns <see cref="GetAlarmsSessionResponse"/> with the requested data.</response>
        /// <response code="400">Bad request. <see cref="ErrorResponse"/> provides details.</response>
        /// <response code="401">Unauthorized. Missing or bad access token. Not following RFC 6750. No guarantee for response format.</response>
        /// <response code="404">Not Found. Alarm session not found.</response>
        /// <response code="500">Internal error. <see cref="ErrorResponse"/> will have ErrorText with some debug info.</response>
        [HttpGet("{id}/alarms", Name = "GetAlarmSessionById")]
        [ProducesResponseType(typeof(GetAlarmsSessionResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(404)]
        [ProducesResponseType(400)]
        [ProducesResponseType(403)]
        public async Task<ActionResult<GetAlarmsSessionResponse>> GetByIdAsync(Guid id, [FromQuery] GetAlarmSessionQuery query)
        {
            // Only the users part of the resolved result is used here; the fetch manager receives
            // it on every call below.
            var resolved = await _restApiAuthorizationHelper.ResolveUsers();
            var users = resolved.users;

            // The cast to AlarmFetchUpdateData throws InvalidCastException if the manager returns
            // any other fetch result type; query.MaxSize is passed through unchanged as the size
            // limit.
            var result = (AlarmFetchUpdateData)_alarmLineFetchManager.GetLines(id, query.MaxSize, users);
            var deleted = result.Data.Deleted;
            // Inserted and updated alarms go through the same converter with the same flag, so
            // both lists have the same shape; deleted entries are passed on as the manager returns
            // them.
            var inserted = result.Data.Inserted.Select(x => _alarmToDtoConverter.ToDto(x, false)).ToList();
            var updated = result.Data.Updated.Select(x => _alarmToDtoConverter.ToDto(x, false)).ToList();

            // The manager's "Inserted" set is exposed to clients as "Added".
            var response = new ActionResult<GetAlarmsSessionResponse>(new GetAlarmsSessionResponse
            {
                Data = new GetAlarmsSessionResponseData
                {
                    Deleted = deleted,
                    Added = inserted,
                    Updated = updated
                }
            });

            return response;
        }

        /// <summary>
        /// Endpoint to start a new alarm session.
        /// </summary>
        /// <returns><see cref="PostAlarmSessionResponse"/></returns>
        /// <response code="200">Success. Returns <see cref="PostAlarmSessionResponse"/> with the requested data.</response>
        /// <response code="400">Bad request. <see cref="ErrorResponse"/> provides details.</response>
        /// <response code="401">Unauthorized. Missing or bad access token. Not following RFC 6750. No guarantee for response format.</response>
        /// <response code="500">Internal error. <see cref="ErrorResponse"/> will have ErrorText with some debug info.</response>
        [HttpPost("", Name = "PostAlarmSession")]
        [ProducesResponseType(typeof(PostAlarmSessionResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(400)]
        [ProducesResponseType(403)]
        public async Task<ActionResult<PostAlarmSessionResponse>> PostAsync([FromBody] PostAlarmSessionBody body)
        {
            // The users resolved here are handed to StartSession together with the filter.
            var resolved = await _restApiAuthorizationHelper.ResolveUsers();
            var users = resolved.users;

            // Both arrays are built before the session starts, so a condition value that fails
            // validation throws out of this method and no session is created.
            var filter = new AlarmFilter
            {
                Conditions = GetFilterConditions(body),
                Orders = GetOrderConditions(body)
            };

            // The id returned here is what clients later pass to GetByIdAsync and DeleteByIdAsync.
            var sessionId = _alarmLineFetchManager.StartSession(filter, users);
            Response.StatusCode = StatusCodes.Status200OK;
            // FilterBy and OrderBy are echoed back exactly as the client sent them, not as the
            // converted Condition values.
            return new ActionResult<PostAlarmSessionResponse>(new PostAlarmSessionResponse()
            {
                SessionId = sessionId,
                FilterBy = body.FilterBy,
                OrderBy = body.OrderBy
            });
        }

        /// <summary>
        /// Maps each criterion of the request to a domain Condition, keeping the request's order.
        /// </summary>
        private static Condition[] GetFilterConditions(PostAlarmSessionBody body)
        {
            // The value is checked and converted against its target and operator first; an
            // unparseable value raises ArgumentException and stops the whole mapping.
            return body.FilterBy
                .Select(x => new Condition
                {
                    Value = ValidateAndSetConditionValue(x.Value, x.Target, x.Operator),
                    Target = AlarmTargetOperatorCriteriaToTargetMapper.ConvertToTarget(x.Target),
                    Operator = Common.RestApi.Helpers.ComparisonOperatorCriteriaToOperatorMapper.ConvertToOperator(x.Operator),
                }).ToArray();
        }

        /// <summary>
        /// Maps each order criterion to a domain OrderBy, keeping the request's order, so the first
        /// entry in the request remains the first sort key.
        /// </summary>
        private static OrderBy[] GetOrderConditions(PostAlarmSessionBody body)
        {
            return body.OrderBy
                .Select(x => new OrderBy
                {
                    Order = Common.RestApi.Dto.OrderOperatorCriteriaToOrderMapper.ConvertToOrder(x.Order),
                    Target = AlarmTargetOperatorCriteriaToTargetMapper.ConvertToTarget(x.Target),
                }).ToArray();
        }

        /// <summary>
        /// Endpoint to stop an alarm session by id.
        /// </summary>
        /// <param name="id">Alarm session id</param>
        /// <returns><see cref="DeleteSessionResponse"/></returns>
        /// <response code="200">Success. Returns <see cref="DeleteSessionResponse"/> with the requested data.</response>
        /// <response code="400">Bad request. <see cref="ErrorResponse"/> provides details.</response>
        /// <response code="401">Unauthorized. Missing or bad access token. Not following RFC 6750. No guarantee for response format.</response>
        /// <response code="404">Not Found. Alarm session not found.</response>
        /// <response code="500">Internal error. <see cref="ErrorResponse"/> will have ErrorText with some debug info.</response>
        [HttpDelete("{id}")]
        [ProducesResponseType(typeof(DeleteSessionResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(404)]
        [ProducesResponseType(400)]
        [ProducesResponseType(403)]
        public async Task<ActionResult<DeleteSessionResponse>> DeleteByIdAsync(Guid id)
        {
            // The users resolved here are passed with the id so the manager can match the session
            // to them.
            var resolved = await _restApiAuthorizationHelper.ResolveUsers();
            var users = resolved.users;

            // A successful return means the session was stopped; the response body is always
            // empty.
            _alarmLineFetchManager.StopSession(id, users);

            Response.StatusCode = StatusCodes.Status200OK;
            return new ActionResult<DeleteSessionResponse>(new DeleteSessionResponse());
        }

        #region private methods

        /// <summary>
        /// Converts a raw request value into the CLR type its target expects: a single value for
        /// every operator except OneOfs, and an object array for OneOfs. Any value that cannot be
        /// converted falls through to the ArgumentException at the end, whose message is the
        /// target's enum name.
        /// </summary>
        protected static object ValidateAndSetConditionValue(object value, AlarmTargetOperatorCriteria target, ComparisonOperatorCriteria operatorCriteria)
        {
            switch (target)
            {
                // Id and SourceId are Guid targets; with OneOfs the value has to be a JSON array
                // of Guids, otherwise a single Guid string.
                case AlarmTargetOperatorCriteria.Id:
                case AlarmTargetOperatorCriteria.SourceId:
                    if (operatorCriteria != ComparisonOperatorCriteria.OneOfs && Guid.TryParse(value.ToString(), out Guid value1))
                    {
                        return value1;
                    }
                    if (operatorCriteria == ComparisonOperatorCriteria.OneOfs && IsArray(value, typeof(Guid), out var values1))
                    {
                        return values1;
                    }
                    // Reached when the value does not parse, for example a single Guid sent with
                    // OneOfs, or an array where any element is not a Guid.
                    break;
                case AlarmTargetOperatorCriteria.LocalId:
                case AlarmTargetOperatorCriteria.CategoryLevel:
                case AlarmTargetOperatorCriteria.PriorityLevel:
                case AlarmTargetOperatorCriteria.StateLevel:
                    // Worked example: a single "5" becomes int 5, while OneOfs with [1, 2] becomes
                    // object[] {1, 2}.
                    if (operatorCriteria != ComparisonOperatorCriteria.OneOfs && int.TryParse(value.ToString(), out var value2))
                    {
                        return value2;
                    }
                    if (operatorCriteria == ComparisonOperatorCriteria.OneOfs && IsArray(value, typeof(int), out var values2))
                    {
                        return values2;
                    }
                    break;
                case AlarmTargetOperatorCriteria.Timestamp:  
                case AlarmTargetOperatorCriteria.Modified:
                    // Both timestamp targets are normalized to UTC before they reach the filter.
                    if (operatorCriteria != ComparisonOperatorCriteria.OneOfs && DateTime.TryParse(value.ToString(), out var dateSpecifiedUtc))
                    {
                        // A string with an offset or zone parses as Local and is converted to UTC;
                        // one without parses as Unspecified and is only relabelled as UTC, so its
                        // clock value stays the same.
                        return dateSpecifiedUtc.Kind == DateTimeKind.Local ? dateSpecifiedUtc.ToUniversalTime() : DateTime.SpecifyKind(dateSpecifiedUtc, DateTimeKind.Utc);
                    }
                    if (operatorCriteria == ComparisonOperatorCriteria.OneOfs && IsArray(value, typeof(DateTime), out var values3))
                    {
                        return values3;
                    }
                    break;
                default:
                    // Any other target accepts any value as text for single-value operators, so
                    // this branch never fails.
                    if (operatorCriteria != ComparisonOperatorCriteria.OneOfs)
                    {
                        return value.ToString();
                    }
                    // For OneOfs on these targets, every element of a JSON array is accepted as
                    // its string form.
                    if (IsArray(value, typeof(string), out var values))
                    {
                        return values;
                    }
                    break;

            }
            // Reached only when a typed target's value could not be parsed or an OneOfs value was
            // not a fully valid JSON array.
            throw new ArgumentException(Enum.GetName(typeof(AlarmTargetOperatorCriteria), target));
        }

        /// <summary>
        /// Succeeds only when argValue is a JArray and every element converts to the requested
        /// type; on success result holds the converted elements in order.
        /// </summary>
        private static bool IsArray(object argValue, Type type, out object[] result)
        {
            // A non-array input leaves result as an empty array and returns false.
            result = Array.Empty<object>();

            var list = new List<object>();

            // Only a Newtonsoft JArray counts as an array, meaning the value must have come from
            // JSON body binding as a list.
            if (!(argValue is JArray argsArray))
            {
                return false;
            }

            foreach (var jToken in argsArray)
            {
                if (IsValueOfType(jToken, type, out var val))
                {
                    list.Add(val);
                }
            }

            result = list.ToArray();

            // Elements that fail to parse are left out of the list, so the count check tells the
            // caller whether any were rejected. Example: [1, "x", 3] as int gives two items
            // against three tokens, so the result is false. An empty array gives 0 equals 0, so
            // the result is true with no items.
            return result.Length.Equals(argsArray.Count);
        }

        /// <summary>
        /// Parses one token's string form as int, Guid or DateTime; DateTime values keep the Kind
        /// from parsing and are not converted to UTC, unlike the single-value path.
        /// </summary>
        private static bool IsValueOfType(JToken jToken, Type type, out object value)
        {
            if (type == typeof(int))
            {
                var result = int.TryParse(jToken.ToString(), out var items);
                value = items;
                return result;
            }
            if (type == typeof(Guid))
            {
                var result = Guid.TryParse(jToken.ToString(), out var items);
                value = items;
                return result;
            }
            if (type == typeof(DateTime))
            {
                var result = DateTime.TryParse(jToken.ToString(), out var items);
                value = items;
                return result;
            }

            // Every other requested type is taken as the token's text, so this path always
            // succeeds.
            value = jToken.ToString();
            return true;
        }  
        #endregion private methods
    }
}
