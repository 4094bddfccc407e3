/*
 * Edits one access-request rule action. Init copies the action's camera, speaker, microphone,
 * sound alert and commands into private selection fields and fills four combo boxes. Each combo
 * handler updates one field and refreshes the read-only text blocks, and Close writes the fields
 * back into the same action object. A selection field holds an Item, a SoundConfigurationItem or
 * one of the private sentinel tag objects, and these are compared by reference. Init must run
 * before any handler or Close, since it supplies the action and the combo items. Only the first id
 * of each stored list is shown, and Close writes lists of at most one id.
 */
namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.ActionConfiguration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using VideoOS.AccessControl.Plugin.Util;
    using VideoOS.EventServer.Communication.Configuration;
    using VideoOS.EventServer.Shared.Util;
    using VideoOS.Platform;
    using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
    using VideoOS.Platform.AccessControl.Internal.Components;
    using VideoOS.Platform.AccessControl.Internal.Data.Rule;
    using VideoOS.Platform.Admin;
    using VideoOS.Platform.UI;
    
    /// <summary>
    /// Interaction logic for AccessRequestActionUserControl.
    /// </summary>
    public partial class AccessRequestActionUserControl : UserControl, IActionConfigurationUserControl
    {
        private AccessControlSystemManager _accessControlSystemManager;
        /// <summary>
        /// Replaced by the action passed to Init; Close changes that instance in place rather than
        /// producing a new one.
        /// </summary>
        private AccessRequestRuleAction _accessRequestRuleAction = new AccessRequestRuleAction();
        private AccessControlRule _accessControlRule;
        /// <summary>
        /// Holds an Item or _relatedCameraTag, or null when a stored camera cannot be resolved and
        /// GetUnknownItem returns null; Close turns cameras off on null.
        /// </summary>
        private object _selectedCamera;
        private object _selectedSpeaker;
        private object _selectedMicrophone;
        private object _selectedSoundAlert;
        /// <summary>
        /// Sentinel objects that carry no data. They are only compared by reference against the
        /// selection fields and combo item tags, so each must stay a distinct instance. A null Tag
        /// marks the entry that opens the item picker instead.
        /// </summary>
        private object _relatedCameraTag = new object();
        private object _cameraSpeakerTag = new object();
        private object _noSpeakerTag = new object();
        private object _cameraMicrophoneTag = new object();
        private object _noMicrophoneTag = new object();
        private object _noSoundAlertTag = new object();

        public AccessRequestActionUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the action by reference and fills every combo box before deriving the selections,
        /// because the sound alert match below searches the combo items just built. The cast throws
        /// InvalidCastException if another RuleActionBase type is passed.
        /// </summary>
        public void Init(AccessControlSystemManager accessControlSystemManager, RuleActionBase ruleAction, AccessControlRule accessControlRule)
        {
            _accessControlSystemManager = accessControlSystemManager;
            _accessRequestRuleAction = (AccessRequestRuleAction)ruleAction;
            _accessControlRule = accessControlRule;

            // The camera list has no empty entry, so in the UI the camera can only be the related
            // camera or a picked one, never cleared.
            List<ComboBoxItem> comboBoxCameraItems = new List<ComboBoxItem>();
            comboBoxCameraItems.Add(new ComboBoxItem() { Content = Plugin.Resources.Strings.StringResources.AccessRequest_RelatedCamera, Tag = _relatedCameraTag });
            comboBoxCameraItems.Add(new ComboBoxItem() { Content = Plugin.Resources.Strings.StringResources.AccessRequest_SelectCamera, Tag = null });
            _cameraComboBox.ItemsSource = comboBoxCameraItems;

            List<ComboBoxItem> comboSpeakerBoxItems = new List<ComboBoxItem>();
            // The empty first entry carries _noSpeakerTag and turns speakers off; the last entry,
            // with a null Tag, opens the speaker picker.
            comboSpeakerBoxItems.Add(new ComboBoxItem() { Content = string.Empty, Tag = _noSpeakerTag });
            comboSpeakerBoxItems.Add(new ComboBoxItem() { Content = Plugin.Resources.Strings.StringResources.AccessRequest_CameraSpeaker, Tag = _cameraSpeakerTag });
            comboSpeakerBoxItems.Add(new ComboBoxItem() { Content = Plugin.Resources.Strings.StringResources.AccessRequest_SelectSpeaker, Tag = null });
            _speakerComboBox.ItemsSource = comboSpeakerBoxItems;

            List<ComboBoxItem> comboMicrophoneBoxItems = new List<ComboBoxItem>();
            comboMicrophoneBoxItems.Add(new ComboBoxItem() { Content = string.Empty, Tag = _noMicrophoneTag });
            comboMicrophoneBoxItems.Add(new ComboBoxItem() { Content = Plugin.Resources.Strings.StringResources.AccessRequest_CameraMicrophone, Tag = _cameraMicrophoneTag });
            comboMicrophoneBoxItems.Add(new ComboBoxItem() { Content = Plugin.Resources.Strings.StringResources.AccessRequest_SelectMicrophone, Tag = null });
            _microphoneComboBox.ItemsSource = comboMicrophoneBoxItems;

            List<ComboBoxItem> comboSoundAlertBoxItems = new List<ComboBoxItem>();
            comboSoundAlertBoxItems.Add(new ComboBoxItem() { Content = string.Empty, Tag = _noSoundAlertTag });
            // The first entry stands for no sound; the rest come from GetSoundConfigurationItems,
            // which may contact the server.
            foreach (SoundConfigurationItem configurationItem in GetSoundConfigurationItems())
            {
                comboSoundAlertBoxItems.Add(new ComboBoxItem() { Content = configurationItem.Name, Tag = configurationItem });
            }
            _soundAlertComboBox.ItemsSource = comboSoundAlertBoxItems;

            // Only the first stored camera id is used. Disabled cameras and an empty id list both
            // map to the related camera: for example, CamerasEnabled false reads back as the
            // related camera, and Close then saves CamerasEnabled true with an empty id list.
            if (_accessRequestRuleAction.CamerasEnabled)
            {
                if (_accessRequestRuleAction.CameraIds != null && _accessRequestRuleAction.CameraIds.Any())
                {
                    FQID cameraId = _accessRequestRuleAction.CameraIds.First();
                    // When the id no longer resolves, GetUnknownItem gives a placeholder named
                    // Device_Unknown if DRARIVELUtils.IsCorporate, so Close keeps the id.
                    // Otherwise it returns null, the text block keeps its previous text, and Close
                    // saves cameras as disabled.
                    _selectedCamera = Configuration.Instance.GetItem(cameraId);
                    if (_selectedCamera == null)
                    {
                        _selectedCamera = GetUnknownItem(cameraId);
                    }
                }
                else
                {
                    _selectedCamera = _relatedCameraTag;
                }
            }
            else
            {
                _selectedCamera = _relatedCameraTag;
            }

            // Speakers and microphones have three states. Disabled maps to the empty no-device
            // tag, enabled with no ids maps to the camera's own device tag, and enabled with an id
            // maps to that Item.
            if (_accessRequestRuleAction.SpeakersEnabled)
            {
                if (_accessRequestRuleAction.SpeakerIds != null && _accessRequestRuleAction.SpeakerIds.Any())
                {
                    FQID cameraId = _accessRequestRuleAction.SpeakerIds.First();
                    _selectedSpeaker = Configuration.Instance.GetItem(cameraId);
                    if (_selectedSpeaker == null)
                    {
                        _selectedSpeaker = GetUnknownItem(cameraId);
                    }
                }
                else
                {
                    _selectedSpeaker = _cameraSpeakerTag;
                }
            }
            else
            {
                _selectedSpeaker = _noSpeakerTag;
            }

            if (_accessRequestRuleAction.MicrophonesEnabled)
            {
                if (_accessRequestRuleAction.MicrophoneIds != null && _accessRequestRuleAction.MicrophoneIds.Any())
                {
                    FQID cameraId = _accessRequestRuleAction.MicrophoneIds.First();
                    _selectedMicrophone = Configuration.Instance.GetItem(cameraId);
                    if (_selectedMicrophone == null)
                    {
                        _selectedMicrophone = GetUnknownItem(cameraId);
                    }
                }
                else
                {
                    _selectedMicrophone = _cameraMicrophoneTag;
                }
            }
            else
            {
                _selectedMicrophone = _noMicrophoneTag;
            } 
           
            _selectedSoundAlert = _noSoundAlertTag;
            // A stored sound id is matched by Id against the combo items. If no built-in or server
            // sound has that id (for example, when the server call failed), the selection stays on
            // no sound, and Close then saves sound alerts as disabled.
            if (_accessRequestRuleAction.SoundAlertsEnabled && _accessRequestRuleAction.SoundAlertIds != null && _accessRequestRuleAction.SoundAlertIds.Any())
            {
                foreach (ComboBoxItem comboBoxItem in comboSoundAlertBoxItems)
                {
                    if (comboBoxItem.Tag is SoundConfigurationItem && ((SoundConfigurationItem)comboBoxItem.Tag).Id == _accessRequestRuleAction.SoundAlertIds.First())
                    {
                        _selectedSoundAlert = comboBoxItem.Tag;
                        break;
                    }
                }
            }

            // The commands list is handed to the child control, and Close reads it back from the
            // same control.
            _accessRequestActionCommandsUserControl.AccessControlSystemManager = _accessControlSystemManager;
            _accessRequestActionCommandsUserControl.Commands = _accessRequestRuleAction.Commands;

            // Fills the text blocks from the fields just set; the combo boxes themselves keep no
            // selection.
            UpdateSelectedTexts();
        }

        public void Close()
        {
            // Each device list is rebuilt from scratch, so ids read in Init only survive if still
            // selected. A sentinel selection enables the device with an empty list.
            List<FQID> cameraIds = new List<FQID>();
            if(_selectedCamera == null)
            {
                _accessRequestRuleAction.CamerasEnabled = false;
            }
            else
            {
                _accessRequestRuleAction.CamerasEnabled = true;
                if(_selectedCamera is Item)
                {
                    cameraIds.Add(((Item)_selectedCamera).FQID);
                }
            }
            _accessRequestRuleAction.CameraIds = cameraIds;

            List<FQID> speakerIds = new List<FQID>();
            // The null check covers an unresolved device from GetUnknownItem as well as the
            // explicit no-speaker entry.
            if (_selectedSpeaker == null || _selectedSpeaker == _noSpeakerTag)
            {
                _accessRequestRuleAction.SpeakersEnabled = false;
            }
            else
            {
                _accessRequestRuleAction.SpeakersEnabled = true;
                if (_selectedSpeaker is Item)
                {
                    speakerIds.Add(((Item)_selectedSpeaker).FQID);
                }
            }
            _accessRequestRuleAction.SpeakerIds = speakerIds;

            List<FQID> microphoneIds = new List<FQID>();
            if (_selectedMicrophone == null || _selectedMicrophone == _noMicrophoneTag)
            {
                _accessRequestRuleAction.MicrophonesEnabled = false;
            }
            else
            {
                _accessRequestRuleAction.MicrophonesEnabled = true;
                if (_selectedMicrophone is Item)
                {
                    microphoneIds.Add(((Item)_selectedMicrophone).FQID);
                }
            }
            _accessRequestRuleAction.MicrophoneIds = microphoneIds;

            List<Guid> soundAlertIds = new List<Guid>();
            if (_selectedSoundAlert == null || _selectedSoundAlert == _noSoundAlertTag)
            {
                _accessRequestRuleAction.SoundAlertsEnabled = false;
            }
            else
            {
                _accessRequestRuleAction.SoundAlertsEnabled = true;
                if (_selectedSoundAlert is SoundConfigurationItem)
                {
                    soundAlertIds.Add(((SoundConfigurationItem)_selectedSoundAlert).Id);
                }
            }
            _accessRequestRuleAction.SoundAlertIds = soundAlertIds;

            // Commands are always saved as enabled, whatever the child control holds.
            _accessRequestRuleAction.CommandsEnabled = true;
            _accessRequestRuleAction.Commands = _accessRequestActionCommandsUserControl.Commands;
        }

        /// <summary>
        /// Wraps an unresolved FQID in an Item named Device_Unknown only when
        /// DRARIVELUtils.IsCorporate is true; otherwise it returns null, which the caller keeps as
        /// the selection.
        /// </summary>
        private Item GetUnknownItem(FQID id)
        {
            if (DRARIVELUtils.IsCorporate)
            {
                return new Item(id, Plugin.Resources.Strings.StringResources.Device_Unknown);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A null Tag means the select-camera entry: it opens the picker, and a cancelled or
        /// rejected pick leaves the previous selection in place. Any other Tag is a sentinel and is
        /// stored as is.
        /// </summary>
        private void _cameraComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem selectedComboBoxItem = _cameraComboBox.SelectedItem as ComboBoxItem;
            if (selectedComboBoxItem != null)
            {
                if (selectedComboBoxItem.Tag == null)
                {
                    Item selectedItem = ShowItemPicker(Kind.Camera, Plugin.Resources.Strings.StringResources.AccessRequestActionUserControl_SelectCameraTitle);
                    if (selectedItem != null)
                    {
                        _selectedCamera = selectedItem;
                    }
                }
                else
                {
                    _selectedCamera = selectedComboBoxItem.Tag;
                }
            }
            UpdateSelectedTexts();
            // Clearing the selection lets the same entry, such as the picker entry, be chosen
            // again and fire this handler. The clear itself re-enters with SelectedItem null,
            // which only refreshes the texts.
            _cameraComboBox.SelectedItem = null;
        }

        private void _speakerComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem selectedComboBoxItem = _speakerComboBox.SelectedItem as ComboBoxItem;
            if (selectedComboBoxItem != null)
            {
                if (selectedComboBoxItem.Tag == null)
                {
                    Item selectedItem = ShowItemPicker(Kind.Speaker, Plugin.Resources.Strings.StringResources.AccessRequestActionUserControl_SelectSpeakerTitle);
                    if (selectedItem != null)
                    {
                        _selectedSpeaker = selectedItem;
                    }
                }
                else
                {
                    _selectedSpeaker = selectedComboBoxItem.Tag;
                }
            }
            UpdateSelectedTexts();
            _speakerComboBox.SelectedItem = null;
        }

        private void _microphoneComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem selectedComboBoxItem = _microphoneComboBox.SelectedItem as ComboBoxItem;
            if (selectedComboBoxItem != null)
            {
                if (selectedComboBoxItem.Tag == null)
                {
                    Item selectedItem = ShowItemPicker(Kind.Microphone, Plugin.Resources.Strings.StringResources.AccessRequestActionUserControl_SelectMicrophoneTitle);
                    if (selectedItem != null)
                    {
                        _selectedMicrophone = selectedItem;
                    }
                }
                else
                {
                    _selectedMicrophone = selectedComboBoxItem.Tag;
                }
            }
            UpdateSelectedTexts();
            _microphoneComboBox.SelectedItem = null;
        }

        private void _soundAlertComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem selectedComboBoxItem = _soundAlertComboBox.SelectedItem as ComboBoxItem;
            if (selectedComboBoxItem != null)
            {
                // Every sound entry has a non-null Tag, so no picker is involved; the Tag is
                // either _noSoundAlertTag or a SoundConfigurationItem.
                _selectedSoundAlert = selectedComboBoxItem.Tag;
            }
            UpdateSelectedTexts();
            _soundAlertComboBox.SelectedItem = null;
        }

        /// <summary>
        /// Text is only written for known kinds of selection, so a null selection leaves the
        /// previous text in place rather than clearing it.
        /// </summary>
        private void UpdateSelectedTexts()
        {
            if (_selectedCamera == _relatedCameraTag)
            {
                _selectedCameraTextBlock.Text = Plugin.Resources.Strings.StringResources.AccessRequest_RelatedCamera;
            }
            else if (_selectedCamera is Item)
            {
                _selectedCameraTextBlock.Text = ((Item)_selectedCamera).Name;
            }

            if (_selectedSpeaker == _noSpeakerTag)
            {
                _selectedSpeakerTextBlock.Text = string.Empty;
            }
            else if (_selectedSpeaker == _cameraSpeakerTag)
            {
                _selectedSpeakerTextBlock.Text = Plugin.Resources.Strings.StringResources.AccessRequest_CameraSpeaker;
            }
            else if (_selectedSpeaker is Item)
            {
                _selectedSpeakerTextBlock.Text = ((Item)_selectedSpeaker).Name;
            }

            if (_selectedMicrophone == _noMicrophoneTag)
            {
                _selectedMicrophoneTextBlock.Text = string.Empty;
            }
            else if (_selectedMicrophone == _cameraMicrophoneTag)
            {
                _selectedMicrophoneTextBlock.Text = Plugin.Resources.Strings.StringResources.AccessRequest_CameraMicrophone;
            }
            else if (_selectedMicrophone is Item)
            {
                _selectedMicrophoneTextBlock.Text = ((Item)_selectedMicrophone).Name;
            }

            if (_selectedSoundAlert == _noSoundAlertTag)
            {
                _selectedSoundAlertTextBlock.Text = string.Empty;
            }
            else if (_selectedSoundAlert is SoundConfigurationItem)
            {
                _selectedSoundAlertTextBlock.Text = ((SoundConfigurationItem)_selectedSoundAlert).Name;
            }
        }

        /// <summary>
        /// Returns null unless the dialog ends with OK and the picked item is of the requested kind
        /// and has FolderType.No, so folder nodes in the tree are never returned.
        /// </summary>
        public static Item ShowItemPicker(Guid kind, string title)
        {
            ItemPickerForm ipic = new ItemPickerForm();
            ipic.KindFilter = kind;
            ipic.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ipic.Init();
            // The title is set after Init here, while the category overload sets it before Init
            // and only when it is not blank.
            ipic.Text = title;
            ipic.ShowInTaskbar = false;
            if (ipic.ShowDialog() == System.Windows.Forms.DialogResult.OK && ipic.SelectedItem != null)
            {
                if (ipic.SelectedItem.FQID.Kind == kind && ipic.SelectedItem.FQID.FolderType == FolderType.No)
                    return ipic.SelectedItem;
            }
            return null;
        }

        /// <summary>
        /// Works like the kind overload but filters by category and accepts any non-folder item
        /// regardless of its kind.
        /// </summary>
        public static Item ShowItemPicker(Category category, string dialogTitle)
        {
            ItemPickerForm ipic = new ItemPickerForm();
            ipic.CategoryFilter = category;
            ipic.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            if (!string.IsNullOrWhiteSpace(dialogTitle))
            {
                ipic.Text = dialogTitle;
            }

            ipic.Init();
            ipic.ShowInTaskbar = false;
            if (ipic.ShowDialog() == System.Windows.Forms.DialogResult.OK && ipic.SelectedItem != null)
            {
                if (ipic.SelectedItem.FQID.FolderType == FolderType.No)
                    return ipic.SelectedItem;
            }
            return null;
        }

        /// <summary>
        /// Always returns the five built-in entries first, followed by any entries from the
        /// server's sound configuration.
        /// </summary>
        public static IEnumerable<SoundConfigurationItem> GetSoundConfigurationItems()
        {
            List<SoundConfigurationItem> soundConfigurationItems = new List<SoundConfigurationItem>();

            // Standard Windows sounds
            SoundConfigurationItem soundConfigurationItem = new SoundConfigurationItem();
            soundConfigurationItem.Name = Plugin.Resources.Strings.StringResources.Sound_WindowsAsterisk;
            // These fixed Ids are what Close stores in SoundAlertIds and what Init matches, so
            // changing one would make saved rules resolve to no sound.
            soundConfigurationItem.Id = Guid.Parse("7369ec94-aebd-461c-98c7-f316875b4b46");
            soundConfigurationItems.Add(soundConfigurationItem);

            soundConfigurationItem = new SoundConfigurationItem();
            soundConfigurationItem.Name = Plugin.Resources.Strings.StringResources.Sound_WindowsBeep;
            soundConfigurationItem.Id = Guid.Parse("e5e42849-5095-4e35-9ae9-745316cc0789");
            soundConfigurationItems.Add(soundConfigurationItem);

            soundConfigurationItem = new SoundConfigurationItem();
            soundConfigurationItem.Name = Plugin.Resources.Strings.StringResources.Sound_WindowsExclamation;
            soundConfigurationItem.Id = Guid.Parse("35f31ee4-b145-40c9-8df4-e094502bda36");
            soundConfigurationItems.Add(soundConfigurationItem);

            soundConfigurationItem = new SoundConfigurationItem();
            soundConfigurationItem.Name = Plugin.Resources.Strings.StringResources.Sound_WindowsHand;
            soundConfigurationItem.Id = Guid.Parse("10037f60-987d-4632-a70a-867dd78d060c");
            soundConfigurationItems.Add(soundConfigurationItem);

            soundConfigurationItem = new SoundConfigurationItem();
            soundConfigurationItem.Name = Plugin.Resources.Strings.StringResources.Sound_WindowsQuestion;
            soundConfigurationItem.Id = Guid.Parse("8125f132-6af2-4c77-a6dc-0b3607e66d18");
            soundConfigurationItems.Add(soundConfigurationItem);

            // Custom sounds from the server's sound configuration
            ConfigurationClientManager configurationClientManager = null;
            ConfigurationClient configurationClient = null;

            // Any failure while reaching the server is swallowed, so the result falls back to the
            // built-in sounds only. A null result from the server adds nothing.
            try
            {
                configurationClientManager = new ConfigurationClientManager();
                configurationClient = configurationClientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId);

                SoundConfigurationItem[] items = configurationClient.GetSoundConfiguration();
                if (items != null)
                {
                    soundConfigurationItems.AddRange(items);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Both clients are closed in finally, the client before the manager, and each only
                // if it was created before a failure.
                if (configurationClient != null)
                {
                    configurationClient.Close();
                }

                if (configurationClientManager != null)
                {
                    configurationClientManager.Close();
                }
            }

            return soundConfigurationItems;
        }
    }
}
