using System;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// A dialog of labelled input fields with OK and Cancel: the add and edit dialogs of the options
    /// dialog's external IDPs, registered claims, redirect URIs and audio messages, and the address
    /// input, whose forms the source lacks. A field is labelled with the name of what it sets. OK
    /// closes the dialog only when <see cref="Validation"/> passes.
    /// </summary>
    public class DialogInputFields : HelpForm
    {
        private readonly TableLayoutPanel _fields = new TableLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, ColumnCount = 3 };

        /// <summary>False keeps the dialog open (after a <see cref="Warn"/>).</summary>
        public Func<bool> Validation { get; set; }

        public DialogInputFields(string caption)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Button ok = new Button { Text = DialogResult.OK.ToString(), DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = DialogResult.Cancel.ToString(), DialogResult = DialogResult.Cancel };
            ok.Click += OnOK;
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(_fields);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>Adds a row of a label and its controls.</summary>
        public void AddRow(string label, params Control[] controls)
        {
            _fields.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            foreach (Control control in controls)
                _fields.Controls.Add(control);
            _fields.SetColumnSpan(controls[controls.Length - 1], 3 - controls.Length);
        }

        public TextBox AddText(string label, string text, bool multiline = false)
        {
            TextBox textBox = new TextBox { Text = text ?? string.Empty, Width = 300, Multiline = multiline, Height = multiline ? 80 : 20, ScrollBars = multiline ? ScrollBars.Vertical : ScrollBars.None };
            AddRow(label, textBox);
            return textBox;
        }

        public CheckBox AddCheck(string label, bool check)
        {
            CheckBox checkBox = new CheckBox { Checked = check };
            AddRow(label, checkBox);
            return checkBox;
        }

        /// <summary>Shows why the input is refused; false.</summary>
        public bool Warn(string message)
        {
            Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, message, this);
            return false;
        }

        private void OnOK(object sender, EventArgs e)
        {
            if (Validation != null && !Validation())
                DialogResult = DialogResult.None;
        }
    }
}
