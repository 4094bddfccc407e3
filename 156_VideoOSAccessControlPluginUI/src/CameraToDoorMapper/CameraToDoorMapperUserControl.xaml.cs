/*
 * A WPF control for mapping cameras onto the access points of an access control system's doors.
 * Assigning AccessControlSystemManager rebuilds three layers of view models: a DoorInfo per door
 * unit, an AccessPointInfo per access point of that door, and a CameraMappingInfo per camera
 * already related to that access point. The same assignment also builds a lazily expanded camera
 * tree and a filter tree that narrows which doors the grid shows. Cameras can be dragged out of
 * the tree under the "CameraItem" data format. Edits stay in the wrappers until
 * ApplyConfigurationToAccessControlSystemItem writes each access point's camera list back to its
 * unit, and ConfigurationChanged tells the host that something was edited.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.AccessControl.Plugin.UI.ModalDialog;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Util;
using VideoOS.UI.Common.WPF.FilterTree;

namespace VideoOS.AccessControl.Plugin.UI.CameraToDoorMapper
{
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// Interaction logic for CameraToDoorMapperUserControl.xaml
    /// </summary>
    public partial class CameraToDoorMapperUserControl
    {
        /// <summary>
        /// Raised when a door's Enabled flag changes or a row details control reports a change. It
        /// starts with an empty delegate, so it can be invoked without a null check when nothing
        /// has subscribed.
        /// </summary>
        public event EventHandler ConfigurationChanged = delegate { };

        private AccessControlSystemManager _accessControlSystemManager;
        /// <summary>
        /// Drag state is reset on every mouse down in the camera tree and is filled only when the
        /// press lands on a real camera. The mouse move handler starts a drag only while
        /// _dragCameraItem is non-null.
        /// </summary>
        private Point _dragStartMouseDownPoint;
        private TreeViewItem _dragTreeViewItem;
        private Item _dragCameraItem;

        /// <summary>
        /// Every door row for the current manager, in the order DoorHelper returned the units.
        /// Applying the configuration and refreshing licenses both iterate this list, so doors
        /// hidden by the filter are still covered.
        /// </summary>
        private readonly List<DoorInfo> _doorInfos = new List<DoorInfo>();
        /// <summary>
        /// The rows the grid shows. They are the same DoorInfo instances held in _doorInfos, kept
        /// in step by UpdateFilteredDoorInfos.
        /// </summary>
        private readonly ObservableCollection<DoorInfo> _filteredDoorInfos = new ObservableCollection<DoorInfo>();
        /// <summary>
        /// Top-level camera nodes. They are bound to the tree only once the control has loaded.
        /// </summary>
        private readonly ObservableCollection<TreeViewItem> _cameraTreeViewItems = new ObservableCollection<TreeViewItem>();
        public CameraToDoorMapperUserControl()
        {
            InitializeComponent();
            // Closes the drop-down that hosts the filter tree once a click in the tree is
            // released.
            DoorFilterTree.MouseLeftButtonUp += DoorFilterTreeOnMouseLeftButtonUp;
        }

        private void DoorFilterTreeOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            DoorFilter.IsDropDownOpen = false;
        }

        /// <summary>
        /// Built from the door units each time a non-null manager is assigned. SetSelectedItems
        /// filters by its first root item.
        /// </summary>
        private FilterTreeUserControlViewModel _filterTreeModel;

        public AccessControlSystemManager AccessControlSystemManager
        {
            get => _accessControlSystemManager;
            // The setter acts only when the value changes. It clears all three collections before
            // rebuilding, so rows from a previous manager never mix with new ones. The available
            // license count is read once and handed to every new DoorInfo. SetSelectedItems runs
            // even when the new value is null.
            set
            {
                if (_accessControlSystemManager != value)
                {
                    _accessControlSystemManager = value;
                    _doorInfos.Clear();
                    _cameraTreeViewItems.Clear();
                    _filteredDoorInfos.Clear();

                    if (_accessControlSystemManager != null)
                    {
                        _doorInfos.Clear();
                        int licensesAvailable = AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager.AvailableLicenses(_accessControlSystemManager);
                        var doorUnits = DoorHelper.GetDoorUnits(_accessControlSystemManager);
                        foreach (var accessControlUnit in doorUnits)
                        {
                            var doorInfo = new DoorInfo(accessControlUnit, licensesAvailable);
                            doorInfo.PropertyChanged += DoorInfo_PropertyChanged;
                            _doorInfos.Add(doorInfo);
                        }

                        foreach (var cameraItem in Configuration.Instance.GetItemsByKindSorted(Kind.Camera))
                        {
                            var cameraTreeViewItem = new TreeViewItem
                            {
                                Header = cameraItem.Name,
                                Tag = cameraItem,
                                IsEnabled = true,
                                IsTabStop = true
                            };
                            // A cameras that has or may have children gets an empty placeholder
                            // child so the tree draws an expander. The real children replace it in
                            // _camerasTreeView_Expanded.
                            if (cameraItem.HasChildren == HasChildren.Yes ||
                                cameraItem.HasChildren == HasChildren.Maybe)
                            {
                                cameraTreeViewItem.Items.Add(new TreeViewItem());
                            }
                            _cameraTreeViewItems.Add(cameraTreeViewItem);
                        }

                        _filterTreeModel = new FilterTreeUserControlViewModel(
                            StringResources.CameraToDoorMapperUserControl_AllDoorsPhysicalHierarchy,
                            null,
                            doorUnits.Select(d => new FilterTreeItemContent(d)),
                            false,
                            null);
                        DoorFilterTree.DataContext = _filterTreeModel;
                    }
                    
                    // Selects the first door by name and applies the first filter root, so the
                    // grid is never left empty after a switch.
                    SetSelectedItems();
                }
            }
        }

        /// <summary>
        /// Expanded bubbles, so OriginalSource may be a nested node rather than a top-level camera.
        /// The node's children, placeholder included, are cleared and rebuilt from Item.GetChildren
        /// on every expansion, so re-expanding a node reloads it. Children are ordered with
        /// Sort.NumericStringCompare on their names. A child is skipped if its "Enabled" property
        /// is exactly "No"; a missing key counts as enabled. Preset items are skipped too.
        /// </summary>
        private void _camerasTreeView_Expanded(object sender, RoutedEventArgs e)
        {
            var treeItem = (TreeViewItem)e.OriginalSource;
            treeItem.Items.Clear();
            var children = (treeItem.Tag as Item).GetChildren();
            children.Sort((i1, i2) => Sort.NumericStringCompare(i1.Name, i2.Name));
            foreach (var child in children)
            {
                var childTreeItem = new TreeViewItem
                {
                    Header = child.Name,
                    Tag = child
                };
                if (!child.Properties.ContainsKey("Enabled") || child.Properties["Enabled"] != "No")
                {
                    if (child.FQID.Kind != Kind.Preset)
                    {
                        // Non-leaf children get the same placeholder trick, so deeper levels also
                        // load only when opened.
                        if (child.HasChildren == HasChildren.Yes ||
                            child.HasChildren == HasChildren.Maybe)
                        {
                            childTreeItem.Items.Add(new TreeViewItem());
                        }
                        treeItem.Items.Add(childTreeItem);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes each door's in-memory camera lists onto the AccessControlUnit objects. Until this
        /// runs, drag-and-drop edits live only in the wrapper objects.
        /// </summary>
        public void ApplyConfigurationToAccessControlSystemItem()
        {
            foreach (var doorInfo in _doorInfos)
            {
                doorInfo.ApplyConfigurationToAccessControlSystem();
            }
        }

        /// <summary>
        /// Binds the grid and sorts it ascending by the first column. Setting SortDirection shows
        /// the arrow, while the SortDescription does the actual sorting. SetSelectedItems is
        /// repeated here so the selection is applied once the grid has its ItemsSource.
        /// </summary>
        private void CameraToDoorMapperUserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            _doorsDataGrid.ItemsSource = _filteredDoorInfos;
            _doorsDataGrid.Columns[0].SortDirection = ListSortDirection.Ascending;
            _doorsDataGrid.Items.SortDescriptions.Add(new SortDescription(_doorsDataGrid.Columns[0].SortMemberPath, ListSortDirection.Ascending));
            SetSelectedItems();
            _camerasTreeView.ItemsSource = _cameraTreeViewItems;
        }

        /// <summary>
        /// Shows the chosen node's title in the drop-down's closed box and narrows the grid to that
        /// node's doors.
        /// </summary>
        private void DoorFilterTree_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            DoorFilter.SelectedItem = DoorFilterTree.SelectedItem.Title;
            UpdateFilteredDoorInfos(DoorFilterTree.SelectedItem);
        }

        /// <summary>
        /// The default row is the door whose name sorts first under the default string ordering. It
        /// is chosen from all doors, before the filter is applied.
        /// </summary>
        private void SetSelectedItems()
        {
            if (_doorInfos.Any())
            {
                _doorsDataGrid.SelectedItem = _doorInfos.OrderBy(doorInfo => doorInfo.AccessControlUnit.Name).First();
            }

            if (_filterTreeModel != null)
            {
                // The filter always resets to the first root item, whatever was chosen before.
                var firstItem = _filterTreeModel.RootItems.First();
                DoorFilter.SelectedItem = firstItem.Title;
                UpdateFilteredDoorInfos(firstItem);
            }
        }

        /// <summary>
        /// Updates the visible rows incrementally instead of clearing and refilling, so rows that
        /// stay are never removed and re-added. Matching is by unit Id. For example, if {A, B} are
        /// shown and the filter now allows {B, C}, A is removed, B stays, and C is appended, giving
        /// {B, C}.
        /// </summary>
        private void UpdateFilteredDoorInfos(FilterTreeItem selectedItem)
        {
            var filteredIds = new HashSet<Guid>(selectedItem.FilteredItems.Select(item => item.Id));

            // Remove items that are no longer in the filtered list
            foreach (var doorInfo in _filteredDoorInfos.Where(d => !filteredIds.Contains(d.AccessControlUnit.Id)).ToList())
            {
                _filteredDoorInfos.Remove(doorInfo);
            }

            // Ids already shown are collected so that the append pass adds each door at most once.
            // New rows follow _doorInfos order, and the grid's sort description then orders them
            // for display.
            var addedIds = new HashSet<Guid>(_filteredDoorInfos.Select(d => d.AccessControlUnit.Id));
            foreach (var doorInfo in _doorInfos.Where(d => filteredIds.Contains(d.AccessControlUnit.Id) && !addedIds.Contains(d.AccessControlUnit.Id)))
            {
                _filteredDoorInfos.Add(doorInfo);
            }
        }

        /// <summary>
        /// When focus enters an element inside the grid, the grid selects that element's
        /// DataContext, so focusing a control in a row also selects the row.
        /// </summary>
        private void _doorsDataGrid_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement fe)
            {
                _doorsDataGrid.SelectedItem = fe.DataContext;
            }
        }

        /// <summary>
        /// Toggles the check box itself on mouse down and marks the event handled, so the press is
        /// not routed on to the check box or the grid. SetCurrentValue keeps any binding on
        /// IsChecked intact. A null IsChecked stays null, because negating a null bool? gives null.
        /// </summary>
        private void SelectedCheckBox_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var selectedCheckBox = sender as CheckBox;
            if (selectedCheckBox != null)
            {
                selectedCheckBox.SetCurrentValue(ToggleButton.IsCheckedProperty, !selectedCheckBox.IsChecked);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks up from the clicked visual to the nearest TreeViewItem. Only a non-folder item of
        /// kind Camera becomes a drag candidate, so groups and child devices leave the drag fields
        /// null. The start point is taken relative to the root, which matches the coordinates used
        /// in the mouse move handler.
        /// </summary>
        private void _camerasTreeView_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragTreeViewItem = null;
            _dragCameraItem = null;
            var treeViewItem = FindCamerasTreeViewItem((DependencyObject)e.OriginalSource);
            if (treeViewItem != null)
            {
                var camera = treeViewItem.Tag as Item;
                if (camera != null && camera.FQID.Kind == Kind.Camera && camera.FQID.FolderType == FolderType.No)
                {
                    _dragStartMouseDownPoint = e.GetPosition(null);
                    _dragTreeViewItem = treeViewItem;
                    _dragCameraItem = camera;
                }
            }
        }

        /// <summary>
        /// A drag starts only while the left button is held and the pointer has moved past the
        /// system minimum drag distance on either axis. For example, with a 4-pixel minimum, a move
        /// of (5, 0) starts a drag, while a move of (3, 3) does not.
        /// </summary>
        private void _camerasTreeView_OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && _dragCameraItem != null)
            {
                var position = e.GetPosition(null);
                var distanceVector = _dragStartMouseDownPoint - position;

                if (Math.Abs(distanceVector.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(distanceVector.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    var data = new DataObject("CameraItem", _dragCameraItem);
                    try
                    {
                        // DoDragDrop blocks until the drop ends and offers only Copy, so the
                        // camera stays in the tree. A COMException thrown here is logged and
                        // reported to the user as another drag already being in progress.
                        DragDrop.DoDragDrop(_dragTreeViewItem, data, DragDropEffects.Copy);
                    }
                    catch (System.Runtime.InteropServices.COMException ex)
                    {
                        EnvironmentManager.Instance.Log("Access Control", true, "CameraToDoorMapperUserControl._camerasTreeView_OnPreviewMouseMove", "Multiple drag operations are already in progress. Exception: \n" + ex, null);

                        Utils.ShowMessageAsError(StringResources.DragOperationAlreadyInProgressTitle,
                            StringResources.DragOperationAlreadyInProgressMessage, null);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards a change reported by a row's details control as this control's
        /// ConfigurationChanged.
        /// </summary>
        private void DoorRowDetailsUserControl_OnConfigurationChanged(object sender, EventArgs e)
        {
            ConfigurationChanged(this, new EventArgs());
        }

        /// <summary>
        /// Only Enabled changes are handled. The available count is re-read from the license
        /// manager and pushed to every door, because one door's change can flip CanEnable and the
        /// license text on the others. UpdateLicenseText is called for every door even when its
        /// count did not change, since the text also depends on each door's own Enabled state.
        /// </summary>
        private void DoorInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DoorInfo.Enabled))
            {
                int licensesAvailable = AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager.AvailableLicenses(_accessControlSystemManager);
                foreach (var doorInfo in _doorInfos)
                {
                    doorInfo.LicensesAvailable = licensesAvailable;
                    doorInfo.UpdateLicenseText();
                }

                ConfigurationChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Returns the nearest TreeViewItem ancestor, or the element itself if it is one. It
        /// returns null once the visual root is passed without finding one.
        /// </summary>
        private static TreeViewItem FindCamerasTreeViewItem(DependencyObject current)
        {
            do
            {
                var treeViewItem = current as TreeViewItem;
                if (treeViewItem != null)
                {
                    return treeViewItem;
                }

                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        /// <summary>
        /// The grid row for one door. Enabled reads and writes the underlying unit directly.
        /// CameraMapped summarizes the mapping collections of all of the door's access points.
        /// CompareTo orders rows with Sort.NumericStringCompare on unit names.
        /// </summary>
        public class DoorInfo : INotifyPropertyChanged, IComparable, IComparable<DoorInfo>
        {
            public event PropertyChangedEventHandler PropertyChanged = delegate { };

            private Visibility _visibility;
            private bool _cameraMapped;
            private int _licensesAvailable;
            private string _licenseText;
            private Brush _licenseTextBrush;

            /// <summary>
            /// _licensesAvailable must be set before UpdateLicenseText, which reads it.
            /// AccessPointInfos must be filled and subscribed before UpdateCameraMappedVisibility
            /// computes the initial CameraMapped.
            /// </summary>
            public DoorInfo(AccessControlUnit accessControlUnit, int licensesAvailable)
            {
                AccessControlUnit = accessControlUnit;
                this._licensesAvailable = licensesAvailable;
                UpdateLicenseText();
                AccessPointInfos = new List<AccessPointInfo>();
                foreach (var accessPointUnit in DoorHelper.GetAllDoorAccessPointUnits(accessControlUnit))
                {
                    AccessPointInfos.Add(new AccessPointInfo(this, accessPointUnit));
                }

                foreach (var accessPointInfo in AccessPointInfos)
                {
                    accessPointInfo.CameraMappingInfos.CollectionChanged += CameraMappingInfos_CollectionChanged;
                }

                UpdateCameraMappedVisibility();
            }

            public Visibility Visibility
            {
                get => _visibility;
                set
                {
                    if (_visibility != value)
                    {
                        _visibility = value;
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(Visibility)));
                    }
                }
            }

            public bool CameraMapped
            {
                get => _cameraMapped;
                set
                {
                    if (_cameraMapped != value)
                    {
                        _cameraMapped = value;
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(CameraMapped)));
                    }
                }
            }

            /// <summary>
            /// CanEnable is sampled before the write so that its change notice fires only when it
            /// actually flips. For example, with 0 licenses left, disabling an enabled door raises
            /// Enabled and then CanEnable (true to false). The owning control reacts to the Enabled
            /// notice by refreshing licenses on every row.
            /// </summary>
            public bool Enabled
            {
                get => AccessControlUnit.Enabled;
                set
                {
                    if (AccessControlUnit.Enabled != value)
                    {
                        bool wasCanEnable = CanEnable;
                        AccessControlUnit.Enabled = value;
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(Enabled)));
                        if (wasCanEnable != CanEnable)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs(nameof(CanEnable)));
                        }
                    }
                }
            }

            /// <summary>
            /// Same pattern as Enabled. For example, going from 1 license to 0 on a disabled door
            /// raises LicensesAvailable and then CanEnable (true to false).
            /// </summary>
            public int LicensesAvailable
            {
                get => _licensesAvailable;
                set
                {
                    if (_licensesAvailable != value)
                    {
                        bool wasCanEnable = CanEnable;
                        _licensesAvailable = value;
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(LicensesAvailable)));
                        if (wasCanEnable != CanEnable)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs(nameof(CanEnable)));
                        }
                    }
                }
            }

            /// <summary>
            /// An already enabled door can always be toggled off. A disabled door can be enabled
            /// only while the available count is above zero: with a count of 0 it is false, with a
            /// count of 1 it is true.
            /// </summary>
            public bool CanEnable => _licensesAvailable > 0 || AccessControlUnit.Enabled;

            public string LicenseText
            {
                get => _licenseText;
                set
                {
                    if (_licenseText != value)
                    {
                        _licenseText = value;
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(LicenseText)));
                    }
                }
            }

            public Brush LicenseTextBrush
            {
                get => _licenseTextBrush;
                set
                {
                    if (_licenseTextBrush != value)
                    {
                        _licenseTextBrush = value;
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(LicenseTextBrush)));
                    }
                }
            }

            public AccessControlUnit AccessControlUnit { get; private set; }
            public List<AccessPointInfo> AccessPointInfos { get; private set; }

            public void ApplyConfigurationToAccessControlSystem()
            {
                foreach (var accessPointInfo in AccessPointInfos)
                {
                    accessPointInfo.ApplyConfigurationToAccessControlSystem();
                }
            }

            /// <summary>
            /// Uses the earlier of the license manager's expiration and the door's own expiration.
            /// A disabled door gets empty text and keeps its previous brush. DateTime.MinValue
            /// gives "pending" (green) while the count is zero or more, and "missing" (red) when
            /// the count is negative. A date before DateTime.MaxValue gives a red day count, or red
            /// "expired" once it has passed. DateTime.MaxValue gives green "licensed".
            /// </summary>
            public void UpdateLicenseText()
            {
                var manufacturerExpiration = AccessControlSystemConfigurationManager.Instance.AccessControlLicenseManager.LicenseExpiration;
                var doorExpiration = AccessControlUnit.LicenseExpiration;
                var earliestLicenseExpiration = manufacturerExpiration < doorExpiration ? manufacturerExpiration : doorExpiration;

                if (!AccessControlUnit.Enabled)
                {
                    LicenseText = string.Empty;
                }
                else if (earliestLicenseExpiration == DateTime.MinValue)
                {
                    if (AccessControlUnit.Enabled)
                    {
                        if (_licensesAvailable >= 0)
                        {
                            LicenseText = StringResources.CameraToDoorMapperUserControl_LicensePending;
                            LicenseTextBrush = Brushes.DarkGreen;
                        }
                        else
                        {
                            LicenseText = StringResources.CameraToDoorMapperUserControl_LicenseMissing;
                            LicenseTextBrush = Brushes.Red;
                        }
                    }
                    else
                    {
                        LicenseText = string.Empty;
                    }
                }
                else if (earliestLicenseExpiration < DateTime.MaxValue)
                {
                    if (earliestLicenseExpiration > DateTime.UtcNow)
                    {
                        // Days are rounded to the nearest whole day with Math.Round's default
                        // midpoint rule. So 2.6 days shows as 3, and exactly 2.5 shows as 2.
                        var daysLeft = (int)Math.Round((earliestLicenseExpiration - DateTime.UtcNow).TotalDays);
                        LicenseText = string.Format(CultureInfo.CurrentCulture, StringResources.CameraToDoorMapperUserControl_LicenseExpiration, daysLeft);
                        LicenseTextBrush = Brushes.Red;
                    }
                    else
                    {
                        LicenseText = StringResources.CameraToDoorMapperUserControl_LicenseExpired;
                        LicenseTextBrush = Brushes.Red;
                    }
                }
                else
                {
                    LicenseText = StringResources.CameraToDoorMapperUserControl_Licensed;
                    LicenseTextBrush = Brushes.DarkGreen;
                }
            }

            /// <summary>
            /// Fires for any of the door's access points, because the constructor subscribed to
            /// every one of their mapping collections.
            /// </summary>
            private void CameraMappingInfos_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                UpdateCameraMappedVisibility();
            }

            /// <summary>
            /// CameraMapped is true as soon as any access point has at least one camera, and the
            /// loop stops at the first match. It is false when every collection is empty or null.
            /// </summary>
            private void UpdateCameraMappedVisibility()
            {
                foreach (var accessPointInfo in AccessPointInfos)
                {
                    if (accessPointInfo.CameraMappingInfos != null && accessPointInfo.CameraMappingInfos.Any())
                    {
                        CameraMapped = true;
                        return;
                    }
                }

                CameraMapped = false;
            }

            /// <summary>
            /// An argument that is not a DoorInfo becomes null, and the typed overload then returns
            /// -1 for it.
            /// </summary>
            public int CompareTo(object obj)
            {
                return CompareTo(obj as DoorInfo);
            }

            public int CompareTo(DoorInfo other)
            {
                // Returning -1 for null places this row before the null, so nulls sort last.
                if (other == null)
                {
                    return -1;
                }
                return Sort.NumericStringCompare(AccessControlUnit.Name, other.AccessControlUnit.Name);
            }
        }

        /// <summary>
        /// One access point of a door. CameraMappingInfos starts from the unit's
        /// RelatedSurveillanceItems, keeping only camera FQIDs. A camera that Configuration cannot
        /// resolve is kept as an "unknown" item only when DRARIVELUtils.IsCorporate is true.
        /// Otherwise it is dropped, and the next apply writes the list without it.
        /// </summary>
        public class AccessPointInfo : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged = delegate { };

            /// <summary>
            /// Starts empty rather than null, and raises a change notice only when a different
            /// value is set.
            /// </summary>
            private string _dropCameraName = string.Empty;

            public AccessPointInfo(DoorInfo doorInfo, AccessControlUnit accessControlUnit)
            {
                DoorInfo = doorInfo;
                AccessControlUnit = accessControlUnit;

                CameraMappingInfos = new ObservableCollection<CameraMappingInfo>();
                foreach (var cameraFqid in accessControlUnit.RelatedSurveillanceItems)
                {
                    if (cameraFqid.Kind == Kind.Camera)
                    {
                        var cameraItem = Configuration.Instance.GetItem(cameraFqid);
                        if (cameraItem != null)
                        {
                            CameraMappingInfos.Add(new CameraMappingInfo(this, cameraItem));
                        }
                        else if (DRARIVELUtils.IsCorporate)
                        {
                            CameraMappingInfos.Add(new CameraMappingInfo(this, new Item(cameraFqid, StringResources.Device_Unknown)));
                        }
                    }
                }
            }

            public DoorInfo DoorInfo { get; private set; }
            public AccessControlUnit AccessControlUnit { get; private set; }
            public ObservableCollection<CameraMappingInfo> CameraMappingInfos { get; private set; }

            public string DropCameraName
            {
                get => _dropCameraName;
                set
                {
                    if (_dropCameraName != value)
                    {
                        _dropCameraName = value;
                        PropertyChanged(this, new PropertyChangedEventArgs(nameof(DropCameraName)));
                    }
                }
            }

            /// <summary>
            /// Replaces the unit's related items with the mapped cameras, removing duplicates (as
            /// judged by List.Contains) while keeping first-seen order. For example, mappings A, B,
            /// A are written as A, B. Non-camera items that were related before are not written
            /// back.
            /// </summary>
            public void ApplyConfigurationToAccessControlSystem()
            {
                var cameraFQIDs = new List<FQID>();
                foreach (var cameraMappingInfo in CameraMappingInfos)
                {
                    if (!cameraFQIDs.Contains(cameraMappingInfo.CameraItem.FQID))
                    {
                        cameraFQIDs.Add(cameraMappingInfo.CameraItem.FQID);
                    }
                }

                AccessControlUnit.RelatedSurveillanceItems = cameraFQIDs;
            }
        }

        /// <summary>
        /// Links one camera item to the access point it is mapped to, so a row can reach its access
        /// point and, through it, its door.
        /// </summary>
        public class CameraMappingInfo
        {
            public CameraMappingInfo(AccessPointInfo accessPointInfo, Item cameraItem)
            {
                AccessPointInfo = accessPointInfo;
                CameraItem = cameraItem;
            }

            public AccessPointInfo AccessPointInfo { get; private set; }
            public Item CameraItem { get; private set; }

            public Visibility PresetComboBoxVisibility { get; private set; }
        }
    }
}
