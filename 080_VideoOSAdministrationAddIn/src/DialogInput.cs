using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common.Controls;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Asks for one line of text (a patrolling profile's or a user-defined event's name) under the
    /// caller's title and prompt. OK stays disabled while the text, in upper case, is one of
    /// DuplicateNames (the callers add the names in upper case). The dialog has no designer:
    /// plain controls with literal button captions.
    /// </summary>
    public class DialogInput : HelpForm
    {
        private readonly TextBox txtInput = new TextBox { Width = 300 };
        private readonly Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };

        public DialogInput(string title, string displayText, string defaultInput)
        {
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            panel.Controls.AddRange(new Control[] { new Label { Text = displayText, AutoSize = true }, txtInput, btnOK, btnCancel });
            Controls.Add(panel);
            Text = title;
            txtInput.Text = defaultInput;
            txtInput.TextChanged += (s, e) => btnOK.Enabled = !DuplicateNames.Contains(Input.ToUpperInvariant());
            Shown += (s, e) => btnOK.Enabled = !DuplicateNames.Contains(Input.ToUpperInvariant());
            ClientSize = new Size(330, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public List<string> DuplicateNames { get; } = new List<string>();

        public string Input { get { return txtInput.Text.Trim(); } }

        public string HelpTopic { get { return helpTopic; } set { helpTopic = value; } }
    }
}
