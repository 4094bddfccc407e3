/*
 * Builds one dynamic action for each client action that plugin definitions expose, so
 * plugin-supplied actions appear among the application's actions with their own icon, display name
 * and group path. A static handler on the application controller's logged-on/off event discards
 * every existing action of this type. While the application is logged on, it then walks the group
 * trees of each plugin definition that passes the feature-flag check. CreateClientActions recurses
 * through nested groups, registers a group path for each action and collects the results into one
 * list, which is handed to ActionsManager in a single call. Invoking an instance runs the wrapped
 * client action's Activated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Proxy.AlarmClient;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class DRARIVELClientAction : ActionBase, IOverlayButtonCapability, IDynamicAction, INotStartupScriptSupportedAction, IButtonAction, IAction, IActionPlugin, IPlugin
    {
        public List<string> PreSC55FullNames { get; } = new List<string>();
        private readonly ClientAction _clientAction;

        /// <summary>
        /// Subscribes the static handler. Pair each call with DetachEvents, because a second +=
        /// without a matching -= attaches the handler twice and doubles every rebuild.
        /// </summary>
        internal static void AttachEvents()
        {
            Application.ControllerManager.ApplicationController.DrarivelSmartClientLoggedOnOffEvent += ApplicationController_DrarivelSmartClientLoggedOnOffEvent;
        }

        internal static void DetachEvents()
        {
            Application.ControllerManager.ApplicationController.DrarivelSmartClientLoggedOnOffEvent -= ApplicationController_DrarivelSmartClientLoggedOnOffEvent;
        }

        private static void ApplicationController_DrarivelSmartClientLoggedOnOffEvent(object sender, EventArgs e)
        {
            // Clearing first makes each log-on or log-off rebuild the whole set. After a log-off
            // nothing is re-added, so no actions of this type remain.
            ActionsManager.RemoveAllDynamicActionsOfType(typeof(DRARIVELClientAction));

            if (EnvironmentManager.Instance.ApplicationLoggedOn)
            {
                List<IDynamicAction> dynamicClientActions = new List<IDynamicAction>();

                foreach (PluginDefinition pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
                {
                    // Definitions with no client action groups, or whose feature-flag check fails,
                    // contribute no actions.
                    if (pluginDefinition.ClientActionGroups != null && ((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(pluginDefinition))
                    {
                        foreach (ClientActionGroup clientActionGroup in pluginDefinition.ClientActionGroups)
                        {
                            if (clientActionGroup is not null)
                            {
                                // Each top-level group starts with an empty parent path.
                                CreateClientActions(clientActionGroup, new List<ClientActionGroup>(), dynamicClientActions);
                            }
                        }
                    }
                }
                // All collected actions are registered together, after every plugin definition has
                // been walked.
                ActionsManager.AddDynamicActions(dynamicClientActions);
            }
        }

        /// <summary>
        /// Recursive walk. The current group's actions are added first, then those of each non-null
        /// subgroup, so the output is depth-first with a group's own actions ahead of its
        /// subgroups'.
        /// </summary>
        private static void CreateClientActions([NotNull] ClientActionGroup clientActionGroup, [NotNull] List<ClientActionGroup> parentClientActionGroups, [NotNull] List<IDynamicAction> actions)
        {
            clientActionGroup.NullCheck(nameof(clientActionGroup));
            parentClientActionGroups.NullCheck(nameof(parentClientActionGroups));
            actions.NullCheck(nameof(actions));

            if (clientActionGroup.Actions != null && clientActionGroup.Actions.Any())
            {
                foreach (ClientAction clientAction in clientActionGroup.Actions)
                {
                    if (clientAction is not null)
                    {
                        // An action's group path is the parents' values followed by the current
                        // group's, with ids, names and icons kept index-aligned. For action X in
                        // subgroup B of top-level group A, the ids are [A.Id, B.Id] and the names
                        // are [A.Name, B.Name].
                        List<string> actionGroupIds = parentClientActionGroups.Select(x => x.Id.ToString()).ToList();
                        actionGroupIds.Add(clientActionGroup.Id.ToString());

                        List<string> actionGroupNames = parentClientActionGroups.Select(x => x.Name).ToList();
                        actionGroupNames.Add(clientActionGroup.Name);

                        List<VideoOSIconSourceBase> actionGroupIcons = parentClientActionGroups.Select(x => x.Icon).ToList();
                        actionGroupIcons.Add(clientActionGroup.Icon);

                        // Registers the whole nested path and returns the group the action is
                        // filed under.
                        IActionGroup group = ActionGroupManager.AddGroup(actionGroupIds, actionGroupNames, actionGroupIcons);

                        IDynamicAction action = new DRARIVELClientAction(clientAction, group);
                        actions.Add(action);
                    }
                }
            }

            if (clientActionGroup.Groups != null && clientActionGroup.Groups.Any())
            {
                // Appending to a fresh copy leaves the caller's list unchanged, and the caller's
                // other subgroups still share that list.
                List<ClientActionGroup> parentClientActionGroupsCopy = new List<ClientActionGroup>(parentClientActionGroups);
                parentClientActionGroupsCopy.Add(clientActionGroup);

                foreach (ClientActionGroup subGroup in clientActionGroup.Groups)
                {
                    if (subGroup is not null)
                    {
                        CreateClientActions(subGroup, parentClientActionGroupsCopy, actions);
                    }
                }
            }
        }

        public DRARIVELClientAction([NotNull] ClientAction clientAction, [NotNull] IActionGroup actionGroup)
        {
            clientAction.NullCheck(nameof(clientAction));
            actionGroup.NullCheck(nameof(actionGroup));

            _clientAction = clientAction;

            // The activation method is found by name through reflection; if that method were
            // renamed, this lookup would return null.
            MethodInfo = GetType().GetMethod("ActivateActivateDRARIVELClientAction");
            // Name holds the wrapped action's Guid as text, while DisplayName carries its readable
            // name.
            Name = _clientAction.Id.ToString();
            Group = actionGroup;
        }

        public override MethodInfo MethodInfo { get; }

        /// <summary>
        /// Hidden from the API and reported as licensed in every case.
        /// </summary>
        public override bool ApiVisible { get { return false; } }

        public override bool PluginLicenseOk { get { return true; } }

        public override IActionGroup Group { get; }

        public override VideoOSIconSourceBase IconSource
        {
            get { return _clientAction.Icon; }
        }

        public override Guid Id
        {
            get { return _clientAction.Id; }
        }

        public override string Name { get; }

        public override string DisplayName { get { return _clientAction.Name; } }

        public void ActivateActivateDRARIVELClientAction()
        {
            _clientAction.Activated();
        }
    }
}
