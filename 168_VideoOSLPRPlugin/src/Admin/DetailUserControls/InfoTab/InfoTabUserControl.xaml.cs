/*
 * Edits the general settings of a video source item: its enabled flag, its description and the LPR
 * server it belongs to, and shows the name of the linked camera. Init fills the controls from the
 * item. The checkbox and text handlers signal a change only when the value differs from the stored
 * config. The server button picks a new LPR server and keeps it pending until Apply writes the
 * enabled flag, the description and any new server id to the item. Validation refuses to enable a
 * disabled item when no video source license is available. No state is kept across reselection of
 * the tab.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using Constants = VideoOS.LPR.Common.Constants;
using ServerId = VideoOS.Platform.ServerId;

namespace VideoOS.LPR.Plugin.Admin.DetailUserControls.InfoTab
{
    public partial class InfoTabUserControl : IDetailUserControl
    {
        private PluginCommandClientWrapper _pluginCommandClientWrapper;
        private VideoSourceItem _videoSourceItem;
        private LicenseHandler _licenseHandler;
        /// <summary>
        /// Null means no server change is pending; set only by the server picker.
        /// </summary>
        private ServerId _newLprServerId;
        public event EventHandler ConfigurationChangedByUser = (param0, param1) => { };
        public event EventHandler ForceSaveConfiguration = (param0, param1) => { };

        public InfoTabUserControl()
        {
            InitializeComponent();
        }

        #region IDetailUserControl
        public UserControl WpfUserControl { get { return this; } }
        public bool ConfigurationChangesPending { get; set; }

        public void Init(PluginCommandClientWrapper pluginCommandClientWrapper, VideoSourceItem videoSourceItem, LicenseHandler licenseHandler, object state)
        {
            _pluginCommandClientWrapper = pluginCommandClientWrapper;
            _videoSourceItem = videoSourceItem;
            _licenseHandler = licenseHandler;

            // The lookup may return null, for example when no camera is linked, and the text box
            // then shows a placeholder.
            Item item = VideoOS.Platform.Configuration.Instance.GetItem(_videoSourceItem.Config.CameraFQID);

            _enableCheckBox.IsChecked = _videoSourceItem.Enabled; // Enabled - Note: This is a property on the VideoSourceItem, not in the underlying config class
            _cameraTextBox.Text = item != null ? item.Name : Strings.InfoTab_NoCameraSelectedText;
            _descriptionTextBox.Text = _videoSourceItem.Config.Description;
        }

        public object Close()
        {
            _videoSourceItem = null;
            // Returns no state, so the next Init always starts from the item's current values.
            return null;
        }

        public void ApplyConfigurationToLprCameraItem()
        {
            // Note: Enabled is a property on the VideoSourceItem, not in the underlying config class
            _videoSourceItem.Enabled = _enableCheckBox.IsChecked.GetValueOrDefault();
            _videoSourceItem.Config.Description = _descriptionTextBox.Text;

            // Both the server id and the parent id move to the new server, so the item counts as
            // belonging to it.
            if (_newLprServerId != null)
            {
                _videoSourceItem.FQID.ServerId = _newLprServerId;
                _videoSourceItem.FQID.ParentId = _newLprServerId.Id;
            }
        }

        public bool ValidateConfiguration()
        {
            // Only a switch from disabled to enabled needs a free license; an item that is already
            // enabled passes. Example: disabled, box checked, 0 licenses available gives the
            // message and false.
            if (!_videoSourceItem.Enabled)
            {
                if (_enableCheckBox.IsChecked.GetValueOrDefault() && _licenseHandler.VideoSourceLicenseAvailable < 1)
                {
                    MessageBox.Show(Strings.InfoTab_NoLicenseMessageBoxMessage, Strings.InfoTab_NoLicenseMessageBoxTitle);
                    return false;
                }
            }
            return true;
        }

        private void _enableCheckBox_OnCheckedChanged(object sender, RoutedEventArgs e)
        {
            // Compared with the config's stored Enabled value, so putting the box back to that
            // value raises nothing.
            if (_enableCheckBox.IsChecked.GetValueOrDefault() != _videoSourceItem.Config.Enabled)
                ConfigurationChangedByUser(this, e);
        }

        private void _descriptionTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // When the text equals the stored description, as right after Init, no change is
            // signalled.
            if (_descriptionTextBox.Text != _videoSourceItem.Config.Description)
                ConfigurationChangedByUser(this, e);
        }

        private void _changeServerButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The picker form is disposed when the block ends, whatever the dialog result.
            using (ItemPickerForm itemPickerForm = new ItemPickerForm())
            {
                itemPickerForm.ShowIcon = false;
                itemPickerForm.Text = Strings.LPRServerPickerCaption;
                itemPickerForm.TopLabel = string.Empty;
                itemPickerForm.KindFilter = Constants.LPRServerKind;
                itemPickerForm.Init(VideoOS.Platform.Configuration.Instance.GetItemsByKind(Constants.LPRServerKind), ItemHierarchy.SystemDefined);
                    
                // A change needs OK, a selected item and an FQID; anything else leaves a pending
                // server unchanged.
                if (itemPickerForm.ShowDialog() == System.Windows.Forms.DialogResult.OK && itemPickerForm.SelectedItem != null && itemPickerForm.SelectedItem.FQID != null)
                {
                    // Choosing the item's current server clears any earlier pending choice and
                    // raises no change event.
                    if (_videoSourceItem.FQID.ServerId.Id != itemPickerForm.SelectedItem.FQID.ServerId.Id)
                    {
                        _newLprServerId = itemPickerForm.SelectedItem.FQID.ServerId;
                        ConfigurationChangedByUser(this, e);
                    }
                    else
                        _newLprServerId = null;
                }
            }
        }
        #endregion
    }
}
