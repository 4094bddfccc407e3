/*
 * Shows the server configuration's event type groups as a tree that grows lazily, and publishes
 * the chosen event type through the SelectedEventType dependency property. The constructor loads
 * the node icons once for all instances, subscribes to tree and controller events, and then builds
 * the root nodes. UpdateEventControls rebuilds the roots whenever the system information changes,
 * and the synchronous expand handler creates a group's children only when that group is opened.
 * When the application controller asks for a specific event type, the tree is walked depth first
 * and expanded along the way until a node with that id is found and selected. Dispose removes the
 * four event subscriptions added by the constructor and UpdateEventControls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using VideoOS.Common.CommandApi;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    /// <summary>
    /// Interaction logic for EventPanelControl.xaml
    /// </summary>
    public partial class EventPanelControl : UserControl, IDisposable
    {
        /// <summary>
        /// Supplies the application controller, its system information and its events, and is
        /// checked for null in the constructor.
        /// </summary>
        [NotNull]
        private readonly IControllerManager _controllerManager;
        /// <summary>
        /// Makes Dispose unsubscribe only once, however many times it is called.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Sorts both the root list and every list of children returned by the expand handler, so
        /// sibling order always comes from this comparer.
        /// </summary>
        private readonly TreeNodeSortComparer _nodeComparer = new(true, false, false);

        /// <summary>
        /// A group with this exact name, or with ServerAPIConsts.GlobalConstant, is shown under the
        /// localized "all event types" text (see EventGroupName).
        /// </summary>
        internal readonly string _serverEventGroupName = "All EventTypes (Corporate)";
        /// <summary>
        /// Taken from _eventTreeControl.GrowingTree and null when either is missing, in which case
        /// most methods here do nothing.
        /// </summary>
        private LoadAndGrowTreeView _eventTree;

        /// <summary>
        /// These icons are static and shared by every instance. The first constructor that finds a
        /// tree loads them, and ImagesLoaded stops any later reload; if no instance ever has a
        /// tree, they stay null.
        /// </summary>
        private static bool ImagesLoaded;
        private static VideoOSIconSourceBase TreeImageGroup;
        private static VideoOSIconSourceBase TreeImageEvent;
        private static VideoOSIconSourceBase TreeImageServerConnected;
        private static VideoOSIconSourceBase TreeImageServerDisconnected;

        /// <summary>
        /// InitializeComponent must run before _eventTreeControl is read. The subscriptions are
        /// made before the first UpdateEventControls call so that later changes are not missed.
        /// </summary>
        public EventPanelControl([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck(nameof(controllerManager));

            _controllerManager = controllerManager;
            InitializeComponent();

            if (_eventTreeControl != null)
            {
                _eventTree = _eventTreeControl.GrowingTree;
                if (_eventTree != null)
                {
                    _eventTree.SelectedItemChanged += EventTree_SelectedItemChanged;

                    // TryFindResource yields null for a missing key, and "as BitmapImage" yields
                    // null for any other resource type, so an icon source may wrap a null bitmap.
                    if (!ImagesLoaded)
                    {
                        TreeImageGroup = new VideoOSIconBitmapSource
                        {
                            BitmapSource = _eventTree.TryFindResource("ScTreeGroupImage") as BitmapImage
                        };
                        TreeImageEvent = new VideoOSIconBitmapSource
                        {
                            BitmapSource = _eventTree.TryFindResource("ScTreeEventImage") as BitmapImage
                        };
                        TreeImageServerConnected = new VideoOSIconBitmapSource
                        {
                            BitmapSource = _eventTree.TryFindResource("ScTreeServerSiteImage") as BitmapImage
                        };
                        TreeImageServerDisconnected = new VideoOSIconBitmapSource
                        {
                            BitmapSource = _eventTree.TryFindResource("ScTreeServerSiteErrorImage") as BitmapImage
                        };
                        ImagesLoaded = true;
                    }
                }
            }

            // ChangeSelectedEventEvent exists only on the concrete ApplicationController, so the
            // cast requires that exact type and throws InvalidCastException for any other
            // implementation; Dispose performs the same cast.
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            ((ApplicationController)_controllerManager.ApplicationController).ChangeSelectedEventEvent += ApplicationController_ChangeSelectedEventEvent;

            // If SystemInformation is still null here, the tree stays empty until
            // SystemInformationChangedEvent fires.
            UpdateEventControls();
        }

        /// <summary>
        /// UI is updated when event handlers are called.
        /// </summary>
        /// <param name="sender">object that sends event.</param>
        /// <param name="e">event information.</param>
        private void EventTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // IsGoodSelection becomes true only for event type nodes and false for group or server
            // nodes. When nothing is selected, it keeps its previous value, while
            // SelectedEventType is still reset to null below.
            var selectedItem = _eventTree.SelectedItem as TreeViewItemData;
            if (selectedItem != null && selectedItem.Identifier is EventType)
            {
                _eventTreeControl.IsGoodSelection = true;
            }
            else if (selectedItem != null) // selected item is group/server
            {
                _eventTreeControl.IsGoodSelection = false;
            }
            UpdateSelectedEventType();
        }

        /// <summary>
        /// Event handler when system configuration has changed
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">Event parameters</param>
        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            UpdateEventControls();
        }

        /// <summary>
        /// Event handler when user makes a event panel selection.
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="e">Event parameters</param>
        private void ApplicationController_ChangeSelectedEventEvent(object sender, ApplicationController.ChangeSelectedEventEventArgs e)
        {
            // Any exception is swallowed, so a failure partway through can leave the tree partly
            // expanded and no node selected.
            try
            {
                var origList = _eventTree.ItemsSource as List<TreeViewItemData>;
                var targetEventId = e.EventId;

                TreeViewItemData selectedNode = null;

                // The expansion state is captured before the search, because the search itself
                // expands every branch it visits.
                HashSet<object> orginalIsExpandedIdentifers = new HashSet<object>();

                // get original expanded tree state 
                _eventTreeControl.SaveTreeState(_eventTree.ItemsSource, ref orginalIsExpandedIdentifers);

                // Each root is expanded and UpdateLayout is called so the synchronous expand
                // handler fills its SubItems before TraverseItem reads them. The loop stops at the
                // first root that contains a match.
                foreach (var d in origList) // top data group only should exist
                {
                    if (d.SubItems.Count > 0)
                    {
                        d.IsExpanded = true;
                        _eventTree.UpdateLayout();

                        selectedNode = TraverseItem(d, targetEventId);
                        if (selectedNode != null)
                        {
                            break;
                        }
                    }
                }

                // Every ancestor of the match, walked up through Parent links set by the expand
                // handler, is recorded here. Nodes not in this set are collapsed below, and if
                // there is no match the set stays empty and all roots collapse.
                HashSet<object> isExpandedIdentifers = new HashSet<object>();

                if (selectedNode != null)
                {
                    var parent = selectedNode.Parent;

                    while (parent != null)
                    {
                        isExpandedIdentifers.Add(parent.Identifier);
                        parent = parent.Parent;
                    }
                    selectedNode.IsSelected = true;
                }

                // collapse items not in parent tree
                foreach (var item in _eventTree.ItemsSource)
                {
                    // Collapses each root that is not an ancestor of the match.
                    if (!(isExpandedIdentifers.Contains(((TreeViewItemData)item).Identifier)))
                    {
                        ((TreeViewItemData)item).IsExpanded = false;
                    }
                }

                // Collapses the match's siblings so only its own branch stays open at that level.
                if (selectedNode != null && selectedNode.Parent != null)
                {
                    // collapse nodes at same level
                    foreach (var item in selectedNode.Parent.SubItems)
                    {
                        if (item != selectedNode)
                        {
                            item.IsExpanded = false;
                        }
                    }
                }

                //collapse leaf nodes not in parent tree
                if (selectedNode != null && selectedNode.Parent != null && selectedNode.Parent.Parent != null)
                {
                    // Collapses the parent's siblings, i.e. the children of the grandparent that
                    // are not ancestors of the match.
                    foreach (var item in selectedNode.Parent.Parent.SubItems)
                    {
                        if (!(isExpandedIdentifers.Contains(((TreeViewItemData)item).Identifier)))
                        {
                            item.IsExpanded = false;
                        }
                    }
                }

                // Passes the identifiers saved before the search back to the tree control for the
                // current items.
                _eventTreeControl.LoadTreeState(_eventTree.ItemsSource, orginalIsExpandedIdentifers); 
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Update all controls on the event controls for server, property grid and tree.
        /// </summary>
        private void UpdateEventControls()
        {
            // The expand handler is detached for the rebuild and reattached only at the end. The
            // early return on null SystemInformation therefore leaves ItemsSource null and the
            // handler detached until the next rebuild.
            if (_eventTree != null)
            {
                _eventTree.ItemHasBeenExpandedSynchronousEvent -= EventTree_ItemHasBeenExpandedSynchronousEvent;

                _eventTree.ItemsSource = null;
                List<TreeViewItemData> tree = new List<TreeViewItemData>();
                if (_controllerManager.ApplicationController.SystemInformation == null)
                    return;
                ReadOnlyCollection<EventTypeGroup> rootGroupCollection = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.EventTypeGroups;
                // Only roots with subgroups or event types are shown. Management server roots get
                // the connected or disconnected server icon, and all other roots get the group
                // icon.
                foreach (EventTypeGroup rootGroup in rootGroupCollection)
                {
                    // show only if it has sub groups or event types (otherwise there is nothing)
                    if ((rootGroup.EventTypeGroups != null && rootGroup.EventTypeGroups.Count > 0) ||
                        (rootGroup.EventTypes != null && rootGroup.EventTypes.Count > 0))
                    {
                        string groupName = EventGroupName(rootGroup.Name);
                        var rootNode = new TreeViewItemData(rootGroup, groupName, true);
                        if (rootGroup.IsManagementServer)
                        {
                            TreeViewProperties.SetNodeImage(rootNode, GetServerImage(rootGroup));
                        }
                        else
                        {
                            TreeViewProperties.SetNodeImage(rootNode, TreeImageGroup);
                        }

                        tree.Add(rootNode);
                    }
                }

                // When nothing is shown, a single placeholder node is added. Its identifier is
                // null, so it is not an EventTypeGroup and expanding it yields no children.
                if (tree.Count == 0)
                {
                    string groupName = EventGroupName(EventPanelControlResources.NoEventsAvailable);
                    var rootNode = new TreeViewItemData(null, groupName, false);
                    tree.Add(rootNode);
                }

                tree.Sort(_nodeComparer);
                _eventTree.ItemsSource = tree;
                _eventTree.ItemHasBeenExpandedSynchronousEvent += EventTree_ItemHasBeenExpandedSynchronousEvent;
            }
        }

        /// <summary>
        /// Method called when node is expanded in _tree.
        /// </summary>
        /// <param name="sender">sender of event</param>
        /// <param name="args">information on what node was expanded</param>
        /// <remarks>This is required in WPF because the WinFoms eventing is only asynchronous which isn't good enough in this case.</remarks>
        private List<TreeViewItemData> EventTree_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            // Builds the children of an expanded group node: non-empty subgroups first, then every
            // event type, each given nodeData as its parent. A non-group node returns an empty
            // list, and the final sort decides the displayed order.
            var subNodes = new List<TreeViewItemData>();
            var nodeData = args.Data;
            if (nodeData != null && nodeData.Identifier is EventTypeGroup)
            {
                var group = (EventTypeGroup)nodeData.Identifier;

                if (group.EventTypeGroups != null)
                {
                    foreach (var newGroup in group.EventTypeGroups)
                    {
                        if ((newGroup.EventTypeGroups != null && newGroup.EventTypeGroups.Count > 0) ||
                            (newGroup.EventTypes != null && newGroup.EventTypes.Count > 0))
                        {
                            string groupName = EventGroupName(newGroup.Name);
                            // The fourth argument links the child to its parent, which the
                            // ancestor walk in ApplicationController_ChangeSelectedEventEvent
                            // relies on.
                            var childNode = new TreeViewItemData(newGroup, groupName, true, nodeData);
                            if (newGroup.IsManagementServer)
                            {
                                TreeViewProperties.SetNodeImage(childNode, GetServerImage(newGroup));
                            }
                            else
                            {
                                TreeViewProperties.SetNodeImage(childNode, TreeImageGroup);
                            }

                            subNodes.Add(childNode);
                        }
                    }
                }

                if (group.EventTypes != null)
                {
                    foreach (var newEvent in group.EventTypes)
                    {
                        var childNode = new TreeViewItemData(newEvent, newEvent.Name, false, nodeData);
                        TreeViewProperties.SetNodeImage(childNode, TreeImageEvent);
                        subNodes.Add(childNode);
                    }
                }
            }
            subNodes.Sort(_nodeComparer);

            return subNodes;
        }

        /// <summary>
        /// Get event group name, checking if it is the special server or global group name and returning the general group name.
        /// </summary>
        /// <param name="originalEventGroupName">The original event group name</param>
        /// <returns>The replaced event group name</returns>
        private string EventGroupName(string originalEventGroupName)
        {
            // Example: "All EventTypes (Corporate)" becomes
            // EventPanelControlResources.AllEventTypes, while a name such as "Doors" is returned
            // unchanged.
            if (originalEventGroupName == _serverEventGroupName || originalEventGroupName == ServerAPIConsts.GlobalConstant)
                return EventPanelControlResources.AllEventTypes;
            return originalEventGroupName;
        }

        private static VideoOSIconSourceBase GetServerImage(Group group)
        {
            // A server whose ServerInfo has no configuration is shown with the error icon.
            if (!group.ServerInfo.HasConfiguration)
            {
                return TreeImageServerDisconnected;

            }
            return TreeImageServerConnected;
        }

        /// <summary>
        /// Recursivly search grow tree view for a specific
        /// event type.
        /// </summary>
        /// <param name="item">start node to search under.</param>
        /// <param name="eventId">event type to search for.</param>
        /// <returns>found node with specific event type, otherwise null if not found.</returns>
        private TreeViewItemData TraverseItem(TreeViewItemData item, Guid eventId)
        {
            // Searches depth first in pre-order and returns the first event type whose EventTypeId
            // matches. Before recursing, each child that has children is expanded and laid out so
            // its SubItems are populated, which leaves visited branches expanded for the caller to
            // collapse.
            if (_eventTree != null)
            {
                if (item.Identifier is EventType eventType && eventType.EventTypeId == eventId)
                {
                    return item;
                }

                if (item.SubItems.Count > 0)
                {
                    foreach (var d in item.SubItems)
                    {
                        if (d.SubItems.Count > 0)
                        {
                            d.IsExpanded = true;
                            _eventTree.UpdateLayout();
                        }

                        TreeViewItemData returnItem = TraverseItem(d, eventId);
                        if (returnItem != null)
                        {
                            return returnItem;
                        }
                    }
                }
            }
            return null;
        }
    
        /// <summary>
        /// Update selected event type, based on current selection in window.
        /// </summary>
        private void UpdateSelectedEventType()
        {
            // The result is null when nothing is selected or when a group or server is selected.
            EventType selectedType = null;
            if (_eventTree != null)
            {
                var item = _eventTree.SelectedItem as TreeViewItemData;
                if (item != null)
                {
                    selectedType = item.Identifier as EventType;
                }
            }

            // SetCurrentValue changes the value without replacing any binding set on
            // SelectedEventTypeProperty, which SetValue would do.
            SetCurrentValue(SelectedEventTypeProperty, selectedType);
        }

        /// <summary>Property holding the event type selected in the tree. If no event type is selected then this is Null.</summary>
        public static DependencyProperty SelectedEventTypeProperty = 
            DependencyProperty.Register("SelectedEventType", typeof(EventType), typeof(EventPanelControl));

        /// <summary>
        /// Read, or write the the event type in the UI.
        /// </summary>
        public EventType SelectedEventType
        {
            // Wraps the dependency property, so bindings and styles can read or set the selected
            // event type.
            get => (EventType)GetValue(SelectedEventTypeProperty);
            set => SetValue(SelectedEventTypeProperty, value);
        }

        #region IDisposable
        /// <summary>
        /// Only the disposing path does any work, and _disposed is set only there.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;

                    if (_eventTree != null)
                    {
                        _eventTree.SelectedItemChanged -= EventTree_SelectedItemChanged;
                        _eventTree.ItemHasBeenExpandedSynchronousEvent -= EventTree_ItemHasBeenExpandedSynchronousEvent;
                    }

                    _controllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
                    ((ApplicationController)_controllerManager.ApplicationController).ChangeSelectedEventEvent -= ApplicationController_ChangeSelectedEventEvent;
                }
            }
        }

        public void Dispose()
        {
            // SuppressFinalize tells the runtime it need not run a finalizer for this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
