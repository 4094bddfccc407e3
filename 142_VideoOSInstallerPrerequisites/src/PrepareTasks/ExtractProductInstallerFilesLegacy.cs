using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using VideoOS.Installer.Common.Exceptions;
using VideoOS.Installer.Core;
using VideoOS.SoftwareManager.Core.Cab;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Prerequisites.Log;
using VideoOS.Installer.Prerequisites.Properties;

namespace VideoOS.Installer.Prerequisites.PrepareTasks
{
    /// <summary>
    /// Installer task that copies selected files out of an older product installer package into the
    /// target folder. Every path through DoRun that does not throw ends with a silent success.
    /// </summary>
    public class ExtractProductInstallerFilesLegacy : InstallerTask
    {
        private readonly string _productInstallerFile;
        private readonly CabHandler _cabHandler;

        private readonly List<string> _fileNamesToExtract;

        public ExtractProductInstallerFilesLegacy(string targetDir, string productInstallerFile, List<string> fileNames, string displayName) : base()
        {
            _cabHandler = new CabHandler();
            TargetDir = targetDir;
            DisplayName = displayName;
            _fileNamesToExtract = fileNames;
            _productInstallerFile = productInstallerFile;
        }

        #region Implementation of Task

        public override bool RunInHardwareManufacturerMode
        {
            get { return true; }
        }

        public override bool RunInFinalizeMode
        {
            get { return false; }
        }

        /// <summary>
        /// Method that execute the main functionlity for the task. (Where the action of the task happens)
        /// </summary>
        protected override void DoRun()
        {
            // Formatting with no arguments leaves any placeholder in the resource text unfilled.
            Message = string.Format(Resources.Message_Unpacking, Array.Empty<object>());
            // Observers are notified once with a maximum of 1, then the maximum drops back to 0
            // while the extraction runs.
            MaximumProgress = 1;
            NotifyObservers();
            MaximumProgress = 0;
            try
            {
                // A fresh randomly named folder under the temp path, so earlier runs cannot leave
                // files that get mixed into this one.
                var unpackLocation = GetTemporaryDirectory();

                // ProductInstallerFile was already copied into target directory when downloading the installer files.
                LogManager.Write(string.Format(LogStrings.ExtractingFromProductInstaller, _productInstallerFile, TargetDir));
                // A CabException here is logged and swallowed, so the copy loop below still runs
                // and fails on the first missing file.
                ExtractFiles(unpackLocation);

                // Each entry is a path relative to the archive root. Its folder structure is
                // recreated under TargetDir, and existing files are overwritten.
                foreach (var fileName in _fileNamesToExtract)
                {
                    // For a bare file name, GetDirectoryName returns an empty string and the
                    // combined path is TargetDir itself.
                    var directoryPath = Path.Combine(TargetDir, Path.GetDirectoryName(fileName));
                    if (!Directory.Exists(directoryPath))
                    {
                        Directory.CreateDirectory(directoryPath);
                    }
                    File.Copy(Path.Combine(unpackLocation, fileName), Path.Combine(TargetDir, fileName), true);
                }

                // Remove all attributes as some were set to readonly for some reason by CabInterface.
                try
                {
                    // Attributes are reset before the recursive delete, because Directory.Delete
                    // fails on read-only files.
                    SetNormalAttributes(unpackLocation);
                    Directory.Delete(unpackLocation, true);
                }
                catch (Exception ex)
                {
                    // Failing to clean up the temp folder is only a warning. The copied files are
                    // already in place.
                    LogManager.Write(ex.TypeAndMessage(), TraceEventType.Warning);
                }
            }
            catch (ArithmeticException ex)
            {
                // The progress maximum is restored before rethrowing, so no indeterminate bar is
                // left on screen.
                MaximumProgress = 1;
                throw new FileExtractException("Error extracting product installer files. See inner exception.", () => Resources.ErrorExtractingInstallerFiles, ex);
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing extracted file, is logged as an error and
                // reported as an extraction failure.
                LogManager.Write(string.Format("CabHandler warning: {0}", ex.TypeAndMessage()), TraceEventType.Error);
                MaximumProgress = 1;
                throw new FileExtractException("Error extracting product installer files. See inner exception.", () => Resources.ErrorExtractingInstallerFiles, ex);
            }

            MaximumProgress = 1;
            _result = TaskResult.Success;
            Status = TaskStatus.Completed;
        }

        /// <summary>
        /// Recursively sets every file below currentDir to Normal. Only files are changed, not the
        /// folders themselves. A missing folder does nothing.
        /// </summary>
        private void SetNormalAttributes(string currentDir)
        {
            if (Directory.Exists(currentDir))
            {
                var directories = Directory.GetDirectories(currentDir);
                foreach (var d in directories)
                {
                    SetNormalAttributes(d);
                }
                var inside = Directory.GetFiles(currentDir);
                foreach (var f in inside)
                {
                    File.SetAttributes(f, FileAttributes.Normal);
                }
            }            
        }

        private string GetTemporaryDirectory()
        {
            var tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempDirectory);
            return tempDirectory;
        }

        /// <summary>
        /// Extracts files from product installer for backwards compatibility
        /// </summary>
        /// <param name="tempDir"></param>
        private void ExtractFiles(string tempDir)
        {
            try
            {
                // The installer package is read from TargetDir, not from its source location.
                _cabHandler.ExtractInstallerFiles(Path.Combine(TargetDir, _productInstallerFile), tempDir);
            }
            catch (CabException)
            {
                LogManager.Write(string.Format(LogStrings.Message_ExtractingFailed, DisplayName));
            }
        }

        /// <summary>
        /// Method that do any work after the main functionality have been exectuted. Like stopping the running progressbar. (Like in case of Unpacking if its fast, it is just about getting rid of the notification the next step there will be one anyway)
        /// </summary>
        protected override void PostRun()
        {
        }

        /// <summary>
        /// Method that do any pre work before DoRun occurs. Like showing progressbar so the user know something is happening (Like in case of Unpacking it occurs before).
        /// </summary>
        protected override void PreRun()
        {
            // A maximum of 0 together with a current value of 0 resets the progress before DoRun
            // starts.
            CurrentProgress = 0;
            MaximumProgress = 0;
            NotifyObservers();
        }

        #endregion Implementation of Task
    }
}
