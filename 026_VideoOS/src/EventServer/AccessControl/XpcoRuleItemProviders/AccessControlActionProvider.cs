/*
 * Builds the rule-system action definitions for access control and supplies the handler that runs
 * them. GetActionDefinitions asks every registered access control system for its unit types. It
 * makes one definition per command type, listing the unit types that offer it, and adds a fixed
 * access-request-notification action. With no systems it returns nothing. Start registers a
 * receiver for server configuration-changed messages, and each one that concerns an access control
 * server raises ConfigurationChange so the consumer can ask for definitions again. Close
 * unregisters that receiver.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Event.Server.AccessControl;
using VideoOS.EventServer.AccessControl.EventServerPluginIntegration;
using VideoOS.EventServer.DRARIVEL.XpcoRuleItemProviders;
using VideoOS.EventServer.RuleItems;
using VideoOS.EventServer.XPCORuleSystem;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Admin;
using Category = VideoOS.Platform.AccessControl.Internal.Category;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.RuleAction;
using Message = VideoOS.Platform.Messaging.Message;
using VideoOS.EventServer.Events.Domain.RuleSystem;
using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;

namespace VideoOS.EventServer.AccessControl.XpcoRuleItemProviders
{
    internal class AccessControlActionProvider : IActionProvider, IConfiguration
    {
        /// <summary>
        /// Handle returned by RegisterReceiver in Start; it is null before Start and after Close,
        /// so calling Close twice is harmless.
        /// </summary>
        private object _messageReciever;

        #region IActionProvider Implementation

        public Guid Id => AccessControlPluginDefinition.PluginDefinitionId;

        public string Name => "Access control action provider";

        /// <summary>
        /// Raised by AccessControlConfigurationChange only when the changed item's kind is the
        /// access control server kind.
        /// </summary>
        public event EventHandler ConfigurationChange;

        public void Start()
        {
            // The filter passes only messages with this id to the callback, which then narrows
            // them further by kind.
            _messageReciever = EnvironmentManager.Instance.RegisterReceiver(AccessControlConfigurationChange, new MessageIdFilter("Server.ConfigurationChangedIndication"));
        }

        public void Close()
        {
            if (_messageReciever != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_messageReciever);
                _messageReciever = null;
            }
        }

        public IEnumerable<ActionDefinitionData> GetActionDefinitions()
        {
            // With no systems the result is empty, so the notification action is not offered
            // either.
            if (AccessControlManager.Instance.GetAccessControlSystems().Count() <= 0)
            {
                return new List<ActionDefinitionData>();
            }
            var pluginActions = GetPluginActions();
            // The notification action always comes after all command actions in the returned
            // collection.
            pluginActions.Add(GetAccessRequestNotificationAction());

            return pluginActions;
        }

        public IEnumerable<IActionHandler<ActionExecutionParams>> GetActionHandlers()
        {
            // Holds at most one handler, built from the plugin's action manager.
            var actionHandlers = new List<DrarivelActionHandler>();

            var actionManager = AccessControlPluginDefinition.Instance.ActionManager;
            // When the plugin has no action manager yet, an empty list is returned.
            if (actionManager != null)
            {
                actionHandlers.Add(ActionHandlerFactory.CreateDRARIVELActionHandler(actionManager));
            }

            return actionHandlers;
        }

        #endregion IActionProvider Implementation

        private static ActionDefinitionData GetAccessRequestNotificationAction()
        {
            string name = "Access request notification action";
            string description = "Show <access request notification>";
            string displayString = "Show {0}";
            string modeString = $"Access Request Notifications";
            // The sub-filter uses the notification kind that AccessControlEventSourceProvider
            // gives its rule sources, so this action targets those sources; no id list is passed.
            var subFilter = new SubFilterKind(AccessControlEventSourceProvider.AccessRequestNotificationKind, null);
            var elementData = new ActionElementData(modeString, new Collection<SubFilterKind> { subFilter });

            return new ActionDefinitionData(
                AccessControlActionManager.AccessRequestNotificationActionId,
                name,
                displayString,
                description,
                elementData);
        }

        private static Collection<ActionDefinitionData> GetPluginActions()
        {
            // Maps each command type to the set of unit types it can target, merged across all
            // systems. For example, if Door and Gate unit types both offer Unlock, one Unlock
            // entry holds both, and the set keeps a unit type only once.
            var actions = new Dictionary<AccessControlCommandType, HashSet<AccessControlUnitType>>();
            foreach (var accessControlSystem in AccessControlManager.Instance.GetAccessControlSystems())
            {
                var acsManager = accessControlSystem.GetAccessControlSystemManager();
                var accessControlUnitTypes = acsManager.GetAccessControlElements(typeof(AccessControlUnitType)).Cast<AccessControlUnitType>();
                // Access point unit types of the current system, fetched once per system and added
                // under every command of any door unit type.
                var accessPointUnitTypes = acsManager.GetAccessControlElements(new List<Category>() {
                    CategoryHandler.CategoryUnitTypeAccessPoint
                }, typeof(AccessControlUnitType)).Cast<AccessControlUnitType>();

                foreach (var accessControlUnitType in accessControlUnitTypes)
                {
                    // A unit type counts as a door when any of its categories has the door
                    // category's id.
                    bool isDoor = accessControlUnitType.Categories.Any(u => u.Id == CategoryHandler.CategoryUnitTypeDoor.Id);

                    foreach (var commandType in accessControlUnitType.AccessControlCommandTypes)
                    {
                        // Creates the set the first time a command type is seen; later unit types
                        // with the same command add to that set.
                        if (!actions.TryGetValue(commandType, out var triggerFilters))
                        {
                            triggerFilters = new HashSet<AccessControlUnitType>();
                            actions.Add(commandType, triggerFilters);
                        }

                        triggerFilters.Add(accessControlUnitType);

                        if (isDoor) //Doors can only have one access point of type below. We simply add all for reduced complexity in configuration
                        {
                            foreach (var accessPointUnitType in accessPointUnitTypes)
                            {
                                triggerFilters.Add(accessPointUnitType);
                            }
                        }
                    }
                }
            }

            var definitions = new Collection<ActionDefinitionData>();
            foreach (var action in actions)
            {
                definitions.Add(CreateActionDefinition(action.Key, action.Value));
            }

            return definitions;
        }

        private static ActionDefinitionData CreateActionDefinition(AccessControlCommandType commandType, HashSet<AccessControlUnitType> triggerSources)
        {
            // Unit type names are joined with ", ". With Unlock for Door and Gate, the mode string
            // is "Door, Gate", the name is "Unlock Door, Gate", and the display string is "Unlock
            // {0}", because the doubled braces leave a literal placeholder.
            var modeString = GetTriggerSourceString(triggerSources);
            var name = $"{commandType.Name} {modeString}";
            var displayString = $"{commandType.Name} {{0}}";

            var subFilter = new SubFilterKind(AccessControlKind.AccessControlEventSourceKind, GetSubFilters(triggerSources));

            // The bare command name fills the name parameter, and the composed "command plus unit
            // types" string fills the description position.
            return new ActionDefinitionData(
                    commandType.Id,
                    commandType.Name,
                    displayString,
                    name,
                    new ActionElementData(modeString, new Collection<SubFilterKind> { subFilter }));
        }

        private static ICollection<Guid> GetSubFilters(HashSet<AccessControlUnitType> triggerSources)
        {
            // The sub-filter lists the unit type ids in the set's enumeration order, matching the
            // names in the mode string.
            return triggerSources.Select(u => u.Id).ToList();
        }

        private static string GetTriggerSourceString(HashSet<AccessControlUnitType> triggerSources)
        {
            return string.Join(", ", triggerSources.Select(e => e.Name));
        }

        private object AccessControlConfigurationChange(Message message, FQID dest, FQID source)
        {
            // Changes of any other kind are ignored; the callback always returns null.
            if (message.RelatedFQID.Kind == AccessControlKind.AccessControlServerKind)
            {
                VideoOS.Event.Server.Utils.Loggers.Log.Debug(this, string.Format(System.Globalization.CultureInfo.CurrentCulture, $"Access control configuration changed. Updating action rule items."));
                ConfigurationChange.Invoke(this, EventArgs.Empty);
            }

            return null;
        }
    }
}
