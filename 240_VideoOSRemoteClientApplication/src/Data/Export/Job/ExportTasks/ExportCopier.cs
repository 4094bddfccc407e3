using System;
using System.Linq;
using System.IO;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    /// <summary>
    /// This class is used to copy a folder
    /// </summary>
    internal class ExportCopier
    {
        /// <summary>
        /// The total is counted before copying starts so Progress has a fixed denominator.
        /// </summary>
        private int _numberOfFiles = 0;
        private int _numberOfMovedFiles = 0;

        /// <summary>
        /// Progress of the copy action
        /// </summary>
        public double Progress
        {
            // A fraction from 0 to 1, not a percentage, and 0 until files are counted. Example: 3
            // of 4 files copied gives 0.75.
            get
            {
                if (_numberOfFiles > 0)
                {
                    return _numberOfMovedFiles / (double)_numberOfFiles;
                }
                return 0;
            }
        }

        /// <summary>
        /// Does the copy Action
        /// </summary>
        /// <param name="sourcePath">Path to copy from</param>
        /// <param name="destinationPath">Path to copy to</param>
        /// <param name="excludeFolders">Array with the paths, inside the source path, to exclude in the copy action</param>
        public void CopyFiles(string sourcePath, string destinationPath, string[] excludeFolders)
        {
            // Count all files in the source folder
            CountFiles(sourcePath);

            // Actually do the copy action
            DoMove(sourcePath, destinationPath, excludeFolders);
        }

        private void CountFiles(string path)
        {
            foreach (var directory in Directory.GetDirectories(path))
            {
                CountFiles(directory);
            }

            _numberOfFiles += Directory.GetFiles(path).Length;
        }

        private void DoMove(string sourcePath, string destinationPath, string[] excludeFolders)
        {
            // Copy directories
            foreach (var directory in Directory.GetDirectories(sourcePath))
            {
                // Compared with full paths as Directory.GetDirectories returns them, so excluded
                // entries must be built on sourcePath. Exclusion applies at every depth.
                if (!excludeFolders.Contains(directory))
                {
                    string targetPath = Path.Combine(destinationPath, directory.Substring(directory.LastIndexOf(Path.DirectorySeparatorChar) + 1));
                    Directory.CreateDirectory(targetPath);
                    DoMove(directory, targetPath, excludeFolders);
                }
            }

            // Copy files
            foreach (var filepath in Directory.GetFiles(sourcePath))
            {
                string targetPath = Path.Combine(destinationPath, filepath.Substring(filepath.LastIndexOf(Path.DirectorySeparatorChar) + 1));
                // Without overwrite, this throws IOException if the target file already exists.
                File.Copy(filepath, targetPath);
                _numberOfMovedFiles++;
            }
        }
    }
}
