using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common.Controls;

namespace VideoOS.Administration.AddIn.BasicInformation
{
    /// <summary>
    /// Edits one list of the site information (address, admins, additional information): one row a
    /// tag and its value, rows added and deleted in the grid. Settings holds the rows in their order,
    /// each under the id it was given (a new row under a new Guid), as UserControlBasicInformationAddIn
    /// saves them. The dialog has no designer: plain controls with BasicInfoResources' texts.
    /// </summary>
    public class EditBasicInformation : HelpForm
    {
        public enum BasicInfoType
        {
            Address,
            Admin,
            AdditionalInfo
        }

        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        public EditBasicInformation(Dictionary<string, TagValue> settings, BasicInfoType type)
        {
            Text = type == BasicInfoType.Address ? BasicInfoResources.Tag_Address : type == BasicInfoType.AdditionalInfo ? BasicInfoResources.Tag_AdditionalInfo : "Admin";
            grid.Columns.Add("Tag", BasicInfoResources.BasicInfoGrid_Tag);
            grid.Columns.Add("Value", BasicInfoResources.BasicInfoGrid_Value);
            foreach (KeyValuePair<string, TagValue> kv in settings)
            {
                grid.Rows[grid.Rows.Add(kv.Value.Tag, kv.Value.Value)].Tag = kv.Key;
            }
            Button btnOK = new Button { Text = "OK" };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            Controls.Add(grid);
            Controls.Add(buttons);
            ClientSize = new Size(500, 300);
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public Dictionary<string, TagValue> Settings { get; private set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            grid.EndEdit();
            var settings = new Dictionary<string, TagValue>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                    continue;
                string tag = row.Cells[0].Value as string;
                string value = row.Cells[1].Value as string;
                if (string.IsNullOrEmpty(tag) || string.IsNullOrEmpty(value))
                {
                    MessageBox.Show(this, BasicInfoResources.MsgBoxMissingInformation, BasicInfoResources.Missing_Information, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                settings[row.Tag as string ?? Guid.NewGuid().ToString()] = new TagValue { Tag = tag, Value = value };
            }
            Settings = settings;
            DialogResult = DialogResult.OK;
        }
    }
}
