/*
 * Serves the /events REST resource behind Bearer authentication: fetching one event by id, listing
 * events with filters, sorting and paging, and accepting new events singly or in bulk. The read
 * paths first resolve the caller into a service-user flag, an administrator flag and a user list,
 * and pass all three to the repository with every query. For listing, query filters are flattened
 * into one array of conditions, with type groups expanded into event type ids through the event
 * type provider and sort fields mapped to targets. The write paths hand each body to
 * EventsControllerPostProcessor and turn its per-item status into the HTTP result.
 */
namespace VideoOS.EventServer.Events.RestApi.Controllers
{
    using VideoOS.EventServer.Common.Domain.Communication;
    using VideoOS.EventServer.Common.Domain.Corporate;
    using VideoOS.EventServer.Common.RestApi.Services;
    using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
    using VideoOS.EventServer.Events.Domain.Entity;
    using VideoOS.EventServer.Events.Domain.Repository;
    using VideoOS.EventServer.Events.Domain.Processor;
    using VideoOS.EventServer.Events.RestApi.Dto;
    using VideoOS.EventServer.Events.RestApi.Helpers;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using VideoOS.EventServer.Common.RestApi.Helpers;
    using VideoOS.EventServer.Common.RestApi.Dto;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Logging;
    using System.Collections.Generic;
    using VideoOS.EventServer.Common.Domain.RestResources;
    using VideoOS.EventServer.Events.RestApi.Controllers.Helpers;
    using VideoOS.Common.UserAuthentication;
    using VideoOS.EventServer.Events.Domain.Authorization;
    using VideoOS.EventServer.Common.Domain.UserValidation;
    using VideoOS.EventServer.Common.Domain.Authorization;
    using VideoOS.EventServer.Common.ConfigRestApi.Client;
    using VideoOS.Platform;
    using VideoOS.Platform.Util;

    [Route(Resource)]
    [ApiController]
    [Microsoft.AspNetCore.Authorization.Authorize(AuthenticationSchemes = "Bearer")]
    public class EventsController : ControllerBase
    {
        /// <summary>
        /// Serves as the route template for the controller and as the base resource that Pagination
        /// uses to build page links in GetAsync.
        /// </summary>
        internal const string Resource = "/events";
        readonly IEventRepository _eventRepository;
        readonly IUserAuthorization _userAuthorization;
        readonly IEventProcessor _eventProcessor;
        readonly IEventTypeProvider _eventTypeProvider;
        readonly ICommandServiceClient _commandServiceClient;
        readonly IEventSerializer _eventSerializer;
        readonly IRestResourceConverter _restResourceConverter;
        readonly IEventAuthorization _eventAuthorization;
        readonly IUserIdTransformer _userIdTransformer;
        readonly Microsoft.Extensions.Logging.ILogger _logger;
        readonly ISecurityPermissionsManager _securityPermissionsManager;
        readonly IRestApiAuthorization _restApiAuthorizationHelper;

        /// <summary>
        /// Every collaborator is injected, and a null one is rejected with ArgumentNullException
        /// naming its parameter, so later methods use the fields without null checks;
        /// sourceConverter ends up in _restResourceConverter.
        /// </summary>
        public EventsController(
            IEventRepository eventRepository,
            IUserAuthorization userAuthorization,
            IEventProcessor eventProcessor,
            IEventTypeProvider eventTypeProvider,
            ICommandServiceClient commandServiceClient,
            IEventSerializer eventSerializer,
            IRestResourceConverter sourceConverter,
            IEventAuthorization eventAuthorization,
            IUserIdTransformer userIdTransformer,
            Microsoft.Extensions.Logging.ILogger logger,
            ISecurityPermissionsManager securityPermissionsManager,
            IRestApiAuthorization restApiAuthorizationHelper
            )
        {
            _eventRepository = eventRepository ?? throw new ArgumentNullException(nameof(eventRepository));
            _userAuthorization = userAuthorization ?? throw new ArgumentNullException(nameof(userAuthorization));
            _eventProcessor = eventProcessor ?? throw new ArgumentNullException(nameof(eventProcessor));
            _eventTypeProvider = eventTypeProvider ?? throw new ArgumentNullException(nameof(eventTypeProvider));
            _commandServiceClient = commandServiceClient ?? throw new ArgumentNullException(nameof(commandServiceClient));
            _eventSerializer = eventSerializer ?? throw new ArgumentNullException(nameof(eventSerializer));
            _restResourceConverter = sourceConverter ?? throw new ArgumentNullException(nameof(sourceConverter));
            _eventAuthorization = eventAuthorization ?? throw new ArgumentNullException(nameof(eventAuthorization));
            _userIdTransformer = userIdTransformer ?? throw new ArgumentNullException(nameof(userIdTransformer));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _securityPermissionsManager = securityPermissionsManager ?? throw new ArgumentNullException(nameof(securityPermissionsManager));
            _restApiAuthorizationHelper = restApiAuthorizationHelper ?? throw new ArgumentNullException(nameof(restApiAuthorizationHelper));
        }

        /// <summary>
        /// Any null from the repository becomes 404, whatever caused it there; otherwise the event
        /// is serialized, with its data included only when the include query contains "data".
        /// </summary>
        [HttpGet("{id}", Name = "GetEventById")]
        [ProducesResponseType(typeof(GetEventResponse), 200)]
        [ProducesResponseType(404)]
        [ProducesResponseType(401)]
        [ProducesResponseType(403)]
        [ProducesResponseType(400)]
        public async Task<ActionResult<GetEventResponse>> GetByIdAsync(Guid id, [FromQuery] GetEventQuery query)
        {
            // The third element of the resolved tuple is discarded; only the two flags and the
            // user list reach the repository.
            var (isServiceUser, isVmsAdministrator, _, users) = await _restApiAuthorizationHelper.ResolveUsers();

            var @event = await _eventRepository.GetByIdAsync(id, users, isVmsAdministrator, isServiceUser);

            if (@event == null)
            {
                return NotFound();
            }

            return new GetEventResponse { Data = _eventSerializer.ToEventDto(@event, query.Include.Contains("data")) };
        }

        [HttpGet]
        [ProducesResponseType(typeof(GetEventsResponse), 200)]
        [ProducesResponseType(401)]
        [ProducesResponseType(400)]
        [ProducesResponseType(403)]
        public async Task<ActionResult<GetEventsResponse>> GetAsync([FromQuery] GetEventsQuery query)
        {
            var (isServiceUser, isVmsAdministrator, _, users) = await _restApiAuthorizationHelper.ResolveUsers();

            // Built once and reused for both the page query and the count, so the total is
            // computed over exactly the same filters as the page.
            Condition[] filterConditions = GetFilterConditions(query);
            // Page is a zero-based page index turned into an offset: with Size 20 and Page 3 the
            // repository skips 60 events and returns at most 20.
            EventDto[] events = (await _eventRepository.GetAsync(
                    query.Size,
                    query.Page * query.Size,
                    filterConditions,
                    GetOrderBy(query),
                    users,
                    isVmsAdministrator,
                    isServiceUser))
                    .Select(e => _eventSerializer.ToEventDto(e, query.Include.Data))
                    .ToArray();

            // Left null unless the client asks for the total, so the extra count query runs only
            // on request.
            int? eventCount = null;

            if (query.Include.EventCount)
            {
                eventCount = await _eventRepository.GetCountAsync(users, filterConditions, isVmsAdministrator, isServiceUser);
            }

            // Pagination receives the number of items actually returned, the original query and
            // the resource path, and only its Links value is kept for the response.
            var paginationLinks = new Pagination
            {
                ItemsInCurrentPage = events.Length,
                Query = query,
                Resource = Resource
            }.Links;

            return new GetEventsResponse { Array = events, EventCount = eventCount, PaginationLinks = paginationLinks };
        }

        /// <summary>
        /// Each supported query filter becomes conditions on one fixed target, and all are appended
        /// into a single list; filters the client left out are null and add nothing. Both Type and
        /// TypeGroup yield conditions on Target.EventType in the same list.
        /// </summary>
        Condition[] GetFilterConditions(GetEventsQuery query)
        {
            var conditions = new List<Condition>();

            conditions.AddRange(GetConditionsFromQueryFilter(query.LocalId, Target.LocalId));
            conditions.AddRange(GetConditionsFromQueryFilter(query.Time, Target.Timestamp));
            // Source ids pass through FiltersBySourceIdValidator together with the resource
            // converter before becoming conditions on SourceRestId.
            conditions.AddRange(GetConditionsFromQueryFilter(FiltersBySourceIdValidator.GetFilterBySourceId(_restResourceConverter, query.SourceId), Target.SourceRestId));
            conditions.AddRange(GetConditionsFromQueryFilter(query.SourceName, Target.SourceName));
            conditions.AddRange(GetConditionsFromQueryFilter(query.Message, Target.Message));
            conditions.AddRange(GetConditionsFromQueryFilter(FiltersBySourceIdValidator.GetFilterByType(query.Type), Target.EventType));
            conditions.AddRange(GetConditionsFromQueryFilter(query.TypeName, Target.EventTypeName));
            // Type groups are first expanded into concrete event type ids, then go through the
            // same GetFilterByType step as plain types.
            conditions.AddRange(GetConditionsFromQueryFilter(FiltersBySourceIdValidator.GetFilterByType(GetEventTypesPerTypeGroup(query.TypeGroup)), Target.EventType));
            conditions.AddRange(GetConditionsFromQueryFilter(query.Tag, Target.AlarmTag));
            conditions.AddRange(GetConditionsFromQueryFilter(query.AnalyticsDataObjectValue, Target.AlarmToDataObjects));
            conditions.AddRange(GetConditionsFromQueryFilter(query.AnalyticsDataObjectData, Target.AlarmToDataObjectsText));
            conditions.AddRange(GetConditionsFromQueryFilter(query.AnalyticsDataVendorName, Target.AlarmToDataVendorId));
            conditions.AddRange(GetConditionsFromQueryFilter(query.AnalyticsDataRuleName, Target.AlarmToDataRuleName));

            return conditions.ToArray();
        }

        /// <summary>
        /// Expands each typeGroup entry into the event type ids of its groups. A string value is
        /// one group id; any other enumerable is a list of group ids whose types are concatenated,
        /// e.g. group A with types t1,t2 and group B with t3 give [t1,t2,t3]. Any value that is not
        /// a GUID, or is neither a string nor enumerable, throws FormatException. A null typeGroup
        /// returns null, so the caller adds no condition.
        /// </summary>
        FiltersBy<string> GetEventTypesPerTypeGroup(FiltersByString typeGroup)
        {
            if (typeGroup == null)
            {
                return null;
            }
            FiltersBy<string> newFilters = new FiltersBy<string>();
            foreach (var filter in typeGroup)
            {
                // Starts empty for every entry, so one entry's event types never carry into the
                // next entry's condition.
                List<Guid> eventTypes = new List<Guid>();
                // The string test has to come first because a string is itself an IEnumerable of
                // characters and would otherwise be walked char by char.
                if (filter.Value is string)
                {
                    if (Guid.TryParse((string)filter.Value, out Guid eventTypeGroup))
                    {
                        // Waits synchronously for the provider's task and takes all event types of
                        // the parsed group.
                        eventTypes = _eventTypeProvider.GetEventTypesByEventTypeGroupAsync(eventTypeGroup).Result.ToList();
                    }
                    else
                    {
                        throw new FormatException($"Value {filter.Value} is not a valid event type group.");
                    }
                }
                else if (filter.Value is System.Collections.IEnumerable)
                {
                    foreach (var value in (System.Collections.IEnumerable)filter.Value)
                    {
                        if (Guid.TryParse(value.ToString(), out Guid eventTypeGroup))
                        {
                            eventTypes = eventTypes.Concat(_eventTypeProvider.GetEventTypesByEventTypeGroupAsync(eventTypeGroup).Result.ToList()).ToList();
                        }
                        else
                        {
                            throw new FormatException($"Value {value} is not a valid event type group.");
                        }
                    }
                }
                else
                {
                    throw new FormatException($"Value {filter.Value} is not a valid event type group.");
                }
                // Each filter entry adds one condition holding the event types of its own groups.
                // Equals and IsIn map to IsIn; every other operator maps to IsNotIn.
                newFilters.Add(filter.Key == Operator.Equals || filter.Key == Operator.IsIn ? Operator.IsIn : Operator.IsNotIn, eventTypes);
            }

            return newFilters;
        }

        /// <summary>
        /// With no orderBy entries the list is sorted by timestamp ascending; otherwise each entry
        /// becomes one OrderBy in the order the client gave them.
        /// </summary>
        static OrderBy[] GetOrderBy(GetEventsQuery query)
        {
            if (query.OrderBy == null || query.OrderBy.Count == 0)
            {
                return new[]
                {
                    new OrderBy
                    {
                        Order = Order.Ascending,
                        Target = Target.Timestamp
                    }
                };
            }

            return query.OrderBy
                .Select(x =>
                    new OrderBy
                    {
                        Order = GetOrderByFromQueryFilter(x),
                        Target = GetSortTarget(x)
                    }
                )
                .ToArray();
        }

        /// <summary>
        /// Each key/value pair of a filter becomes one condition on the given target, the key
        /// serving as the operator; a null filter yields an empty array so callers can AddRange
        /// unconditionally.
        /// </summary>
        static Condition[] GetConditionsFromQueryFilter<T>(FiltersBy<T> filters, Target target)
        {
            if (filters == null)
            {
                return Array.Empty<Condition>();
            }

            return filters
                .Select(filter =>
                    new Condition
                    {
                        Value = filter.Value,
                        Target = target,
                        Operator = filter.Key
                    })
                .ToArray();
        }

        /// <summary>
        /// Only time, tag and source.name keep the requested direction; any other field falls back
        /// to ascending. Together with GetSortTarget, an unknown field requested descending becomes
        /// Timestamp ascending.
        /// </summary>
        static Order GetOrderByFromQueryFilter(OrdersByItem query)
        {
            if (query.Field == "time" ||
                query.Field == "tag" ||
                query.Field == "source.name")
            {
                return query.Order;
            }

            return Order.Ascending;
        }

        /// <summary>
        /// tag maps to AlarmTag and source.name to SourceName; time and any unrecognised field map
        /// to Timestamp.
        /// </summary>
        static Target GetSortTarget(OrdersByItem query)
        {
            if (query.Field == "tag")
            {
                return Target.AlarmTag;
            }

            if (query.Field == "source.name")
            {
                return Target.SourceName;
            }

            return Target.Timestamp;
        }

        /// <summary>
        /// Creates a single event: resolves the user, checks that its permissions are loaded, and
        /// passes the body to the post processor. A 400 item becomes a model-state BadRequest, a
        /// 403 item becomes Forbid, and any other status returns 202 with the item's data.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(typeof(PostEventResponse), 202)]
        [ProducesResponseType(401)]
        [ProducesResponseType(400)]
        [ProducesResponseType(403)]
        public async Task<ActionResult<PostEventResponse>> PostAsync([FromBody] PostEventBody body, [FromQuery] PostEventQuery query)
        {
            // Captured once as the prefix for the error log entry.
            const string CallerName = nameof(PostAsync);

            try
            {
                IUser user = await _userAuthorization.GetUserAsync();
                _securityPermissionsManager.CheckUserPermissionsLoaded(user, true);

                // The user goes in as a one-element array, together with a flag that is true when
                // no user was resolved.
                PostBulkEventsResponseItem item = EventsControllerPostProcessor.Do(
                    body,
                    query,
                    new[] { user },
                    user == null,
                    _eventTypeProvider,
                    _eventProcessor,
                    _commandServiceClient,
                    _eventSerializer,
                    _restResourceConverter,
                    _eventAuthorization);

                if (item.Status == StatusCodes.Status400BadRequest)
                {
                    var modelStateDictionary = new Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary();
                    // Each error entry becomes a model error under its own key, with its value
                    // turned into text via ToString.
                    foreach (KeyValuePair<string, object> pair in item.Errors)
                    {
                        modelStateDictionary.AddModelError(pair.Key, pair.Value.ToString());
                    }

                    return BadRequest(modelStateDictionary);
                }

                if (item.Status == StatusCodes.Status403Forbidden)
                {
                    return Forbid();
                }

                // Sets 202 on the response before the DTO is returned as the action value.
                Response.StatusCode = StatusCodes.Status202Accepted;

                return new PostEventResponse { Data = item.Data };
            }
            catch (Exception ex)
            {
                // Logs under the method name, then rethrows with a bare throw so the original
                // stack trace is kept and the framework still handles the failure.
                _logger.LogError($"{CallerName}: {ex}");
                throw;
            }
        }

        /// <summary>
        /// Runs the same post processor for every body in order and, when nothing throws, answers
        /// 207 with one result item per body, including items whose status is 400 or 403; unlike
        /// PostAsync, per-item failures do not change the response status. Any exception aborts the
        /// whole batch after logging.
        /// </summary>
        [HttpPost]
        [Route("bulk")]
        [ProducesResponseType(typeof(PostBulkEventsResponse), 207)]
        [ProducesResponseType(401)]
        [ProducesResponseType(400)]
        public async Task<ActionResult<PostBulkEventsResponse>> PostBulkAsync([FromBody] PostEventBody[] body, [FromQuery] PostEventQuery query)
        {
            // Resolved outside the try block, so a failure while getting the user is not logged by
            // this method.
            IUser user = await _userAuthorization.GetUserAsync();
            try
            {
                _securityPermissionsManager.CheckUserPermissionsLoaded(user, true);
                // ToList forces every body to be processed here, inside the try block, rather than
                // lazily later while the response is written.
                var items = body.Select(eventBody => EventsControllerPostProcessor.Do(
                    eventBody,
                    query,
                    new[] { user },
                    user == null,
                    _eventTypeProvider,
                    _eventProcessor,
                    _commandServiceClient,
                    _eventSerializer,
                    _restResourceConverter,
                    _eventAuthorization)
                ).ToList();

                Response.StatusCode = StatusCodes.Status207MultiStatus;

                return new PostBulkEventsResponse
                {
                    Array = items
                };
            }
            catch (Exception ex)
            {
                _logger.LogError($"{nameof(PostBulkAsync)}: {ex}");
                throw;
            }
        }
    }
}
