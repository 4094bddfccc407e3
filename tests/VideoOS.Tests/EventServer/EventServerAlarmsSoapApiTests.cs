using System;
using System.Collections.Generic;
using System.ServiceModel;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Diagnostics;
using VideoOS.EventServer.Alarms.Domain.FetchSession;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Infrastructure.Processors.UpdateAlarms;
using VideoOS.EventServer.Alarms.SoapApi;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.Platform.Data;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerAlarmsSoapApiTests
    {
        // The legacy alarm command reads an alarm for the token's user and the users of the client's
        // session (never as a service user); a token that does not validate ends in the alarm fault
        // for an invalid user.
        [Fact]
        public void AlarmIsReadForTheTokensAndSessionsUsersAndARefusedTokenIsAFault()
        {
            var user = new InterfaceFake<IUser>().Object;
            var sessionUser = new InterfaceFake<IUser>().Object;
            var sessionId = Guid.NewGuid();
            var alarm = new Alarm();
            var authentication = new InterfaceFake<IUserAuthentication>().On("ValidateWithToken", a => (string)a[0] == "good" ? user : null);
            var sessions = new InterfaceFake<ISessionCacheManager>().On("GetTransformedUserIds", a => (Guid)a[0] == sessionId ? new[] { sessionUser } : new IUser[0]);
            var alarms = new InterfaceFake<IAlarmRepository>().On("GetAlarmByIdAsync", a => System.Threading.Tasks.Task.FromResult(alarm));
            var context = new DefaultHttpContext();
            context.Items["client-session-id"] = sessionId.ToString();
            var command = new AlarmFeatureCommandToken(new InterfaceFake<IAlarmProcessor>().Object, new InterfaceFake<IAlarmMessageRepository>().Object,
                new InterfaceFake<IAlarmHistoryRepository>().Object,
                new VmoTokenValidation(NullLogger.Instance, authentication.Object, new InterfaceFake<IUserAuthenticationAsync>().Object),
                sessions.Object, new InterfaceFake<IAlarmStatisticsRepository>().Object, alarms.Object, new InterfaceFake<IAlarmAuthorization>().Object,
                new InterfaceFake<IAlarmSnapshotsRepository>().Object, new InterfaceFake<IAlarmAuditLogger>().Object,
                new InterfaceFake<ILineFetchManager<AlarmFilter>>().Object, NullLogger.Instance, new HttpContextAccessor { HttpContext = context },
                new InterfaceFake<IAccessControlRepository>().Object, new InterfaceFake<IAlarmsPerformanceCounters>().Object,
                new InterfaceFake<IAlarmSettingsRepository>().Object, new InterfaceFake<IAlarmUpdateValidator>().Object);

            var id = Guid.NewGuid();
            Assert.Same(alarm, command.Get("good", id));
            var call = alarms.Calls[0].Value;
            Assert.Equal(id, call[0]);
            Assert.Equal(new[] { user, sessionUser }, (IUser[])call[1]);
            Assert.False((bool)call[3]);

            var fault = Assert.Throws<FaultException<AlarmServiceFault>>(() => command.Get("bad", id));
            Assert.Equal(AlarmFaultType.InvalidUser, fault.Detail.ErrorReason);
        }

        // A comment holding a control character refuses the update with a fault naming the comment,
        // and nothing is written.
        [Fact]
        public void UpdateAlarmValuesWithAControlCharacterInTheCommentIsAFaultNamingTheComment()
        {
            var authentication = new InterfaceFake<IUserAuthentication>().On("ValidateWithToken", a => new InterfaceFake<IUser>().Object);
            var alarms = new InterfaceFake<IAlarmRepository>();
            var settings = new InterfaceFake<IAlarmSettingsRepository>().Object;
            var command = new AlarmFeatureCommandToken(new InterfaceFake<IAlarmProcessor>().Object, new InterfaceFake<IAlarmMessageRepository>().Object,
                new InterfaceFake<IAlarmHistoryRepository>().Object,
                new VmoTokenValidation(NullLogger.Instance, authentication.Object, new InterfaceFake<IUserAuthenticationAsync>().Object),
                new InterfaceFake<ISessionCacheManager>().On("GetTransformedUserIds", a => new IUser[0]).Object,
                new InterfaceFake<IAlarmStatisticsRepository>().Object, alarms.Object,
                new InterfaceFake<IAlarmAuthorization>().Object, new InterfaceFake<IAlarmSnapshotsRepository>().Object,
                new InterfaceFake<IAlarmAuditLogger>().Object, new InterfaceFake<ILineFetchManager<AlarmFilter>>().Object, NullLogger.Instance,
                new HttpContextAccessor { HttpContext = new DefaultHttpContext() }, new InterfaceFake<IAccessControlRepository>().Object,
                new InterfaceFake<IAlarmsPerformanceCounters>().Object, settings,
                new AlarmUpdateValidator(settings, new InterfaceFake<IAlarmDefinitionsRepository>().Object));

            var fault = Assert.Throws<FaultException<AlarmServiceFault>>(() => command.UpdateAlarmValues("good", Guid.NewGuid(),
                new[] { new KeyValuePair<string, string>("Comment", "bad\u0001comment") }));
            Assert.Equal("Invalid argument: Comment. Error: Comment cannot contain control characters.", fault.Detail.ErrorDescription);
            Assert.DoesNotContain(alarms.Calls, c => c.Key == "UpdateAlarm");
        }
    }
}
