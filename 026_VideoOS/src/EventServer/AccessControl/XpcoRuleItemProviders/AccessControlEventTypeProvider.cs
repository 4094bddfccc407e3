/*
 * Publishes access control event types and categories as rule event types, and signals the rule
 * system when access control configuration changes. GetEventTypes collects the unit and server
 * types of every system. It merges their event types and categories by Id and records which types
 * supply each one. Event types go under one group and categories under the other, and both groups
 * come from GetEventGroups. Start registers the configuration receiver that raises
 * ConfigurationChange, and Stop removes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.RuleItems;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.EventServer.AccessControl.XpcoRuleItemProviders
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;
    class AccessControlEventTypeProvider : IEventTypeProvider, IConfiguration
    {
        /// <summary>
        /// Event types built from categories use this group id and those built from access control
        /// event types use EventGroupId, so the two are listed in separate groups.
        /// </summary>
        public static Guid CategoryGroupId = new Guid("921F36DC-8D7A-4895-BB9B-265D44F9E784");
        public static Guid EventGroupId = new Guid("D29800D6-2FE9-4410-90F3-A88BB342AB32");

        private object _messageReciever = null;
        #region IEventTypeProvider Members

        public Guid Id
        {
            get { return EventServerPluginIntegration.AccessControlPluginDefinition.PluginDefinitionId; }
        }

        public string Name
        {
            get { return "Access control event type provider"; }
        }

        public void Start()
        {
            // Start and Stop are paired, and Stop clears the handle so repeating it does nothing.
            _messageReciever = VideoOS.Platform.EnvironmentManager.Instance.RegisterReceiver(AccessControlConfigurationChange, new MessageIdFilter("Server.ConfigurationChangedIndication"));
        }

        public void Stop()
        {
            if (_messageReciever != null)
            {
                VideoOS.Platform.EnvironmentManager.Instance.UnRegisterReceiver(_messageReciever);
                _messageReciever = null;
            }
        }

        public IEnumerable<EventGroup> GetEventGroups()
        {
            return new []
            {
                new EventGroup
                {
                    ID = CategoryGroupId,
                    Name = "Access Control Categories"
                },
                new EventGroup
                {
                    ID = EventGroupId,
                    Name = "Access Control Events"
                }
            };
        }

        public IEnumerable<EventTypeData> GetEventTypes()
        {
            // The systems are enumerated twice, once for unit types and once for server types, and
            // both kinds are treated as operationable types.
            var unitTypes = AccessControlManager.Instance.GetAccessControlSystems().SelectMany(s => s.GetAccessControlSystemManager().GetAccessControlElements(typeof(AccessControlUnitType))).Cast<AccessControlOperationableType>()
                .Concat(AccessControlManager.Instance.GetAccessControlSystems().SelectMany(s => s.GetAccessControlSystemManager().GetAccessControlElements(typeof(AccessControlServerType))).Cast<AccessControlOperationableType>());

            // Maps each event type Id to the first instance seen and the set of types that define
            // it; categories are kept the same way in the second map.
            var allEventTypes = new Dictionary<Guid, Tuple<AccessControlEventType, HashSet<AccessControlOperationableType>>>();
            var categories = new Dictionary<Guid, Tuple<Category, HashSet<AccessControlOperationableType>>>();
            foreach(var u in unitTypes)
            {
                // Event types tagged with the ignore category are skipped, so their other
                // categories are not recorded either.
                foreach (var e in u.AccessControlEventTypes.Where(e => !e.Categories.Contains(CategoryHandler.CategoryEventTypeIgnore)))
                {
                    Tuple<AccessControlEventType, HashSet<AccessControlOperationableType>> et;
                    if (!allEventTypes.TryGetValue(e.Id, out et))
                    {
                        var s = new HashSet<AccessControlOperationableType>();
                        et = new Tuple<AccessControlEventType, HashSet<AccessControlOperationableType>>(e, s);
                        allEventTypes.Add(e.Id, et);
                    }
                    // For example, if unit type U and server type S both define event E in
                    // category C1, and only S also gives it C2, the result is E→{U,S}, C1→{U,S}
                    // and C2→{S}.
                    et.Item2.Add(u);

                    foreach (var category in e.Categories)
                    {
                        Tuple<Category, HashSet<AccessControlOperationableType>> c;
                        if (!categories.TryGetValue(category.Id, out c))
                        {
                            var s = new HashSet<AccessControlOperationableType>();
                            c = new Tuple<Category, HashSet<AccessControlOperationableType>>(category, s);
                            categories.Add(category.Id, c);
                        }
                        c.Item2.Add(u);
                    }
                }
            }


            // Event types and categories are returned together, each once per Id, told apart only
            // by their group id.
            return allEventTypes.Select(e => FromAccessControlEventType(e.Value.Item1, e.Value.Item2))
                .Concat(categories.Select(u => FromCategory(u.Value.Item1, u.Value.Item2)));
        }


        private static EventTypeData FromCategory(Category category, IEnumerable<AccessControlOperationableType> unitTypes)
        {
            // The source kind is the access control event source kind, and the Ids of the
            // supplying types are passed as the second argument.
            return new EventTypeData(new EventType
                     {
                         GroupID = CategoryGroupId,
                         ID = category.Id,
                         Message = category.Name,
                         SourceKinds = new List<Guid> { VideoOS.Platform.AccessControl.Internal.AccessControlKind.AccessControlEventSourceKind }
                     },
                     new System.Collections.ObjectModel.Collection<Guid>(unitTypes.Select(u => u.Id).ToList()));
        }
                    

        private static EventTypeData FromAccessControlEventType(AccessControlEventType eventType, IEnumerable<AccessControlOperationableType> unitTypes)
        {
            return new EventTypeData(new EventType
            {
                GroupID = EventGroupId,
                ID = eventType.Id,
                Message = eventType.Name,
                SourceKinds = new List<Guid> { VideoOS.Platform.AccessControl.Internal.AccessControlKind.AccessControlEventSourceKind }
            },
                    new System.Collections.ObjectModel.Collection<Guid>(unitTypes.Select(u => u.Id).ToList()));
        }

        #endregion




        /// <summary>
        /// The empty delegate means the event can be raised without checking for subscribers.
        /// </summary>
        public event EventHandler ConfigurationChange = delegate { };

        private object AccessControlConfigurationChange(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID dest, VideoOS.Platform.FQID source)
        {
            // Only changes for access control servers are logged and forwarded to rule item
            // subscribers.
            if (message.RelatedFQID.Kind == VideoOS.Platform.AccessControl.Internal.AccessControlKind.AccessControlServerKind)
            {
                Log.Debug(this,
                    string.Format(CultureInfo.CurrentCulture,
                        "Access control configuration changed. Updating event type rule items."));

                ConfigurationChange(this, EventArgs.Empty);
            }
            return null;

        }

    }
}
