/*
 * Shows the output groups and outputs from the application controller's system information as a
 * tree that grows on demand, and publishes the selected output through a dependency property. The
 * constructor wires the tree's selection and expansion events and two application controller
 * events. The Loaded handler builds the root groups, and the children of a group are created only
 * when it expands. When the controller asks for an output by id, the tree is expanded to find and
 * select it, nodes outside its lineage are collapsed, and the user's saved expansion state is
 * restored. Dispose detaches these handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using ItemsControl = System.Windows.Controls.ItemsControl;
using UserControl = System.Windows.Controls.UserControl;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    /// <summary>
    /// Interaction logic for OutputPanelControl.xaml
    /// </summary>
    public partial class OutputPanelControl : UserControl, IDisposable
    {
        /// <summary>
        /// WPF Dependency property <b>SelectedOutputProperty</b>: 
        /// determines which output is currently selected.
        /// </summary>
        public static DependencyProperty SelectedOutputProperty =
            DependencyProperty.Register("SelectedOutput", typeof(Output), typeof(OutputPanelControl));

        /// <summary>
        /// Shared by every instance, like the static icons, so the first Loaded of any instance
        /// loads the icons and later instances reuse them.
        /// </summary>
        private static bool ImagesLoaded = false;

        // Tree Items Icons
        internal static VideoOSIconSourceBase TreeImageGroup;
        internal static VideoOSIconSourceBase TreeImageOutput;
        internal static VideoOSIconSourceBase TreeImageServerConnected;
        internal static VideoOSIconSourceBase TreeImageServerDisconnected;

        /// <summary>
        /// Sorts both the root list and each expanded node's child list, so siblings are ordered
        /// the same way at every level.
        /// </summary>
        private TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer(true, false, false);
        private LoadAndGrowTreeView _outputTreeView;
        [NotNull]
        private readonly IControllerManager _controllerManager;
        /// <summary>
        /// Holds the node that was selected in code until its TreeViewItem raises Selected, so that
        /// item can receive focus; it is cleared once focused.
        /// </summary>
        private TreeViewItemData _actionData;
        private bool _disposed;

        /// <summary>
        /// Create the <see cref="OutputPanelControl"/>.
        /// </summary>
        /// <param name="controllerManager">Store all various controllers used in navigation panel</param>
        public OutputPanelControl([NotNull] IControllerManager controllerManager)
        {
            // The manager is checked before it is stored because every rebuild and subscription
            // below reads its ApplicationController.
            controllerManager.NullCheck();
            _controllerManager = controllerManager;

            InitializeComponent();

            // Must come after InitializeComponent, because _outputTreeControl is created by the
            // XAML.
            _outputTreeView = _outputTreeControl.GrowingTree;
            _outputTreeView.SelectedItemChanged += OutputTreeView_SelectedItemChanged;

            // WPF can raise Loaded again when the control is reattached, so the icon loading is
            // guarded while the tree is rebuilt on every Loaded.
            Loaded += delegate(object s, RoutedEventArgs e)
            {
                //Only load images once.
                if (!ImagesLoaded)
                {
                    // TryFindResource returns null for a missing key, and "as BitmapImage" gives
                    // null for a resource of another type, so the icon can end up with no bitmap.
                    TreeImageGroup = new VideoOSIconBitmapSource
                    {
                        BitmapSource =
                            _outputTreeView.TryFindResource("ScTreeGroupImage") as BitmapImage
                    };
                    TreeImageOutput = new VideoOSIconBitmapSource
                    {
                        BitmapSource =
                            _outputTreeView.TryFindResource("ScTreeOutputImage") as BitmapImage
                    };
                    TreeImageServerConnected =
                        new VideoOSIconBitmapSource
                        {
                            BitmapSource =
                                _outputTreeView.TryFindResource("ScTreeServerSiteImage") as
                                    BitmapImage
                        };
                    TreeImageServerDisconnected = new VideoOSIconBitmapSource
                    {
                        BitmapSource =
                            _outputTreeView.TryFindResource("ScTreeServerSiteErrorImage") as
                                BitmapImage
                    };
                    ImagesLoaded = true;
                }
                // The tree is built here rather than in the constructor, so the icon fields are
                // already set when the node images are assigned.
                UpdateOutputControls();
            };


            // A system information change discards the whole tree and rebuilds the roots, losing
            // the current expansion.
            controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;

            ((ApplicationController)controllerManager.ApplicationController).ChangeSelectedOutputEvent +=
                ApplicationController_ChangeSelectedOutputEvent;

            // The tree calls this handler for an expanded node and uses the returned list as that
            // node's children.
            _outputTreeView.ItemHasBeenExpandedSynchronousEvent += Tree_ItemHasBeenExpandedSynchronousEvent;

        }

        /// <summary>
        /// Provide the value of the <see cref="SelectedOutputProperty"/> dependency property;
        /// This is the selected output, which may be <c>null</c>.
        /// </summary>
        /// <remarks>
        /// Controls should be written to use WPF Bindings or to use the event handlers,
        /// especially controls that are not part of Smart Client.
        /// In other cases, it is common within Smart Client to read this property
        /// whenever a command is issued, in order to issue the command that changed
        /// the selection on the server.
        /// </remarks>
        public Output SelectedOutput
        {
            // Null when nothing is selected or when the selected node is not an Output.
            get { return (Output)GetValue(SelectedOutputProperty); }
            set { SetValue(SelectedOutputProperty, value); }
        }

        private void UpdateSelectedEventType()
        {
            // Stays null when the tree is missing, nothing is selected, or the node holds a group
            // or the placeholder entry.
            Output selammable = null;
            if (_outputTreeView != null)
            {
                if (_outputTreeView.SelectedItem is TreeViewItemData treeViewItemData) selammable = treeViewItemData.Identifier as Output;
            }

            // SetCurrentValue changes the value without replacing a binding set on the property,
            // unlike SetValue.
            SetCurrentValue(SelectedOutputProperty, selammable);
        }

        private void OutputTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_outputTreeView != null)
            {
                // Only an Output node counts as a good selection; groups, servers and the
                // placeholder node with a null identifier do not.
                if (_outputTreeView.SelectedItem is TreeViewItemData selItem && selItem.Identifier is Output) _outputTreeControl.IsGoodSelection = true;
                else _outputTreeControl.IsGoodSelection = false;
            }
            UpdateSelectedEventType();
        }

        void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            UpdateOutputControls();
        }

        private void TreeViewItem_SelectedHandler(object sender, RoutedEventArgs args)
        {
            // The handler removes itself first, so it reacts only to the first Selected event
            // after the selection made in code.
            _outputTreeView.RemoveHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler(TreeViewItem_SelectedHandler));
            if (args.OriginalSource is TreeViewItem as_tvi && _actionData == as_tvi.DataContext)
            {
                as_tvi.Focus();
                _actionData = null;
            }
        }

        /// <summary>
        /// Finds the output whose DeviceId equals e.OutputId, selects it and reshapes the tree
        /// around it.
        /// </summary>
        private void ApplicationController_ChangeSelectedOutputEvent(object sender, ApplicationController.ChangeSelectedOutputEventArgs e)
        {
            // Any exception is swallowed, so a failure can leave the tree partly expanded and
            // without the saved state restored.
            try
            {
                // If ItemsSource is not a List, data is null and the request does nothing.
                List<TreeViewItemData> data = _outputTreeView.ItemsSource as List<TreeViewItemData>;

                Guid id = e.OutputId;

                TreeViewItemData foundItem = null;

                //Save the user initiated tree state
                HashSet<object> savedTreeState = new HashSet<object>();
                // The state is saved before the search, because the search itself expands nodes.
                _outputTreeControl.SaveTreeState(_outputTreeView.ItemsSource, ref savedTreeState);

                if (data != null)
                {
                    //Find the selected output in the tree view.  Do not remove user initiated tree expansion
                    foreach (var item in data)
                    {
                        if (item.SubItems.Count > 0)
                        {
                            // Expanding and then calling UpdateLayout lets the tree create the
                            // node's children before TraverseItem walks SubItems.
                            item.IsExpanded = true;
                            _outputTreeView.UpdateLayout();
                            foundItem = TraverseItem(item, id);
                            if (foundItem != null) break;
                        }
                    }

                    //Cause the TreeView control to remember the lineage of the found node.
                    HashSet<object> saveheritence = new HashSet<object>();
                    // The lineage holds the identifiers of the found node's ancestors, not the
                    // node itself; for output O in group G under server S it is {G, S}.
                    if (foundItem != null)
                    {
                        TreeViewItemData lineage = foundItem.Parent;
                        while (lineage != null)
                        {
                            saveheritence.Add(lineage.Identifier);
                            lineage = lineage.Parent;
                        }

                        // Attached just before IsSelected is set, so TreeViewItem_SelectedHandler
                        // sees the Selected event this assignment raises.
                        _outputTreeView.AddHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler(TreeViewItem_SelectedHandler));
                        _actionData = foundItem;
                        foundItem.IsSelected = true;
                    }

                    //Collapse Items that are not in the lineage and were not user expanded
                    foreach (TreeViewItemData item in _outputTreeView.ItemsSource)
                    {
                        // Roots outside the lineage are collapsed: with roots S and T and the
                        // output under S, T is collapsed and S stays open.
                        if (!saveheritence.Contains(item.Identifier)) item.IsExpanded = false;
                    }

                    if (foundItem?.Parent != null)
                    {
                        //Collapse sibling items
                        foreach (var parentSibling in foundItem.Parent.SubItems)
                        {
                            // Siblings of the found node under the same parent are collapsed.
                            if (parentSibling != foundItem) parentSibling.IsExpanded = false;
                        }
                    }

                    // Children of the grandparent that are not ancestors are collapsed; the saved
                    // state loaded afterwards reopens nodes the user had expanded.
                    if (foundItem?.Parent?.Parent != null)
                    {
                        //Collapse cousins and higher that was not user expanded
                        foreach (var parentSibling in foundItem.Parent.Parent.SubItems)
                        {
                            if (!saveheritence.Contains(parentSibling.Identifier)) parentSibling.IsExpanded = false;
                        }
                    }

                    //Load the user initiated tree state
                    _outputTreeControl.LoadTreeState(_outputTreeView.ItemsSource, savedTreeState);
                }
            }
            catch (Exception)
            {
            }
        }

        private List<TreeViewItemData> Tree_ItemHasBeenExpandedSynchronousEvent(
            object sender,
            ItemHasBeenExpandedSynchronousArgs args)
        {
            // An expanded node that is not an OutputGroup gets an empty child list.
            List<TreeViewItemData> values = new List<TreeViewItemData>();
            TreeViewItemData itemData = args.Data;
            object dataObject = itemData.Identifier;
            if (dataObject is OutputGroup group)
            {
                if (group.OutputGroups != null)
                {
                    foreach (OutputGroup subgroup in group.OutputGroups)
                    {
                        // Subgroups with no subgroups and no outputs are skipped, as the root
                        // groups are in UpdateOutputControls.
                        if ((subgroup.OutputGroups != null && subgroup.OutputGroups.Count > 0) ||
                            (subgroup.Outputs != null && subgroup.Outputs.Count > 0))
                        {
                            // Add a group
                            var treeViewItemData = new TreeViewItemData(subgroup,
                                subgroup.Name, true, itemData);
                            // A management server subgroup shows the connected or disconnected
                            // server icon, and any other subgroup shows the group icon.
                            if (subgroup.IsManagementServer)
                                TreeViewProperties.SetNodeImage(treeViewItemData,
                                    GetServerImage(subgroup));
                            else TreeViewProperties.SetNodeImage(treeViewItemData, TreeImageGroup);
                            values.Add(treeViewItemData);
                        }
                    }
                }

                // Outputs are appended after the subgroups, but the sort below sets the final
                // order.
                foreach (Output output in group.Outputs)
                {
                    // Add an output
                    var treeViewItemData = new TreeViewItemData(output,
                        output.Name, false, itemData);
                    TreeViewProperties.SetNodeImage(treeViewItemData, TreeImageOutput);
                    values.Add(treeViewItemData);
                }
            }

            // Children are sorted with the same comparer as the roots.
            values.Sort(_nodeComparer);

            return values;
        }

        private void UpdateOutputControls()
        {
            List<TreeViewItemData> items = new List<TreeViewItemData>();

            // ItemsSource is cleared before the null check, so missing system information leaves
            // an empty tree instead of stale nodes.
            _outputTreeView.ItemsSource = null;

            if (_controllerManager.ApplicationController.SystemInformation == null)
            {
                return;
            }

            // The top-level groups of the server configuration become the tree's root nodes.
            System.Collections.ObjectModel.ReadOnlyCollection<OutputGroup> groups =
                _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.
                    OutputGroups;

            // Add all the groups to the tree view
            foreach (OutputGroup group in groups)
            {
                if ((group.OutputGroups != null && group.OutputGroups.Count > 0) ||
                    (group.Outputs != null && group.Outputs.Count > 0))
                {
                    var treeViewItemData = new TreeViewItemData(group,
                        group.Name, true);
                    if (group.IsManagementServer)
                        TreeViewProperties.SetNodeImage(treeViewItemData, GetServerImage(group));
                    else TreeViewProperties.SetNodeImage(treeViewItemData, TreeImageGroup);
                    items.Add(treeViewItemData);
                }
            }

            // When no group has content, one placeholder node with a null identifier is shown;
            // selecting it never yields an Output.
            if (items.Count == 0)
            {
                string name = OutputPanelControlResources.NoOutputsAvailable;
                var treeViewItemData = new TreeViewItemData(null, name, false);
                items.Add(treeViewItemData);
            }

            items.Sort(_nodeComparer);
            // Assigning the list replaces all nodes, so expansion and selection start from
            // nothing.
            _outputTreeView.ItemsSource = items;
        }

        /// <summary>
        /// Recursive walker through tree to find the output
        /// </summary>
        private TreeViewItemData TraverseItem(TreeViewItemData item, Guid outputId)
        {
            // Must be able to search the tree
            if (_outputTreeView != null)
            {
                // The search is depth first in list order, so the first node whose Output has this
                // DeviceId wins.
                if (item.Identifier is Output out_output && out_output.DeviceId == outputId)
                {
                    return item;
                }

                // Keep searching if there are more nodes.
                if (item.SubItems.Count > 0)
                {
                    foreach (var subItem in item.SubItems)
                    {
                        // Nested nodes are expanded during the search; the caller collapses the
                        // ones outside the found node's lineage afterwards.
                        if (subItem.SubItems.Count > 0)
                        {
                            subItem.IsExpanded = true;
                            _outputTreeView.UpdateLayout();
                        }

                        var foundItem = TraverseItem(subItem, outputId);
                        if (foundItem != null) return foundItem;
                    }
                }
            }

            // Null when no node matches, or when the tree is missing.
            return null;
        }

        /// <summary>
        /// Returns the image for the site in this tree.
        /// </summary>
        /// <param name="group">Node in the treeview which represents a group</param>
        private static VideoOSIconSourceBase GetServerImage(Group group)
        {
            //Server nodes
            if (!group.ServerInfo.HasConfiguration)
                return TreeImageServerDisconnected;
            // A group whose ServerInfo has no configuration gets the disconnected server icon.
            return TreeImageServerConnected;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The flag makes a second Dispose call do nothing.
                    _disposed = true;

                    if (_outputTreeView != null)
                    {
                        _outputTreeView.SelectedItemChanged -= OutputTreeView_SelectedItemChanged;
                        _outputTreeView.ItemHasBeenExpandedSynchronousEvent -= Tree_ItemHasBeenExpandedSynchronousEvent;
                    }

                    // The controller may outlive this control, so these subscriptions are removed
                    // so that it no longer refers to this control.
                    _controllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
                    ((ApplicationController)_controllerManager.ApplicationController).ChangeSelectedOutputEvent -= ApplicationController_ChangeSelectedOutputEvent;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize tells the runtime that no finalizer needs to run for this object.
            GC.SuppressFinalize(this);
        }
    }
}
