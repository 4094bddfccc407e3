/*
 * Edits a PTZ rule action that moves one camera to a preset and can later send it to a return
 * preset after a delay. Init reads up to two entries from the action into private fields, and
 * UpdateUI rebuilds every combo box from those fields. The selection handlers write the user's
 * choices back into the same fields. Close turns the fields into a fresh entry list on the action.
 * Init must run before any handler or Close, because they use the action and rule it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.ActionConfiguration
{
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// Interaction logic for PtzActionUserControl.xaml
    /// </summary>
    public partial class PtzActionUserControl : UserControl, IActionConfigurationUserControl
    {
        /// <summary>
        /// Used only to resolve the rule source's ids into access control elements when building
        /// the camera list.
        /// </summary>
        private AccessControlSystemManager _accessControlSystemManager;
        private PtzRuleAction _ptzRuleAction;
        private AccessControlRule _accessControlRule;

        /// <summary>
        /// Not stored in the action itself; Init derives it as the parent of the first preset, and
        /// it decides which presets UpdateUI offers.
        /// </summary>
        private Item _selectedCamera;

        private Item _selectedPreset;

        private Item _selectedReturnPreset;

        /// <summary>
        /// Kept at 30 seconds unless Init finds a second entry; this matches the "30" item that
        /// UpdateUI falls back to.
        /// </summary>
        private TimeSpan _selectedReturnPresetDelay = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Constructor
        /// </summary>
        public PtzActionUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initiates the user control with the data from the rule action.
        /// </summary>
        /// <param name="accessControlSystemManager">accessControlSystemManager</param>
        /// <param name="ruleAction">ruleAction</param>
        /// <param name="accessControlRule">accessControlRule</param>
        public void Init(AccessControlSystemManager accessControlSystemManager, RuleActionBase ruleAction, AccessControlRule accessControlRule)
        {
            _accessControlSystemManager = accessControlSystemManager;
            // The cast assumes the caller passes a PtzRuleAction; any other action type makes it
            // throw.
            _ptzRuleAction = (PtzRuleAction)ruleAction;
            _accessControlRule = accessControlRule;

            // With null or no entries, every selection stays null and the delay stays at 30
            // seconds, so the control opens with nothing chosen.
            if (_ptzRuleAction.PtzEntries != null && _ptzRuleAction.PtzEntries.Any())
            {
                List<PtzRuleAction.PtzEntry> ptzEntries = _ptzRuleAction.PtzEntries.ToList();
                // The first entry is the preset to move to; if its id does not resolve to an item,
                // the camera also stays null.
                _selectedPreset = Configuration.Instance.GetItem(ptzEntries[0].PtzId);
                if (_selectedPreset != null)
                {
                    _selectedCamera = _selectedPreset.GetParent();
                }

                // Only the second entry is read as the return preset; any further entries are
                // dropped when Close rewrites the list.
                if (ptzEntries.Count >= 2)
                {
                    _selectedReturnPreset = Configuration.Instance.GetItem(ptzEntries[1].PtzId);
                    // The delay is taken even if the return preset id does not resolve to an item.
                    _selectedReturnPresetDelay = ptzEntries[1].Delay;
                }
            }

            UpdateUI();
        }

        /// <summary>
        /// Called when the rule action configuration changes are to be stored.
        /// </summary>
        public void Close()
        {
            // The list is rebuilt from scratch: the main preset gets zero delay and the return
            // preset gets the chosen delay. If only a return preset is set, it becomes the first
            // entry, and the next Init reads it as the main preset.
            List<PtzRuleAction.PtzEntry> ptzEntries = new List<PtzRuleAction.PtzEntry>();
            if (_selectedPreset != null)
            {
                ptzEntries.Add(new PtzRuleAction.PtzEntry { PtzId = _selectedPreset.FQID, Delay = TimeSpan.Zero });
            }

            if (_selectedReturnPreset != null)
            {
                ptzEntries.Add(new PtzRuleAction.PtzEntry { PtzId = _selectedReturnPreset.FQID, Delay = _selectedReturnPresetDelay });
            }

            _ptzRuleAction.PtzEntries = ptzEntries;
        }

        /// <summary>
        /// The camera combo box acts as a command list. An entry tagged with an Item picks that
        /// camera; the entry with a null tag opens a picker dialog.
        /// </summary>
        private void _cameraComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Item selectedCamera = _selectedCamera;

            if (_cameraComboBox.SelectedItem is ComboBoxItem selectedItem)
            {
                if (selectedItem.Tag is Item item)
                {
                    selectedCamera = item;
                }
                else
                {
                    // Open ItemPickerForm
                    var itemPickerForm = new VideoOS.Platform.UI.ItemPickerForm
                    {
                        KindFilter = Platform.Kind.Camera,
                        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent
                    };
                    itemPickerForm.Init();
                    itemPickerForm.ShowInTaskbar = false;
                    // The pick is accepted only on OK with an actual camera item that is not a
                    // folder; otherwise the previous camera is kept.
                    if (itemPickerForm.ShowDialog() == System.Windows.Forms.DialogResult.OK &&
                        itemPickerForm.SelectedItem != null &&
                        itemPickerForm.SelectedItem.FQID.Kind == Platform.Kind.Camera &&
                        itemPickerForm.SelectedItem.FQID.FolderType == Platform.FolderType.No)
                    {
                        selectedCamera = itemPickerForm.SelectedItem;
                    }
                }
            }

            // Changing the camera clears both presets, because they belong to the old camera.
            // Choosing the same camera again keeps them. If both values are null, the fields are
            // simply set to null again.
            if (selectedCamera == null || _selectedCamera == null || !selectedCamera.FQID.Equals(_selectedCamera.FQID))
            {
                _selectedCamera = selectedCamera;
                _selectedPreset = null;
                _selectedReturnPreset = null;
            }

            // The selection is cleared so the same entry can be chosen again later; the chosen
            // camera is shown in the text block instead.
            _cameraComboBox.SelectedItem = null;
            UpdateUI();
        }

        private void _presetComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Preset lists only contain items tagged with a preset Item, so the cast holds; a null
            // selection leaves the stored preset unchanged.
            if (_presetComboBox.SelectedItem is ComboBoxItem selectedItem)
            {
                _selectedPreset = (Item)selectedItem.Tag;
            }
        }

        private void _returnPresetComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_returnPresetComboBox.SelectedItem is ComboBoxItem selectedItem)
            {
                _selectedReturnPreset = (Item)selectedItem.Tag;
            }
        }

        private void _returnDelayComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_returnDelayComboBox.SelectedItem is ComboBoxItem selectedItem)
            {
                // Every delay item is tagged with a TimeSpan by UpdateUI.
                _selectedReturnPresetDelay = (TimeSpan)selectedItem.Tag;
            }
        }

        /// <summary>
        /// Returns the door unit's id followed by the ids of its access point units. Returns an
        /// empty list if the id does not resolve to a door unit.
        /// </summary>
        private IEnumerable<Guid> BuildDoorIds(Guid doorUnitId)
        {
            List<Guid> doorIds = new List<Guid>();
            AccessControlUnit doorAccessControlUnit = _accessControlSystemManager.GetAccessControlElement(doorUnitId) as AccessControlUnit;
            if (doorAccessControlUnit != null && DoorHelper.IsDoorUnit(doorAccessControlUnit))
            {
                doorIds.Add(doorAccessControlUnit.Id);

                IEnumerable<AccessControlUnit> doorAccessPointUnits = DoorHelper.GetAllDoorAccessPointUnits(doorAccessControlUnit);
                foreach (AccessControlUnit accessPointUnit in doorAccessPointUnits)
                {
                    doorIds.Add(accessPointUnit.Id);
                }
            }

            return doorIds;
        }

        private void UpdateUI()
        {
            // Build list of cameras
            List<ComboBoxItem> cameras = new List<ComboBoxItem>();
            // Only the first rule source is used. A door source expands to the door plus its
            // access points, while an operationable instance source contributes only itself.
            if (_accessControlRule.RuleSources != null && _accessControlRule.RuleSources.Any())
            {
                var operationableInstanceIds = new List<Guid>();

                if (_accessControlRule.RuleSources.First() is AccessControlDoorRuleSource doorRuleSource)
                {
                    operationableInstanceIds.AddRange(BuildDoorIds(doorRuleSource.DoorUnitId));
                }
                else if (_accessControlRule.RuleSources.First() is AccessControlOperationableInstanceRuleSource operationableInstanceRuleSource)
                {
                    operationableInstanceIds.Add(operationableInstanceRuleSource.OperationableInstanceId);
                }

                foreach (Guid operationableInstanceId in operationableInstanceIds)
                {
                    AccessControlOperationableInstance operationableInstance = _accessControlSystemManager.GetAccessControlElement(operationableInstanceId) as AccessControlOperationableInstance;
                    if (operationableInstance != null)
                    {
                        // Only related items of kind Camera are kept, resolved through the
                        // configuration. Ids that resolve to null are skipped.
                        foreach (Item cameraItem in operationableInstance.RelatedSurveillanceItems.Where(fqid => fqid.Kind == Platform.Kind.Camera).Select(fqid => Configuration.Instance.GetItem(fqid)))
                        {
                            if (cameraItem != null)
                            {
                                cameras.Add(new ComboBoxItem { Content = cameraItem.Name, Tag = cameraItem });
                            }
                        }
                    }
                }
            }

            // This trailing entry has a null tag, which makes the camera handler open the item
            // picker.
            cameras.Add(new ComboBoxItem { Content = StringResources.AccessRequest_SelectCamera, Tag = null });
            _cameraComboBox.ItemsSource = cameras;
            // The combo box never keeps a selection, so this text block is where the current
            // camera appears.
            _selectedCameraTextBlock.Text = _selectedCamera != null ? _selectedCamera.Name : String.Empty;

            // Build lists of presets and return presets from camera
            List<ComboBoxItem> presets = new List<ComboBoxItem>();
            List<ComboBoxItem> returnPresets = new List<ComboBoxItem>();
            if (_selectedCamera != null)
            {
                // Presets are the selected camera's children of kind Preset. With no camera, both
                // preset lists stay empty.
                foreach (Item item in _selectedCamera.GetChildren())
                {
                    if (item.FQID.Kind == Platform.Kind.Preset)
                    {
                        presets.Add(new ComboBoxItem { Content = item.Name, Tag = item });
                        returnPresets.Add(new ComboBoxItem { Content = item.Name, Tag = item }); // second copy is needed because the first cannot be in both combo boxes
                    }
                }
            }

            _presetComboBox.ItemsSource = presets;
            _returnPresetComboBox.ItemsSource = returnPresets;
            // New ComboBoxItems are created on each call, so the stored preset is found again by
            // comparing FQIDs rather than by reference.
            foreach (ComboBoxItem item in presets)
            {
                if (_selectedPreset != null && ((Item)item.Tag).FQID.Equals(_selectedPreset.FQID))
                {
                    _presetComboBox.SelectedItem = item;
                }
            }

            foreach (ComboBoxItem item in returnPresets)
            {
                if (_selectedReturnPreset != null && ((Item)item.Tag).FQID.Equals(_selectedReturnPreset.FQID))
                {
                    _returnPresetComboBox.SelectedItem = item;
                }
            }

            // Build combobox for delay
            List<ComboBoxItem> delays = new List<ComboBoxItem>();
            delays.Add(new ComboBoxItem { Content = "5", Tag = TimeSpan.FromSeconds(5) });
            delays.Add(new ComboBoxItem { Content = "10", Tag = TimeSpan.FromSeconds(10) });
            delays.Add(new ComboBoxItem { Content = "20", Tag = TimeSpan.FromSeconds(20) });
            delays.Add(new ComboBoxItem { Content = "30", Tag = TimeSpan.FromSeconds(30) });
            delays.Add(new ComboBoxItem { Content = "40", Tag = TimeSpan.FromSeconds(40) });
            delays.Add(new ComboBoxItem { Content = "50", Tag = TimeSpan.FromSeconds(50) });
            delays.Add(new ComboBoxItem { Content = "60", Tag = TimeSpan.FromSeconds(60) });
            _returnDelayComboBox.ItemsSource = delays;
            // Index 3 is the 30-second item. A stored delay that is not in the list, such as 45
            // seconds, is therefore shown as 30.
            ComboBoxItem defaultDelay = delays[3];
            foreach (ComboBoxItem item in delays)
            {
                if ((TimeSpan)item.Tag == _selectedReturnPresetDelay)
                {
                    defaultDelay = item;
                    break;
                }
            }

            _returnDelayComboBox.SelectedItem = defaultDelay;
        }
    }
}
