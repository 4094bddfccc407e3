using System;
using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Utilities;
using Character = VideoOS.Common.Utilities.Character;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The info page of a device group selected in the devices screen: its name and description.
    /// A built-in group's texts are resource keys and are shown, not edited.
    /// </summary>
    public partial class UserControlDeviceGroupInfo : TabPluginUserControlRecorder
    {
        private DeviceGroup _deviceGroup;

        private bool _loading;

        private const string id = "DeviceGroupInfo";

        public override string ID => id;

        public UserControlDeviceGroupInfo()
        {
            InitializeComponent();
        }

        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            // A selected group comes with the devices under it; only one group shows the page.
            if (deviceGroups == null || deviceGroups.Length != 1)
                return false;
            _deviceGroup = deviceGroups[0];
            return base.AcceptControls(devices, hardware, recorders, deviceGroups);
        }

        public override void Activate()
        {
            RefreshData();
        }

        public override void RefreshData()
        {
            _loading = true;
            txtName.Text = _deviceGroup.Name;
            txtDescription.Text = _deviceGroup.Description;
            txtName.ReadOnly = _deviceGroup.BuiltIn;
            txtDescription.ReadOnly = _deviceGroup.BuiltIn;
            _loading = false;
        }

        public override bool ValidateAndSave()
        {
            if (_deviceGroup == null || _deviceGroup.BuiltIn)
                return true;

            if (Character.HasIllegalCharacters(txtName.Text))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MessageBoxIllegalCharacterInName, this);
                txtName.Focus();
                return false;
            }
            // An empty name keeps the stored one.
            if (txtName.Text.Trim().Length > 0)
                _deviceGroup.Name = txtName.Text.Trim();
            _deviceGroup.Description = txtDescription.Text;
            return true;
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (!_loading)
            {
                SetDirty();
            }
        }
    }
}
