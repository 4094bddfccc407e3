/*
 * Specializes the generic line fetch manager for alarms. The base class receives the module and
 * access-control security handlers and the update controller. This class contributes default
 * filter conditions and a factory method that builds an AlarmLineFetchSession for each filter and
 * user set. The factory passes the repository, permission, identifier and authorization services
 * captured here into every session it creates, so all sessions share these instances.
 */
using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.FetchSession;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;

namespace VideoOS.EventServer.Alarms.Domain.FetchSession
{
    public class AlarmLineFetchManager :
        LineFetchManager<AlarmFilter, AlarmLineFetchSession, UpdatedAlarmLine>
    {
        private readonly IPermissionManager _permissionManager;
        private readonly IAlarmRepository _alarmRepository;
        private readonly IFullyQualifiedIdentifierProvider _typeConverter;
        private readonly IPerformanceCounter _eventSessionPerformanceCounter;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly IAccessControlSecurityHandler _accessControlSecurityHandler;

        /// <summary>
        /// All dependencies except the performance counter are null-checked here; the counter is
        /// still needed, because AlarmLineFetchSession's constructor calls Increment on it and
        /// would throw when a session is created. The alarmSecurityHandler and
        /// alarmUpdateController are passed to the base class only.
        /// </summary>
        public AlarmLineFetchManager(IPermissionManager permissionManager, IAlarmRepository alarmRepository, IModuleAuthorization alarmSecurityHandler, IAccessControlSecurityHandler accessControlSecurityHandler, AlarmLineFetchUpdateController alarmUpdateController, IFullyQualifiedIdentifierProvider typeConverter, IPerformanceCounter eventSessionPerformanceCounter, IAlarmAuthorization alarmAuthorization) : base(alarmSecurityHandler, accessControlSecurityHandler, alarmUpdateController)
        {
            _permissionManager = permissionManager ?? throw new ArgumentNullException(nameof(permissionManager));
            _alarmAuthorization = alarmAuthorization ?? throw new ArgumentNullException(nameof(alarmAuthorization));
            _alarmRepository = alarmRepository ?? throw new ArgumentNullException(nameof(alarmRepository));
            _typeConverter = typeConverter ?? throw new ArgumentNullException(nameof(typeConverter));
            _eventSessionPerformanceCounter = eventSessionPerformanceCounter;
            _accessControlSecurityHandler = accessControlSecurityHandler ?? throw new ArgumentNullException(nameof(accessControlSecurityHandler));
        }

        /// <summary>
        /// Returns one condition matching alarms whose source type equals the access-control event
        /// text; the base class decides when it is applied.
        /// </summary>
        protected override Condition[] CreateDefaultConditions()
        {
            return new Condition[]
            {
                new Condition() { Target = Target.SourceType, Operator = Operator.EqualTo, Value = "Access Control System Event"}
            };
        }

        /// <summary>
        /// Each call builds a fresh session with its own cache over the given filter and users, and
        /// the session increments the shared counter as it is constructed.
        /// </summary>
        protected override AlarmLineFetchSession CreateLineFetchSession(AlarmFilter filter, IUser[] userIds)
        {
            return new AlarmLineFetchSession(_alarmRepository, filter, userIds, _permissionManager, _eventSessionPerformanceCounter, _typeConverter, _alarmAuthorization, _accessControlSecurityHandler);
        }
    }
}
