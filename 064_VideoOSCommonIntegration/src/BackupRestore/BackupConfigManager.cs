using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Central manager of the backup process. 
    /// Calls each backup component to extract configuration. Handles progress events and abort.
    /// </summary>
    public class BackupConfigManager
    {
        /// <summary>
        /// Progress events read this status, so it has to be set before each phase reports.
        /// </summary>
        private VideoOS.Common.Integration.Command.BackupConfigActionStatus _currentActionStatus = VideoOS.Common.Integration.Command.BackupConfigActionStatus.NotStarted;
        private int _currentProgress = 0;
        /// <summary>
        /// This is replaced at each phase, and ReportComponentProgress reads whichever one is
        /// current.
        /// </summary>
        private ComponentListProgress _componentProgress; // used for progress

        /// <summary>
        /// Both flags are read and written only under lock(this), because AbortBackup can be called
        /// from another thread while Backup runs.
        /// </summary>
        private bool _backupIsActive = false;
        private bool _abortRequested = false;
        private IBackupConfigManagerExternalCommunication _backupConfigManagerExternalCommunication;

        /// <summary>
        /// Provides a way to access the logger.
        /// </summary>
        public ILog Logger { get; private set; }

        private List<IConfigBackup> _backupComponents = new List<IConfigBackup>();

        /// <summary>
        /// Event to report progress.  
        /// </summary>
        public event EventHandler<BackupProgressEventArgs> BackupProgress;

        /// <summary>
        /// Constructor which has the object responsible for external comunication as parameter.
        /// </summary>
        /// <param name="backupConfigManagerExternalCommunication">Handles communication with outside resources.</param>
        public BackupConfigManager(IBackupConfigManagerExternalCommunication backupConfigManagerExternalCommunication)
        {
            if(backupConfigManagerExternalCommunication == null)
            {
                throw new ArgumentNullException("backupConfigManagerExternalCommunication");
            }
            _backupIsActive = false;
            _abortRequested = false;
            _currentActionStatus = VideoOS.Common.Integration.Command.BackupConfigActionStatus.NotStarted;
            _currentProgress = 0;
            // The logger is taken once here; OnBackupProgress uses it to log handler failures.
            this.Logger = backupConfigManagerExternalCommunication.Logger;
            _backupConfigManagerExternalCommunication = backupConfigManagerExternalCommunication;
        }

        /// <summary>
        /// Adds a backup component to the list of components that will be handled during backup.
        /// </summary>
        /// <param name="backupComponent"></param>
        public void AddComponent(IConfigBackup backupComponent)
        {
            if(backupComponent == null)
            {
                throw new ArgumentNullException("backupComponent");
            }
            // Components run in the order they are added, for settings, validation and backup
            // alike.
            _backupComponents.Add(backupComponent);
        }

        /// <summary>
        /// Creates a backup of the configuration of the environment. The backup is issued by the backup client on the computer that should be backed up.
        /// </summary>
        /// <param name="backupPath">The path to the backup folder.</param>
        /// <returns>The result of the backup. This includes a list of created backup files</returns>
        public BackupConfigResultData Backup(string backupPath)
        {
            _currentActionStatus = VideoOS.Common.Integration.Command.BackupConfigActionStatus.NotStarted;

            BackupComponentResult backupComponentResult;
            List<string> createdFilesList = new List<string>();

            // Create settings to persist
            IList<RegisteredService> allRegisteredServices = _backupConfigManagerExternalCommunication.GetRegisteredServices;
            // The settings are built before the active check, so a call refused as already active
            // still queries the registered services.
            BackupConfigSettings settings = new BackupConfigSettings(System.Environment.MachineName, allRegisteredServices , new Dictionary<string, BackupConfigComponentSettings>());

            // The check and the set happen in one lock, so two concurrent Backup calls cannot both
            // start.
            lock(this)
            {
                if(_backupIsActive)
                {
                    return BackupConfigResultData.CreateFailedResult(VideoOS.Common.Integration.Command.BackupConfigError.BackupAlreadyActive);
                }
                _backupIsActive = true;
                // An abort left over from an earlier run is cleared so it cannot cancel this one.
                _abortRequested = false;
            }

            // Every return inside this try goes through finally, which clears _backupIsActive so a
            // later backup can start.
            try
            {
                ReportProgress(VideoOS.Common.Integration.Command.BackupConfigActionStatus.Validating, 0);

                // Check if backup folder exists
                if(! _backupConfigManagerExternalCommunication.DirectoryExists(backupPath))
                {
                    return BackupConfigResultData.CreateFailedResult(VideoOS.Common.Integration.Command.BackupConfigError.MissingBackupFolder, 
                                                                     "Backup folder doesn't exists",
                                                                     new string[] { backupPath }, null);
                }

                lock(this)
                {
                    if(_abortRequested)
                    {
                        return BackupConfigResultData.CreateAbortedResult();
                    }
                }
                
                // Empty the directory
                _backupConfigManagerExternalCommunication.DeleteFiles(backupPath);

                foreach(IConfigBackup backupComponent in _backupComponents)
                {
                    // Dictionary.Add throws on a duplicate ComponentName; the general catch then
                    // turns that into ExceptionOccurred.
                    settings.ComponentSettings.Add(backupComponent.ComponentName,
                        new BackupConfigComponentSettings(backupComponent.ComponentName, backupComponent.ConfigData()));
                }

                // Create settings file
                _backupConfigManagerExternalCommunication.WriteConfigToFile(settings, Path.Combine(backupPath, BackupResources.BackupSettingsFileName));
                // Only file names are collected, not full paths, because compression and deletion
                // resolve them against backupPath.
                createdFilesList.Add(BackupResources.BackupSettingsFileName);

                ReportProgress(20);
                // With 3 components the 20 points for this phase give 6 each, so per-component
                // progress tops out at 38, not 40. ComponentListProgress throws when no components
                // are registered.
                _componentProgress = new ComponentListProgress(_backupComponents.Count(), 20);
                foreach(IConfigBackup backupComponent in _backupComponents)
                {
                    // All components validate before any of them writes a backup, so one failing
                    // validation stops the run before backup files are made.
                    ValidationResult validationResult = backupComponent.ValidateForBackup(ReportComponentProgress, AbortRequested);
                    lock(this)
                    {
                        // Abort is checked only after the component call returns; a component that
                        // ignores the AbortRequested callback runs to the end first.
                        if(_abortRequested)
                        {
                            return BackupConfigResultData.CreateAbortedResult();
                        }
                    }
                    if(! validationResult.Success)
                    {
                        // The cast throws InvalidCastException if a component returns some other
                        // ValidationResult type; the general catch reports that as
                        // ExceptionOccurred.
                        return BackupConfigResultData.CreateFailedResult(((BackupValidationResult)validationResult).ValidationError,
                                                                         validationResult.EnglishErrorDescription,
                                                                         validationResult.ErrorParameters, null);
                    }
                    _componentProgress.NoofComponentsDone = _componentProgress.NoofComponentsDone + 1;
                }

                ReportProgress(VideoOS.Common.Integration.Command.BackupConfigActionStatus.CreatingBackup, 40);
                // Phase two covers 40 to 80 on the progress bar, with 40 points shared among the
                // components.
                _componentProgress = new ComponentListProgress(_backupComponents.Count(), 40);
                foreach(IConfigBackup backupComponent in _backupComponents)
                {
                    backupComponentResult = backupComponent.Backup(backupPath, ReportComponentProgress, AbortRequested);
                    lock(this)
                    {
                        if(_abortRequested)
                        {
                            return BackupConfigResultData.CreateAbortedResult();
                        }
                    }
                    if(! backupComponentResult.Success)
                    {
                        return BackupConfigResultData.CreateFailedResult(((BackupComponentResult)backupComponentResult).ComponentError,
                                                                         backupComponentResult.EnglishErrorDescription,
                                                                         backupComponentResult.ErrorParameters, backupComponentResult.Exception);
                    }
                    // AddRange throws on a successful result whose FilesHandled is null, which
                    // happens when a component passes null to CreateSuccessResult.
                    createdFilesList.AddRange(backupComponentResult.FilesHandled);
                    _componentProgress.NoofComponentsDone = _componentProgress.NoofComponentsDone + 1;
                }

                ReportProgress(VideoOS.Common.Integration.Command.BackupConfigActionStatus.CompressingBackupFiles, 80);
                // Compression counts as one item worth 20 points, for 80 to 100.
                _componentProgress = new ComponentListProgress(1, 20);

                // If backup files exists then compress and remove uncompressed files
                if(createdFilesList.Count > 0)
                {
                    // The settings file is always in the list, so the NoBackupFilesWereMade branch
                    // below is not reached on this path.
                    string archiveFile = _backupConfigManagerExternalCommunication.CompressFiles(backupPath,
                                             createdFilesList,
                                             ReportProgress,
                                             AbortRequested);

                    // The uncompressed files are deleted even after an abort during compression,
                    // so an aborted run leaves neither the loose files nor the archive.
                    _backupConfigManagerExternalCommunication.DeleteFiles(backupPath, createdFilesList);
                    createdFilesList.Clear();

                    // Check if we are done or should abort
                    if(_abortRequested)
                    {
                        string archivePath = Path.Combine(backupPath, archiveFile);
                        // Check if compressed file exists. If so delete it
                        if(File.Exists(archivePath))
                        {
                            File.Delete(archivePath);
                        }
                        return BackupConfigResultData.CreateAbortedResult();
                    }

                    // When we have a compressed file then only that file should be returned
                    createdFilesList.Add(archiveFile);
                }
                else
                {
                    return BackupConfigResultData.CreateFailedResult(VideoOS.Common.Integration.Command.BackupConfigError.NoBackupFilesWereMade);
                }

                // The backupPath folder now holds only the archive, and that one name is the whole
                // file list.
                ReportProgress(100);
                return BackupConfigResultData.CreateSuccessResult(createdFilesList);
            }

            catch(OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown instead of turned into a result, because
                // recovery is unlikely.
                throw; // can not do more normaly
            }
            catch(IOException ioe)
            {
                // IOException is caught before the general catch so file errors get their own
                // FileIOError code.
                return BackupConfigResultData.CreateFailedResult(VideoOS.Common.Integration.Command.BackupConfigError.FileIOError,
                                                                 ioe.Message,
                                                                 null, ioe);
            }

            catch(Exception e)
            {
                return BackupConfigResultData.CreateFailedResult(VideoOS.Common.Integration.Command.BackupConfigError.ExceptionOccurred,
                                                                 "Unexpected exception occurred during backup command.",
                                                                 null, e);
            }
            finally
            {
                lock(this)
                {
                    _backupIsActive = false;
                }
            }
        }

        /// <summary>
        /// Fast abort of to be used between batches of file handling.
        /// </summary>
        public bool AbortBackup()
        {
            lock(this)
            {
                if(_backupIsActive)
                {
                    _abortRequested = true;
                    return true;
                }
                // no backup active
                return false;
            }
        }

        /// <summary>
        /// Passed to components as a callback so they can poll for abort during long work.
        /// </summary>
        private bool AbortRequested()
        {
            lock(this)
            {
                return _abortRequested;
            }
        }

        /// <summary>
        /// Report the progress based on input percentage complete on current component task. This is forwarded to the right level of the progress bar during backup or restore by the <see cref="BackupConfigManager"/>.
        /// </summary>
        /// <param name="componentName">The name of the component reporting progress.</param>
        /// <param name="percentDone">Percentage progress on the current component task.</param>
        private void ReportComponentProgress(string componentName, int percentDone)
        {
            // Example: base 40, 2 of 4 components done at 10 points each, current component half
            // done gives 40 + 20 + 5 = 65.
            int currentProgress = _currentProgress + (_componentProgress.NoofComponentsDone * _componentProgress.PercentPerComponent) + Convert.ToInt32(_componentProgress.PercentPerComponent * percentDone / 100);

            BackupProgressEventArgs args = new BackupProgressEventArgs(_currentActionStatus, componentName, currentProgress);
            OnBackupProgress(args);
        }

        /// <summary>
        /// Report of the progress of the backup.
        /// </summary>
        /// <param name="currentProgress">The current progress in percent.</param>
        private void ReportProgress(int currentProgress)
        {
            // Storing the base here lets later component reports build on it.
            _currentProgress = currentProgress;
            BackupProgressEventArgs args = new BackupProgressEventArgs(_currentActionStatus, null, _currentProgress);
            OnBackupProgress(args);
        }

        /// <summary>
        /// Report of the progress of the backup.
        /// </summary>
        /// <param name="currentActionStatus">The task that is currently performed</param>
        /// <param name="currentProgress">The current progress in percent.</param>
        private void ReportProgress(VideoOS.Common.Integration.Command.BackupConfigActionStatus currentActionStatus, int currentProgress)
        {
            _currentActionStatus = currentActionStatus;
            _currentProgress = currentProgress;
            BackupProgressEventArgs args = new BackupProgressEventArgs(_currentActionStatus, null, _currentProgress);
            OnBackupProgress(args);
        }

        private void OnBackupProgress(BackupProgressEventArgs e)
        {
            // Copy to thread safe local variable
            EventHandler<BackupProgressEventArgs> backupProgress = BackupProgress;
            if(backupProgress != null)
            {
                try
                {
                    backupProgress(this, e);
                }
                catch(OutOfMemoryException)
                {
                    throw; // can not do more normaly
                }
                catch(Exception exc)
                {
                    // Let the caller know the backup failed
                    Logger.LogError("Exception occurred during the BackupProgress event: " + exc.Message);
                    // A failing subscriber is rethrown, so Backup catches it and the whole backup
                    // fails.
                    throw;
                }
            }
        }

        /// <summary>
        /// Helper class to calculate progress during each backup or restore item. 
        /// </summary>
        class ComponentListProgress
        {
            /// <summary>
            /// Total no of items to handle.
            /// </summary>
            public int NoofComponents { get; set; }

            /// <summary>
            /// No of items done.
            /// </summary>
            public int NoofComponentsDone { get; set; }

            /// <summary>
            /// Percentage of the item at the current level in the progress bar.
            /// </summary>
            public int PercentPerComponent { get; set; }

            /// <summary>
            /// The total number of percent for this list in the progress bar.
            /// </summary>
            public int PercentInTotal { get; set; }

            /// <summary>
            /// Constructor for ComponentListProgress.
            /// </summary>
            /// <param name="noofComponents">Total no of items to handle.</param>
            /// <param name="percentInTotal">Percentage of the item at the current level in the progress bar.</param>
            public ComponentListProgress(int noofComponents, int percentInTotal)
            {
                // Zero components would divide by zero in PercentPerComponent, so the count must
                // be positive.
                if(noofComponents <= 0)
                {
                    throw new ArgumentException("noofComponents must be positive");
                }
                if(percentInTotal <= 0)
                {
                    throw new ArgumentException("percentInTotal must be positive");
                }

                this.NoofComponents = noofComponents;
                this.NoofComponentsDone = 0;
                PercentInTotal = percentInTotal;
                // Integer division drops the remainder, for example 20 over 3 gives 6, so a phase
                // can end below its full share.
                PercentPerComponent = PercentInTotal / NoofComponents;
            }
        }
    }
}
