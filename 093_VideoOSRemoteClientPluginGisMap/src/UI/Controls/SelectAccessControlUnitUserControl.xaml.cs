/*
 * Shows access control systems and their units in a tree that fills in only as nodes expand, and
 * lets the user drag a unit out as a drop payload. The load handler builds the sorted root level,
 * with one node per system manager. Expanding a node calls the synchronous expansion handler,
 * which returns that node's children built from its identifier. Dragging starts a drag-and-drop
 * with a unit data object, and GiveFeedback swaps in a custom cursor. Handlers are attached in the
 * constructor, detached when the tree unloads, and attached again by the load handler.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.Shared.Gis.DTOS;
using Cursors = System.Windows.Input.Cursors;
using DragDropEffects = System.Windows.DragDropEffects;

namespace VideoOS.RemoteClient.Plugin.GisMap.UI.Controls
{
    using DragDrop = System.Windows.DragDrop;
    public partial class SelectAccessControlUnitUserControl : UserControl
    {
        private readonly List<AccessControlSystemManager> _systemManagers;
        /// <summary>
        /// Used only to sort the root level. The child lists returned by the expansion handler are
        /// added in source order and are not sorted here.
        /// </summary>
        private readonly TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer(false, true, true);

        public SelectAccessControlUnitUserControl(List<AccessControlSystemManager> systemManagers)
        {
            InitializeComponent();
            _accessControlTreeView.ItemHasBeenExpandedSynchronousEvent += _accessControlTreeView_OnItemHasBeenExpandedSynchronousEvent;
            _accessControlTreeView.SelectedItemsDraggedEvent += _accessControlTreeView_SelectedItemsDraggedEvent;
            GiveFeedback += SelectDoorUserControl_GiveFeedback;
            _systemManagers = systemManagers;
        }

        private void _selectDoorControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removing each handler before adding it keeps exactly one subscription, both right
            // after the constructor and after Unloaded has removed them. Without the removal, a
            // load following construction would attach every handler twice, so expansions and
            // drags would run twice.
            _accessControlTreeView.ItemHasBeenExpandedSynchronousEvent -= _accessControlTreeView_OnItemHasBeenExpandedSynchronousEvent;
            _accessControlTreeView.ItemHasBeenExpandedSynchronousEvent += _accessControlTreeView_OnItemHasBeenExpandedSynchronousEvent;
            _accessControlTreeView.SelectedItemsDraggedEvent -= _accessControlTreeView_SelectedItemsDraggedEvent;
            _accessControlTreeView.SelectedItemsDraggedEvent += _accessControlTreeView_SelectedItemsDraggedEvent;
            GiveFeedback -= SelectDoorUserControl_GiveFeedback;
            GiveFeedback += SelectDoorUserControl_GiveFeedback;
            // A new list is built on every load and replaces ItemsSource, so a reload shows the
            // current system managers rather than adding to old nodes.
            List<TreeViewItemData> systemUnits = new List<TreeViewItemData>();
            
            foreach (AccessControlSystemManager accessControlSystemManager in _systemManagers)
            {
                // Each root node carries the manager itself as its identifier, which the expansion
                // handler tests for, and is always marked as possibly having subitems.
                AddTreeNode(accessControlSystemManager, accessControlSystemManager.Name, true, BitmapConverter.ConvertImageToBitmapSource(accessControlSystemManager.GetAccessControlServerElement().Icon), null, systemUnits);
            }

            systemUnits.Sort(_nodeComparer);
            _accessControlTreeView.ItemsSource = systemUnits;
        }

        private void SelectDoorUserControl_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // The custom cursor is used only while the drop target allows Move or Copy. Any other
            // effect, such as None, falls back to the default cursors.
            if (e.Effects == DragDropEffects.Move || e.Effects == DragDropEffects.Copy)
            {
                e.UseDefaultCursors = false;
                System.Windows.Input.Mouse.SetCursor(Utils.CursorHelper.GetAcUnitDragDropCursor());
            }
            else
            {
                e.UseDefaultCursors = true;
            }

            e.Handled = true;
        }

        private void _accessControlTreeView_SelectedItemsDraggedEvent(object sender, SelectedItemsDraggedArgs args)
        {
            // Only the first dragged node is used. An empty selection or a system manager node
            // starts no drag.
            TreeViewItemData nodeData = args.DraggedData.FirstOrDefault();
            if (nodeData?.Identifier is AccessControlUnit door)
            {
                // The payload carries only the unit's id and its system manager's id, not the unit
                // object.
                HashSet<AccessControlUnitDataObject> dragDropObject = new HashSet<AccessControlUnitDataObject>
                {
                    new AccessControlUnitDataObject(door.Id, door.AccessControlSystemManager.Id)
                };
                DragDrop.DoDragDrop(this, dragDropObject, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        /// <summary>
        /// All handlers attached in the constructor are detached here. A later Loaded fills the
        /// tree again and attaches these handlers once more.
        /// </summary>
        private void _accessControlTreeView_Unloaded(object sender, RoutedEventArgs e)
        {
            _accessControlTreeView.ItemHasBeenExpandedSynchronousEvent -= _accessControlTreeView_OnItemHasBeenExpandedSynchronousEvent;
            _accessControlTreeView.SelectedItemsDraggedEvent -= _accessControlTreeView_SelectedItemsDraggedEvent;
            GiveFeedback -= SelectDoorUserControl_GiveFeedback;
        }

        private List<TreeViewItemData> _accessControlTreeView_OnItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            List<TreeViewItemData> children = new List<TreeViewItemData>();
            // Null arguments or data give an empty list, so the expanded node shows no children.
            if (args?.Data != null)
            {
                if (args.Data.Identifier is AccessControlSystemManager accessControlSystemManager)
                {
                    foreach (AccessControlUnit door in accessControlSystemManager.GetAccessControlElements(typeof(AccessControlUnit)))
                    {
                        // Only enabled units with no parent appear under a system manager. Child
                        // units are reached only through their parent's node, so children of a
                        // disabled top-level unit are not listed. The expand arrow is offered only
                        // when the unit has children.
                        if (door.Parent == null && door.Enabled)
                        {
                            AddTreeNode(door, door.Name, door.Children.Any(), BitmapConverter.ConvertImageToBitmapSource(door.Icon, true), null, children);
                        }
                    }
                }

                if (args.Data.Identifier is AccessControlUnit parentDoor)
                {
                    foreach (AccessControlUnit childAccessControl in parentDoor.Children)
                    {
                        // Disabled child units are skipped, along with any descendants below them.
                        if (childAccessControl.Enabled)
                        {
                            AddTreeNode(childAccessControl, childAccessControl.Name, childAccessControl.Children.Any(), BitmapConverter.ConvertImageToBitmapSource(childAccessControl.Icon, true), null, children);
                        }
                    }
                }
            }

            return children;
        }

        /// <summary>
        /// Every call in this control passes null as the parent. The image is set through an
        /// attached property on the item before the item is appended to the given list.
        /// </summary>
        private void AddTreeNode(object identifier, string nodeText, bool hasPossibleSubitems, BitmapSource nodeImage, TreeViewItemData parent, List<TreeViewItemData> addNodeToThisCollection)
        {
            TreeViewItemData item = new TreeViewItemData(identifier, nodeText, hasPossibleSubitems, parent);
            TreeViewProperties.SetNodeImage(item, new VideoOS.Platform.UI.Controls.VideoOSIconBitmapSource { BitmapSource = nodeImage });
            addNodeToThisCollection.Add(item);
        }
    }
}
