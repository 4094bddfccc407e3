/*
 * Builds the alarm configuration manager over interface fakes and checks three things. First,
 * stored alarm definitions are loaded through the configuration settings service and then matched
 * against incoming events. Second, definitions are created through the SOAP token service only
 * after the token validates and the user is authorized. Third, a definition's enabled state is
 * written to the status repository. Load must run before LoadAlarmDefinitionEnabled and
 * CheckAlarmFilter, because the definitions come from the loaded XML and their enabled state comes
 * from the status repository. The fakes record their calls, and the tests read those back to check
 * audit entries and saved status.
 */
using System;
using System.ServiceModel;
using System.Xml;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Configuration.SoapApi;
using VideoOS.EventServer.Alarms.Domain.AlarmDisables;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Configuration.UserToAlarmDefinitionOwner;
using VideoOS.EventServer.Alarms.Domain.PropertyUpdate;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.EventServer.Common.Domain.TimeProfiles;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Configuration;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Tests.EventServer;
using Xunit;

namespace VideoOS.Tests.EventServerHost
{
    public class EventServerAlarmConfigurationTests
    {
        /// <summary>
        /// New ids on each run. Motion is the event message id of every stored definition, and
        /// Camera is its only source.
        /// </summary>
        private static readonly Guid Motion = Guid.NewGuid();
        private static readonly Guid Camera = Guid.NewGuid();
        private static readonly Guid Enabled = Guid.NewGuid();
        private static readonly Guid Disabled = Guid.NewGuid();

        /// <summary>
        /// A test passes its own audit logger or status fake when it needs to read that fake's
        /// recorded calls; otherwise the defaults apply.
        /// </summary>
        private static AlarmConfigurationManager CreateManager(InterfaceFake<IAuditLogger> auditLogger = null, InterfaceFake<IStatusRepository> status = null) =>
            new AlarmConfigurationManager(new InterfaceFake<ITimeProfileManager>().Object, new UserToAlarmDefinitionOwnerFactory(),
                // Definition 2 is stored as disabled (2); any other is enabled.
                (status ?? new InterfaceFake<IStatusRepository>().On("ReadStatus", a => (string)a[0] == "2" ? 2L : 0L)).Object,
                new InterfaceFake<IFullyQualifiedIdentifierProvider>().On("GetFQIDsFromIds", a => new System.Collections.Generic.List<VideoOS.Platform.FQID>())
                    .On("GetIdsAsHashtable", a => new System.Collections.Hashtable()).On("GetIdsAndServerIdsAsHashtable", a => new System.Collections.Hashtable())
                    .On("GetIdsAsStringList", a => new System.Collections.Generic.List<string>()).Object, new InterfaceFake<IAccessControlRepository>().Object,
                new InterfaceFake<IConfigFilterMessageManager>().Object, new InterfaceFake<IEventMessageConverter>().Object,
                (auditLogger ?? new InterfaceFake<IAuditLogger>()).Object, NullLogger.Instance);

        /// <summary>
        /// Builds one alarm node of the shape the manager reads from the alarmlist.
        /// </summary>
        private static string Alarm(int id, Guid guid, string autoClose) =>
            $"<alarm><id>{id}</id><guid>{guid}</guid><name>Alarm {id}</name><msgId>{Motion}</msgId><sources><source>{Camera}</source></sources><autoClose>{autoClose}</autoClose></alarm>";

        // The event server loads its stored configuration into its configurable classes (a class
        // without a node gets its defaults); an event of a definition's type from one of its
        // sources then raises the enabled definitions, and the opening event of an auto-closing
        // definition closes it; an unreadable configuration fails the load.
        [Fact]
        public void StoredAlarmDefinitionsRaiseAndCloseAlarmsForTheirEventsAndSources()
        {
            var manager = CreateManager();
            // The stored XML has no node for "sounds", so this configurable is expected to get its
            // defaults.
            var sounds = new InterfaceFake<IConfigurable>().On("get_ConfigurationName", a => "sounds");
            // Definition 1 uses the Enabled guid and auto-closes. Definition 2 uses the Disabled
            // guid, does not auto-close, and the default status fake reports it as disabled.
            string stored = "<eventServer><alarmlist>" + Alarm(1, Enabled, "True") + Alarm(2, Disabled, "False") + "</alarmlist></eventServer>";
            var repository = new InterfaceFake<IConfigurationRepository>().On("LoadConfiguration", a => Tuple.Create(stored, DateTime.UtcNow));
            var counter = new InterfaceFake<IPerformanceCounter>().Object;
            // The same counter fake fills all three counter parameters.
            var settings = new ConfigurationSettingsService(repository.Object, new[] { manager, sounds.Object }, counter, counter, counter, new InterfaceFake<IAuditLogger>().Object);

            Assert.True(settings.Load());
            Assert.Contains(sounds.Calls, c => c.Key == "CreateDefaultConfiguration");
            // Reads the stored state of each definition, which marks definition 2 disabled before
            // any event is checked.
            manager.LoadAlarmDefinitionEnabled();

            // An event of type Motion from Camera matches only the enabled definition, and Item2
            // is true for a raise.
            var raised = manager.CheckAlarmFilter(Motion, "Motion", Guid.NewGuid(), Camera.ToString(), Guid.NewGuid(), Guid.Empty);
            Assert.Equal(Enabled, Assert.Single(raised).Item1.Id);
            Assert.True(raised[0].Item2);
            // The same event type from an unknown source matches nothing.
            Assert.Empty(manager.CheckAlarmFilter(Motion, "Motion", Guid.NewGuid(), Guid.NewGuid().ToString(), Guid.NewGuid(), Guid.Empty));
            // The last argument is Motion, the definition's event type, and the definition comes
            // back with Item2 false, which marks a close rather than a raise.
            var closed = Assert.Single(manager.CheckAlarmFilter(Guid.NewGuid(), "Motion stopped", Guid.NewGuid(), Camera.ToString(), Guid.NewGuid(), Motion));
            Assert.Equal(Enabled, closed.Item1.Id);
            Assert.False(closed.Item2);

            var broken = new InterfaceFake<IConfigurationRepository>().On("LoadConfiguration", a => Tuple.Create("<other/>", DateTime.UtcNow));
            // A root that is not eventServer makes Load return false, even with no configurables
            // and a null audit logger.
            Assert.False(new ConfigurationSettingsService(broken.Object, new IConfigurable[0], counter, counter, counter, null).Load());
        }

        // Through the alarm configuration SOAP service: a token that does not validate, and a user
        // who may not edit alarm settings, are refused as an invalid authentication and change
        // nothing; a user who may creates the definition, with an audit entry, also one sent
        // without its action list.
        [Fact]
        public void AlarmDefinitionIsCreatedOnlyForAValidTokenOfAUserWhoMayEditSettings()
        {
            // The two users are distinct fake objects, and the lambdas below tell them apart by
            // reference.
            var editor = new InterfaceFake<IUser>().Object;
            var viewer = new InterfaceFake<IUser>().Object;
            var auditLogger = new InterfaceFake<IAuditLogger>();
            var manager = CreateManager(auditLogger);
            // "editor" and "viewer" resolve to their users; any other token resolves to null,
            // which counts as a failed validation.
            var authentication = new InterfaceFake<IUserAuthentication>().On("ValidateWithToken", a => (string)a[0] == "editor" ? editor : (string)a[0] == "viewer" ? viewer : null);
            // Only the first user of the array is checked, and only the editor may edit settings.
            var authorization = new InterfaceFake<IAlarmAuthorization>().On("CanEditSettings", a => ((IUser[])a[0])[0] == editor);
            var command = new AlarmConfigurationCommand(manager, authorization.Object, new InterfaceFake<IDisableAlarmManager>().Object,
                new InterfaceFake<ISuppressAlarmManager>().Object, new AlarmDataSettingsManager("1.0"), new InterfaceFake<IPropertyManager>().Object,
                new InterfaceFake<IAlarmConfigurationSettingsService>().Object);
            var service = new AlarmConfigurationCommandToken(
                new VmoTokenValidation(NullLogger.Instance, authentication.Object, new InterfaceFake<IUserAuthenticationAsync>().Object),
                new InterfaceFake<ISessionCacheManager>().On("GetTransformedUserIds", a => new IUser[0]).Object, command);
            var definition = new AlarmDefinition { Id = Guid.NewGuid(), Name = "Door forced", EventType = Motion.ToString(), AlarmActions = new System.Collections.Generic.List<AlarmAction>() };

            // A token that does not validate and a user without the right both end in the same
            // InvalidAuthentication fault.
            foreach (var token in new[] { "nobody", "viewer" })
            {
                var fault = Assert.Throws<FaultException<ConfigurationServiceFault>>(() => service.CreateAlarmDefinition(token, definition));
                Assert.Equal(ConfigurationFaultType.InvalidAuthentication, fault.Detail.ErrorReason);
            }
            // Neither refused call left a definition behind.
            Assert.Empty(manager.GetAlarmAll());

            Assert.True(service.CreateAlarmDefinition("editor", definition));
            Assert.Equal("Door forced", Assert.Single(manager.GetAlarmDefinitions()).Name);
            // The third argument of the audit call is the definition's name.
            Assert.Contains(auditLogger.Calls, c => c.Key == "LogCreateAlarmDefinition" && (string)c.Value[2] == "Door forced");

            // A definition sent without its optional action list is created with no actions.
            Assert.True(service.CreateAlarmDefinition("editor", new AlarmDefinition { Id = Guid.NewGuid(), Name = "Door held", EventType = Motion.ToString() }));
            // The definition arrives with a null action list and is read back with an empty one.
            Assert.Empty(Assert.Single(manager.GetAlarmDefinitions(), d => d.Name == "Door held").AlarmActions);
        }

        // A definition created disabled has its state stored as disabled (2); a definition with no
        // stored state is read back as enabled at the next start.
        [Fact]
        public void AnAlarmDefinitionCreatedDisabledIsStoredAsDisabled()
        {
            // This fake has no handlers; it only records calls, so SaveStatus can be inspected.
            var status = new InterfaceFake<IStatusRepository>();
            var manager = CreateManager(status: status);
            var definition = new AlarmDefinition { Id = Guid.NewGuid(), Name = "Door forced", EventType = Motion.ToString(), Enabled = false, AlarmActions = new System.Collections.Generic.List<AlarmAction>() };

            manager.CreateAlarmDefinition(definition, new IUser[0]);

            // The fourth argument of the single SaveStatus call is the stored state, 2 for
            // disabled.
            Assert.Equal(2L, Assert.Single(status.Calls, c => c.Key == "SaveStatus").Value[3]);
            Assert.False(Assert.Single(manager.GetAlarmDefinitions()).Enabled);
        }
    }
}
