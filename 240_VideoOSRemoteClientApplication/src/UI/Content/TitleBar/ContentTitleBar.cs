using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Reflection;

using Infragistics.Win.UltraWinTree;

using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Content.TitleBar
{
    /// <summary>
    /// The title bar - the context menu related to the video.
    /// </summary>
    public class ContentTitleBar : UIComponentBase
    {
        /// <summary>
        /// Raw names of the server view groups that ViewGroupName replaces with localized text. The
        /// comparison is exact and case-sensitive, so a group named "shared" keeps its own name.
        /// </summary>
        internal readonly string _serverViewGroupSharedName = "Shared";
        internal readonly string _serverViewGroupPrivateName = "Private";

        /// <summary>
        /// Initializes a new instance of the ContentTitleBar class, the context menu related to the video showed
        /// a view.
        /// </summary>
        public ContentTitleBar(ControllerManager controllerManager)
            :
            base(controllerManager, new ContentTitleBarForm())
        {
            // Set version text
            string versionText = string.Format(_uiComponentForm.StringResourceManager.GetString("VersionText"), ControllerManager.OemResourceController.ProductVersionString);
            ((ContentTitleBarForm)_uiComponentForm).VersionText = versionText;

            // Views tree
            ((ContentTitleBarForm)_uiComponentForm).ViewsDropDownTreeControl.TreeSortType = SortType.Ascending;
            ((ContentTitleBarForm)_uiComponentForm).ViewsDropDownTreeControl.TreeSortComparer =
                new UltraTreeNodeSortComparer(true, false, false, true);

            // Events
            ((ContentTitleBarForm)_uiComponentForm).HidePanelEvent += ContentTitleBar_HidePanelEvent;
            ((ContentTitleBarForm)_uiComponentForm).ShowPanelEvent += ContentTitleBar_ShowPanelEvent;
            ((ContentTitleBarForm)_uiComponentForm).ViewsItemSelectedEvent += ContentTitleBar_ViewsItemSelectedEvent;

            // Any change to the view groups rebuilds the whole views tree, and the current
            // selection is then restored on the new nodes.
            _controllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
            _controllerManager.ApplicationController.ViewGroupAddedEvent += ApplicationController_ViewGroupAddedEvent;
            _controllerManager.ApplicationController.ViewGroupRemovedEvent += ApplicationController_ViewGroupRemovedEvent;

            // These subscriptions are never removed here, so the controller keeps this title bar
            // alive for as long as the controller lives.
            _controllerManager.ApplicationController.ConfigurationChangedEvent += ApplicationController_ConfigurationChangedEvent;
            _controllerManager.ApplicationController.SelectedViewChangedEvent += ApplicationController_SelectedViewChangedEvent;
        }

        /// <summary>
        /// Gets the preferred size of the context menu related to the video.
        /// </summary>
        public static Size PreferredSize
        {
            get
            {
                // Static, so a layout can size itself before any title bar exists.
                return ContentTitleBarForm.PreferredSize;
            }
        }

        #region Event handlers
        /// <summary>
        /// Invoked when the hide panel button is pressed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ContentTitleBar_HidePanelEvent(object sender, EventArgs e)
        {
            ActionsManager.Invoke(ActionsManager.GetAction(typeof(HideSidePaneAction)).FullName);
        }


        /// <summary>
        /// Invoked when the show panel button is pressed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ContentTitleBar_ShowPanelEvent(object sender, EventArgs e)
        {
            ActionsManager.Invoke(ActionsManager.GetAction(typeof(ShowSidePaneAction)).FullName);
        }

        /// <summary>
        /// Invoked when an item in the Views tree is selected.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ContentTitleBar_ViewsItemSelectedEvent(object sender, EventArgs e)
        {
            // Choosing a group node, choosing nothing, or choosing a node without a view tag all
            // clear the selected view below. Only a view node sets it.
            UltraTreeNode node = ((ContentTitleBarForm)_uiComponentForm).ViewsDropDownTreeControl.SelectedNode;
            if (node != null)
            {
                IComparableTreeItemTag tag = node.Tag as IComparableTreeItemTag;
                if (tag != null && tag.Tag is View)
                {
                    // The view is assigned only when it differs from the current one. This stops a
                    // needless SelectedView change, which would raise SelectedViewChangedEvent and
                    // come back here through SelectViewItemInViewsList.
                    View view = (View)((IComparableTreeItemTag)tag).Tag;

                    if (_controllerManager.ApplicationController.SelectedView != view)
                    {
                        _controllerManager.ApplicationController.SelectedView = view;
                    }
                    // Return early so the fallback below does not clear the view that was just
                    // chosen.
                    return;
                }
            }

            // Checking for null first avoids raising a change event when nothing is selected
            // already.
            if (_controllerManager.ApplicationController.SelectedView != null)
            {
                _controllerManager.ApplicationController.SelectedView = null;
            }
        }

        /// <summary>
        /// Invoked when a view group has been modified.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ApplicationController_ViewGroupModifiedEvent(Object sender,
                                                                    VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            // The tree must be rebuilt before the selection is restored, because the rebuild
            // clears every node along with the selection.
            UpdateViewsList();
            SelectViewItemInViewsList(_controllerManager.ApplicationController.SelectedView);
        }

        /// <summary>
        /// Invoked when a view group has been added.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ApplicationController_ViewGroupAddedEvent(Object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            UpdateViewsList();
            SelectViewItemInViewsList(_controllerManager.ApplicationController.SelectedView);
        }

        /// <summary>
        /// Invoked when a view group has been removed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ApplicationController_ViewGroupRemovedEvent(Object sender,
                                                                    VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            UpdateViewsList();
            SelectViewItemInViewsList(_controllerManager.ApplicationController.SelectedView);
        }

        /// <summary>
        /// Invoked when the current configuration has been changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ApplicationController_ConfigurationChangedEvent(object sender, EventArgs e)
        {
            UpdateViewsList();
            SelectViewItemInViewsList(_controllerManager.ApplicationController.SelectedView);
        }

        /// <summary>
        /// Invoked when the selected view has been changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ApplicationController_SelectedViewChangedEvent(object sender,
                                                                        ApplicationController.SelectedViewChangedEventArgs e)
        {
            // Only the highlight moves here; the tree itself is not rebuilt.
            SelectViewItemInViewsList(_controllerManager.ApplicationController.SelectedView);
        }
        #endregion

        /// <summary>
        /// Selects the current view in the Views tree.
        /// </summary>
        /// <param name="view">Selected view.</param>
        protected void SelectViewItemInViewsList(View view)
        {
            if (view == null)
            {
                ((ContentTitleBarForm)_uiComponentForm).ViewsDropDownTreeControl.SelectNode(null);
                return;
            }

            // All nodes are searched, not only the top level, because view nodes sit under their
            // group nodes. If the same view object appears more than once, the last match is the
            // one left selected. If there is no match, the previous selection is left as it is.
            List<UltraTreeNode> allNodes = ((ContentTitleBarForm)_uiComponentForm).ViewsDropDownTreeControl.GetAllNodes();
            foreach (UltraTreeNode currentTopLevelNode in allNodes)
            {
                if (currentTopLevelNode.Tag is DefaultComparableTreeItemTag &&
                    ((DefaultComparableTreeItemTag)currentTopLevelNode.Tag).Tag == view)
                {
                    ((ContentTitleBarForm)_uiComponentForm).ViewsDropDownTreeControl.SelectNode(currentTopLevelNode);
                }
            }
        }

        /// <summary>
        /// Updates the list of views.
        /// </summary>
        protected void UpdateViewsList()
        {
            // Clear old views
            ((ContentTitleBarForm)_uiComponentForm).ViewsDropDownTreeControl.Nodes.Clear();

            // With no configuration loaded, the tree is left empty.
            if (_controllerManager.ApplicationController.Configuration != null)
            {
                // Add new views
                foreach (ViewGroup viewGroup in _controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups)
                {
                    // Group nodes get no Tag, so selecting one clears the selected view.
                    UltraTreeNode viewGroupTreeNode = new UltraTreeNode();
                    viewGroupTreeNode.Text = ViewGroupName(viewGroup.DisplayName);
                    viewGroupTreeNode.Override.NodeAppearance.Image = ContentTitleBarForm.TreeImageViewGroupClosed;
                    viewGroupTreeNode.Override.ExpandedNodeAppearance.Image = ContentTitleBarForm.TreeImageViewGroupOpen;

                    foreach (Group group in viewGroup.Groups)
                    {
                        UltraTreeNode groupTreeNode = new UltraTreeNode();
                        groupTreeNode.Text = group.DisplayName;
                        groupTreeNode.Override.NodeAppearance.Image = ContentTitleBarForm.TreeImageGroupClosed;
                        groupTreeNode.Override.ExpandedNodeAppearance.Image = ContentTitleBarForm.TreeImageGroupOpen;
                        // Children are filled in before the node is attached to its parent, so
                        // each subtree is complete when it is added.
                        AddGroupContentToGroupNode(group, groupTreeNode);
                        viewGroupTreeNode.Nodes.Add(groupTreeNode);
                    }

                    ((ContentTitleBarForm)_uiComponentForm).ViewsDropDownTreeControl.Nodes.Add(viewGroupTreeNode);
                }
            }

            ((ContentTitleBarForm)_uiComponentForm).ViewsDropDownTreeControl.ExpandAllNodes();
        }

        /// <summary>
        /// Adds nodes for all the contents of the sent group.
        /// </summary>
        /// <param name="group">The group whose contents are to be added to the treeNode.</param>
        /// <param name="treeNode">The tree node that is to receive the group content.</param>
        protected void AddGroupContentToGroupNode(Group group, UltraTreeNode treeNode)
        {
            // Subgroups are added before views. The tree's comparer still decides the order in
            // which they are shown.
            foreach (Group subGroup in group.Groups)
            {
                UltraTreeNode groupTreeNode = new UltraTreeNode();
                groupTreeNode.Text = subGroup.DisplayName;
                groupTreeNode.Override.NodeAppearance.Image = ContentTitleBarForm.TreeImageGroupClosed;
                groupTreeNode.Override.ExpandedNodeAppearance.Image = ContentTitleBarForm.TreeImageGroupOpen;
                AddGroupContentToGroupNode(subGroup, groupTreeNode);
                treeNode.Nodes.Add(groupTreeNode);
            }

            foreach (View view in group.Views)
            {
                UltraTreeNode viewTreeNode = new UltraTreeNode();
                // A null or empty shortcut shows the bare name. Otherwise the shortcut is combined
                // into the label, while the tag keeps the name and shortcut separately for
                // sorting.
                if (string.IsNullOrEmpty(view.Shortcut))
                {
                    viewTreeNode.Text = view.DisplayName;
                }
                else
                {
                    viewTreeNode.Text = VideoOS.RemoteClient.Application.Common.Utilities.BuildDisplayNameWithShortcut(view.DisplayName, view.Shortcut);
                }
                viewTreeNode.Override.NodeAppearance.Image = view.ViewLayout.Icon;
                viewTreeNode.Override.ExpandedNodeAppearance.Image = view.ViewLayout.Icon;
                // This tag is what SelectViewItemInViewsList and the selection handler match on,
                // so every view node must carry one.
                viewTreeNode.Tag = new DefaultComparableTreeItemTag(view, view.DisplayName, view.Shortcut);
                treeNode.Nodes.Add(viewTreeNode);
            }
        }

        /// <summary>
        /// Maps the server names "Shared" and "Private" to localized labels; any other name passes
        /// through unchanged. A new ResourceManager is built on every call.
        /// </summary>
        protected string ViewGroupName(string originalViewGroupName)
        {
            ResourceManager resourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.resources.Strings", Assembly.GetExecutingAssembly());
            if (originalViewGroupName == _serverViewGroupSharedName)
            {
                return resourceManager.GetString("ViewGroupShared");
            }
            if (originalViewGroupName == _serverViewGroupPrivateName)
            {
                return resourceManager.GetString("ViewGroupPrivate");
            }

            return originalViewGroupName;
        }
    }
}
