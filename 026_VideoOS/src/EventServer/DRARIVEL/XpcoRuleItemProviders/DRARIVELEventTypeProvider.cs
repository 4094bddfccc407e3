/*
 * Exposes one plugin's event groups, event types and state groups to the rule engine by forwarding
 * each request, with the plugin definition, to the injected providers. Between Start and Stop it
 * also watches server configuration-change messages. When the changed item belongs to one of the
 * plugin's item kinds, it raises ConfigurationChange so listeners can reload the rule items. Start
 * must run before Stop, because Stop unregisters the receiver handle that Start stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using Message = VideoOS.Platform.Messaging.Message;
using VideoOS.EventServer.DRARIVEL.Plugins;

namespace VideoOS.EventServer.DRARIVEL.XpcoRuleItemProviders
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public class DRARIVELEventTypeProvider : IDrarivelEventTypeProvider, IConfiguration
    {
        private object _messageReceiver;

        /// <summary>
        /// Initialized with an empty delegate so Invoke never meets a null handler list.
        /// </summary>
        public event EventHandler ConfigurationChange= delegate { };
        
        private readonly PluginDefinition _pluginDefinition;
        private readonly IPluginsEventTypesProvider _pluginsEventTypesProvider;
        private readonly IPluginsEventGroupsProvider _pluginsEventGroupsProvider;
        private readonly IPluginsStateGroupsProvider _pluginsStateGroupsProvider;
        /// <summary>
        /// Item kinds of the plugin, collected once at construction. The change handler tests
        /// incoming messages against this set, so kinds added to the definition later are not seen.
        /// </summary>
        private readonly HashSet<Guid> _itemKinds;

        internal DRARIVELEventTypeProvider(PluginDefinition pluginDefinition, IPluginsEventTypesProvider pluginsEventTypesProvider,
            IPluginsEventGroupsProvider pluginsEventGroupsProvider, IPluginsStateGroupsProvider pluginsStateGroupsProvider)
        {
            _pluginDefinition = pluginDefinition;
            _pluginsEventTypesProvider = pluginsEventTypesProvider;
            _pluginsEventGroupsProvider = pluginsEventGroupsProvider;
            _pluginsStateGroupsProvider = pluginsStateGroupsProvider;

            _itemKinds = new HashSet<Guid>();
            foreach (var itemKind in PluginItemsHelper.GetItemKinds(pluginDefinition))
            {
                _itemKinds.Add(itemKind);
            }
        }

        public Guid Id
        {
            get { return _pluginDefinition.Id; }
        }

        public string Name
        {
            get { return _pluginDefinition.Name; }
        }
        
        public void Start()
        {
            _messageReceiver = EnvironmentManager.Instance.RegisterReceiver(DRARIVELConfigurationChange, new MessageIdFilter(MessageId.Server.ConfigurationChangedIndication));
        }

        public void Stop()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_messageReceiver);
        }

        public IEnumerable<EventGroup> GetEventGroups()
        {
            return _pluginsEventGroupsProvider.GetEventGroups(_pluginDefinition);
        }

        public IEnumerable<EventTypeData> GetEventTypes()
        {
            // Each event type is wrapped in EventTypeData with null as its second argument. The
            // provider is called now, but the wrapping is deferred until the result is enumerated.
            return _pluginsEventTypesProvider.GetEventTypes(_pluginDefinition)
                .Select(e => new EventTypeData(e, null));
        }

        public IEnumerable<StateGroup> GetStateGroups()
        {
            return _pluginsStateGroupsProvider.GetStateGroups(_pluginDefinition);
        }

        private object DRARIVELConfigurationChange(Message message, FQID dest, FQID source)
        {
            // Changes related to the access control server kind are skipped even if that kind is
            // among the plugin's kinds; the handler always returns null.
            if (message.RelatedFQID.Kind != AccessControlKind.AccessControlServerKind &&
                _itemKinds.Contains(message.RelatedFQID.Kind))
            {
                Log.Debug(this, String.Format(CultureInfo.InvariantCulture, "{0} configuration changed. Updating event type rule items.", Name));
                ConfigurationChange.Invoke(this, EventArgs.Empty);    
            }
            return null;
        }
    }
}
