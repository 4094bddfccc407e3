using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn.LicensingAddIn
{
    /// <summary>
    /// Shows the online activation's privacy statement (rich text the caller sets through Rtf),
    /// read-only, with a Close button. The dialog has no designer: plain controls with a literal
    /// button caption.
    /// </summary>
    internal class PrivacyStatementDialog : Form
    {
        private readonly RichTextBox rtbStatement = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };

        public PrivacyStatementDialog()
        {
            Button btnClose = new Button { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(rtbStatement);
            Controls.Add(btnClose);
            ClientSize = new Size(500, 400);
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            AcceptButton = CancelButton = btnClose;
        }

        public string Rtf
        {
            get { return rtbStatement.Rtf; }
            set { rtbStatement.Rtf = value; }
        }
    }
}
