/*
 * Runs a modal dialog that edits a view-item configuration tying an access control door to a
 * camera, source units, event categories or event types, command types and a list order.
 * DoShowDialog creates the window, calls Init to prune ids that no longer resolve, and only then
 * shows it, because the Loaded handler fills every control from the configuration Init prepared.
 * The control handlers write choices into that working configuration and call the matching Update
 * method to rebuild the control. A null Sources, EventCategories or CommandTypes list means every
 * item is selected. Picking a door in the filter tree resets the other choices, and the result is
 * returned only when OK closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.RemoteClient.AccessControl;
using VideoOS.RemoteClient.AccessControl.ViewModel;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.WPF.FilterTree;
using VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn
{
    using Application = VideoOS.RemoteClient.Application.Application;

    /// <summary>
    /// Interaction logic for ACAddInConfigurationWindow.xaml
    /// </summary>
    internal partial class ACAddInConfigurationWindow : Window
    {
        public class ACAddInConfigurationWindowResult
        {
            public ACAddInConfiguration ACAddInConfiguration { get; set; }
            public Guid CameraId { get; set; }
        }

        private ACAddInConfiguration _acAddInConfiguration;
        private Guid _cameraId;
        /// <summary>
        /// Holds the ids of every door unit, including disabled ones that the tree does not list.
        /// The tree handlers use it to tell door nodes apart from system or grouping nodes.
        /// </summary>
        private readonly ISet<Guid> _allDoorUnitIds;
        private readonly FilterTreeUserControlViewModel _filterTreeUserControlViewModel;

        /// <summary>
        /// A category built locally rather than taken from CategoryHandler. Its id is matched by
        /// value, so Init keeps it without looking it up.
        /// </summary>
        public static Category UncategorizedCategory = new UserDefinedCategory(new Guid("6829E35D-693D-4C57-8A0A-3161510399AF"), VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn.Resources.Strings.ACAddInConfigurationWindow_UncategorizedCategory, typeof(AccessControlElement));
        /// <summary>
        /// Evaluated once, when the type is initialized: the ids of the built-in event-type
        /// categories, minus the ignore category. Init, the custom-event handler and the
        /// door-selection handler assign this same list instance to the configuration.
        /// </summary>
        private static List<Guid> DefaultEventCategoryIds = CategoryHandler.GetBuiltInCategories().Where(c => c.AccessControlType == typeof(AccessControlEventType)).Except(new[] { CategoryHandler.CategoryEventTypeIgnore }).Select(c => c.Id).ToList();


        /// <summary>
        /// Returns null when the dialog is cancelled or closed without OK. Init must run before
        /// ShowDialog, because the Loaded handler reads the state Init sets.
        /// </summary>
        public static ACAddInConfigurationWindowResult DoShowDialog(ACAddInConfiguration acAddInConfiguration, Guid cameraId)
        {
            var win = new ACAddInConfigurationWindow();
            win.Init(acAddInConfiguration, cameraId);
            win.Owner = System.Windows.Application.Current.MainWindow;
            Application.ControllerManager.ThemeController.AddWpfControl(win, false);
            bool? res = win.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit true counts as confirmation.
            if (res.HasValue && res.Value)
            {
                return new ACAddInConfigurationWindowResult { ACAddInConfiguration = win.ACAddInConfiguration, CameraId = win.CameraId };
            }
            return null;
        }

        /// <summary>
        /// Exposes the working configuration that the dialog edits, not the instance that was
        /// passed to Init.
        /// </summary>
        public ACAddInConfiguration ACAddInConfiguration
        {
            get { return _acAddInConfiguration; }
        }

        public Guid CameraId
        {
            get { return _cameraId; }
        }

        public ACAddInConfigurationWindow()
        {
            InitializeComponent();
            FlowDirection = LanguageControl.SelectedFlowDirection;

            _sourceSelectFilterTree.MouseLeftButtonUp += _sourceSelectFilterTree_MouseLeftButtonUp;
            // Door units are gathered once here, across all access control system managers that
            // are returned.
            var ac = AccessControlManagerCore.Instance.GetAccessControlSystemManagers(false);
            var doors = DoorHelper.GetDoorUnits(ac);
            var doorList = doors as IList<AccessControlUnit> ?? doors.ToList();
            _allDoorUnitIds = new HashSet<Guid>(doorList.Select(unit => unit.Id));

            // Top-level nodes are added only when there is more than one access control system.
            // With a single system, null is passed and the doors appear directly under the root.
            var topLevelItemContents = ac.Count > 1 ? ac.Select(s => new FilterTreeTopLevelItemContent(s)) : null;
            // Only enabled doors become tree items, whereas _allDoorUnitIds above also holds
            // disabled ones.
            _filterTreeUserControlViewModel = new FilterTreeUserControlViewModel(VideoOS.RemoteClient.AccessControl.Resources.Strings.ALL_DOORS, topLevelItemContents, doorList.Where(d => d.Enabled).Select(d => new FilterTreeItemContent(d)), true, null);
            _sourceSelectFilterTree.DataContext = _filterTreeUserControlViewModel;
        }

        /// <summary>
        /// Closes the drop-down only when the clicked item is a door unit, so clicking a system
        /// node leaves the tree open for further browsing.
        /// </summary>
        private void _sourceSelectFilterTree_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_sourceSelectFilterTree.SelectedItem != null && _sourceSelectFilterTree.SelectedItem.Content != null && _allDoorUnitIds.Contains(_sourceSelectFilterTree.SelectedItem.Content.Id))
            {
                _sourceSelectDropDown.IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// Prepares the working state and drops references that no longer resolve. For example, a
        /// saved camera id that the server configuration no longer knows becomes Guid.Empty, and
        /// UpdateCameras can later choose a default for it.
        /// </summary>
        public void Init(ACAddInConfiguration acAddInConfiguration, Guid cameraId)
        {
            _cameraId = cameraId;
            if (_cameraId != Guid.Empty)
            {
                var foundCamera = (VideoOS.Shared.ServerAPI.Device)Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId);
                if (foundCamera == null)
                {
                    _cameraId = Guid.Empty;
                }
            }

            // With no saved configuration, a new one starts with the default event categories. Its
            // other lists are left as the constructor sets them.
            if (acAddInConfiguration == null)
            {
                _acAddInConfiguration = new ACAddInConfiguration();
                _acAddInConfiguration.EventCategoryIds = DefaultEventCategoryIds;
            }
            else
            {
                // The working object is a new instance built from the serialized text of the
                // passed configuration, not that instance itself, so the edits below are made on
                // the new object.
                _acAddInConfiguration = new ACAddInConfiguration(acAddInConfiguration.Serialize());
                if (_acAddInConfiguration.DoorId != Guid.Empty)
                {
                    var foundAccessControlElement = AccessControlManager.Instance.GetAccessControlElement(_acAddInConfiguration.DoorId);
                    // When the door is gone, the sources and camera tied to it are cleared too.
                    // The dialog then opens with no door, and every dependent control is disabled.
                    if (foundAccessControlElement == null)
                    {
                        _acAddInConfiguration.DoorId = Guid.Empty;
                        _acAddInConfiguration.SourceIds = null;
                        _cameraId = Guid.Empty;
                    }
                }

                if (_acAddInConfiguration.SourceIds != null && _acAddInConfiguration.SourceIds.Any())
                {
                    // Ids are collected first and removed after the loop, because standard .NET
                    // collections throw if they are changed while a foreach is enumerating them.
                    var removedIds = new List<Guid>();
                    foreach (Guid sourceId in _acAddInConfiguration.SourceIds)
                    {
                        var foundAccessControlElement = AccessControlManager.Instance.GetAccessControlElement(sourceId);
                        if (foundAccessControlElement == null)
                        {
                            removedIds.Add(sourceId);
                        }
                    }

                    foreach (Guid removedId in removedIds)
                    {
                        _acAddInConfiguration.SourceIds.Remove(removedId);
                    }
                }
            }

            if (_acAddInConfiguration.EventCategoryIds != null && _acAddInConfiguration.EventCategoryIds.Any())
            {
                var removedIds = new List<Guid>();
                foreach (Guid eventCategoryId in _acAddInConfiguration.EventCategoryIds)
                {
                    // The uncategorized id is skipped here, since it never comes from
                    // CategoryHandler.
                    if (eventCategoryId != UncategorizedCategory.Id)
                    {
                        var foundCategories = CategoryHandler.GetCategory(eventCategoryId);
                        if (foundCategories == null)
                        {
                            removedIds.Add(eventCategoryId);
                        }
                    }
                }

                foreach (Guid removedId in removedIds)
                {
                    _acAddInConfiguration.EventCategoryIds.Remove(removedId);
                }
            }

            // Event type ids are checked against the access control elements, because they are
            // elements rather than categories.
            if (_acAddInConfiguration.EventTypeIds != null && _acAddInConfiguration.EventTypeIds.Any())
            {
                var removedIds = new List<Guid>();
                foreach (Guid eventTypeId in _acAddInConfiguration.EventTypeIds)
                {
                    var foundEventType = AccessControlManager.Instance.GetAccessControlElement(eventTypeId);
                    if (foundEventType == null)
                    {
                        removedIds.Add(eventTypeId);
                    }
                }

                foreach (Guid removedId in removedIds)
                {
                    _acAddInConfiguration.EventTypeIds.Remove(removedId);
                }
            }
        }

        /// <summary>
        /// Fills the controls from the state Init prepared. The single custom item in the events
        /// box opens the dialog for choosing specific event types.
        /// </summary>
        private void ACAddInConfigurationWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            _eventsMultipleSelectComboBox.CustomItems = new List<CustomItem>()
                {
                    new CustomItem()
                        {
                            Label = VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn.Resources.Strings.ACAddInConfigurationWindow_AccessControlEventComboboxItem
                        }
                };

            UpdateSources();
            UpdateCameras();
            UpdateEvents();
            UpdateCommands();
            // Index 1 is selected when ReverseListOrder is set, and index 0 otherwise.
            _orderComboBox.SelectedIndex = _acAddInConfiguration.ReverseListOrder != false ? 1 : 0;
            // Runs after UpdateCameras, because that method may fill in a default camera id, which
            // the OK check depends on.
            UpdateOkButton();

            // Shows the first root item's title as the drop-down text. This requires at least one
            // root item, since First throws on an empty sequence.
            _sourceSelectDropDown.SelectedItem = _filterTreeUserControlViewModel.RootItems.First().Title;
        }

        private void _sourcesMultipleSelectComboBox_OnSelectedItemsChanged(object sender, EventArgs e)
        {
            // Selecting every item is stored as null, which UpdateSources reads as all selected.
            // This keeps the meaning "all units" rather than a fixed list of today's units.
            if (_sourcesMultipleSelectComboBox.IsAllItemsSelected)
            {
                _acAddInConfiguration.SourceIds = null;
            }
            else
            {
                _acAddInConfiguration.SourceIds = new List<Guid>();
                foreach (Item item in _sourcesMultipleSelectComboBox.SelectedItems)
                {
                    _acAddInConfiguration.SourceIds.Add(((AccessControlUnit)item.Tag).Id);
                }
            }
            UpdateSources();
        }

        /// <summary>
        /// The entry whose Tag is not a Camera is the trailing "other camera" item, and it opens
        /// SelectCameraDialog. If that dialog yields null, the current camera is kept.
        /// </summary>
        private void _camerasComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_camerasComboBox.SelectedItem != null)
            {
                var camera = ((ComboBoxItem)_camerasComboBox.SelectedItem).Tag as Camera;
                if (camera == null)
                {
                    camera = SelectCameraDialog.DoShowDialog(null);
                }
                if (camera != null)
                {
                    _cameraId = camera.DeviceId;
                }
                // Clearing the selection lets the same entry trigger again later. The
                // SelectionChanged event this raises has a null SelectedItem, so the outer check
                // ignores it.
                _camerasComboBox.SelectedItem = null;
                UpdateCameras();
                UpdateOkButton();
            }
        }

        /// <summary>
        /// Choosing categories replaces any custom event types with an empty list, so categories
        /// and custom types are never stored together from this path.
        /// </summary>
        private void _eventsMultipleSelectComboBox_OnSelectedItemsChanged(object sender, EventArgs e)
        {
            if (_eventsMultipleSelectComboBox.IsAllItemsSelected)
            {
                _acAddInConfiguration.EventCategoryIds = null;
            }
            else
            {
                _acAddInConfiguration.EventCategoryIds = new List<Guid>();
                foreach (Item item in _eventsMultipleSelectComboBox.SelectedItems)
                {
                    _acAddInConfiguration.EventCategoryIds.Add(((Category)item.Tag).Id);
                }
            }
            _acAddInConfiguration.EventTypeIds = new List<Guid>();
            UpdateEvents();
        }

        /// <summary>
        /// The current event type ids are copied into a new list before being handed to the
        /// selection dialog.
        /// </summary>
        private void _eventsMultipleSelectComboBox_OnCustomItemSelected(object sender, CustomItemEventArgs e)
        {
            var eventTypeIds = new List<Guid>();
            if (_acAddInConfiguration.EventTypeIds != null)
            {
                foreach (Guid id in _acAddInConfiguration.EventTypeIds)
                {
                    eventTypeIds.Add(id);
                }
            }

            var door = AccessControlManager.Instance.GetAccessControlElement(_acAddInConfiguration.DoorId);
            // DoorId is set whenever this item can be picked, since UpdateEvents disables the
            // events box when there is no door. The dialog is offered every descendant unit of the
            // door.
            var operationableInstances = DoorHelper.GetAllDoorDecendantUnits((AccessControlUnit)door).Cast<AccessControlOperationableInstance>().ToList();

            var selectedEventTypeIds = NotRecommendedIoCUtils.ResolveDependency<ICommonDialogManager>(true).ShowSelectAccessControlEventsDialog(eventTypeIds, operationableInstances);
            // A null result leaves the configuration unchanged.
            if (selectedEventTypeIds != null)
            {
                // A non-empty result stores only the chosen types and sets an empty category list.
                // An empty result restores the default categories and clears the types.
                if (selectedEventTypeIds.Any())
                {
                    _acAddInConfiguration.EventCategoryIds = new List<Guid>();
                    _acAddInConfiguration.EventTypeIds = new List<Guid>();
                    foreach (Guid eventTypeId in selectedEventTypeIds)
                    {
                        _acAddInConfiguration.EventTypeIds.Add(eventTypeId);
                    }
                }
                else
                {
                    _acAddInConfiguration.EventCategoryIds = DefaultEventCategoryIds;
                    _acAddInConfiguration.EventTypeIds = new List<Guid>();
                }
                UpdateEvents();
            }
        }

        /// <summary>
        /// As with sources, selecting every item stores null so that all of the door's command
        /// types stay selected.
        /// </summary>
        private void _commandsMultipleSelectComboBox_OnSelectedItemsChanged(object sender, EventArgs e)
        {
            if (_commandsMultipleSelectComboBox.IsAllItemsSelected)
            {
                _acAddInConfiguration.CommandTypeIds = null;
            }
            else
            {
                _acAddInConfiguration.CommandTypeIds = new List<Guid>();
                foreach (Item item in _commandsMultipleSelectComboBox.SelectedItems)
                {
                    _acAddInConfiguration.CommandTypeIds.Add(((AccessControlCommandType)item.Tag).Id);
                }
            }
            UpdateCommands();
            UpdateOkButton();
        }

        private void _orderComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes raised before the window has loaded are ignored, so the stored
            // ReverseListOrder is not overwritten before the Loaded handler applies it.
            if (IsLoaded)
            {
                _acAddInConfiguration.ReverseListOrder = _orderNewOnBottomComboBoxItem.IsSelected;
            }
        }

        private void _okButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void _cancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
        {
            ApplicationController.ShowHelp(HelpTopics.VideoOS_RC_AccessControlAddInConfigurationWindow);
        }

        /// <summary>
        /// Lists only the door and access-point units found under the selected door. Each is marked
        /// selected when SourceIds is null or contains its id, and an empty list is bound when no
        /// door is set.
        /// </summary>
        private void UpdateSources()
        {
            var items = new List<Item>();
            if (_acAddInConfiguration.DoorId != Guid.Empty)
            {
                _sourcesMultipleSelectComboBox.IsEnabled = true;
                var doorUnits = DoorHelper.GetAllDoorDecendantUnits((AccessControlUnit)AccessControlManager.Instance.GetAccessControlElement(_acAddInConfiguration.DoorId));
                foreach (AccessControlUnit unit in doorUnits)
                {
                    if (DoorHelper.IsDoorUnit(unit) || DoorHelper.IsAccessPointUnit(unit))
                    {
                        bool isSelected = false;
                        if (_acAddInConfiguration.SourceIds == null)
                        {
                            isSelected = true;
                        }
                        else if (_acAddInConfiguration.SourceIds.Contains(unit.Id))
                        {
                            isSelected = true;
                        }
                        items.Add(new Item { Text = unit.Name, Tooltip = unit.Name, IsSelected = isSelected, Tag = unit });
                    }
                }
            }
            else
            {
                _sourcesMultipleSelectComboBox.IsEnabled = false;
            }
            _sourcesMultipleSelectComboBox.DataContext = items;
        }

        /// <summary>
        /// Builds the camera choices from the RelatedSurveillanceItems of every unit under the
        /// door, keeping camera kinds only, without duplicates, and only those the server
        /// configuration resolves. For example, units that relate cameras A, A and B give A, B and
        /// the other-camera item.
        /// </summary>
        private void UpdateCameras()
        {
            var cameras = new List<ComboBoxItem>();
            if (_acAddInConfiguration.DoorId != Guid.Empty)
            {
                _camerasComboBox.IsEnabled = true;
                var relatedCameraIds = new List<VideoOS.Platform.FQID>();
                var doorUnits = DoorHelper.GetAllDoorDecendantUnits((AccessControlUnit)AccessControlManager.Instance.GetAccessControlElement(_acAddInConfiguration.DoorId));
                foreach (AccessControlUnit unit in doorUnits)
                {
                    relatedCameraIds.AddRange(unit.RelatedSurveillanceItems);
                }
                var cameraIds = new List<Guid>();
                foreach (VideoOS.Platform.FQID relatedCamera in relatedCameraIds)
                {
                    if (relatedCamera.Kind == VideoOS.Platform.Kind.Camera && !cameraIds.Contains(relatedCamera.ObjectId))
                    {
                        cameraIds.Add(relatedCamera.ObjectId);
                    }
                }
                foreach (Guid cameraId in cameraIds)
                {
                    var foundCamera = (VideoOS.Shared.ServerAPI.Camera)Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
                    if (foundCamera != null)
                    {
                        cameras.Add(new ComboBoxItem { Content = foundCamera.Name, Tag = foundCamera });
                    }
                }
                // The trailing item has a null Tag. The selection handler uses that to open the
                // camera picker.
                cameras.Add(new ComboBoxItem { Content = VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn.Resources.Strings.ACAddInConfigurationWindow_OtherCameraComboboxItem, Tag = null });
            }
            else
            {
                _camerasComboBox.IsEnabled = false;
            }

            _camerasComboBox.ItemsSource = cameras;
            // Count greater than 1 means at least one real camera besides the trailing item. So
            // when no camera is set, the first related camera becomes the default; with only the
            // trailing item, the id stays empty and OK stays disabled.
            if (_cameraId == Guid.Empty && cameras.Count > 1)
            {
                _cameraId = ((VideoOS.Shared.ServerAPI.Device)cameras.First().Tag).DeviceId;
                _cameraTextBlock.Text = ((VideoOS.Shared.ServerAPI.Device)Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId)).Name;
            }
            if (_cameraId != Guid.Empty)
            {
                _cameraTextBlock.Text = ((VideoOS.Shared.ServerAPI.Device)Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId)).Name;
            }
            else
            {
                _cameraTextBlock.Text = string.Empty;
            }
        }

        /// <summary>
        /// Shows every event-type category except the ignore category, followed by the local
        /// uncategorized one. Each is selected when EventCategoryIds is null or contains its id.
        /// </summary>
        private void UpdateEvents()
        {
            var items = new List<Item>();
            if (_acAddInConfiguration.DoorId != Guid.Empty)
            {
                _eventsMultipleSelectComboBox.IsEnabled = true;

                var categories = CategoryHandler.GetCategories(typeof(AccessControlEventType));
                foreach (Category category in categories)
                {
                    if (category != CategoryHandler.CategoryEventTypeIgnore)
                    {
                        PluginCategory pluginCategory = category as PluginCategory;
                        // A plugin category is shown only when its plugin id matches the plugin of
                        // the door's access control system. Categories that are not plugin
                        // categories are always shown.
                        if (pluginCategory == null || pluginCategory.AccessControlPluginId == AccessControlManager.Instance.GetAccessControlElement(_acAddInConfiguration.DoorId).AccessControlSystemManager.PluginId)
                        {
                            bool isSelected = _acAddInConfiguration.EventCategoryIds != null ? _acAddInConfiguration.EventCategoryIds.Contains(category.Id) : true;
                            items.Add(new Item { Text = category.Name, Tooltip = category.Name, IsSelected = isSelected, Tag = category });
                        }
                    }
                }

                bool isSelectedUncategorized = _acAddInConfiguration.EventCategoryIds != null ? _acAddInConfiguration.EventCategoryIds.Contains(UncategorizedCategory.Id) : true;
                items.Add(new Item { Text = UncategorizedCategory.Name, Tooltip = UncategorizedCategory.Name, IsSelected = isSelectedUncategorized, Tag = UncategorizedCategory });

                // When custom event types exist, their names replace the category summary in the
                // combo box label.
                if (_acAddInConfiguration.EventTypeIds != null && _acAddInConfiguration.EventTypeIds.Any())
                {
                    string labelText = string.Empty;
                    foreach (Guid customEventTypeId in _acAddInConfiguration.EventTypeIds)
                    {
                        labelText += AccessControlManager.Instance.GetAccessControlElement(customEventTypeId).Name + ", ";
                    }
                    // Removes the final ", " separator. For example, "Door forced, Door held, "
                    // becomes "Door forced, Door held".
                    labelText = labelText.Substring(0, labelText.Length - 2);
                    // Explicit event types count as a selection, so the combo box no longer
                    // requires a category to be chosen.
                    _eventsMultipleSelectComboBox.SelectionRequired = false;
                    _eventsMultipleSelectComboBox.CustomLabel = labelText;
                }
                else
                {
                    _eventsMultipleSelectComboBox.SelectionRequired = true;
                    _eventsMultipleSelectComboBox.CustomLabel = null;
                }
            }
            else
            {
                _eventsMultipleSelectComboBox.IsEnabled = false;
            }
            _eventsMultipleSelectComboBox.DataContext = items;
        }

        private void UpdateCommands()
        {
            var items = new List<Item>();
            if (_acAddInConfiguration.DoorId != Guid.Empty)
            {
                _commandsMultipleSelectComboBox.IsEnabled = true;
                // The choices are the SupportedAccessControlCommandTypes of the door element,
                // which is cast to AccessControlOperationableInstance. A null CommandTypeIds marks
                // every choice as selected.
                foreach (AccessControlCommandType commandType in ((AccessControlOperationableInstance)AccessControlManager.Instance.GetAccessControlElement(_acAddInConfiguration.DoorId)).SupportedAccessControlCommandTypes)
                {
                    bool isSelected = _acAddInConfiguration.CommandTypeIds == null ? true : _acAddInConfiguration.CommandTypeIds.Contains(commandType.Id);
                    items.Add(new Item { Text = commandType.Name, Tooltip = commandType.Name, IsSelected = isSelected, Tag = commandType });
                }
            }
            else
            {
                _commandsMultipleSelectComboBox.IsEnabled = false;
            }
            _commandsMultipleSelectComboBox.DataContext = items;
        }

        private void UpdateOkButton()
        {
            // OK requires both a door and a camera. This is re-evaluated after every change to
            // either value.
            _okButton.IsEnabled = _acAddInConfiguration.DoorId != Guid.Empty && _cameraId != Guid.Empty;
        }

        /// <summary>
        /// Non-door nodes are ignored. Choosing a door resets the sources, commands and camera to
        /// empty or all, and restores the default event categories. The camera id is cleared before
        /// UpdateCameras so that it picks that door's first related camera.
        /// </summary>
        private void _sourceSelectFilterTree_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_sourceSelectFilterTree.SelectedItem == null || _sourceSelectFilterTree.SelectedItem.Content == null || !_allDoorUnitIds.Contains(_sourceSelectFilterTree.SelectedItem.Content.Id))
            {
                return;
            }

            _sourceSelectDropDown.SelectedItem = BuildDoorPath(_sourceSelectFilterTree.SelectedItem.Content);
            _acAddInConfiguration.DoorId = _sourceSelectFilterTree.SelectedItem.Content.Id;
            _acAddInConfiguration.SourceIds = null;
            _acAddInConfiguration.EventCategoryIds = DefaultEventCategoryIds;
            _acAddInConfiguration.EventTypeIds = new List<Guid>();
            _acAddInConfiguration.CommandTypeIds = null;
            _cameraId = Guid.Empty;
            UpdateSources();
            UpdateCameras();
            UpdateEvents();
            UpdateCommands();
            UpdateOkButton();
        }

        /// <summary>
        /// Builds the label recursively, from the item's name outward through its Parent, falling
        /// back to TopLevelParent when Parent is null. The recursion stops at a null item. For
        /// example, door "Front" under "Building" in system "Sys" gives "Front, Building, Sys".
        /// </summary>
        private string BuildDoorPath(IFilterTreeItemContent filterTreeItemContent)
        {
            if (filterTreeItemContent == null)
            {
                return null;
            }

            IFilterTreeItemContent parent = filterTreeItemContent.Parent ?? filterTreeItemContent.TopLevelParent;
            string path = BuildDoorPath(parent);

            return filterTreeItemContent.Name + (path != null ? ", " + path : string.Empty);
        }
    }
}
