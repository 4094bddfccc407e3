/*
 * Shows a file-open dialog for picking an offline project file and returns the chosen path through
 * an out parameter. The dialog starts in the folder of the currently open offline project when the
 * application's file manager is the offline kind and has a project name; otherwise it starts on
 * the desktop.
 */
using Managers = VideoOS.RemoteClient.Application.Managers;
using System.IO;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Common;

namespace VideoOS.RemoteClient.Application.UI.Offline
{
    /// <summary>
    /// Displays dialog for selecting file with offline project.
    /// </summary>
    internal class ProjectFileOpen
    {
        private const string _fileFilterProjectFile = " (*.scp)|*.scp";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ProjectFileOpen()
        {
        }

        /// <summary>
        /// Get file name.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>True if file name OK, false if cancelled.</returns>
        public bool GetFileName(out string fileName)
        {
            string initialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            // The as-cast gives null when the active file manager is not the offline one, which
            // leaves the desktop as the start folder.
            Managers.FileManagers.FileManagerOffline fileManager = Application.ControllerManager.ApplicationController.FileManager as Managers.FileManagers.FileManagerOffline;
            if (fileManager != null && ! string.IsNullOrEmpty(fileManager.ProjectFileName))
            {
                initialDirectory = Path.GetDirectoryName(fileManager.ProjectFileName);
            }

            var fileOpen = new OpenFileDialog();
            fileOpen.InitialDirectory = initialDirectory;
            fileOpen.Title = Resources.Strings.ProjectFileOpenDialogTitle;
            // The localized label goes in front of the fixed filter, so the pair reads "label
            // (*.scp)|*.scp".
            fileOpen.Filter = Resources.Strings.ProjectFileDialogProjectFileFilterText + _fileFilterProjectFile;

            DialogResult result = fileOpen.ShowDialog();
            if (result == DialogResult.OK)
            {
                fileName = fileOpen.FileName;
                return true;
            }

            // On cancel the out value is an empty string, never null.
            fileName = string.Empty;
            return false;
        }
    }
}
