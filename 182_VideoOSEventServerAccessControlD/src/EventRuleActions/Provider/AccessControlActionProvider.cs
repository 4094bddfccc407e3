/*
 * Publishes the rule actions for access control. On request it walks every access control system
 * from the manager and groups unit types under each command type they support. It then emits one
 * action definition per command type, plus a fixed access request notification action, and returns
 * an empty list when no system exists. A handler from the factory is offered only when the action
 * manager provider yields a manager. Between Start and Close, a message receiver raises
 * ConfigurationChange for configuration indications tied to an access control server, so
 * subscribers can ask for the definitions again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Repository.VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.EventServer.Events.Domain.RuleSystem;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Messaging;


namespace VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider
{
    using Message = VideoOS.Platform.Messaging.Message;

    /// <summary>
    /// Holds no cached definitions; each GetActionDefinitions call queries the access control
    /// manager again.
    /// </summary>
    public class AccessControlActionProvider : IActionProvider, IConfiguration
    {
#pragma warning disable CS0067
        /// <summary>
        /// Configuration change event
        /// </summary>
        public event EventHandler ConfigurationChange;
#pragma warning restore CS0067

        /// <summary>
        /// Handle returned by the registration in Start. It is null before Start and after Close,
        /// and Close relies on that to skip unregistering.
        /// </summary>
        private object _messageReciever;
        private readonly ILogger _logger;
        private readonly IAccessControlManager _accessControlManager;
        /// <summary>
        /// Supplied by the caller and used as the id of the access request notification action,
        /// since that action has no command type to take an id from.
        /// </summary>
        private readonly Guid _accessRequestNotificationId;
        private readonly IDrarivelActionHandlerFactory _drarivelActionHandlerFactory;
        private readonly IActionManagerProvider _actionManagerProvider;


        /// <summary>
        /// Only stores the plugin id and the dependencies; no receiver is registered until Start is
        /// called.
        /// </summary>
        public AccessControlActionProvider(Guid pluginDefinition,
                                           Guid accessRequestNotificationId,
                                           IAccessControlManager accessControlManager,
                                           IActionManagerProvider actionManagerProvider,
                                           IDrarivelActionHandlerFactory drarivelActionHandlerFactory,
                                           ILogger logger)
        {
            Id = pluginDefinition;
            _accessRequestNotificationId = accessRequestNotificationId;
            _accessControlManager = accessControlManager;
            _actionManagerProvider = actionManagerProvider;
            _drarivelActionHandlerFactory = drarivelActionHandlerFactory;
            _logger = logger;
        }

        /// <summary>
        /// The operational machanisms of the plugin is specified through the Id property.
        /// The guid must be identical to the ClassId in Plugindefinition tab in the sample manifest file 
        /// and also the class guid for DRARIVEL plugin.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// The logical name of the plug-in.
        /// </summary>
        public string Name => "Access control action provider";

        /// <summary>
        /// Use Start to register IEP  MessageReceiver etc.
        /// </summary>
        public void Start()
        {

            // The filter passes every configuration changed indication;
            // AccessControlConfigurationChange then narrows by the related item's kind.
            _messageReciever = EnvironmentManager.Instance.RegisterReceiver(AccessControlConfigurationChange, new MessageIdFilter("Server.ConfigurationChangedIndication"));

        }

        /// <summary>
        /// Use Close to UnRegister IEP  MessageReceiver etc.
        /// </summary>
        public void Close()
        {
            if (_messageReciever != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_messageReciever);
                // Clearing the handle makes a repeated Close call skip the unregister.
                _messageReciever = null;
            }
        }


        /// <summary>
        /// Function to refresh the action definitions
        /// </summary>
        public IEnumerable<ActionDefinitionData> GetActionDefinitions()
        {
            var accessControlSystems = _accessControlManager.GetAccessControlSystems();

            // With no system, neither the command actions nor the access request notification
            // action are offered.
            if (!accessControlSystems.Any())
            {
                return new List<ActionDefinitionData>();
            }
            
            var pluginActions = GetPluginActions();
            // The notification action always comes after all the command-type actions.
            pluginActions.Add(GetAccessRequestNotificationAction());

            return pluginActions;
        }


        /// <summary>
        /// Function of Action provider to provide the action handlers
        /// </summary>
        public IEnumerable<IActionHandler<ActionExecutionParams>> GetActionHandlers()
        {
            var actionHandlers = new List<IActionHandler<ActionExecutionParams>>();
            var actionManager = _actionManagerProvider.GetActionManager();
            // When the provider returns null, the list stays empty and no handler is offered.
            if (actionManager is not null)
            {
                actionHandlers.Add(_drarivelActionHandlerFactory.CreateDRARIVELActionHandler(actionManager));
            }
            
            return actionHandlers;
        }

        private ActionDefinitionData GetAccessRequestNotificationAction()
        {
            const string actionID = "Access request notification action";
            var actionName = $"Show <access request notification>";
            var description = "Show {0}";
            const string actionElementName = "Access Request Notifications";
            // Filters on the notification kind declared by the source provider, with a null
            // sub-filter list, so the element is not narrowed to particular unit types.
            var subFilterKind = new SubFilterKind(AccessControlEventSourceProvider.AccessRequestNotificationKind, null);
            var actionElementData = new ActionElementData(actionElementName, new Collection<SubFilterKind> { subFilterKind });

            // The description keeps a literal {0} placeholder; nothing here formats it.
            return new ActionDefinitionData(_accessRequestNotificationId, actionID, description, actionName, actionElementData);
        }

        private Collection<ActionDefinitionData> GetPluginActions()
        {
            // Build collection of all command types with corresponding triggering source types
            var actionsWithSubfilters = new Dictionary<AccessControlCommandType, HashSet<AccessControlUnitType>>();

            // Command types that compare equal across systems share one dictionary entry, so their
            // trigger sources merge into one action.
            foreach (IAccessControlSystem accessControlSystem in _accessControlManager.GetAccessControlSystems())
            {
                AccessControlSystemManager accessControlSystemManager = accessControlSystem.GetAccessControlSystemManager();

                IEnumerable<AccessControlUnitType> accessControlUnitTypes = accessControlSystemManager.GetAccessControlElements(typeof(AccessControlUnitType)).Cast<AccessControlUnitType>();
                // The second query returns only unit types in the access point category; these are
                // added below under door types.
                IEnumerable<AccessControlUnitType> accessPointControlUnitTypes = accessControlSystemManager.GetAccessControlElements(new List<Category> { CategoryHandler.CategoryUnitTypeAccessPoint }, typeof(AccessControlUnitType)).Cast<AccessControlUnitType>();

                // Unit type supports command if associated command type with command type
                foreach (AccessControlUnitType accessControlUnitType in accessControlUnitTypes)
                {
                    // A unit type counts as a door when any of its categories carries the door
                    // category id.
                    var isSubType = accessControlUnitType.Categories.Any(u => u.Id == CategoryHandler.CategoryUnitTypeDoor.Id);

                    foreach (AccessControlCommandType commandType in accessControlUnitType.AccessControlCommandTypes)
                    {
                        // Sets deduplicate unit types, so a type that several systems report under
                        // one command is kept once.
                        if (actionsWithSubfilters.TryGetValue(commandType, out var triggerSources)) // The command type already exist
                        {
                            triggerSources.Add(accessControlUnitType);
                        }
                        else // New command type
                        {
                            triggerSources = new HashSet<AccessControlUnitType> { accessControlUnitType };
                            actionsWithSubfilters.Add(commandType, triggerSources);
                        }

                        // For a door type, every access point unit type joins the trigger sources
                        // of each of the door's commands, even when that access point type does
                        // not list the command. Example: Door supports Lock, and access point
                        // types ReaderA and ReaderB exist, so Lock maps to {Door, ReaderA,
                        // ReaderB}.
                        if (isSubType)
                        {
                            foreach (AccessControlUnitType accessPointControlUnitType in accessPointControlUnitTypes)
                            {
                                triggerSources.Add(accessPointControlUnitType);
                            }
                        }
                    }
                }
            }

            // Ensure there is one action definition per command type
            var pluginActions = new Collection<ActionDefinitionData>();
            foreach (KeyValuePair<AccessControlCommandType, HashSet<AccessControlUnitType>> actionWithSubFilter in actionsWithSubfilters)
            {
                pluginActions.Add(CreateActionDefinition(actionWithSubFilter.Key, actionWithSubFilter.Value));
            }

            return pluginActions;
        }


        /// <summary>
        /// Example: command Lock with sources {Door, ReaderA} yields the name "Lock Door, ReaderA",
        /// the description "Lock {0}", an element named "Door, ReaderA" filtered on both type ids,
        /// and the command's id as the definition id.
        /// </summary>
        private static ActionDefinitionData CreateActionDefinition(AccessControlCommandType commandType, HashSet<AccessControlUnitType> triggerSources)
        {
            var triggerSourceString = GetTriggerSourceString(triggerSources);

            var actionName = $"{commandType.Name} {triggerSourceString}";
            // Concatenation keeps "{0}" outside the interpolated string, so the braces stay
            // literal.
            var description = $"{commandType.Name} " + "{0}";
            var subFilter = new SubFilterKind(AccessControlKind.AccessControlEventSourceKind, GetSubFilters(triggerSources));
            var actionElementData = new ActionElementData(triggerSourceString,new Collection<SubFilterKind>{subFilter});

            return new ActionDefinitionData(commandType.Id, commandType.Name, description, actionName, actionElementData);
        }

        private static List<Guid> GetSubFilters(HashSet<AccessControlUnitType> triggerSources)
        {
            return triggerSources.Select(u => u.Id).ToList();
        }

        private static string GetTriggerSourceString(HashSet<AccessControlUnitType> triggerSources)
        {
            // Names follow the set's enumeration order, which this code does not fix.
            return string.Join(", ", triggerSources.Select(e => e.Name));
        }

        /// <summary>
        /// Reply-less receiver callback that returns null. Only messages whose related item has the
        /// server kind raise the event, and ?. skips the raise when there are no subscribers.
        /// </summary>
        private object AccessControlConfigurationChange(Message message, FQID dest, FQID source)
        {
            if (message.RelatedFQID.Kind == AccessControlKind.AccessControlServerKind)
            {
                _logger.LogDebug(string.Format(CultureInfo.CurrentCulture, "Access control configuration changed. Updating action rule items."));
                ConfigurationChange?.Invoke(this, EventArgs.Empty);
            }

            return null;
        }
    }
}
