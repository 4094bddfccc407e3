using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.FetchSession;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.EventServer.Events.RestApi.Dto;
using VideoOS.EventServer.Events.RestApi.Helpers;

namespace VideoOS.EventServer.Events.RestApi.Controllers
{
    /// <summary>
    /// Setup, retrieve and delete event sessions.
    /// Event sessions are used to access up-to-date event data - and use Server-Sent Events to stream updates 
    /// as events continue to be generated.
    /// </summary>
    [Route(Resource)]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class EventSessionsController : ControllerBase
    {
        internal const string Resource = "/eventSessions";
        private readonly IUserAuthorization _userAuthorization;
        private readonly ILineFetchManager<EventFilter> _eventLineFetchManager;
        private readonly IEventRepository _eventRepository;
        private readonly IEventSerializer _eventSerializer;
        private readonly IEventTypeProvider _eventTypeProvider;
        private readonly IUserIdTransformer _userIdTransformer;
        private readonly IRestApiAuthorization _restApiAuthorizationHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSessionsController"/> class.
        /// </summary>
        /// <param name="userAuthorization">The IUserAuthorization from the Common.RestApi component.</param>
        /// <param name="eventLineFetchManager">The IEventLineFetchManager.</param>
        /// <param name="eventRepository">The IEventRepository for access to the Persistence component.</param>
        /// <param name="eventSerializer">The IEventSerializer.</param>
        /// <param name="eventTypeProvider">The IEventTypeProvider from the Config API client</param>
        /// <param name="userIdTransformer">The IUserIdTransformer</param>
        /// <param name="restApiAuthorizationHelper">The IRestApiAuthorization from the Common.RestApi component.</param>
        public EventSessionsController(IUserAuthorization userAuthorization, ILineFetchManager<EventFilter> eventLineFetchManager, IEventRepository eventRepository, IEventSerializer eventSerializer,
            IEventTypeProvider eventTypeProvider, IUserIdTransformer userIdTransformer, IRestApiAuthorization restApiAuthorizationHelper)
        {
            _userAuthorization = userAuthorization ?? throw new ArgumentNullException(nameof(userAuthorization));
            _eventLineFetchManager = eventLineFetchManager ?? throw new ArgumentNullException(nameof(eventLineFetchManager));
            _eventRepository = eventRepository ?? throw new ArgumentNullException(nameof(eventRepository));
            _eventSerializer = eventSerializer ?? throw new ArgumentNullException(nameof(eventSerializer));
            _eventTypeProvider = eventTypeProvider ?? throw new ArgumentNullException(nameof(eventTypeProvider));
            _userIdTransformer = userIdTransformer ?? throw new ArgumentNullException(nameof(userIdTransformer));
            _restApiAuthorizationHelper = restApiAuthorizationHelper ?? throw new ArgumentNullException(nameof(restApiAuthorizationHelper));
        }

        /// <summary>
        /// Gets the events and event changes of the event session with the given id.
        /// </summary>
        /// <param name="id">The id of the event session.</param>
        /// <param name="query">Retrieve events for given id filters and options.</param>
        /// <returns>The added and deleted events of the event session.</returns>
        /// <response code="200">Returns all events and event changes.</response>
        /// <response code="400">If one the provided arguments is invalid.</response>
        /// <response code="401">If the logged-in user is not authorized to access this part of the API.</response> 
        /// <response code="404">If the specified event does not exist or the access to the event is not allowed.</response> 
        [HttpGet("{id}/events", Name = "GetEventSessionById")]
        [ProducesResponseType(typeof(GetEventsSessionResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(404)]
        [ProducesResponseType(400)]
        [ProducesResponseType(403)]
        public async Task<ActionResult<GetEventsSessionResponse>> GetByIdAsync(Guid id, [FromQuery] GetEventSessionQuery query)
        {
            // Admin and manage-permission flags are resolved together with the user list so the
            // repository query below applies the same visibility rules as the session lines.
            var (isUserAdmin, hasManagePermission, connectedUser, users) = await _restApiAuthorizationHelper.ResolveUsers();

            // The cast assumes the event fetch manager always returns event-specific update data;
            // any other implementation makes this throw an invalid cast exception.
            EventFetchUpdateData lines = (EventFetchUpdateData)_eventLineFetchManager.GetLines(id, query.MaxSize, users);
            var lineIds = lines.Data.Inserted.Select(x => x.Id).ToArray();

            IEnumerable<EventDto> events;
            // With no inserted ids the repository is skipped entirely, so an update that only
            // carries deletions costs no query.
            if (lineIds.Length != 0)
            {
                var eventSessionFilter = _eventLineFetchManager.GetSessionFilter(id);
                // The page size is unbounded because the id list already limits the result to at
                // most lineIds.Length events; the session's own ordering is reapplied so Added
                // keeps the session order.
                var eventList = await _eventRepository.GetAsync(int.MaxValue, 0,
                    new[] { new Condition  { Operator = Operator.Includes,  Target = Target.Id, Value = lineIds } },
                    eventSessionFilter.Orders, users, hasManagePermission, isUserAdmin);

                // Event data is serialized only when the include list holds exactly "data"; an
                // include list that is null throws here.
                events = eventList.Select(e => _eventSerializer.ToEventDto(e, query.Include.Contains("data"))).ToList();
            }
            else
                events = Enumerable.Empty<EventDto>();

            // The status code is set explicitly before returning the response object.
            Response.StatusCode = 200;
            return new GetEventsSessionResponse
            {
                Data = new GetEventsSessionResponseData
                {
                    Deleted = lines.Data.Deleted,
                    Added = events
                }
            };
        }

        /// <summary>
        /// Sets up a new event session.
        /// An event session is aware of all events matching the specified filter criteria.
        /// The initial HTTP response will include all known and cached events matching the filter.
        /// All future updates to the event session will be streamed using Server-Sent events (see subresource getBySessionIdAndStreaming)
        /// As options to Server-Sent Events, long polling or short polling can be used (see subresource getBySessionId)
        /// </summary>
        /// <param name="body">Sets up a new event session including filter criteria.</param>
        /// <returns>The event session id for access to updates to filtered events and a status code.</returns>
        /// <response code="200">Returns the event session id</response>
        /// <response code="400">If one the provided arguments is invalid.</response>
        /// <response code="401">If the logged-in user is not authorized to access this part of the API.</response> 
        [HttpPost("", Name = "PostEventSession")]
        [ProducesResponseType(typeof(PostEventSessionResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(400)]
        [ProducesResponseType(403)]
        public async Task<ActionResult<PostEventSessionResponse>> PostAsync([FromBody] PostEventSessionBody body)
        {
            var user = await _userAuthorization.GetUserAsync();
            // A missing user yields an empty user array rather than null, so the session is
            // started with no users instead of failing.
            var users = user == null ? Array.Empty<VideoOS.Common.UserAuthentication.IUser>() : _userIdTransformer.Transform(new[] { user }, false).ToArray();

            var filter = new EventFilter
            {
                Conditions = GetFilterConditions(body),
                Orders = GetOrderConditions(body)
            };

            // Conversion of the filter and order lists happens before the session starts, so an
            // invalid value throws and no session is created.
            var sessionId = _eventLineFetchManager.StartSession(filter, users);

            Response.StatusCode = 200;
            // The response echoes the filter and order exactly as posted, not the converted native
            // values.
            return new PostEventSessionResponse
            {
                SessionId = sessionId,
                FilterBy = body.FilterBy,
                OrderBy = body.OrderBy
            };
        }

        /// <summary>
        /// Closes the event session with the given session id
        /// </summary>
        /// <param name="id">The id of the session to close.</param>
        /// <returns>A status code.</returns>
        /// <response code="200">Returns a status code</response>
        /// <response code="404">If the specified event session does not exist.</response> 
        /// <response code="400">If no global or event session permissions.</response> 
        /// <response code="401">If the logged-in user is not authorized to access this part of the API.</response> 
        [HttpDelete("{id}")]
        [ProducesResponseType(typeof(DeleteEventSessionResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(404)]
        [ProducesResponseType(400)]
        [ProducesResponseType(403)]
        public async Task<ActionResult<DeleteEventSessionResponse>> DeleteByIdAsync(Guid id)
        {
            var user = await _userAuthorization.GetUserAsync();

            // The user is passed even when null, wrapped in a one-element array; the fetch manager
            // decides how a missing user is handled.
            _eventLineFetchManager.StopSession(id, new[] { user });

            Response.StatusCode = 200;

            return new DeleteEventSessionResponse();
        }

        private Condition[] GetFilterConditions(PostEventSessionBody body)
        {
            // A null filter list throws here, since Select is called on it directly.
            return body.FilterBy.Select(x => new Condition
            {
                Value = ValidateAndSetConditionValue(x.Value, x.Target, x.Operator),
                Target = EventTargetOperatorCriteriaToTargetMapper.ConvertToTarget(x.Target),
                Operator = ComparisonOperatorCriteriaToOperatorMapper.ConvertToOperator(x.Operator)
            }).ToArray();
        }

        /// <summary>
        /// The order conditions keep the posted order, which sets sort priority; a null order list
        /// throws.
        /// </summary>
        private static OrderBy[] GetOrderConditions(PostEventSessionBody body)
        {
            return body.OrderBy.Select(x => new OrderBy
            {
                Order = OrderOperatorCriteriaToOrderMapper.ConvertToOrder(x.Order),
                Target = EventTargetOperatorCriteriaToTargetMapper.ConvertToTarget(x.Target)
            }).ToArray();
        }


        /// <summary>
        /// Validates if the Value matches the TargetOperatorCriteria.
        /// If the value does not comply with the TargetOperatorCriteria exception is thrown.
        /// </summary>
        /// <param name="value">Value under validation.</param>
        /// <param name="target">Target to check the value against.</param>
        /// <param name="operatorCriteria">OperatorCriteria.</param>
        /// <returns>Value as a native type if he checks out.</returns>
        protected object ValidateAndSetConditionValue(object value, EventTargetOperatorCriteria target, ComparisonOperatorCriteria operatorCriteria)
        {
            // Every branch either returns a native value or falls through to the ArgumentException
            // at the end, so a mismatched value never reaches the filter unconverted.
            switch (target)
            {
                case EventTargetOperatorCriteria.Id:
                case EventTargetOperatorCriteria.SourceId:
                    // Single-value operators expect one Guid; Includes and Excludes expect a JSON
                    // array whose every element is a Guid.
                    if (operatorCriteria != ComparisonOperatorCriteria.Includes && operatorCriteria != ComparisonOperatorCriteria.Excludes)
                    {
                        // A null value throws here, because ToString is called on it.
                        if (Guid.TryParse(value.ToString(), out Guid guidValue))
                            return guidValue;
                    }
                    if (operatorCriteria == ComparisonOperatorCriteria.Includes || operatorCriteria == ComparisonOperatorCriteria.Excludes)
                    {
                        if (IsArray(value, typeof(Guid), out var result))
                            return result;
                    }
                    break;
                case EventTargetOperatorCriteria.LocalId:
                    if (operatorCriteria != ComparisonOperatorCriteria.Includes && operatorCriteria != ComparisonOperatorCriteria.Excludes)
                    {
                        if (int.TryParse(value.ToString(), out int intValue))
                            return intValue;
                    }
                    if (operatorCriteria == ComparisonOperatorCriteria.Includes || operatorCriteria == ComparisonOperatorCriteria.Excludes)
                    {
                        if (IsArray(value, typeof(int), out var result))
                            return result;
                    }
                    break;
                case EventTargetOperatorCriteria.Timestamp:
                    if (operatorCriteria != ComparisonOperatorCriteria.Includes && operatorCriteria != ComparisonOperatorCriteria.Excludes)
                    {
                        // A value without an offset keeps its ticks and is relabelled as UTC,
                        // while a local or offset value is converted to UTC; parsed strings are
                        // handled the same way, so "2024-01-01T10:00" becomes 10:00 UTC.
                        if(value is DateTime timeStamp)
                            return timeStamp.Kind == DateTimeKind.Local ? timeStamp.ToUniversalTime() : DateTime.SpecifyKind(timeStamp, DateTimeKind.Utc);
                        if (DateTime.TryParse(value.ToString(), out var dateTimeValue))
                            return dateTimeValue.Kind == DateTimeKind.Local ? dateTimeValue.ToUniversalTime() : DateTime.SpecifyKind(dateTimeValue, DateTimeKind.Utc);
                    }
                    if (operatorCriteria == ComparisonOperatorCriteria.Includes || operatorCriteria == ComparisonOperatorCriteria.Excludes)
                    {
                        if (IsArray(value, typeof(DateTime), out var result))
                            return result;
                    }
                    break;
                case EventTargetOperatorCriteria.TypeGroup:
                    // A type group filter is expanded into the event type ids of its groups, so
                    // the stored condition holds event types, not group ids.
                    var eventTypes = Enumerable.Empty<Guid>();
                    if (operatorCriteria != ComparisonOperatorCriteria.Includes && operatorCriteria != ComparisonOperatorCriteria.Excludes)
                    {
                        // The provider is awaited synchronously with Result; a failing lookup
                        // surfaces as an AggregateException.
                        if (Guid.TryParse(value.ToString(), out Guid eventTypeGroup))
                            eventTypes = _eventTypeProvider.GetEventTypesByEventTypeGroupAsync(eventTypeGroup).Result.ToList();
                    }
                    if (operatorCriteria == ComparisonOperatorCriteria.Includes || operatorCriteria == ComparisonOperatorCriteria.Excludes)
                    {
                        // Each group is looked up one by one and their event types are combined;
                        // duplicates are not removed.
                        if (IsArray(value, typeof(Guid), out var result))
                            eventTypes = ((IEnumerable<object>)result).OfType<Guid>()
                                .SelectMany(x => _eventTypeProvider.GetEventTypesByEventTypeGroupAsync(x).Result.ToList())
                                .ToList();
                    }
                    // A group with no event types, or a value that fails to parse, gives an empty
                    // list and is rejected, so a type-group filter can never match every event.
                    if (!eventTypes.Any())
                        throw new ArgumentException(Enum.GetName(typeof(EventTargetOperatorCriteria), target));
                    return eventTypes;
                case EventTargetOperatorCriteria.AnalyticDataRulesName:
                    // Rule name filters accept only EqualsTo and Includes; Includes takes the
                    // value as a single string, not as an array.
                    if(operatorCriteria == ComparisonOperatorCriteria.EqualsTo || operatorCriteria == ComparisonOperatorCriteria.Includes)
                        return value.ToString();
                    else
                        throw new ArgumentException(Enum.GetName(typeof(ComparisonOperatorCriteria), operatorCriteria));
                default:
                    // For other targets, array operators first try all-Guid, then all-string
                    // elements; a mixed array fails both and falls through to the exception.
                    if(operatorCriteria == ComparisonOperatorCriteria.Includes || operatorCriteria == ComparisonOperatorCriteria.Excludes)
                    {
                        if (IsArray(value, typeof(Guid), out var result))
                            return result;
                        if (IsArray(value, typeof(string), out var result2))
                            return result2;
                    }
                    else
                        return value.ToString();
                    break;
            }
            throw new ArgumentException (Enum.GetName(typeof(EventTargetOperatorCriteria), target));
        }

        /// <summary>
        /// Returns true only when every element of the JSON array parses to the requested type; one
        /// bad element fails the whole array. An empty JArray returns true with an empty result.
        /// </summary>
        private static bool IsArray(object argValue, Type type, out object[] result)
        {
            result = Array.Empty<object>();
            var tmpArray = new List<object>();

            // Only Newtonsoft JArray values count, since JSON bodies are deserialized into JToken
            // objects; a plain CLR array returns false.
            if (!(argValue is Newtonsoft.Json.Linq.JArray argArray))
                return false;

            foreach (var arrayValue in argArray)
            {
                if (FilterArray.IsValueOfType(arrayValue, type, out var parsedValue))
                {
                    tmpArray.Add(parsedValue);
                }
            }

            result = tmpArray.ToArray();
            return result.Length.Equals(argArray.Count);
        }
    }
}
