/*
 * Builds the list of rule actions this plugin offers and refuses to execute any of them directly.
 * GetPluginActions walks every configured access control system's unit types and groups their
 * command types, so each command type maps to the set of unit types that support it. Each group
 * becomes one action whose default text names those unit types. GetActionDefinitions then appends
 * one fixed access request notification action whose item kind is its own action id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.Data;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.Client;
using VideoOS.Platform.RuleAction;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

namespace VideoOS.AccessControl.Plugin.ItemIntegration
{
    /// <summary>
    /// A class to provide information about the supported actions for the plugin and some methods to execute the actions.
    /// </summary>
    public class AccessControlActionManager : ActionManager
    {
        /// <summary>
        /// Action Id for AccessRequestNotification action.
        /// </summary>
        private Guid AccessRequestNotificationActionId = new Guid("40121049-598F-4741-8FD3-0B00A64882D2");

        /// <summary>
        /// Execute an action not supported, use Smart Client RuleActionManager instead.
        /// </summary>
        /// <param name="actionId">The Id of the action to execute</param>
        /// <param name="actionItems">The targets for the action.</param>
        /// <param name="sourceEvent">Event that triggered the action</param>
        public override void ExecuteAction(Guid actionId, Collection<FQID> actionItems, BaseEvent sourceEvent)
        {
            // Every call throws, so execution must be handled elsewhere; only the definitions
            // returned below are used.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Return a dynamic list of actions definitions
        /// </summary>
        /// <returns></returns>
        public override Collection<ActionDefinition> GetActionDefinitions()
        {
            // A new collection is built on each call, so adding to it cannot pile up across calls.
            Collection<ActionDefinition> result = GetPluginActions();

            // The notification action is appended after the command actions, even when no access
            // control system is configured.
            result.Add(GetAccessRequestNotificationAction());

            return result;
        }

        private ActionDefinition GetAccessRequestNotificationAction()
        {
            return new ActionDefinition
            {
                Id = AccessRequestNotificationActionId,
                ActionItemKind = new ActionElement
                {
                    DefaultText = StringResources.AccessRequestRuleAction_Default,
                    ItemKinds = new Collection<Guid> { AccessRequestNotificationActionId }
                },
                DescriptionText = StringResources.AccessRequestRuleAction_Description,
                SelectionText = StringResources.AccessRequestRuleAction_SelectionText,
                Name = StringResources.AccessRequestRuleAction_Name
            };
        }

        private static Collection<ActionDefinition> GetPluginActions()
        {
            // Each command type object is grouped with the unit types that offer it, and the
            // HashSet drops repeats of a unit type.
            var commands = new Dictionary<AccessControlCommandType, HashSet<AccessControlUnitType>>();

            foreach (var accessControlSystemManager in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
            { 
                foreach (AccessControlUnitType unitType in accessControlSystemManager.GetAccessControlElements(typeof(AccessControlUnitType)).Cast<AccessControlUnitType>())
                {
                    foreach (AccessControlCommandType acc in unitType.AccessControlCommandTypes)
                    {
                        // The first unit type seen for a command creates that command's set; later
                        // unit types join the same set.
                        if (commands.TryGetValue(acc, out HashSet<AccessControlUnitType> unitTypes) == false)
                        {
                            unitTypes = new HashSet<AccessControlUnitType>();
                            commands.Add(acc, unitTypes);
                        }
                        unitTypes.Add(unitType);
                    }
                }
            }

            Collection<ActionDefinition> collection = new Collection<ActionDefinition>();
            foreach (var command in commands)
            {
                // Each command type yields exactly one action, however many systems or unit types
                // support it.
                collection.Add(CreateActionDefinition(command.Key, command.Value));
            }

            return collection;
        }

        /// <summary>
        /// The action takes the command type's Id and Name, so two command objects with the same Id
        /// would produce actions with the same Id.
        /// </summary>
        private static ActionDefinition CreateActionDefinition(AccessControlCommandType commandType, HashSet<AccessControlUnitType> triggerSources)
        {
            string defaultText = GetTriggerSourceString(triggerSources);

            string descriptionText = string.Format(CultureInfo.CurrentCulture, StringResources.RuleAction_DescriptionText, commandType.Name);
            // The selection text combines the command name with the joined unit type names built
            // above.
            string selectionName = string.Format(CultureInfo.CurrentCulture, StringResources.RuleAction_SelectionText, commandType.Name, defaultText);

            return new ActionDefinition
            {
                Id = commandType.Id,
                Name = commandType.Name,
                DescriptionText = descriptionText,
                SelectionText = selectionName,
                ActionItemKind = new ActionElement
                {
                    DefaultText = defaultText,
                    ItemKinds = new Collection<Guid> { AccessControlKind.AccessControlEventSourceKind }
                }
            };
        }

        /// <summary>
        /// Joins the unit type names with ", " in the set's enumeration order; for example, Door
        /// and Gate give "Door, Gate", and an empty set gives an empty string.
        /// </summary>
        private static string GetTriggerSourceString(HashSet<AccessControlUnitType> triggerSources)
        {
            StringBuilder sb = new StringBuilder();

            bool first = true;
            foreach (var ts in triggerSources)
            {
                // The separator is added before every name except the first, so the result has no
                // leading or trailing comma.
                if (first == false)
                {
                    sb.Append(", ");
                }

                sb.Append(ts.Name);
                first = false;
            }

            return sb.ToString();
        }
    }
}
