using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// Valid values for delegate call BackupProgress that acts as an event
    /// </summary>
    public class BackupProgressEventArgs : EventArgs
    {

        /// <summary>
        /// The type of status the backup reports
        /// </summary>
        public BackupConfigManager.BackupConfigActionStatus ActionStatus { get; private set; }

        /// <summary>
        /// Which component is reporting
        /// </summary>
        public string ComponentName { get; private set; }


        /// <summary>
        /// How many % out of the current action is done.
        /// </summary>
        public int CurrentActionProgress { get; private set; }

        /// <summary>
        /// Constructor; create backup progrss event arguments.
        /// </summary>
        /// <param name="status">The action status.</param>
        /// <param name="componentName">The component that is reporting the status. May be null.</param>
        /// <param name="currentActionProgress">The total progress for the current action in percent.</param>
        public BackupProgressEventArgs(BackupConfigManager.BackupConfigActionStatus status, string componentName, int currentActionProgress)
        {
            // CurrentActionProgress is an overall percentage across all phases, not a per-phase
            // one. See the progress math in BackupConfigManager.
            this.ActionStatus = status;
            this.ComponentName = componentName;
            this.CurrentActionProgress = currentActionProgress;
        }
    }

    /// <summary>
    /// The manager with responsibility to backup all vms server,management server, LPR, etc config.
    /// </summary>
    public class BackupConfigManager
    {
        /// <summary>
        /// Only the Backup thread writes these progress fields, without locking. Only the active
        /// and abort flags are guarded by lock(this).
        /// </summary>
        private BackupConfigActionStatus _currentActionStatus;
        private int _currentProgress;
        private ComponentListProgress _componentProgress;
        /// <summary>
        /// Components run in the order they were added, for settings, validation and backup alike.
        /// </summary>
        private List<IConfigBackup> _backupComponents = new List<IConfigBackup>();
        private bool _backupIsActive;
        private bool _abortRequested;
        private readonly IBackupConfigManagerExternalCommunication _backupConfigManagerExternalCommunication;

        /// <summary>
        /// The logger used by the backup config manager.
        /// </summary>
        public ILog Logger { get; private set; }


        /// <summary>
        /// Delegate that acts as an event
        /// </summary>
        public event EventHandler<BackupProgressEventArgs> BackupProgress;


        /// <summary>
        /// Constructor; create a backup manager.
        /// </summary>
        public BackupConfigManager(IBackupConfigManagerExternalCommunication backupConfigManagerExternalCommunication)
        {
            // Rejected up front because the constructor immediately reads Logger from it.
            if (backupConfigManagerExternalCommunication == null)
            {
                throw new ArgumentNullException("backupConfigManagerExternalCommunication");
            }

            this._backupIsActive = false;
            this._abortRequested = false;
            this._currentActionStatus = BackupConfigActionStatus.NotStarted;
            this._currentProgress = 0;
            this.Logger = backupConfigManagerExternalCommunication.Logger;
            this._backupConfigManagerExternalCommunication = backupConfigManagerExternalCommunication;
        }

        /// <summary>
        /// Add a component to be backup processed by this manager.
        /// </summary>
        /// <param name="backupComponent">The component to add.</param>
        public void AddComponent(IConfigBackup backupComponent)
        {
            if (backupComponent == null)
            {
                throw new ArgumentNullException("backupComponent");
            }
            // Duplicates are not rejected here. Two components with the same ComponentName make
            // settings.ComponentSettings.Add throw during Backup, which then fails with
            // ExceptionOccurred.
            this._backupComponents.Add(backupComponent);
        }

        /// <summary>
        /// Backup all configurations of the server. 
        /// <para>Not thread safe i.e. only once call at a time is allowed.
        /// This class keeps no persistant stage i.e. every call works identically. 
        /// Therefore the class can be disposed after a call.
        /// </para>
        /// </summary>
        /// <param name="backupPath">The folder containing all the backup files.</param>
        /// <returns>Success or failure as return code.</returns>
        public BackupConfigResultData Backup(string backupPath)
        {
            // Runs before the lock, so a second concurrent call resets the status field of the
            // running backup before it gets BackupAlreadyActive.
            this._currentActionStatus = BackupConfigActionStatus.NotStarted;
            List<string> fileNames = new List<string>();
            IList<RegisteredService> registeredServices = _backupConfigManagerExternalCommunication.GetRegisteredServices;

            BackupConfigSettings settings = new BackupConfigSettings(System.Environment.MachineName, registeredServices, new Dictionary<string, BackupConfigComponentSettings>());
            // The check and the set happen under one lock, so only one caller can enter. Every
            // return after this point goes through finally, which clears the flag.
            lock (this)
            {
                if (this._backupIsActive)
                {
                    return BackupConfigResultData.CreateFailedResult(BackupConfigError.BackupAlreadyActive);
                }
                this._backupIsActive = true;
                // Clears any abort left over from a previous run, so an abort only affects the
                // backup that was active when it was requested.
                this._abortRequested = false;
            }

            try
            {
                // 1. First we do validation. Halt at first component that doesn't validate.
                this.ReportProgress(BackupConfigActionStatus.Validating, 0);
                // A missing folder fails before anything is deleted or written.
                if (this._backupConfigManagerExternalCommunication.DirectoryExists(backupPath) == false)
                {
                    return BackupConfigResultData.CreateFailedResult(BackupConfigError.MissingBackupFolder, "Backup folder doesn't exists", new string[] { backupPath }, null);
                }
                // The abort is checked before the delete below, so an early abort leaves the
                // folder untouched.
                lock (this)
                {
                    if (this._abortRequested)
                    {
                        return BackupConfigResultData.CreateAbortedResult();
                    }
                }
                //First delete all 
                this._backupConfigManagerExternalCommunication.DeleteFiles(backupPath);

                // Make instance of all the information needed
                foreach (IConfigBackup backupComponent in this._backupComponents)
                {
                    // ConfigData is called on every component before any validation. An exception
                    // from it fails the whole backup.
                    settings.ComponentSettings.Add(backupComponent.ComponentName, new BackupConfigComponentSettings(backupComponent.ComponentName, backupComponent.ConfigData()));
                }

                // The settings file is written before validation. It is still deleted only at the
                // end, as part of fileNames, so a later failure leaves it in the folder.
                this._backupConfigManagerExternalCommunication.WriteConfigToFile(settings, System.IO.Path.Combine(backupPath, BackupResources.BackupSettingsFileName));
                fileNames.Add(BackupResources.BackupSettingsFileName);

                this.ReportProgress(20);
                // Validation covers 20% to 40%. If there are no components, the constructor throws
                // ArgumentException and the backup returns ExceptionOccurred.
                this._componentProgress = new ComponentListProgress(this._backupComponents.Count(), 20); // 20% in total, currentProgress = 20
                foreach (IConfigBackup backupComponent in this._backupComponents)
                {
                    // Components report progress through the callback and can poll the abort
                    // delegate to stop early. Abort is checked again after each component returns.
                    BackupValidationResult validationResult = backupComponent.ValidateForBackup(delegate(string componentName, int percentDone) { ReportComponentProgress(componentName, percentDone); }, delegate() { return this.AbortRequested(); });
                    lock (this)
                    {
                        if (this._abortRequested)
                        {
                            return BackupConfigResultData.CreateAbortedResult();
                        }
                    }
                    
                    if (!validationResult.Success)
                    {
                        // The first component that fails validation stops the run. Components
                        // after it are neither validated nor backed up.
                        return BackupConfigResultData.CreateFailedResult(validationResult.ValidationError, validationResult.EnglishErrorDescription, validationResult.ErrorParameters, null);
                    }
                    // Advances the progress base, so the next component's 0% starts one share
                    // further on.
                    this._componentProgress.NoofComponentsDone++;
                }

                // 2. Then ready to do backup
                this.ReportProgress(BackupConfigActionStatus.CreatingBackup, 40);
                // Backup covers 40% to 80%, with the same per-component split as validation.
                this._componentProgress = new ComponentListProgress(this._backupComponents.Count(), 40); // 40% in total, currentProgress = 40
                foreach (IConfigBackup backupComponent in this._backupComponents)
                {
                    BackupComponentResult backupResult = backupComponent.Backup(backupPath, delegate(string componentName, int percentDone) { ReportComponentProgress(componentName, percentDone); }, delegate() { return this.AbortRequested(); });
                    lock (this)
                    {
                        if (this._abortRequested)
                        {
                            return BackupConfigResultData.CreateAbortedResult();
                        }
                    }

                    if (!backupResult.Success)
                    {
                        // Files written by earlier components are not deleted on this path.
                        return BackupConfigResultData.CreateFailedResult(backupResult.ComponentError, backupResult.EnglishErrorDescription, backupResult.ErrorParameters, backupResult.Exception);
                    }
                    // FilesHandled is null if a component's success result was built with null.
                    // AddRange then throws and the backup returns ExceptionOccurred.
                    fileNames.AddRange(backupResult.FilesHandled);
                    this._componentProgress.NoofComponentsDone++;
                }

                // 3. Compress files into one bundled file
                this.ReportProgress(BackupConfigActionStatus.CompressingBackupFiles, 80);
                // The compressor gets the absolute ReportProgress(int), so this object is not used
                // by it. Its values only matter if ReportComponentProgress is called.
                this._componentProgress = new ComponentListProgress(1, 20); // 20% in total, currentProgress = 80
                if (fileNames.Count > 0)
                {
                    // The returned name is combined with backupPath, so it is treated as relative
                    // to the backup folder.
                    string bundledFileName = this._backupConfigManagerExternalCommunication.CompressFiles(backupPath, fileNames, this.ReportProgress, this.AbortRequested);
                    // The individual files are deleted even when an abort happened during
                    // compression. An abort therefore leaves neither the parts nor, after the next
                    // step, the bundle.
                    this._backupConfigManagerExternalCommunication.DeleteFiles(backupPath, fileNames);
                    fileNames.Clear();
                    // Read without the lock, unlike the other abort checks. A bool read is atomic,
                    // so the value is either old or new.
                    if (this._abortRequested)
                    {
                        string outFileName1 = Path.Combine(backupPath, bundledFileName);
                        if (File.Exists(outFileName1))
                        {
                            File.Delete(outFileName1);
                        }
                        return BackupConfigResultData.CreateAbortedResult();
                    }
                    fileNames.Add(bundledFileName);
                }
                else
                {
                    // fileNames always holds at least the settings file by this point, so this
                    // branch is not reached from the code above.
                    return BackupConfigResultData.CreateFailedResult(BackupConfigError.NoBackupFilesWereMade);
                }

                this.ReportProgress(100);
                return BackupConfigResultData.CreateSuccessResult(fileNames);
            }
            catch (OutOfMemoryException)
            {
                // Rethrown so that out-of-memory is never turned into a result object. The finally
                // block still clears the active flag.
                throw;
            }
            catch (IOException ex1)
            {
                // IOException is caught before the general case so file problems map to
                // FileIOError with the system message.
                return BackupConfigResultData.CreateFailedResult(BackupConfigError.FileIOError, ex1.Message, null, ex1);
            }
            catch (Exception ex2)
            {
                // Also catches exceptions rethrown by BackupProgress handlers, so a failing
                // subscriber ends the backup with ExceptionOccurred.
                return BackupConfigResultData.CreateFailedResult(BackupConfigError.ExceptionOccurred, "Unexpected exception occurred during backup command.", null, ex2);
            }
            finally
            {
                lock (this)
                {
                    // Reset on every exit path, including aborts and exceptions, so a new Backup
                    // call can start afterwards. _abortRequested is left as is until the next
                    // start.
                    this._backupIsActive = false;
                }
            }
        }


        /// <summary>
        /// Abort a in progress backup.
        /// </summary>
        /// <returns>True if a backup was active and an abort was requested.</returns>
        public bool AbortBackup()
        {
            // Only sets a flag. The running backup stops at its next check, which can be after the
            // current component finishes if that component ignores the abort delegate.
            lock (this)
            {
                if (this._backupIsActive)
                {
                    this._abortRequested = true;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Passed to components and the compressor so they can poll under the same lock as
        /// AbortBackup.
        /// </summary>
        private bool AbortRequested()
        {
            lock (this)
            {
                return this._abortRequested;
            }
        }

        private void ReportComponentProgress(string componentName, int percentDone)
        {
            // Overall = phase start + done × share + share × percentDone / 100, with integer
            // division. For 3 components in validation, share = 20/3 = 6; with one done and the
            // next at 50%: 20 + 6 + 300/100 = 29. Because of the rounding, the last component
            // reaches 38, and the next phase jumps to 40.
            int currentProgress = this._currentProgress + (this._componentProgress.NoofComponentsDone * this._componentProgress.PercentPerComponent) + System.Convert.ToInt32(this._componentProgress.PercentPerComponent * percentDone / 100);
            BackupProgressEventArgs e = new BackupProgressEventArgs(this._currentActionStatus,  componentName, currentProgress);
            OnBackupProgress(e);
        }
        private void ReportProgress(int currentProgress)
        {
            // Changes only the percentage. The action status stays as it was last set.
            this._currentProgress = currentProgress;
            BackupProgressEventArgs e = new BackupProgressEventArgs(this._currentActionStatus, null, this._currentProgress);
            OnBackupProgress(e);
        }

        private void ReportProgress(BackupConfigActionStatus currentActionStatus, int currentProgress)
        {
            // Status and base percentage are set together, and ReportComponentProgress builds on
            // this base.
            this._currentActionStatus = currentActionStatus;
            this._currentProgress = currentProgress;
            BackupProgressEventArgs e = new BackupProgressEventArgs(this._currentActionStatus, null, this._currentProgress);
            OnBackupProgress(e);
        }

        private void OnBackupProgress(BackupProgressEventArgs e)
        {
            // Copies the delegate into a local so an unsubscribe between the null check and the
            // call cannot cause a NullReferenceException.
            EventHandler<BackupProgressEventArgs> backupProgress = this.BackupProgress;
            if (backupProgress != null)
                try
                {
                    backupProgress(this, e);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    this.Logger.LogError("Exception occurred during the BackupProgress event: " + exception.Message);
                    // Logged and then rethrown, so a faulty subscriber stops the backup rather
                    // than being ignored.
                    throw;
                }
        }

        /// <summary>
        /// Action to perform.
        /// <para><b>StartBackup:</b>Make a backup.</para> 
        /// <para><b>AbortBackup:</b>Abort current backup action.</para> 
        /// </summary>
        public enum BackupConfigAction
        {
            /// <summary>
            /// Start backup action.
            /// </summary>
            StartBackup = 0,

            /// <summary>
            /// Abort backup action.
            /// </summary>
            AbortBackup = 1
        }

        /// <summary>
        /// The current status of a backup process.
        /// </summary>
        public enum BackupConfigActionStatus
        {
            /// <summary>
            /// Undefined status.
            /// </summary>
            Undefined = 0,
            /// <summary>
            /// Not yet started.
            /// </summary>
            NotStarted = 1,
            /// <summary>
            /// Validating.
            /// </summary>
            Validating = 2,
            /// <summary>
            /// Creating backup.
            /// </summary>
            CreatingBackup = 3,
            /// <summary>
            /// Compressing backup files.
            /// </summary>
            CompressingBackupFiles = 4
        }

        /// <summary>
        /// Splits a phase's share of the overall percentage evenly between components. The
        /// remainder of the integer division is lost, for example 20/3 gives 6 each.
        /// </summary>
        private class ComponentListProgress
        {
            public int NoofComponents { get; set; }
            public int NoofComponentsDone { get; set; }
            public int PercentPerComponent { get; set; }
            public int PercentInTotal { get; set; }

            public ComponentListProgress(int noofComponents, int percentInTotal)
            {
                // Guards against division by zero in PercentPerComponent. Backup calls this with
                // the component count, so an empty component list makes Backup fail.
                if (noofComponents <= 0)
                {
                    throw new ArgumentException("noofComponents must be positive");
                }
                if (percentInTotal <= 0)
                {
                    throw new ArgumentException("percentInTotal must be positive");
                }
                this.NoofComponents = noofComponents;
                this.NoofComponentsDone = 0;
                this.PercentInTotal = percentInTotal;
                // Integer division: 20/3 = 6, so three components cover 18 of the 20 points. With
                // more than 20 components, the share is 0 and progress stays flat across the
                // phase.
                this.PercentPerComponent = this.PercentInTotal / this.NoofComponents;
            }
        }

        /// <summary>
        /// Error values returned from Backup processor.
        /// <para>Error codes are negative, in contrast to the success command.</para>
        /// </summary>
        public enum BackupConfigError
        {
            /// <summary>
            /// No error.
            /// </summary>
            Undefined = 0,
            /// <summary>
            /// There is already another backup process active.
            /// </summary>
            BackupAlreadyActive = -100001,
            /// <summary>
            /// There is no backup process active.
            /// </summary>
            BackupAlreadyInactive = -100002,
            /// <summary>
            /// Unexpected exception occurred during operation.
            /// </summary>
            ExceptionOccurred = -100003,
            /// <summary>
            /// Sql server is a local sql server and not run as an network service.
            /// <para>That makes it to difficult indentify which files that belong to the instance.</para>
            /// </summary>
            SqlServerRunningAsLocal = -100004,
            /// <summary>
            /// No backup files was made, validation error?
            /// </summary>
            NoBackupFilesWereMade = -100005,
            /// <summary>
            /// Failed to pick up all spbf files that was made.
            /// </summary>
            MoveFilesFailed = -100006,
            /// <summary>
            /// The specified folder for backup doesn't exists.
            /// </summary>
            MissingBackupFolder = -100007,
            /// <summary>
            /// Less than 10% disk space left.
            /// <para>This might indicate that there isn't enough i.e. more than 100% of disk space available for a new backup.</para>
            /// </summary>
            LowOnDiskSpace = -100008,
            /// <summary>
            /// SQL error.
            /// </summary>
            SqlBackupError = -100009,


            //SQL specific errors.
            /// <summary>
            /// Authentication to sql server failed.
            /// </summary>
            SqlAuthenticationError = -100010,
            /// <summary>
            /// Some IO error like missing file.
            /// </summary>
            FileIOError = -100011,
            /// <summary>
            /// Network error
            /// </summary>
            SqlNetworkError = -100012
        }

        /// <summary>
        /// The result from a backup command.
        /// </summary>
        public enum BackupConfigResult
        {
            /// <summary>
            /// Success.
            /// </summary>
            Success = 0,

            /// <summary>
            /// The command was not executed successfully. Backup not done.
            /// </summary>
            Failed = 1,

            /// <summary>
            /// The command was aborted. Backup not done.
            /// </summary>
            Aborted = 2
        }
    }
}
