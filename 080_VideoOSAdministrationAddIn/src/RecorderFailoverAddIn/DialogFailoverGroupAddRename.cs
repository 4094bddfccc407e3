using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn.RecorderFailoverAddIn
{
    /// <summary>
    /// Asks for the name and description of a new failover group; the caller creates the group.
    /// The name is checked as the group's info page checks it (unique ignoring case, 1-256
    /// characters trimmed). The dialog has no designer: plain controls with literal captions.
    /// </summary>
    public class DialogFailoverGroupAddRename : HelpForm
    {
        private readonly TextBox txtName = new TextBox { MaxLength = 256 };
        private readonly TextBox txtDescription = new TextBox { Multiline = true, Height = 60 };

        public DialogFailoverGroupAddRename()
        {
            Button btnOK = new Button { Text = "OK" };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            txtName.Width = txtDescription.Width = 300;
            panel.Controls.AddRange(new Control[] { new Label { Text = "Name:", AutoSize = true }, txtName,
                new Label { Text = "Description:", AutoSize = true }, txtDescription, btnOK, btnCancel });
            Controls.Add(panel);
            ClientSize = new Size(330, 230);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public string FailoverGroupName { get { return txtName.Text.Trim(); } set { txtName.Text = value; } }

        public string FailoverGroupDescription { get { return txtDescription.Text.Trim(); } }

        /// <summary>Set by the caller for a group that users manage; kept for it.</summary>
        public bool IsUserControlled { get; set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string message = null;
            foreach (FailoverServerGroup failoverServerGroup in StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups)
            {
                if (string.Equals(failoverServerGroup.Name, FailoverGroupName, StringComparison.OrdinalIgnoreCase))
                    message = string.Format(CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxInvalidFailoverGroupNameEqual, FailoverGroupName);
            }
            if (FailoverGroupName.Length > 256)
                message = Properties.AddInResources.MsgBoxInvalidFailoverGroupNameToLong;
            if (FailoverGroupName.Length == 0)
                message = Properties.AddInResources.MsgBoxInvalidFailoverGroupNameToShort;
            if (message != null)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
                txtName.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
