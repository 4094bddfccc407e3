/*
 * Tests the alarm side of the event server domain: AlarmProcessor turning a matching event into a
 * stored alarm or auto-closing a source's alarms, and AlarmUpdateValidator deciding when closing
 * an alarm needs a reason and a comment. Collaborators are InterfaceFake objects whose named
 * members get answers through On, and whose Calls are read back to see what the processor asked of
 * the alarm repository. Settings builds the alarm settings both kinds of test use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain.RuleEngine;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerDomainTests
    {
        /// <summary>
        /// The only priority id the settings lookup resolves; any other id gives null.
        /// </summary>
        private static readonly Guid MediumPriorityId = Guid.NewGuid();

        /// <summary>
        /// "get_ReasonCodeEnabled" is the getter method behind the ReasonCodeEnabled property, so
        /// reading that property returns reasonCodes.
        /// </summary>
        private static IAlarmSettingsRepository Settings(bool reasonCodes, params AlarmReason[] reasons)
        {
            return new InterfaceFake<IAlarmSettingsRepository>()
                .On("get_ReasonCodeEnabled", a => reasonCodes)
                .On("GetReasons", a => reasons)
                .On("LookupPriority", a => a[0] is Guid id && id == MediumPriorityId
                    ? new AlarmPriority { Id = MediumPriorityId, Number = 2, Name = "Medium" }
                    : null)
                .Object;
        }

        [Fact]
        public void AlarmRaisedFromAnEventCarriesTheEventsSourceAndItsDefinitionsPriority()
        {
            var serverId = new ServerId("XP", "localhost", 0, Guid.NewGuid());
            var cameraId = Guid.NewGuid();
            // The definition's priority is the one id the lookup knows, so the alarm should get
            // number 2 and the name Medium.
            var definition = new ConfigAlarmDetail { Id = Guid.NewGuid(), Name = "Motion at the door", Priority = MediumPriorityId };
            // The filter pairs the definition with true, which raises a new alarm here; the
            // auto-close test pairs it with false.
            var definitions = new InterfaceFake<IAlarmConfigurationManager>()
                .On("CheckAlarmFilter", a => new List<Tuple<ConfigAlarmDetail, bool>> { Tuple.Create(definition, true) });
            var camera = new BaseItem(serverId.Id, ItemType.Camera, cameraId.ToString(), "Door camera", cameraId,
                new InterfaceFake<IAuditLogger>().Object, null);
            // Every item lookup returns the door camera, whatever id is asked for.
            var items = new InterfaceFake<IItemRepository>().On("GetItem", a => camera);
            var alarms = new InterfaceFake<IAlarmRepository>();
            var processor = new AlarmProcessor(new InterfaceFake<IEventActivatorClientProvider>().Object,
                new InterfaceFake<IConfigFilterMessageManager>().Object, alarms.Object, definitions.Object,
                Settings(false), new InterfaceFake<IAccessControlRepository>().Object, items.Object,
                new InterfaceFake<IAlarmChangeNotifier>().Object, new InterfaceFake<IPerformanceCounter>().Object,
                new InterfaceFake<IPerformanceCounter>().Object, new InterfaceFake<IFullyQualifiedIdentifierProvider>().Object,
                NullLogger.Instance, null);

            // The event's source is the camera, identified by a camera FQID on the test server.
            processor.Process(new BaseEvent
            {
                EventHeader = new EventHeader
                {
                    ID = Guid.NewGuid(),
                    Message = "Motion Started",
                    MessageId = Guid.NewGuid(),
                    Type = "System Event",
                    Timestamp = DateTime.UtcNow,
                    Source = new EventSource
                    {
                        Name = "Door camera",
                        FQID = new FQID(serverId, Guid.Empty, cameraId, FolderType.No, Kind.Camera),
                    },
                },
            });

            // The alarm handed to the repository's single Add call is the one checked below.
            var stored = (Alarm)alarms.Calls.Single(c => c.Key == "Add").Value[0];
            Assert.Equal(cameraId, stored.EventHeader.Source.FQID.ObjectId);
            Assert.Equal(Kind.Camera, stored.EventHeader.Source.FQID.Kind);
            Assert.Equal("Door camera", stored.EventHeader.Source.Name);
            Assert.Equal("Motion Started", stored.EventHeader.Message);
            // The alarm takes its name from the definition, while the message stays the event's
            // own.
            Assert.Equal("Motion at the door", stored.EventHeader.Name);
            Assert.Equal(2, (int)stored.EventHeader.Priority);
            Assert.Equal("Medium", stored.EventHeader.PriorityName);
            // The stored alarm gets the type "System Alarm", whatever type the event had.
            Assert.Equal("System Alarm", stored.EventHeader.Type);
        }

        // An event whose auto-closing definition matches closes the source's open alarms; a
        // source known only by a string id (no Guid) has none to close and the event is processed.
        [Fact]
        public void AnEventMatchingAnAutoCloseDefinitionClosesItsSourcesAlarmsAndAStringIdSourceIsSkipped()
        {
            var serverId = new ServerId("XP", "localhost", 0, Guid.NewGuid());
            var definition = new ConfigAlarmDetail { Id = Guid.NewGuid(), Name = "Door closed" };
            var definitions = new InterfaceFake<IAlarmConfigurationManager>()
                .On("CheckAlarmFilter", a => new List<Tuple<ConfigAlarmDetail, bool>> { Tuple.Create(definition, false) });
            var alarms = new InterfaceFake<IAlarmRepository>();
            var processor = new AlarmProcessor(new InterfaceFake<IEventActivatorClientProvider>().Object,
                new InterfaceFake<IConfigFilterMessageManager>().Object, alarms.Object, definitions.Object,
                Settings(false), new InterfaceFake<IAccessControlRepository>().Object, new InterfaceFake<IItemRepository>().Object,
                new InterfaceFake<IAlarmChangeNotifier>().Object, new InterfaceFake<IPerformanceCounter>().Object,
                new InterfaceFake<IPerformanceCounter>().Object, new InterfaceFake<IFullyQualifiedIdentifierProvider>().Object,
                NullLogger.Instance, null);
            var doorId = Guid.NewGuid();
            // The first event's source has only the string id "door-7"; the second has a Guid id.
            foreach (var fqid in new[] { new FQID(serverId, Guid.Empty, "door-7", FolderType.No, Kind.TriggerEvent), new FQID(serverId, Guid.Empty, doorId, FolderType.No, Kind.TriggerEvent) })
            {
                processor.Process(new BaseEvent
                {
                    EventHeader = new EventHeader { ID = Guid.NewGuid(), Message = "Door closed", MessageId = Guid.NewGuid(), Timestamp = DateTime.UtcNow, Source = new EventSource { FQID = fqid } },
                });
            }

            // Single proves only one auto-close happened: the string-id source produced none.
            var closed = alarms.Calls.Single(c => c.Key == "AutoCloseAlarm").Value;
            // The close call gets the source's object id first and the definition id second.
            Assert.Equal(doorId, closed[0]);
            Assert.Equal(definition.Id, closed[1]);
        }

        [Fact]
        public void ClosingAnAlarmWhoseDefinitionRequiresAReasonIsRefusedWithoutAKnownReason()
        {
            var definitionId = Guid.NewGuid();
            // The known definition requires both a reason and a comment on close; any other id
            // finds no definition.
            var definitions = new InterfaceFake<IAlarmDefinitionsRepository>()
                .On("GetAlarmDefinition", a => (Guid)a[0] == definitionId
                    ? new AlarmDefinition { RequireReasonOnClose = true, RequireCommentOnClose = true }
                    : null);
            // Reason codes are switched on, and "FALSE" is the only known reason.
            var validator = new AlarmUpdateValidator(Settings(true, new AlarmReason("FALSE", "False alarm", "")), definitions.Object);
            var closed = new AlarmState(11, "Closed", VideoOS.Central.Util.Constants.StateClosed);
            var inProgress = new AlarmState(4, "In progress", VideoOS.Central.Util.Constants.StateInProgress);

            // Only a move to the closed state needs the reason check; moving to in progress does
            // not.
            Assert.True(validator.IsCloseReasonValidationNeeded(true, closed));
            Assert.False(validator.IsCloseReasonValidationNeeded(true, inProgress));

            // A missing reason fails first, and the error is keyed to the reasonForClosing field.
            var noReason = validator.ValidateCloseReasonAndComment(definitionId, null, "seen");
            Assert.False(noReason.IsValid);
            Assert.Equal("reasonForClosing", noReason.ValidationError.Value.Key);
            // "false" is refused although "FALSE" is known, so the reason must match the code's
            // case.
            Assert.False(validator.ValidateCloseReasonAndComment(definitionId, "false", "seen").IsValid);
            // With a valid reason, an empty comment fails, keyed to the comment field.
            var noComment = validator.ValidateCloseReasonAndComment(definitionId, "FALSE", "");
            Assert.False(noComment.IsValid);
            Assert.Equal("comment", noComment.ValidationError.Value.Key);
            Assert.True(validator.ValidateCloseReasonAndComment(definitionId, "FALSE", "seen").IsValid);
            // A definition that is gone no longer holds the alarm to its rule.
            Assert.True(validator.ValidateCloseReasonAndComment(Guid.NewGuid(), null, null).IsValid);
        }
    }
}
