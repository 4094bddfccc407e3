using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common.Controls;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The frame of the rule pickers' selection dialogs: the dialog's content above OK and Cancel.
    /// These dialogs have no designer: plain controls with literal button captions (as DialogInput).
    /// </summary>
    public class DialogPickerBase : HelpForm
    {
        protected void SetContent(Control content, Size clientSize)
        {
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4) };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            content.Dock = DockStyle.Fill;
            Controls.Add(content);
            Controls.Add(buttons);
            ClientSize = clientSize;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
