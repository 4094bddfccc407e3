/*
 * Handle processes a batch one event at a time, and HandleEvent ignores any type other than
 * SystemConfigurationChanged. A matching event's payload is parsed by
 * SystemConfigurationChangedEventDataParser, and a null result skips the event. The changed item's
 * FQID comes from GetSource in the base class. Its kind decides whether role permissions are
 * refreshed and whether the two legacy DRARIVEL messages go out; every parsed event then gets a
 * details message and reaches the configuration-changed handler. Nothing here catches exceptions,
 * so a failure in any step leaves the rest of that event and all later events in the batch
 * unprocessed.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Common.Domain.RestResources;
using Microsoft.Extensions.Logging;
using Integration::VideoOS.Common.Integration.Definition.Event;
using VideoOS.Platform;
using VideoOS.Platform.EventsData;
using VideoOS.Platform.Messaging;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Events.Domain.Parser;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Event.Server.Communication;

namespace VideoOS.Event.Server.EventHandlers
{
    /// <summary>
    /// Turns SystemConfigurationChanged events into permission refreshes, DRARIVEL messages and cache
    /// invalidation, in that order for each event.
    /// </summary>
    class SystemConfigurationChangedEventHandler : ChangeEventHandler
    {
        private const int ChangeTypeAdd = 0;
        private const int ChangeTypeUpdate = 1;
        private const int ChangeTypeDelete = 2;

        private readonly ILogger _logger;
        private readonly IPermissionManager _permissionManager;
        private readonly IConfigurationChangedHandler _esConfigurationChangedHandler;

        internal SystemConfigurationChangedEventHandler(
            ILogger logger,
            IRestResourceConverter resourceConverter,
            IServerIdProvider typeConverter,
            IPermissionManager permissionManager,
            VideoOS.EventServer.Common.Cache.IConfigurationChangedHandler esConfigurationChangedHandler)
            : base(resourceConverter, typeConverter)
        {
            _logger = logger ?? throw new System.ArgumentNullException(nameof(logger));
            _permissionManager = permissionManager;
            _esConfigurationChangedHandler = esConfigurationChangedHandler;
        }

        internal void Handle(object a, System.Collections.Generic.IEnumerable<EventServer.Events.Domain.Entity.Event> events)
        {
            foreach (var e in events)
            {
                HandleEvent(e);
            }
        }

        static bool IsSystemConfigurationChangedEvent(EventServer.Events.Domain.Entity.Event @event) 
        {
            return @event.EventType.Id == BuiltInEventTypes.EventIDs.SystemConfigurationChanged;
        }

        /// <summary>
        /// The integer codes 0, 1 and 2 go into the DrarivelItemChangedIndication message. An unknown
        /// action throws, and the loop in Handle does not catch it, so the remaining events in the
        /// batch are not processed.
        /// </summary>
        static int ActionToDrarivelMessageInt(SystemConfigurationChangedEventData data)
        {
            if (data.Action == "created")
            {
                return ChangeTypeAdd;
            }
            if (data.Action == "updated")
            {
                return ChangeTypeUpdate;
            }
            if (data.Action == "deleted")
            {
                return ChangeTypeDelete;
            }
            throw new NotImplementedException("Action $"+ data.Action+" has no mapping.");
        }

        void HandleEvent(EventServer.Events.Domain.Entity.Event @event)
        {
            if (!IsSystemConfigurationChangedEvent(@event))
                return;

            var data = SystemConfigurationChangedEventDataParser.Parse(@event, _logger);

            if (null == data)
            {
                return;
            }

            // For a related item whose resource the converter does not know, the FQID is built
            // from the resource path, with its last segment becoming the ObjectId and the item
            // name the ObjectIdString.
            FQID source = GetSource(data.RelatedItem.RelatedItemRestResource, data.RelatedItem.Name);

            if (source.Kind == Kind.Role)
            {
                // The permission refresh uses the server id from the event's source, not from the
                // changed item's FQID.
                Guid serverId = @event.EventSource.ServerId.Id;
                _permissionManager.ConfigHostChanged(serverId);
            }

            // The next messages is for backwards compatibility
            if (!VideoOS.Platform.UI.Util.IsBuiltInKind(source.Kind) || source.Kind == Kind.TransactSource)
            {
                // ActionToDrarivelMessageInt runs before the first post, so an unknown action
                // throws before either legacy message is sent but after any role permission
                // refresh.
                EnvironmentManager.Instance.PostMessage(new Message("Server.DrarivelItemChangedIndication", source, ActionToDrarivelMessageInt(data)));
                EnvironmentManager.Instance.PostMessage(new Message("Server.DrarivelKindChangedIndication", source));
            }

            // Unlike ActionToDrarivelMessageInt, an unknown action maps to Update here instead of
            // throwing.
            ChangeType changeType = ConvertToChangeType(data.Action);

            // For a kind that skips the legacy block, an action such as "renamed" never reaches
            // the throwing mapping and is reported here as Updated.
            SystemConfigurationChangedDetails changedDetails = new SystemConfigurationChangedDetails(source,
                changeType);

            // The message carries a null destination FQID and a list holding just this event's
            // details.
            Message message = new Message(
                MessageId.System.SystemConfigurationChangedDetailsIndication, 
                (FQID)null,
                new SystemConfigurationChangedDetailsIndicationData(new List<SystemConfigurationChangedDetails> { changedDetails }));

            EnvironmentManager.Instance.SendMessage(message);

            // The configuration-changed handler is told last, after both message paths have run.
            _esConfigurationChangedHandler.ConfigurationChanged(source);
        }

        /// <summary>
        /// Only the exact lowercase strings "created", "updated" and "deleted" give Added, Updated
        /// and Deleted; null or any other value gives Updated.
        /// </summary>
        private static ChangeType ConvertToChangeType(string action)
        {
            switch (action)
            {
                case "created":
                    return ChangeType.Added;
                case "updated":
                    return ChangeType.Updated;
                case "deleted":
                    return ChangeType.Deleted;
                default:
                    return ChangeType.Updated;
            }
        }
    }
}
