/*
 * Watches processed events for system configuration changes that report a deleted user, and
 * removes that user from alarm definitions. Handle walks the batch, and HandleEvent filters in
 * stages: event type, parseable payload, "deleted" action, user kind. Only then does it build the
 * source through the base ChangeEventHandler and start the removal as a background task. The task
 * is not awaited, so Handle returns before the removal finishes. A failure is only logged by the
 * continuation.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.Domain.Parser;
using VideoOS.Platform;
using VideoOS.Platform.EventsData;

using BuiltInEventTypes = Integration::VideoOS.Common.Integration.Definition.Event.BuiltInEventTypes;

namespace VideoOS.Event.Server.EventHandlers
{
    internal class BasicUserDeletedEventHandler : ChangeEventHandler
    {
        private readonly ILogger _logger;
        private readonly IAlarmConfigurationManager _alarmConfigurationManager;

        internal BasicUserDeletedEventHandler(ILogger logger, IAlarmConfigurationManager alarmConfigurationManager, IRestResourceConverter resourceConverter, IServerIdProvider typeConverter) : base(resourceConverter, typeConverter)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _alarmConfigurationManager = alarmConfigurationManager ?? throw new ArgumentNullException(nameof(alarmConfigurationManager));
        }
        internal void Handle(object sender, IEnumerable<EventServer.Events.Domain.Entity.Event> events)
        {
            foreach (var receivedEvent in events)
            {
                HandleEvent(receivedEvent);
            }
        }

        private static bool IsSystemConfigurationChangedEvent(EventServer.Events.Domain.Entity.Event @event)
        {
            // Matches on the event type id alone, before any parsing, so cheap rejection happens
            // first.
            return @event.EventType.Id == BuiltInEventTypes.EventIDs.SystemConfigurationChanged;
        }

        private bool IsUserRemovedEvent(SystemConfigurationChangedEventData data)
        {
            // Ordinal, case-sensitive comparison: only the exact string "deleted" passes.
            if (data.Action != "deleted")
            {
                return false;
            }

            // The kind comes from the resolved FQID when the resource still maps to one. Otherwise
            // it is read from the REST resource path itself, so an item the converter can no
            // longer resolve can still be recognized as a user.
            var kind = _resourceConverter.GetFQID(data.RelatedItem.RelatedItemRestResource)?.Kind ?? _resourceConverter.GetKindFromRestResource(data.RelatedItem.RelatedItemRestResource);
            return kind == VideoOS.Platform.Kind.User;
        }

        private void HandleEvent(EventServer.Events.Domain.Entity.Event @event)
        {
            if (!IsSystemConfigurationChangedEvent(@event))
            {
                return;

            }
            // The parser gets the logger and returns null for payloads it cannot read. Such events
            // are skipped silently.
            var systemConfigurationChangedEventData = SystemConfigurationChangedEventDataParser.Parse(@event, _logger);
            if (systemConfigurationChangedEventData == null)
            {
                return;
            }

            // Filtering only for this type of event
            if (!IsUserRemovedEvent(systemConfigurationChangedEventData))
            {
                return;
            }

            // The resource and display name go to the base class's GetSource, and only its
            // ObjectIdString is used, as the user identifier for the removal.
            var source = GetSource(systemConfigurationChangedEventData.RelatedItem.RelatedItemRestResource, systemConfigurationChangedEventData.RelatedItem.Name);

            // The returned task is discarded, so removal runs after this method returns and
            // possibly alongside later events in the same batch.
            RemoveBasicUserFromAlarmDefinitionAsync(source.ObjectIdString);
        }

        private Task RemoveBasicUserFromAlarmDefinitionAsync(string receivedUser)
        {
            // The work runs on the default task scheduler. The continuation runs whether or not
            // the removal succeeds and logs only when it faulted.
            return Task.Factory.StartNew(() => _alarmConfigurationManager.RemoveBasicUserFromAlarmDefinition(receivedUser))
                .ContinueWith(result =>
                {
                    if (result.IsFaulted)
                    {
                        // Logs only the aggregate exception's message, not its stack or inner
                        // exceptions.
                        _logger.LogError("Could not remove user from assigned Alarm definitions:'{ExceptionMessage}'", result?.Exception?.Message);
                    }
                });
        }
    }
}
