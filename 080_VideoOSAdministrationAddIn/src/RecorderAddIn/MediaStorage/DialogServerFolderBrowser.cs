/*
 * Shows a FileSystemTree of a server's folders, loaded through the caller's IFileSystemLoader, and
 * returns the chosen folder in SelectedPath. The caller sets FileSystemLoader, SelectedPath,
 * ServerName and ShowNewFolderButton before showing the dialog, because OnLoad reads them once.
 * New folder asks for a name with DialogInput and creates it under the selected node; OK copies
 * the tree's current path back to SelectedPath.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn.RecorderAddIn.MediaStorage
{
    /// <summary>
    /// Picks a folder on a server (the storage and archive paths of a recording server) from a
    /// FileSystemTree over the caller's FileSystemLoader, opened at SelectedPath; optionally
    /// creates a new folder under the selected one. The dialog has no designer: plain controls
    /// with literal captions.
    /// </summary>
    public class DialogServerFolderBrowser : HelpForm
    {
        private readonly FileSystemTree tree = new FileSystemTree { Dock = DockStyle.Fill };
        private readonly Button btnNewFolder = new Button { Text = "New folder", AutoSize = true };

        public DialogServerFolderBrowser(string helpTopic)
        {
            this.helpTopic = helpTopic;
            Button btnOK = new Button { Text = "OK" };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            btnNewFolder.Click += btnNewFolder_Click;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK, btnNewFolder });
            Controls.Add(tree);
            Controls.Add(buttons);
            ClientSize = new Size(400, 450);
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            // Enter runs the same check as the OK button.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public IFileSystemLoader FileSystemLoader { get; set; }

        public string SelectedPath { get; set; }

        public string ServerName { get; set; }

        public bool ShowNewFolderButton { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            // The title, button visibility and tree are set after the base load, from properties
            // the caller has set by then.
            base.OnLoad(e);
            Text = string.Format(CultureInfo.CurrentCulture, FileSystemLoaderResources.ServerFolderBrowserTitleFormat, "Folder", ServerName);
            btnNewFolder.Visible = ShowNewFolderButton;
            // The tree opens at the path passed in, so reopening the dialog starts at the last
            // chosen folder.
            tree.Load(FileSystemLoader, SelectedPath);
        }

        private void btnNewFolder_Click(object sender, EventArgs e)
        {
            // The new folder needs a parent, so nothing is asked without a selected node.
            if (tree.CurrentSelectedNode == null)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, FileSystemLoaderResources.MsgBoxServerFolderBrowserNothingSelected, this);
                return;
            }
            using (var dialog = new DialogInput(btnNewFolder.Text, "Name:", string.Empty) { HelpTopic = helpTopic })
            {
                // A cancelled dialog or an empty name creates nothing.
                if (dialog.ShowDialog(this) != DialogResult.OK || dialog.Input.Length == 0)
                    return;
                try
                {
                    tree.CreateFolder(dialog.Input);
                }
                catch (ArgumentException ex)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (tree.CurrentSelectedNode == null)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, FileSystemLoaderResources.MsgBoxServerFolderBrowserNothingSelected, this);
                return;
            }
            // SelectedPath changes only here, so after Cancel it still holds the path the caller
            // passed in.
            SelectedPath = tree.CurrentPath;
            DialogResult = DialogResult.OK;
        }
    }
}
