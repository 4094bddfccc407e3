/*
 * Controller side of the alerts panel: whenever system information changes it rebuilds the alert
 * tree from the server configuration. When the form asks for a list, it turns the chosen tree node
 * into alert type ids and requests occurrences around the current browse time asynchronously. The
 * result is marshalled back onto the UI thread to fill the list, and picking a listed occurrence
 * moves the application-wide browse time. The form is always reached by casting the base class's
 * _uiComponentForm. Tree nodes carry a TaggedItem whose Tag is an AlertTypeGroup or an AlertType,
 * and the get-alerts handler later inspects exactly that.
 */
namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Resources;
    using Infragistics.Win.UltraWinTree;
    using VideoOS.Common.CommandApi;
    using VideoOS.Common.Proxy.Server;
    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.RemoteClient.Application.UI.Common;
    using VideoOS.Shared.ServerAPI;
    using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

    /// <summary>
    /// Summary description for AlertsPanelControl.
    /// </summary>
    public class AlertsPanelControl : PanelControlBase
    {
        /// <summary>
        /// Only a group whose name equals this string exactly is shown under a localized name by
        /// AlertGroupName; every other group keeps its server name.
        /// </summary>
        internal readonly string _serverAlertGroupName = "All AlertTypes (Corporate)";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controllerManager"></param>
        public AlertsPanelControl(ControllerManager controllerManager)
            : base(controllerManager, new AlertsPanelControlForm())
        {
            // Register eventhandlers
            ((AlertsPanelControlForm)_uiComponentForm).AlertsDropDownTreeControl.TreeSortType = Infragistics.Win.UltraWinTree.SortType.Ascending;
            ((AlertsPanelControlForm)_uiComponentForm).AlertsDropDownTreeControl.TreeSortComparer = new UltraTreeNodeSortComparer(true, false, false, true);
            ((AlertsPanelControlForm)_uiComponentForm).GetAlertsEvent += new AlertsPanelControlForm.GetAlertsEventHandler(AlertsPanelControl_GetAlertsEvent);
            ((AlertsPanelControlForm)_uiComponentForm).AlertOccurenceSelectedEvent += new AlertsPanelControlForm.AlertOccurenceSelectedEventHandler(AlertsPanelControl_AlertOccurenceSelectedEvent);
            // The tree is not filled in the constructor; it is populated only when
            // SystemInformationChangedEvent fires, so until then the drop-down stays empty.
            _controllerManager.ApplicationController.SystemInformationChangedEvent += new EventHandler(ApplicationController_SystemInformationChangedEvent);
        }

        /// <summary>
        /// e.Alert is the selected node's Tag, which UpdateAlertsControls sets to a TaggedItem; any
        /// other object makes the cast throw. The request sent below passes the browse time with
        /// two 24-hour spans and two limits of 200 occurrences.
        /// </summary>
        private void AlertsPanelControl_GetAlertsEvent(object sender, AlertsPanelControlForm.GetAlertsEventArgs e)
        {
            Guid[] alertGuids;
            if (((TaggedItem)e.Alert).Tag is AlertTypeGroup)
            {
                // Selected an AlertsTypeGroup
                AlertTypeGroup alertTypeGroup = (AlertTypeGroup)((TaggedItem)e.Alert).Tag;
                // Only the group's direct alert types are collected, not those in nested child
                // groups; a group with 2 direct types and a child group holding 3 yields 2 ids.
                alertGuids = new Guid[alertTypeGroup.AlertTypes.Count];
                int i = 0;
                foreach (AlertType alertType in alertTypeGroup.AlertTypes)
                {
                    alertGuids[i] = alertType.AlertTypeId;
                    i++;
                }
            }
            else if (((TaggedItem)e.Alert).Tag is AlertType)
            {
                AlertType alertType = (AlertType)((TaggedItem)e.Alert).Tag;
                alertGuids = new Guid[1];
                alertGuids[0] = alertType.AlertTypeId;
            }
            else
            {
                // Any other tag kind returns before the list is cleared or the retrieving label is
                // shown.
                return;
            }

            // Clear the list of alarms
            ((AlertsPanelControlForm)_uiComponentForm).SetAlertOccurences(new AlertsPanelControlForm.AlertOccurence[0]);
            ((AlertsPanelControlForm)_uiComponentForm).ShowRetrievingAlertsText = true;

            // Get the times for all AlertTypes found
            _controllerManager.ServerCommandController.AsyncAlertsGetAroundWithSpan(alertGuids, _controllerManager.BrowseController.BrowseTime, new TimeSpan(24, 0, 0), Convert.ToInt32(200), new TimeSpan(24, 0, 0), Convert.ToInt32(200), new ServerCommandController.ResultCallbackEventHandler(ServerCommandController_ResultCallback));
        }

        /// <summary>
        /// Called on a worker thread, so the form is only touched through BeginInvoke. A result
        /// that is not an AlertOccurrence array is dropped, and the retrieving label then stays
        /// visible until the next rebuild or request.
        /// </summary>
        private void ServerCommandController_ResultCallback(object sender, AsyncResultEventArgs args)
        {
            try
            {
                // A null result fails this type test and is ignored like any other non-array
                // result.
                if (args.Result is AlertOccurrence[])
                {
                    // We are on a different thread, invoke to goto the main thread
                    _uiComponentForm.BeginInvoke(new HandleCommandServiceAsyncResultDelegate(HandleCommandServiceAsyncResult), new object[] { args.Result });
                }
                else
                {
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }
        }


        /// <summary>
        /// BeginInvoke needs a delegate with this exact signature; the object array passed with it
        /// wraps the whole occurrence array as its single argument.
        /// </summary>
        delegate void HandleCommandServiceAsyncResultDelegate(AlertOccurrence[] alertOccurrence);
        /// <summary>
        /// Runs on the UI thread: it hides the retrieving label and maps each occurrence's AlertId
        /// to its configured type name, keeping the server's order. Occurrences whose type is
        /// unknown to the current configuration are skipped.
        /// </summary>
        private void HandleCommandServiceAsyncResult(AlertOccurrence[] alertOccurrence)
        {
            ((AlertsPanelControlForm)_uiComponentForm).ShowRetrievingAlertsText = false;

            List<AlertsPanelControlForm.AlertOccurence> alertOccurences = new List<AlertsPanelControlForm.AlertOccurence>();
            for (int i = 0; i < alertOccurrence.Length; i++)
            {
                // Checked on every pass, so if system information is cleared during the loop it
                // stops early and the occurrences gathered so far are still shown.
                if (_controllerManager.ApplicationController.SystemInformation == null)
                    break;

                AlertType alertType = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetAlertType(alertOccurrence[i].AlertId);
                if (alertType != null)
                {
                    alertOccurences.Add(new AlertsPanelControlForm.AlertOccurence(alertType.Name, alertOccurrence[i].Time));
                }
            }
            ((AlertsPanelControlForm)_uiComponentForm).SetAlertOccurences(alertOccurences.ToArray());
        }


        private void AlertsPanelControl_AlertOccurenceSelectedEvent(object sender, AlertsPanelControlForm.AlertOccurenceSelectedEventArgs e)
        {
            // Set the browsetime for all the application
            _controllerManager.BrowseController.SetBrowseTime(e.AlertOccurence.AlertTime, true);
        }


        /// <summary>
        /// Each change of system information discards and rebuilds the whole tree, so any current
        /// selection and listed occurrences are lost.
        /// </summary>
        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            // Fill in all the alarms
            UpdateAlertsControls();
        }

        /// <summary>
        /// Resets the tree, selection, list and label first, so the panel is left empty when no
        /// system information is available. It then adds each top-level group whose subtree holds
        /// at least one alert type and finally expands every node.
        /// </summary>
        protected void UpdateAlertsControls()
        {
            // Clear existing data
            ((AlertsPanelControlForm)_uiComponentForm).AlertsDropDownTreeControl.Nodes.Clear();
            ((AlertsPanelControlForm)_uiComponentForm).AlertsDropDownTreeControl.SelectNode(null);
            ((AlertsPanelControlForm)_uiComponentForm).SetAlertOccurences(new AlertsPanelControlForm.AlertOccurence[0]);
            ((AlertsPanelControlForm)_uiComponentForm).ShowRetrievingAlertsText = false;

            if (_controllerManager.ApplicationController.SystemInformation == null)
            {
                return;
            }

            // Then add the new AlertGroups
            // Retrieve the AlertGroups
            ReadOnlyCollection<AlertTypeGroup> alertTypeGroups = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AlertTypeGroups;
            foreach (AlertTypeGroup alertTypeGroup in alertTypeGroups)
            {
                UltraTreeNode alertGroupNode = new UltraTreeNode();
                // Only top-level groups go through localization; nested groups keep their raw
                // names when AddAlertGroupToTreeNode builds them.
                alertGroupNode.Text = AlertGroupName(alertTypeGroup.Name);
                alertGroupNode.Override.NodeAppearance.Image = AlertsPanelControlForm.TreeImageGroupClosed;
                alertGroupNode.Override.ExpandedNodeAppearance.Image = AlertsPanelControlForm.TreeImageGroupOpen;
                // The TaggedItem wrapping the group is what AlertsPanelControl_GetAlertsEvent
                // recognises when this node is chosen.
                alertGroupNode.Tag = new TaggedItem(alertTypeGroup.Name, alertTypeGroup);

                // Add this AlertGroup and all its childrens
                AddAlertGroupToTreeNode(alertTypeGroup, alertGroupNode);
                // Do not show empty alert groups
                if (alertGroupNode.Nodes.Count > 0)
                {
                    // Add the alert group to the list
                    ((AlertsPanelControlForm)_uiComponentForm).AlertsDropDownTreeControl.Nodes.Add(alertGroupNode);
                }
            }

            ((AlertsPanelControlForm)_uiComponentForm).AlertsDropDownTreeControl.ExpandAllNodes();
        }

        /// <summary>
        /// Recursive: child groups are added first, then the group's own alert types. A child group
        /// is attached only if it ends up with nodes, which prunes branches without any alert type.
        /// Example: group A with an empty child B and one alert type gets a single node, the alert,
        /// and B is dropped.
        /// </summary>
        protected void AddAlertGroupToTreeNode(AlertTypeGroup alertGroup, UltraTreeNode treeNode)
        {
            // Child groups may be null and are checked, while AlertTypes is enumerated without a
            // check.
            if (alertGroup.AlertTypeGroups != null)
            {
                foreach (AlertTypeGroup alertChildGroup in alertGroup.AlertTypeGroups)
                {
                    UltraTreeNode childNode = new UltraTreeNode();
                    childNode.Text = alertChildGroup.Name;
                    childNode.Override.NodeAppearance.Image = AlertsPanelControlForm.TreeImageGroupClosed;
                    childNode.Override.ExpandedNodeAppearance.Image = AlertsPanelControlForm.TreeImageGroupOpen;
                    childNode.Tag = new TaggedItem(alertChildGroup.Name, alertChildGroup);

                    AddAlertGroupToTreeNode(alertChildGroup, childNode);
                    // Do not show empty alert groups
                    if (childNode.Nodes.Count > 0)
                    {
                        treeNode.Nodes.Add(childNode);
                    }
                }
            }

            foreach (AlertType alertType in alertGroup.AlertTypes)
            {
                UltraTreeNode alertNode = new UltraTreeNode();
                alertNode.Text = alertType.Name;
                alertNode.Override.NodeAppearance.Image = AlertsPanelControlForm.TreeImageAlert;
                // Alert nodes are leaves, so the same icon is set for both states.
                alertNode.Override.ExpandedNodeAppearance.Image = AlertsPanelControlForm.TreeImageAlert;
                alertNode.Tag = new TaggedItem(alertType.Name, alertType);

                // Add the alert to the list
                treeNode.Nodes.Add(alertNode);
            }
        }
        /// <summary>
        /// Builds a new ResourceManager on every call and returns the localized "AllAlertTypes"
        /// string only for the server's all-types group; any other name comes back unchanged.
        /// </summary>
        protected string AlertGroupName(string originalAlertGroupName)
        {
            // If the name of the alert group is the server name of an alert group
            // names must be returned in the users language
            ResourceManager rm = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.resources.Strings", Assembly.GetExecutingAssembly());
            if (originalAlertGroupName == _serverAlertGroupName)
            {
                return rm.GetString("AllAlertTypes");
            }
            // No change, return original
            return originalAlertGroupName;
        }
    }
}
