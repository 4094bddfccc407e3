/*
 * Builds a small dialog in code that edits one entry kept in two dictionaries owned by the parent
 * AlertPropertiesControlForm. Path maps a tool name to a program path, and ConfArgs maps the same
 * name to its arguments. In Edit mode the constructor fills the boxes from the parent's Selected
 * entry. OkButton_Click validates the input, writes both dictionaries under the trimmed name,
 * refreshes the parent through updatePathBox and then sets Selected.
 */
using System;
using System.Windows.Forms;
using VideoOS.RemoteClient.Plugin.Alert;

namespace ConfigureButton
{
    /// <summary>
    /// Adds ("Add") or edits ("Edit", the selected one) a configuration tool of the alert properties
    /// panel: its name, the program to start and the program's arguments. OK writes it to the
    /// panel's lists, selects it and has the panel save them to the view item.
    /// </summary>
    public class setupConfigurationForm : Form
    {
        private readonly AlertPropertiesControlForm _parent;
        private readonly string _mode;
        /// <summary>
        /// Holds the key of the entry being edited. It is set only in Edit mode when Selected is a
        /// key of Path, and stays null otherwise, so OK then behaves like an add.
        /// </summary>
        private readonly string _editedName;
        private readonly TextBox _nameBox = new TextBox { Width = 300 };
        private readonly TextBox _pathBox = new TextBox { Width = 300 };
        private readonly TextBox _argumentsBox = new TextBox { Width = 300 };

        public setupConfigurationForm(AlertPropertiesControlForm parent, string mode)
        {
            _parent = parent;
            _mode = mode;
            Text = mode;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Button browseButton = new Button { Text = "..." };
            Button okButton = new Button { Text = "OK" };
            Button cancelButton = new Button { Text = "Cancel" };
            browseButton.Click += BrowseButton_Click;
            okButton.Click += OkButton_Click;
            cancelButton.Click += (s, e) => Close();
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            panel.Controls.AddRange(new Control[] { new Label { Text = "Name" }, _nameBox, new Label { Text = "Path" }, _pathBox, browseButton,
                new Label { Text = "Arguments" }, _argumentsBox, okButton, cancelButton });
            Controls.Add(panel);

            // When Selected is not a key of Path, Edit opens with empty boxes. ConfArgs may lack
            // the name, which gives empty arguments instead of a KeyNotFoundException.
            if (mode == "Edit" && parent.Path.ContainsKey(parent.Selected))
            {
                _editedName = parent.Selected;
                _nameBox.Text = _editedName;
                _pathBox.Text = parent.Path[_editedName];
                string arguments;
                _argumentsBox.Text = parent.ConfArgs.TryGetValue(_editedName, out arguments) ? arguments : "";
            }
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    _pathBox.Text = dialog.FileName;
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            string name = _nameBox.Text.Trim();
            // Name and path must be non-blank. Otherwise the click does nothing and the dialog
            // stays open.
            if (name == "" || _pathBox.Text.Trim() == "")
                return;
            // A rename first removes the old key from both dictionaries. For example, renaming "A"
            // to "B" leaves only "B"; without this step "A" would remain next to it. Adding or
            // renaming to a name that already exists overwrites that entry.
            if (_mode == "Edit" && _editedName != null && _editedName != name)
            {
                _parent.Path.Remove(_editedName);
                _parent.ConfArgs.Remove(_editedName);
            }
            _parent.Path[name] = _pathBox.Text.Trim();
            // Arguments are stored as typed, without trimming, unlike the name and the path.
            _parent.ConfArgs[name] = _argumentsBox.Text;
            _parent.updatePathBox();
            _parent.Selected = name;
            Close();
        }
    }
}
