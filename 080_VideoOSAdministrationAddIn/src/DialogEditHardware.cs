using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.RecorderAddIn;
using VideoOS.Administration.AddIn.RecorderAddIn.EditHardware;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Edits a hardware's name, address and login (read-only for hardware behind a hosting server).
    /// Where the hardware manages its users and network settings, the device's own settings
    /// (UserControlEditDeviceSettings: its users, the password of the user the system logs in with,
    /// its network configuration) are edited below them; what the device takes is written back into
    /// these fields. OK saves through the caller's SaveChanges (null for what is unchanged). The
    /// dialog has no designer: plain controls with literal captions.
    /// </summary>
    public class DialogEditHardware : HelpForm
    {
        private readonly TextBox txtName = new TextBox { Width = 320, MaxLength = 256 };
        private readonly TextBox txtAddress = new TextBox { Width = 320 };
        private readonly TextBox txtUserName = new TextBox { Width = 320 };
        private readonly TextBox txtPassword = new TextBox { Width = 320, UseSystemPasswordChar = true };
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8), AutoScroll = true, WrapContents = false };
        private UserControlEditDeviceSettings deviceSettings;

        public DialogEditHardware()
        {
            Text = "Edit Hardware";
            ClientSize = new Size(560, 560);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(panel);
            CurrentUser = new HardwareUser();
        }

        public bool AllowEdit { get; set; }
        public string HardwareName { get; set; }
        public Guid HardwareId { get; set; }
        public Guid RecorderId { get; set; }
        public bool IsIcpOrDrarivelDriver { get; set; }
        public VmoClient VmoClient { get; set; }
        public int MinPasswordLength { get; set; }
        public int MaxPasswordLength { get; set; }
        public PasswordRequirements PasswordRequirements { get; set; }
        public bool IsHttpsEnabled { get; set; }
        public string HttpsPort { get; set; }
        public bool IsDeviceEditable { get; set; }
        public bool IsChangePasswordFeatureLicensed { get; set; }
        public bool HasViewPasswordPermission { get; set; }
        public Uri Address { get; set; }
        public HardwareUser CurrentUser { get; set; }
        public ReloadChangesCallback ReloadChanges { get; set; }
        public SaveChangesCallback SaveChanges { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            txtName.Text = HardwareName;
            txtAddress.Text = Address?.ToString();
            txtUserName.Text = CurrentUser.UserName;
            txtPassword.Text = CurrentUser.UserPassword;
            txtName.ReadOnly = txtAddress.ReadOnly = txtUserName.ReadOnly = txtPassword.ReadOnly = !AllowEdit;
            panel.Controls.AddRange(new Control[] { new Label { Text = "Name:", AutoSize = true }, txtName,
                new Label { Text = "Address:", AutoSize = true }, txtAddress,
                new Label { Text = "User name:", AutoSize = true }, txtUserName,
                new Label { Text = "Password:", AutoSize = true }, txtPassword });
            // The HTTPS state is shown where the hardware has the setting (the caller sets the port then).
            if (HttpsPort != null)
            {
                panel.Controls.Add(new Label { AutoSize = true, Text = EditHardwareResources.HTTPSStatusLabel + " " + (IsHttpsEnabled ? EditHardwareResources.StatusEnabled : EditHardwareResources.StatusDisabled) });
                panel.Controls.Add(new Label { AutoSize = true, Text = EditHardwareResources.HTTPSPortLabel + " " + HttpsPort });
            }
            if (IsDeviceEditable && AllowEdit)
            {
                deviceSettings = new UserControlEditDeviceSettings(VmoClient, IsChangePasswordFeatureLicensed, HasViewPasswordPermission)
                {
                    AllowEdit = AllowEdit,
                    HardwareId = HardwareId,
                    RecorderId = RecorderId,
                    MinPasswordLength = MinPasswordLength,
                    MaxPasswordLength = MaxPasswordLength,
                    PasswordRequirements = PasswordRequirements,
                    HardwareUrl = Address,
                    CurrentUser = new HardwareUser(CurrentUser),
                    SaveChanges = SaveChanges,
                    ReloadChanges = ReloadChanges,
                    // The device's data could not be read: nothing of it can be edited.
                    LoadCanceled = () => BeginInvoke(new Action(() => deviceSettings.Enabled = false)),
                };
                deviceSettings.OnSettingsChanged += DeviceSettings_OnSettingsChanged;
                panel.Controls.Add(deviceSettings);
            }
            else
            {
                panel.Controls.Add(new Label { AutoSize = true, MaximumSize = new Size(520, 0), Text = EditHardwareResources.WarningSomeFeaturesNotAvailable });
            }

            Button btnOK = new Button { Text = "OK" };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            panel.Controls.Add(btnOK);
            panel.Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            base.OnLoad(e);
        }

        private void DeviceSettings_OnSettingsChanged(object sender, EventArgs e)
        {
            // What the device has taken (a new login or a new address) is what the system uses now.
            HardwareSettingsChangedEventArgs args = e as HardwareSettingsChangedEventArgs;
            if (args?.NewUser != null)
            {
                CurrentUser = args.NewUser;
                txtUserName.Text = CurrentUser.UserName;
                txtPassword.Text = CurrentUser.UserPassword;
            }
            if (args?.NewHardwareUri != null)
            {
                Address = args.NewHardwareUri;
                txtAddress.Text = Address.ToString();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!AllowEdit)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            Uri address;
            if (!Uri.TryCreate(txtAddress.Text.Trim(), UriKind.Absolute, out address))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, EditHardwareResources.InlineInvalidFormatValidationMessage, this);
                txtAddress.Focus();
                return;
            }
            // The device's own pending change (the login's user and password) is applied first.
            if (deviceSettings != null && deviceSettings.HasPendingChanges() && !deviceSettings.Save())
                return;

            string name = txtName.Text.Trim();
            bool changed = name != HardwareName || address != Address || txtUserName.Text != CurrentUser.UserName || txtPassword.Text != CurrentUser.UserPassword;
            if (changed && !SaveChanges(name != HardwareName ? name : null, address != Address ? address : null,
                    txtUserName.Text != CurrentUser.UserName ? txtUserName.Text : null, txtPassword.Text != CurrentUser.UserPassword ? txtPassword.Text : null))
                return;
            DialogResult = DialogResult.OK;
        }
    }
}
