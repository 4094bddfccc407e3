/*
 * Edits a start-recording rule action: which camera to record and for how long. Init copies the
 * action's first camera and its duration into _selectedCamera and _selectedDuration. The two
 * selection handlers change those fields, and Close writes them back to the action, so Init must
 * run before UpdateUI or Close touch the rule or the action. UpdateUI rebuilds both combo box
 * lists on each call. It draws the camera entries from elements tied to the rule's first source,
 * found through BuildDoorIds or the source's operationable instance id. A null camera stands for
 * all related cameras.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.ActionConfiguration
{
    using Configuration = VideoOS.Platform.Configuration;

    public partial class StartRecordingActionUserControl : UserControl, IActionConfigurationUserControl
    {
        private AccessControlSystemManager _accessControlSystemManager;
        private StartRecordingRuleAction _startRecordingRuleAction;
        private AccessControlRule _accessControlRule;

        /// <summary>
        /// Null means all related cameras; Close then writes an empty camera id list.
        /// </summary>
        private Item _selectedCamera;

        /// <summary>
        /// Used only until Init overwrites it with the action's stored duration.
        /// </summary>
        private TimeSpan _selectedDuration = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Sentinel compared by reference in the camera selection handler; a fresh object can never
        /// equal a camera Item or the null tag of the picker entry.
        /// </summary>
        private object _allCamerasTag = new object();

        public StartRecordingActionUserControl()
        {
            InitializeComponent();
        }

        public void Init(AccessControlSystemManager accessControlSystemManager,
            RuleActionBase ruleAction, AccessControlRule accessControlRule)
        {
            _accessControlSystemManager = accessControlSystemManager;
            // Throws InvalidCastException if given any other rule action type.
            _startRecordingRuleAction = (StartRecordingRuleAction)ruleAction;
            _accessControlRule = accessControlRule;

            // Only the first stored camera is used. With CameraIds holding three ids, the control
            // keeps the first, and Close later writes back a list of just that one. If GetItem
            // resolves no item for it, the selection stays null and Close writes an empty list.
            if (_startRecordingRuleAction.CameraIds != null && _startRecordingRuleAction.CameraIds.Any())
            {
                _selectedCamera = Configuration.Instance.GetItem(_startRecordingRuleAction.CameraIds.First());
            }

            _selectedDuration = _startRecordingRuleAction.Duration;

            UpdateUI();
        }

        public void Close()
        {
            // The list is rebuilt from scratch, so the action ends up with zero or one camera id.
            List<FQID> cameraIds = new List<FQID>();
            if (_selectedCamera != null)
            {
                cameraIds.Add(_selectedCamera.FQID);
            }
            _startRecordingRuleAction.CameraIds = cameraIds;
            _startRecordingRuleAction.Duration = _selectedDuration;
        }

        private void _cameraComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Starting from the current camera means an empty selection, or a cancelled picker,
            // leaves the choice unchanged.
            Item camera = _selectedCamera;

            ComboBoxItem selectedComboBoxItem = _cameraComboBox.SelectedItem as ComboBoxItem;
            if (selectedComboBoxItem != null)
            {
                if (selectedComboBoxItem.Tag == _allCamerasTag)
                {
                    camera = null;
                }
                else if (selectedComboBoxItem.Tag is Item)
                {
                    camera = (Item)selectedComboBoxItem.Tag;
                }
                else
                {
                    // Reached for the last entry, whose Tag is null. A null result from the picker
                    // means nothing was picked, and the previous camera stays.
                    Item pickedCamera = AccessRequestActionUserControl.ShowItemPicker(Kind.Camera, StringResources.AccessRequestActionUserControl_SelectCameraTitle);
                    if (pickedCamera != null)
                    {
                        camera = pickedCamera;
                    }
                }
            }

            _selectedCamera = camera;

            // Clearing the selection lets the combo box act as a list of commands, so the same
            // entry can be chosen again. If this handler runs again with nothing selected, it
            // keeps the current camera.
            _cameraComboBox.SelectedItem = null;

            // Refreshes the text block that names the chosen camera, or shows the all-cameras text
            // when none is chosen.
            UpdateUI();
        }

        private void _durationComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem selectedComboBoxItem = _durationComboBox.SelectedItem as ComboBoxItem;
            if (selectedComboBoxItem != null)
            {
                // Every duration entry built in UpdateUI carries a TimeSpan Tag, so the cast holds
                // for those items.
                _selectedDuration = (TimeSpan)selectedComboBoxItem.Tag;
            }
        }

        /// <summary>
        /// Returns the door unit's id followed by the ids of all its access point units. Returns an
        /// empty list when the id does not resolve to a door unit.
        /// </summary>
        private IEnumerable<Guid> BuildDoorIds(Guid doorUnitId)
        {
            List<Guid> doorIds = new List<Guid>();

            AccessControlUnit doorUnit =
                _accessControlSystemManager.GetAccessControlElement(doorUnitId) as AccessControlUnit;
            if (doorUnit != null && DoorHelper.IsDoorUnit(doorUnit))
            {
                doorIds.Add(doorUnit.Id);
                IEnumerable<AccessControlUnit> accessPointUnits = DoorHelper.GetAllDoorAccessPointUnits(doorUnit);
                foreach (AccessControlUnit accessPointUnit in accessPointUnits)
                {
                    doorIds.Add(accessPointUnit.Id);
                }
            }

            return doorIds;
        }

        private void UpdateUI()
        {
            List<ComboBoxItem> camerasComboBoxItems = new List<ComboBoxItem>();
            camerasComboBoxItems.Add(
                new ComboBoxItem() { Content = StringResources.AllRelatedCameras, Tag = _allCamerasTag });

            // Without rule sources, the list holds only the all-cameras entry and the
            // select-camera entry.
            if (_accessControlRule.RuleSources != null && _accessControlRule.RuleSources.Any())
            {
                List<Guid> doorIds = new List<Guid>();

                // Only support single source start recording
                if (_accessControlRule.RuleSources.First() is
                    AccessControlDoorRuleSource)
                {
                    AccessControlDoorRuleSource accessControlDoorRuleSource =
                        (AccessControlDoorRuleSource)_accessControlRule.RuleSources.First();
                    // For a door source, cameras related to the door and to each of its access
                    // points are collected.
                    doorIds.AddRange(BuildDoorIds(accessControlDoorRuleSource.DoorUnitId));
                }
                else if (_accessControlRule.RuleSources.First() is
                         AccessControlOperationableInstanceRuleSource)
                {
                    AccessControlOperationableInstanceRuleSource
                        accessControlOperationableInstanceRuleSource =
                            (AccessControlOperationableInstanceRuleSource)_accessControlRule.RuleSources.First();
                    doorIds.Add(accessControlOperationableInstanceRuleSource.OperationableInstanceId);
                }

                // Nothing removes repeats, so a camera related to several of these elements gets
                // one entry per element.
                foreach (Guid doorId in doorIds)
                {
                    AccessControlOperationableInstance accessControlOperationableInstance =
                        _accessControlSystemManager.GetAccessControlElement(doorId) as
                            AccessControlOperationableInstance;
                    if (accessControlOperationableInstance != null)
                    {
                        foreach (FQID cameraId in accessControlOperationableInstance.RelatedSurveillanceItems)
                        {
                            // Related items of other kinds are skipped, and camera ids that
                            // GetItem cannot resolve are left out.
                            if (cameraId.Kind == Kind.Camera)
                            {
                                Item cameraItem = Configuration.Instance.GetItem(cameraId);
                                if (cameraItem != null)
                                {
                                    camerasComboBoxItems.Add(new ComboBoxItem()
                                        { Content = cameraItem.Name, Tag = cameraItem });
                                }
                            }
                        }
                    }
                }
            }

            // The null tag marks the entry that opens the camera picker in the selection handler.
            camerasComboBoxItems.Add(new ComboBoxItem()
                { Content = StringResources.AccessRequest_SelectCamera, Tag = null });
            _cameraComboBox.ItemsSource = camerasComboBoxItems;

            _selectedCameraTextBlock.Text = _selectedCamera != null ? _selectedCamera.Name : StringResources.AllRelatedCameras;

            List<ComboBoxItem> durationComboBoxItems = new List<ComboBoxItem>();
            durationComboBoxItems.Add(new ComboBoxItem()
                {
                    Content = StringResources.StartRecordingActionUserControl_30Seconds,
                    Tag = TimeSpan.FromSeconds(30)
                }
            );
            durationComboBoxItems.Add(new ComboBoxItem()
                { Content = StringResources.StartRecordingActionUserControl_1Minute, Tag = TimeSpan.FromMinutes(1) });
            durationComboBoxItems.Add(new ComboBoxItem()
                { Content = StringResources.StartRecordingActionUserControl_2Minutes, Tag = TimeSpan.FromMinutes(2) });
            durationComboBoxItems.Add(new ComboBoxItem()
                { Content = StringResources.StartRecordingActionUserControl_3Minutes, Tag = TimeSpan.FromMinutes(3) });
            durationComboBoxItems.Add(new ComboBoxItem()
                { Content = StringResources.StartRecordingActionUserControl_5Minutes, Tag = TimeSpan.FromMinutes(5) });
            durationComboBoxItems.Add(new ComboBoxItem()
                { Content = StringResources.StartRecordingActionUserControl_10Minutes, Tag = TimeSpan.FromMinutes(10) });
            _durationComboBox.ItemsSource = durationComboBoxItems;

            // Falls back to the 2 minute entry when the stored duration matches none of the six
            // options. A stored 4 minutes, for example, shows as 2 minutes; if the duration
            // selection handler then runs, it sets the field to 2 minutes, which Close writes
            // back.
            ComboBoxItem durationComboBoxItem = durationComboBoxItems[2];
            foreach (ComboBoxItem comboBoxItem in durationComboBoxItems)
            {
                if ((TimeSpan)comboBoxItem.Tag == _selectedDuration)
                {
                    durationComboBoxItem = comboBoxItem;
                    break;
                }
            }

            _durationComboBox.SelectedItem = durationComboBoxItem;
        }
    }
}
