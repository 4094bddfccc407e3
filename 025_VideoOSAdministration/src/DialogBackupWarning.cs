/*
 * Builds a small fixed-size modal confirmation dialog in code, with a message and OK/Cancel
 * buttons, titled with the application name. The buttons' DialogResult values give the result of
 * the dialog when it is shown with ShowDialog.
 */
using System.Windows.Forms;
using VideoOS.Common.Integration;

namespace VideoOS.Administration
{
    /// <summary>
    /// The warning before a configuration backup: OK goes on to choose the backup file, Cancel stops.
    /// </summary>
    internal class DialogBackupWarning : Form
    {
        public DialogBackupWarning()
        {
            Text = OemResources.Instance.Manager.ApplicationName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            // The label and button bounds below are laid out for this 360×110 client area.
            ClientSize = new System.Drawing.Size(360, 110);
            var text = new Label { Text = "Do you want to back up the configuration?", AutoSize = false, Bounds = new System.Drawing.Rectangle(12, 12, 336, 50) };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new System.Drawing.Rectangle(192, 72, 75, 25) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new System.Drawing.Rectangle(273, 72, 75, 25) };
            Controls.AddRange(new Control[] { text, ok, cancel });
            // Enter chooses OK and Escape chooses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
