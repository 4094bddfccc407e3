/*
 * Builds the command-line help dialog in code. A caption label sits on top, a two-column list of
 * options and descriptions fills the middle, and an OK button sits below. Callers set the caption
 * and add the rows before showing the dialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Installer.Bootstrapper
{
    /// <summary>
    /// The dialog that lists the installer's command-line options: a caption, then one row per
    /// option with its description.
    /// </summary>
    public class MessageCommandLineHelp : Form
    {
        private readonly Label _labelCaption;
        private readonly ListView _listViewOptions;

        public MessageCommandLineHelp()
        {
            Text = "Installer";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(760, 480);
            MinimizeBox = false;
            MaximizeBox = false;

            _labelCaption = new Label { Name = "labelCaption", Dock = DockStyle.Top, Height = 44, Padding = new Padding(8) };
            _listViewOptions = new ListView
            {
                Name = "listViewOptions",
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                HeaderStyle = ColumnHeaderStyle.None
            };
            _listViewOptions.Columns.Add("Option", 280);
            _listViewOptions.Columns.Add("Description", 460);
            var buttonOk = new Button { Name = "buttonOk", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Height = 30 };
            // The single button is both the accept and the cancel button, so Enter and Escape both
            // close the dialog with DialogResult.OK.
            AcceptButton = buttonOk;
            CancelButton = buttonOk;

            // Docking lays controls out from the last added backwards. The label takes the top and
            // the button the bottom, and then the list, added first, fills what remains.
            Controls.Add(_listViewOptions);
            Controls.Add(buttonOk);
            Controls.Add(_labelCaption);
        }

        public void SetCaption(string caption)
        {
            _labelCaption.Text = caption;
        }

        /// <summary>
        /// Adds an option and its description as a row.
        /// </summary>
        public void AddLines(string option, string description)
        {
            // The option becomes the item's text in the first column, and the description becomes
            // its subitem in the second.
            _listViewOptions.Items.Add(new ListViewItem(new[] { option, description }));
        }
    }
}
