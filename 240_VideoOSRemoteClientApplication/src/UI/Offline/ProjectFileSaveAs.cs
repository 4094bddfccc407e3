using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Managers = VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Common;

namespace VideoOS.RemoteClient.Application.UI.Offline
{
    /// <summary>
    /// Create new offline project file.
    /// Displays dialog for choosing file name and location.
    /// </summary>
    internal class ProjectFileSaveAs
    {
        private const string _projectFileExtension = ".scp";
        private const string _fileFilterProjectFile = " (*.scp)|*.scp";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ProjectFileSaveAs()
        {
        }

        /// <summary>
        /// Get file name.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>True if file name OK, false if cancelled.</returns>
        public bool GetFileName(out string fileName)
        {
            // Starts in the folder of the open offline project, else the desktop.
            string initialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            Managers.FileManagers.FileManagerOffline fileManager = Application.ControllerManager.ApplicationController.FileManager as Managers.FileManagers.FileManagerOffline;
            if (fileManager != null && ! string.IsNullOrEmpty(fileManager.ProjectFileName))
            {
                initialDirectory = Path.GetDirectoryName(fileManager.ProjectFileName);
            }

            var fileSaveAs = new SaveFileDialog();
            fileSaveAs.InitialDirectory = initialDirectory;
            fileSaveAs.Title = Resources.Strings.ProjectFileSaveAsDialogTitle;
            fileSaveAs.Filter = Resources.Strings.ProjectFileDialogProjectFileFilterText + _fileFilterProjectFile;
            // Overwrite prompt is off because the code deliberately allows replacing an existing
            // project on Save As.
            fileSaveAs.OverwritePrompt = false;

            DialogResult result = fileSaveAs.ShowDialog();
            if (result == DialogResult.OK)
            {
                // In accordance with the design, for purpose of convenient saving existing projects with another password
                // we allow to override existing offline projects when "Save As..." is used.

                // Make sure we have the file extension
                fileName = fileSaveAs.FileName;
                // Case-insensitive check, so "a.SCP" is kept as is while "a.txt" becomes
                // "a.txt.scp".
                if (string.Compare(Path.GetExtension(fileName), _projectFileExtension, true, CultureInfo.InvariantCulture) != 0)
                {
                    fileName = fileName + _projectFileExtension;
                }

                return true;
            }

            // Cancel yields an empty name, never null.
            fileName = string.Empty;
            return false;
        }

        /// <summary>
        /// Validate name for file with offline project.
        /// </summary>
        /// <returns>True if name OK.</returns>
        private bool ValidateFileName()
        {
            return true;
        }
    }
}
