/*
 * Adapts a generic line fetch manager to event lines by supplying a default filter and a factory
 * for per-filter fetch sessions. The base class gets the alarm and access-control security
 * handlers and the event update controller. Every session this manager creates shares the same
 * repository, permission manager, identifier provider and performance counter, so one counter
 * tracks the sessions from all filters.
 */
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.FetchSession;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.EventServer.Events.Domain.Repository;

namespace VideoOS.EventServer.Events.Domain.FetchSession
{
    public class EventLineFetchManager : LineFetchManager<EventFilter, EventLineFetchSession, EventLine>
    {
        private readonly IPermissionManager _permissionManager;
        private readonly IEventLineRepository _eventLineRepository;
        private readonly IFullyQualifiedIdentifierProvider _typeConverter;
        private readonly IPerformanceCounter _eventSessionPerformanceCounter;

        public EventLineFetchManager(
            IPermissionManager permissionManager,
            IEventLineRepository eventLineRepository,
            IModuleAuthorization alarmSecurityHandler,
            IAccessControlSecurityHandler accessControlSecurityHandler,
            EventLineFetchUpdateController eventUpdateController,
            IFullyQualifiedIdentifierProvider typeConverter,
            IPerformanceCounter eventSessionPerformanceCounter)
            : base(alarmSecurityHandler, accessControlSecurityHandler, eventUpdateController)
        {
            _permissionManager = permissionManager;
            _eventLineRepository = eventLineRepository;
            _typeConverter = typeConverter;
            _eventSessionPerformanceCounter = eventSessionPerformanceCounter;
        }

        /// <summary>
        /// Gives the base one default condition, which matches the event category against a fixed
        /// text value.
        /// </summary>
        protected override Condition[] CreateDefaultConditions()
        {
            return new Condition[]
            {
                new Condition()
                {
                    Target = Target.Category,
                    Operator = Operator.Match,
                    Value = "Access Control System Event"
                }
            };
        }

        /// <summary>
        /// userIds must include a VMS user, or the session constructor throws ArgumentException.
        /// Creating a session also increments the shared performance counter.
        /// </summary>
        protected override EventLineFetchSession CreateLineFetchSession(EventFilter filter, IUser[] userIds)
        {
            return new EventLineFetchSession(_eventLineRepository, filter, userIds, _permissionManager, _eventSessionPerformanceCounter, _typeConverter);
        }
    }
}
