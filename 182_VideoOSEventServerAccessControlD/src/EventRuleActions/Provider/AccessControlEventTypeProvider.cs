/*
 * Publishes access control event types and categories as rule items for the event server.
 * GetEventTypes walks the unit and server elements of every access control system and skips event
 * types marked with the ignore category. It groups the elements by event type id and by category
 * id, then emits one EventTypeData per distinct id, listing the ids of the elements that raise it.
 * Start registers for configuration-changed messages and Stop removes that registration. A change
 * related to an access control server raises ConfigurationChange so consumers can re-read the
 * types.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.AccessControl.Common;

using VideoOS.EventServer.Events.Domain.Context;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider
{
    using Message = VideoOS.Platform.Messaging.Message;

    public class AccessControlEventTypeProvider : IDrarivelEventTypeProvider, IConfiguration
    {
        /// <summary>
        /// Handle returned by RegisterReceiver; null while unregistered, which makes Stop harmless
        /// before Start.
        /// </summary>
        private object _messageReciever;
        private readonly ILogger _logger;
        private readonly IAccessControlManager _accessControlManager;

        /// <summary>
        /// Both group ids are built fresh on each read but always have the same value; the mapping
        /// methods copy them into each EventType's GroupID.
        /// </summary>
        public static Guid CategoryGroupId => new Guid("921F36DC-8D7A-4895-BB9B-265D44F9E784");
        public static Guid EventGroupId => new Guid("D29800D6-2FE9-4410-90F3-A88BB342AB32");

        /// <summary>
        /// Starts with an empty handler so the Invoke in AccessControlConfigurationChange works
        /// even with no subscribers.
        /// </summary>
        public event EventHandler ConfigurationChange = (a, e) => { };

        public AccessControlEventTypeProvider(Guid pluginDefinition, 
            IAccessControlManager accessControlManager,
            ILogger logger)
        {
            Id = pluginDefinition;
            _accessControlManager = accessControlManager;
            _logger = logger;
        }

        public Guid Id { get; }

        public string Name => "Access control event type provider";

        public void Start()
        {
            // The filter limits the callback to ConfigurationChangedIndication messages; the
            // returned handle is kept for Stop.
            _messageReciever = EnvironmentManager.Instance.RegisterReceiver(AccessControlConfigurationChange, new MessageIdFilter(MessageId.Server.ConfigurationChangedIndication));
        }

        public void Stop()
        {
            if (_messageReciever != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_messageReciever);
                // Clearing the handle turns a second Stop into a no-op.
                _messageReciever = null;
            }
        }

        public IEnumerable<EventGroup> GetEventGroups()
        {
            return new[]
            {
                new EventGroup { ID = CategoryGroupId, Name = "Access Control Categories" },
                new EventGroup { ID = EventGroupId,  Name = "Access Control Events"}
            };
        }

        public IEnumerable<EventTypeData> GetEventTypes()
        {
            //Get all units on event server
            var allUnits = _accessControlManager
                .GetAccessControlSystems()
                .SelectMany(s => s.GetAccessControlSystemManager().GetAccessControlElements(typeof(AccessControlUnitType)))
                .Cast<AccessControlOperationableType>()
                .Concat(
                    _accessControlManager
                        .GetAccessControlSystems()
                        .SelectMany(s => s.GetAccessControlSystemManager().GetAccessControlElements(typeof(AccessControlServerType)))
                        .Cast<AccessControlOperationableType>()
                );

            // Keying by id merges an event type or category reported by several elements into one
            // entry, and the HashSet keeps each element once; e.g. unit A and server S both
            // exposing event type E in category C give one E entry and one C entry, each holding
            // {A, S}.
            var eventTypeDictionary = new Dictionary<Guid, Tuple<AccessControlEventType, HashSet<AccessControlOperationableType>>>();
            var categoryDictionary = new Dictionary<Guid, Tuple<Category, HashSet<AccessControlOperationableType>>>();

            foreach (var unit in allUnits)
            {
                // An event type with the ignore category is dropped whole, so its other categories
                // are not counted for this element either.
                foreach (var eventType in unit.AccessControlEventTypes.Where(e => !e.Categories.Contains(CategoryHandler.CategoryEventTypeIgnore)))
                {
                    // The first element seen for an id supplies the AccessControlEventType whose
                    // name is used; later elements only add themselves to the set.
                    if (!eventTypeDictionary.TryGetValue(eventType.Id, out Tuple<AccessControlEventType, HashSet<AccessControlOperationableType>> data))
                    {
                        var units = new HashSet<AccessControlOperationableType>();
                        data = new Tuple<AccessControlEventType, HashSet<AccessControlOperationableType>>(eventType, units);
                        eventTypeDictionary.Add(eventType.Id, data);
                    }

                    data.Item2.Add(unit);

                    // Categories come only from kept event types, so a category is emitted only if
                    // some element has a non-ignored event type in it.
                    foreach (var category in eventType.Categories)
                    {
                        if (!categoryDictionary.TryGetValue(category.Id, out Tuple<Category, HashSet<AccessControlOperationableType>> categoryData))
                        {
                            var units = new HashSet<AccessControlOperationableType>();
                            categoryData = new Tuple<Category, HashSet<AccessControlOperationableType>>(category, units);
                            categoryDictionary.Add(category.Id, categoryData);
                        }

                        categoryData.Item2.Add(unit);
                    }
                }
            }

            // Event types come first, then categories; the order within each part follows
            // dictionary enumeration.
            return eventTypeDictionary.Select(e => FromAccessControlEventType(e.Value.Item1, e.Value.Item2))
                .Concat(categoryDictionary.Select(u => FromCategory(u.Value.Item1, u.Value.Item2)));
        }

        public IEnumerable<StateGroup> GetStateGroups()
        {
            // This provider defines no state groups.
            return Enumerable.Empty<StateGroup>();
        }

        #region Event mapping

        private static EventTypeData FromCategory(Category category, IEnumerable<AccessControlOperationableType> unitTypes)
        {
            // Each produced type accepts the single source kind AccessControlEventSourceKind.
            var sourceKinds = new List<Guid> { AccessControlKind.AccessControlEventSourceKind };

            return new EventTypeData
            (
                new EventType
                {
                    GroupID = CategoryGroupId,
                    ID = category.Id,
                    Message = category.Name,
                    SourceKinds = sourceKinds
                },
                new Collection<Guid>(unitTypes.Select(u => u.Id).ToList())
            );
        }

        /// <summary>
        /// Same shape as FromCategory, but under EventGroupId and using the event type's id and
        /// name.
        /// </summary>
        private static EventTypeData FromAccessControlEventType(AccessControlEventType eventType, IEnumerable<AccessControlOperationableType> unitTypes)
        {
            var sourceKinds = new List<Guid> { AccessControlKind.AccessControlEventSourceKind };

            return new EventTypeData
            (
                new EventType
                {
                    GroupID = EventGroupId,
                    ID = eventType.Id,
                    Message = eventType.Name,
                    SourceKinds = sourceKinds
                },
                new Collection<Guid>(unitTypes.Select(u => u.Id).ToList())
            );
        }

        #endregion

        private object AccessControlConfigurationChange(Message message, FQID dest, FQID source)
        {
            // Only changes whose related item is an access control server trigger a refresh; all
            // other configuration changes are ignored.
            if (message.RelatedFQID.Kind == AccessControlKind.AccessControlServerKind)
            {
                _logger.LogDebug(string.Format(CultureInfo.CurrentCulture, "Access control configuration changed. Updating event type rule items."));
                ConfigurationChange.Invoke(this, EventArgs.Empty);
            }

            return null;
        }
    }
}
