#nullable disable

using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder
{
    /// <summary>
    /// File copier that copies files to the right destination based on ViewerFileMappings
    /// </summary>
    class ViewerFilesCopier
    {
        /// <summary>
        /// Volatile so a Cancel call from another thread is seen by the loop checks. The flag is
        /// never reset, so after a cancel this instance copies nothing more.
        /// </summary>
        private volatile bool _cancel;

        private int _progress;

        internal void CopyFiles(List<ViewerFileMapping> mappings, ViewerBuilder.UpdateProgressCallback progressChangedCallback)
        {
            _progress = 0;
            // Executables are held back and copied only after all other files. A cancel stops
            // before the next file, never in the middle of one.
            List<ViewerFileMapping> executableMappings = new List<ViewerFileMapping>(); // special list for executable files which needs to be copied last

            // copy all content except the executable file first
            int mappingCount = mappings.Count;
            for (int i = 0; i < mappingCount && _cancel == false; i++)
            {
                ViewerFileMapping mapping = mappings[i];
                string extension = Path.GetExtension(mapping.SourcePath);
                // The check ignores case, so ".EXE" is also held back.
                if (!extension.Equals(".exe", StringComparison.OrdinalIgnoreCase))
                {
                    CopyFiles(mapping, progressChangedCallback);
                }
                else
                {
                    executableMappings.Add(mapping);
                }
            }

            // now copy the executables which are needed to run the program
            int count = executableMappings.Count;
            for (int i = 0; i < count && _cancel == false; i++)
            {
                ViewerFileMapping mapping = executableMappings[i];
                CopyFiles(mapping, progressChangedCallback);
            }
        }

        /// <summary>
        /// The destination folder is created first because File.Copy cannot create missing
        /// directories.
        /// </summary>
        private void CopyFiles(ViewerFileMapping mapping, ViewerBuilder.UpdateProgressCallback progressChangedCallback)
        {
            // Ensure destination folder exists for file copy
            string destinationDirectory = Path.GetDirectoryName(mapping.DestinationPath);
            if (!Directory.Exists(destinationDirectory))
            {
                Directory.CreateDirectory(destinationDirectory);
            }

            // copy file
            string source = Path.GetFullPath(mapping.SourcePath);
            string destination = Path.GetFullPath(mapping.DestinationPath);
            // An existing destination file is kept, not overwritten, and it still counts toward
            // progress.
            if (!File.Exists(destination))
            {
                File.Copy(source, destination);
            }

            // report progress
            if (progressChangedCallback != null)
            {
                // Reports the running count including this file, so the third file reports 3.
                progressChangedCallback.Invoke(_progress + 1);
            }
            _progress++;
        }

        internal void Cancel()
        {
            _cancel = true;
        }
    }
}
