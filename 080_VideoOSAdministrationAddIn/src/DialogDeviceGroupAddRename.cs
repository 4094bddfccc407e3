using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using Character = VideoOS.Common.Utilities.Character;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Asks for the name, description and automatic membership of new devices of a new device
    /// group; the caller creates the group. Illegal characters in the name are refused as the
    /// group's info page refuses them. The dialog has no designer: plain controls with literal
    /// captions.
    /// </summary>
    public class DialogDeviceGroupAddRename : HelpForm
    {
        private readonly TextBox txtName = new TextBox { MaxLength = 256 };
        private readonly TextBox txtDescription = new TextBox { Multiline = true, Height = 60 };
        private readonly CheckBox chkAutoAddNew = new CheckBox { Text = "Add new devices to this group automatically", AutoSize = true };

        public DialogDeviceGroupAddRename()
        {
            Button btnOK = new Button { Text = "OK" };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            txtName.Width = txtDescription.Width = 300;
            panel.Controls.AddRange(new Control[] { new Label { Text = "Name:", AutoSize = true }, txtName,
                new Label { Text = "Description:", AutoSize = true }, txtDescription, chkAutoAddNew, btnOK, btnCancel });
            Controls.Add(panel);
            ClientSize = new Size(330, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public string DeviceGroupName { get { return txtName.Text.Trim(); } set { txtName.Text = value; } }

        public string DeviceGroupDescription { get { return txtDescription.Text; } }

        public bool AutoAddNew { get { return chkAutoAddNew.Checked; } }

        /// <summary>Set by the caller for a group whose members a user manages; kept for it.</summary>
        public bool IsUserControlled { get; set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (Character.HasIllegalCharacters(txtName.Text))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MessageBoxIllegalCharacterInName, this);
                txtName.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
