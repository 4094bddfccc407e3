/*
 * Shows the system's event-type groups as a tree that is filled in lazily, and triggers an event
 * when the form reports one was fired. UpdateEventControls builds only the top-level group nodes.
 * Tree_ItemHasBeenExpandedSynchronousEvent creates a node's child groups and events when that node
 * is expanded. Both paths drop groups with no event type anywhere beneath them and sort siblings
 * with the shared comparer. When the application asks for an event to be selected, nodes are
 * expanded so their children exist, the tree is searched depth-first, and the match is selected
 * while unrelated branches are collapsed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerConfiguration;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Displays and allows operations on events available in the system.  This includes triggering events
    /// and removing events from the system.
    /// </summary>
    public class EventPanelControl : PanelControlBase
    {
        /// <summary>
        /// Repository for the event tree events.
        /// </summary>
        private LoadAndGrowTreeView _eventTree;

        /// <summary>
        /// EventGroupName compares group names against this value; a group with this name is shown
        /// under the localized "AllEventTypes" string instead.
        /// </summary>
        internal readonly string _serverEventGroupName = "All EventTypes (Corporate)";

        /// <summary>
        /// The top-level build and every expansion use this one comparer, so siblings are ordered
        /// the same way at every level.
        /// </summary>
        private TreeNodeSortComparer _nodeComparer = new TreeNodeSortComparer(true, disabled: false, changed: false);

        /// <summary>
        /// These images are static but are reassigned by each constructor call; any of them is null
        /// if its resource is missing or is not a BitmapImage.
        /// </summary>
        private static ImageSource TreeImageGroup;
        private static ImageSource TreeImageEvent;
        private static ImageSource TreeImageServerConnected;
        private static ImageSource TreeImageServerDisconnected;

        /// <summary>
        /// Control ID for the panel control
        /// </summary>
        public static readonly Guid Id;

        /// <summary>
        /// Control ID for the panel control
        /// </summary>
        public override Guid PanelControlId { get { return Id; } }

        static EventPanelControl()
        {

            // The fixed id is both the factory registration key and the value returned by
            // PanelControlId.
            Id = new Guid("298AB204-6CDD-451B-BEE4-96CF0D3E2C65");

            // Registers a factory keyed by Id that creates a new panel bound to the given
            // controller manager.
            RegisterFactoryMethod(Id, controllerManager => new EventPanelControl(controllerManager ));
        }

        /// <summary>
        /// Creates the control.  This also creates the user control for displaying the form.
        /// </summary>
        /// <param name="controllerManager">Controller for interacting with the application.</param>
        public EventPanelControl(ControllerManager controllerManager)
            : base(controllerManager, new EventPanelControlForm())
        {
            // The form's growing tree is the only tree this panel fills and searches.
            _eventTree = ((EventPanelControlForm)_uiComponentForm).EventPaneControl.GrowingTree;

            TreeImageGroup = _eventTree.TryFindResource("ScTreeGroupImage") as System.Windows.Media.Imaging.BitmapImage;
            TreeImageEvent = _eventTree.TryFindResource("ScTreeEventImage") as System.Windows.Media.Imaging.BitmapImage;
            TreeImageServerConnected = _eventTree.TryFindResource("ScTreeServerSiteImage") as System.Windows.Media.Imaging.BitmapImage;
            TreeImageServerDisconnected = _eventTree.TryFindResource("ScTreeServerSiteErrorImage") as System.Windows.Media.Imaging.BitmapImage;

            ((EventPanelControlForm)_uiComponentForm).EventFiredEvent += EventPanelControl_EventFiredEvent;
            // A change of system information rebuilds the whole tree from scratch.
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            _controllerManager.ApplicationController.ChangeSelectedEventEvent += ApplicationController_ChangeSelectedEventEvent;

            // Initial build; if system information is not yet available, the tree stays empty
            // until SystemInformationChangedEvent fires.
            UpdateEventControls();
        }

        void EventPanelControl_EventFiredEvent(object sender, EventPanelControlForm.EventFiredEventArgs e)
        {
            // Only leaf nodes holding an EventType trigger anything; group nodes are ignored.
            if (e.Event is EventType)
            {
                _controllerManager.ServerCommandController.AsyncEventTrigger(((EventType)e.Event).EventTypeId, null, true);
            }
        }

        void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            UpdateEventControls();
        }

        /// <summary>
        /// Eventhandler for reacting to the event of changing event selection.
        /// </summary>
        /// <param name="sender">Control firing event.</param>
        /// <param name="e">EventHandler parameters for the triggered event.</param>
        void ApplicationController_ChangeSelectedEventEvent(object sender, ApplicationController.ChangeSelectedEventEventArgs e)
        {
            try
            {
                // When the tree is empty, ItemsSource is null, so the loop below throws and the
                // catch swallows it, leaving nothing selected.
                List<TreeViewItemData> list = _eventTree.ItemsSource as List<TreeViewItemData>;

                Guid eventId = e.EventId;

                TreeViewItemData itemToSelect = null;

                // Records the expansion state before the search starts expanding nodes; the state
                // is handed back to LoadTreeState at the end.
                HashSet<object> openedClosedState = new HashSet<object>();
                ((EventPanelControlForm)_uiComponentForm).EventPaneControl.SaveTreeState(_eventTree.ItemsSource, ref openedClosedState);

                foreach (TreeViewItemData item in list)
                {
                    if (item.SubItems.Count > 0)
                    {
                        // Expanding a node raises the synchronous expansion event, which creates
                        // its children, and UpdateLayout makes them available before TraverseItem
                        // walks them.
                        item.IsExpanded = true; // Expand to get subitems
                        _eventTree.UpdateLayout();
                        // Top-level groups are searched in display order, and the first match
                        // stops the search.
                        itemToSelect = TraverseItem(item, eventId);
                        if (itemToSelect != null)
                            break;
                    }
                }

                // Collects the identifiers of every ancestor of the match, up to the root, so that
                // path can stay open while other nodes are collapsed.
                HashSet<object> keepOpenItems = new HashSet<object>();
                if (itemToSelect != null)
                {
                    var parent = itemToSelect.Parent;
                    while (parent != null)
                    {
                        keepOpenItems.Add(parent.Identifier);
                        parent = parent.Parent;
                    }

                    itemToSelect.IsSelected = true;
                }

                // Collapses every top-level node that is not an ancestor of the match; with no
                // match, all of them are collapsed.
                foreach (TreeViewItemData item in _eventTree.ItemsSource)
                {
                    if (!keepOpenItems.Contains(item.Identifier))
                        item.IsExpanded = false;
                }
                // Collapses the selected item's siblings.
                if (itemToSelect != null && itemToSelect.Parent != null)
                {
                    foreach (TreeViewItemData item in itemToSelect.Parent.SubItems)
                    {
                        if (item != itemToSelect)
                            item.IsExpanded = false;
                    }
                }
                // One level higher, collapses the parent's siblings unless they lie on the
                // ancestor path; levels above the grandparent are left as they are.
                if (itemToSelect != null && itemToSelect.Parent != null && itemToSelect.Parent.Parent != null)
                {
                    foreach (TreeViewItemData item in itemToSelect.Parent.Parent.SubItems)
                    {
                        if (!keepOpenItems.Contains(item.Identifier))
                            item.IsExpanded = false;
                    }
                }

                ((EventPanelControlForm)_uiComponentForm).EventPaneControl.LoadTreeState(_eventTree.ItemsSource, openedClosedState);
            }
            catch (Exception)
            {
                //Do nothing
            }
        }

        /// <summary>
        /// Depth-first search that returns the first node whose EventType id equals eventId, or
        /// null. It expands each child that has sub-items before recursing into it, so lazily
        /// created children exist, and nodes it visits stay expanded until the caller collapses
        /// them.
        /// </summary>
        private TreeViewItemData TraverseItem(TreeViewItemData item, Guid eventId)
        {
            if (_eventTree != null)
            {
                EventType eventType = item.Identifier as EventType;

                if (eventType != null && eventType.EventTypeId == eventId)
                {
                    return item;
                }

                if (item.SubItems.Count > 0)
                {
                    foreach (TreeViewItemData childItem in item.SubItems)
                    {
                        if (childItem.SubItems.Count > 0)
                        {
                            childItem.IsExpanded = true; // Expand to get subitems
                            _eventTree.UpdateLayout();
                        }
                        TreeViewItemData foundItem = TraverseItem(childItem, eventId);
                        if (foundItem != null)
                            return foundItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Updates the tree view control for displaying the hierarchy of events.
        /// </summary>
        private void UpdateEventControls()
        {
            if (_eventTree != null)
            {
                // The handler is detached here and attached again at the end, so repeated rebuilds
                // keep a single subscription; on the early return below it stays detached.
                _eventTree.ItemHasBeenExpandedSynchronousEvent -= Tree_ItemHasBeenExpandedSynchronousEvent;
                _eventTree.ItemsSource = null;

                List<TreeViewItemData> treeData = new List<TreeViewItemData>();

                // Without system information, the tree is left cleared.
                if (_controllerManager.ApplicationController.SystemInformation == null)
                    return;

                ReadOnlyCollection<EventTypeGroup> topEventTypeGroups = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.EventTypeGroups;


                foreach (EventTypeGroup eventTypeGroup in topEventTypeGroups)
                {
                    if (HasEventTypes(eventTypeGroup))
                    {
                        string eventGroupName = EventGroupName(eventTypeGroup.Name);
                        // Top-level nodes have no parent, which is the null last argument;
                        // management-server groups get a connected or disconnected server image
                        // instead of the group image.
                        TreeViewItemData newNode = new TreeViewItemData(eventTypeGroup, eventGroupName, true, null);
                        if (eventTypeGroup.IsManagementServer)
                        {
                            newNode.SetNodeImage(GetServerImage(eventTypeGroup));
                        }
                        else
                        {
                            newNode.SetNodeImage(TreeImageGroup);
                        }

                        treeData.Add(newNode);
                    }
                }
                // When no group contains any event, a single placeholder node with a null
                // identifier shows the "no events" text.
                if (treeData.Count == 0)
                {
                    string eventGroupName = EventGroupName(EventPanelControlResources.NoEventsAvailable);
                    TreeViewItemData newNode = new TreeViewItemData(null, eventGroupName, false, null);
                    treeData.Add(newNode);
                }

                treeData.Sort(_nodeComparer);

                _eventTree.ItemsSource = treeData;
                _eventTree.ItemHasBeenExpandedSynchronousEvent += Tree_ItemHasBeenExpandedSynchronousEvent;
            }
        }
        List<TreeViewItemData> Tree_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            List<TreeViewItemData> treeData = new List<TreeViewItemData>();

            // args.Data is the node being expanded; the direct cast throws if it is not a
            // TreeViewItemData.
            TreeViewItemData eventParent = (TreeViewItemData)args.Data;

            // Expanding anything other than a group node yields an empty child list.
            if (eventParent != null && eventParent.Identifier is EventTypeGroup)
            {
                EventTypeGroup eventTypeGroup = (EventTypeGroup)eventParent.Identifier;
                if (eventTypeGroup.EventTypeGroups != null)
                {
                    foreach (EventTypeGroup childGroup in eventTypeGroup.EventTypeGroups)
                    {

                        if (HasEventTypes(childGroup))
                        {
                            string eventGroupName = EventGroupName(childGroup.Name);
                            // Child nodes are linked to eventParent, and ChangeSelectedEvent
                            // follows these Parent links to find which nodes to keep open.
                            TreeViewItemData newNode = new TreeViewItemData(childGroup, eventGroupName, true, eventParent);
                            if (childGroup.IsManagementServer)
                            {
                                newNode.SetNodeImage(GetServerImage(childGroup));
                            }
                            else
                            {
                                newNode.SetNodeImage(TreeImageGroup);
                            }

                            treeData.Add(newNode);
                        }
                    }
                }
                // Event leaves are added after the child groups, but the sort below mixes both
                // into a single ordering.
                foreach (EventType eventType in eventTypeGroup.EventTypes)
                {
                    TreeViewItemData newNode = new TreeViewItemData(eventType, eventType.Name, false, eventParent);
                    newNode.SetNodeImage(TreeImageEvent);
                    treeData.Add(newNode);
                }
            }
            treeData.Sort(_nodeComparer);
            return treeData;
        }

        private string EventGroupName(string originalEventGroupName)
        {
            // A new ResourceManager is created on every call, reading the "<assembly
            // name>.UI.Panel.resources.Strings" resources of the executing assembly.
            System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());

            // For example, "All EventTypes (Corporate)" or the command API's global constant both
            // display as the localized AllEventTypes text; any other name is returned unchanged.
            if (originalEventGroupName == _serverEventGroupName || originalEventGroupName == VideoOS.Common.CommandApi.DataConvert.GlobalConstant)
                return resourceManager.GetString("AllEventTypes");
            return originalEventGroupName;
        }

        private static ImageSource GetServerImage(Group group)
        {
            // A server whose ServerInfo reports no configuration is shown with the error image.
            if (!group.ServerInfo.HasConfiguration)
                return TreeImageServerDisconnected;
            else
                return TreeImageServerConnected;
        }

        /// <summary>
        /// Recursive check: a group counts if it has at least one event type itself, or if any
        /// group nested below it does. For example, a group with no events whose child group holds
        /// one returns true, while a null group or a chain of empty groups returns false.
        /// </summary>
        private bool HasEventTypes(EventTypeGroup eventGroup)
        {
            if (eventGroup == null)
                return false;

            if (eventGroup.EventTypes != null && eventGroup.EventTypes.Count > 0)
                return true;
            if (eventGroup.EventTypeGroups != null && eventGroup.EventTypeGroups.Count > 0)
            {
                foreach (EventTypeGroup group in eventGroup.EventTypeGroups)
                {
                    if (HasEventTypes(group))
                        return true;
                }
            }
            return false;
        }
    }
}
