/*
 * Runs a configuration restore as separate steps: preparing the backup file, validating, restoring
 * components, stopping and starting services, cleaning up, and waiting for pending actions. Each
 * step has a synchronous method that returns an EventArgs result and a Begin variant that runs the
 * same worker through delegate BeginInvoke, after which ActionCompleted turns the result into a
 * Succeeded, Failed or Aborted event. Registered IConfigRestore components are visited in the
 * order added, and their progress is folded into one 0 to 100 figure through the shared
 * _componentProgress and _currentProgress fields. A locked counter of running prepare, validate
 * and restore actions lets WaitForZeroActiveActions wait for them, and a locked abort flag is
 * polled between steps and cleared when seen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using VideoOS.Utilities.Database;
using VideoOS.Vms.Utilities;
using VideoOS.Vms.BackupRestore.Properties;
using WinFormsApp = System.Windows.Forms.Application;

namespace VideoOS.Vms.BackupRestore
{
    public class RestoreConfigManager
    {
        /// <summary>
        /// Splits a total percentage evenly over a fixed number of steps and counts finished steps;
        /// ReportComponentProgress reads it to place a component's own percentage inside the total.
        /// </summary>
        private class ComponentListProgress
        {
            public int NoofComponents { get; set; }
            public int NoofComponentsDone { get; set; }
            public int PercentPerComponent { get; set; }
            public int PercentInTotal { get; set; }

            /// <summary>
            /// Throws ArgumentException unless both arguments are positive, so a step with zero
            /// components fails here before any component runs.
            /// </summary>
            public ComponentListProgress(int noofComponents, int percentInTotal)
            {
                if (noofComponents <= 0)
                   throw new ArgumentException("noofComponents must be positive");
                if (percentInTotal <= 0)
                   throw new ArgumentException("percentInTotal must be positive");
                NoofComponents = noofComponents;
                NoofComponentsDone = 0;
                PercentInTotal = percentInTotal;
                // Integer division drops the remainder: 3 components and 100 give 33 each, so
                // three finished steps add up to 99, not 100.
                PercentPerComponent = PercentInTotal / NoofComponents;
            }
        }

        /// <summary>
        /// Progress is raised on whichever thread runs the worker; the three completion events are
        /// raised only from ActionCompleted, so only the Begin variants fire them, while
        /// synchronous calls return the same args instead.
        /// </summary>
        public event EventHandler<RestoreActionProgressEventArgs> RestoreActionProgress;
        public event EventHandler<RestoreActionSucceededEventArgs> RestoreActionSucceeded;
        public event EventHandler<RestoreActionFailedEventArgs> RestoreActionFailed;
        public event EventHandler<RestoreActionAbortedEventArgs> RestoreActionAborted;

        private IRestoreConfigManagerExternalCommunication _restoreConfigManagerExternalCommunication;
        /// <summary>
        /// Every worker walks this list in insertion order.
        /// </summary>
        private List<IConfigRestore> _restoreComponents = new List<IConfigRestore>();
        /// <summary>
        /// Set only by the two-argument ReportProgress and stamped on every progress event, so
        /// component progress is labelled with the step that last set it.
        /// </summary>
        private RestoreConfigActionStatus _currentActionStatus;
        /// <summary>
        /// Base percentage that ReportComponentProgress adds to; workers reset it to 0 at their
        /// start.
        /// </summary>
        private int _currentProgress;
        /// <summary>
        /// Null until a worker first assigns it, and replaced at the start of each step, so
        /// component callbacks rely on a worker having set it.
        /// </summary>
        private ComponentListProgress _componentProgress;

        /// <summary>
        /// Set through AbortRequested and cleared by CheckAndResetAbortRequest.
        /// </summary>
        private bool _abortRequested;

        /// <summary>
        /// Counts running prepare, validate and restore actions only; cleanup, service start and
        /// stop and the wait itself are not counted.
        /// </summary>
        private int _noofActiveActions;

        /// <summary>
        /// The passed object handles all file, share and SQL work; it is stored without a null
        /// check.
        /// </summary>
        public RestoreConfigManager(IRestoreConfigManagerExternalCommunication restoreConfigManagerExternalCommunication)
        {
            _restoreConfigManagerExternalCommunication = restoreConfigManagerExternalCommunication;
            _currentActionStatus = RestoreConfigActionStatus.Undefined;
            _currentProgress = 0;
            _abortRequested = false;
            _noofActiveActions = 0;
        }

        /// <summary>
        /// No duplicate check: a component added twice is validated, restored, started and stopped
        /// twice.
        /// </summary>
        public void AddComponent(IConfigRestore restoreComponent)
        {
            _restoreComponents.Add(restoreComponent);
        }

        /// <summary>
        /// The counter is raised before BeginInvoke so a wait started right after this call cannot
        /// see zero before the worker begins; the status passed as async state tells
        /// ActionCompleted which delegate type to end and to lower the counter.
        /// </summary>
        public void BeginPrepareForRestore(string backupFileName, string localTargetFolderName, string shareName)
        {
            PrepareForRestoreWorkerDel prepareForRestoreWorkerDel = PrepareForRestoreWorker;
            IncreaseNoofActiveActions();
            prepareForRestoreWorkerDel.BeginInvoke(backupFileName, localTargetFolderName, shareName, ActionCompleted, RestoreConfigActionStatus.PreparingForRestore);
        }

        /// <summary>
        /// Raises progress events but no completion event; the caller inspects the returned args
        /// instead.
        /// </summary>
        public EventArgs PrepareForRestore(string backupFileName, string localTargetFolderName, string shareName)
        {
            IncreaseNoofActiveActions();
            try
            {
                return PrepareForRestoreWorker(backupFileName, localTargetFolderName, shareName);
            }
            finally
            {
               // Pairs with the increment before the worker, so early returns and
               // exceptions still leave the count balanced.
               DecreaseNoofActiveActions();   
            }
        }

        /// <summary>
        /// Clears the target folder, creates the share and SQL account for it, copies the backup
        /// file in, then decompresses that copy in place, returning Failed args with a specific
        /// error at the first failing stage. Exceptions from DeleteFiles, from building
        /// CorporateSqlData, and copy errors other than IOException are not mapped here and leave
        /// the method.
        /// </summary>
        private EventArgs PrepareForRestoreWorker(string backupFileName, string localTargetFolderName, string shareName)
        {
            EventArgs retVal;

            // Only the file and folder names are checked; shareName may be null or empty here.
            if (string.IsNullOrEmpty(backupFileName) || string.IsNullOrEmpty(localTargetFolderName))
            {
                return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.InvalidStartParameters, "Invalid start parameters to PrepareForRestore()", null, null);
            }

            ReportProgress(RestoreConfigActionStatus.PreparingForRestore, 0);

            // Delete all files from localTargetFolderName
            _restoreConfigManagerExternalCommunication.DeleteFiles(localTargetFolderName);

            // Built from the shared connection manager and handed to the share creation so the SQL
            // Server account can be set up for the folder.
            CorporateSqlData corporateSqlData = new CorporateSqlData(_restoreConfigManagerExternalCommunication.SqlConnectionManager);

            // Create sqlAccount for folder name
            // Share created for the specified folder
            // Folder populated
            try
            {
                _restoreConfigManagerExternalCommunication.CreateSharedFolderSqlServerAccount(localTargetFolderName, shareName, corporateSqlData);
            }
            catch (SqlServerUseLocalUserAccountException ex)
            {
                return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.SqlServerRunningAsLocal, ex.Message, null, ex);
            }
            catch (DatabaseException ex)
            {
                // Every error is scanned and the first with a known number decides: errors
                // numbered 2 then 18456 give SqlAuthenticationError, while no known number falls
                // through to SqlRestoreError.
                foreach (DatabaseError er in ex.Errors)
                {
                    switch (er.Number)
                    {
                        case 4060: // Open operator not permitted
                            // The database name goes in as the error parameter.
                            return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.SqlAccessDatabaseError, ex.Message, new[] { _restoreConfigManagerExternalCommunication.SqlConnectionManager.DatabaseName }, ex);

                        case 18456: // Login Failed
                            return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.SqlAuthenticationError, ex.Message, null, ex);
                    }
                }
                return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.SqlRestoreError, ex.Message, null, ex);
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown instead of being turned into a Failed result,
                // unlike every other exception below.
                throw;
            }
            catch (Exception ex)
            {
                return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.CreateShareFailed, ex.Message, null, ex);
            }

            // Two steps of 50% each, copy then decompress: copy at 40% reports 0 + 0*50 + 20 = 20,
            // decompress at 40% reports 50 + 20 = 70.
            _componentProgress = new ComponentListProgress(2, 100);

            // Copy file with progress
            try
            {
                // Both a missing file and any other IO error map to FileNotFound.
                _restoreConfigManagerExternalCommunication.CopyFileWithProgress(backupFileName, localTargetFolderName,
                    ReportComponentProgress);
            }
            catch (FileNotFoundException ex)
            {
                return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.FileNotFound, ex.Message, null, ex);
            }
            catch (IOException ex)
            {
                return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.FileNotFound, ex.Message, null, ex);
            }

            // Abort is checked only here, between copy and decompress, and the check clears the
            // flag.
            if (CheckAndResetAbortRequest())
            {
                return new RestoreActionAbortedEventArgs(RestoreConfigActionStatus.PreparingForRestore);
            }

            // Moves the base to 50 so decompress progress continues after the copy.
            _componentProgress.NoofComponentsDone++;

            // Decompress file with progress

            try
            {
                // Decompresses the copied file in the target folder, not the original path; the
                // copy is left in the folder.
                _restoreConfigManagerExternalCommunication.DecompressFileWithProgress(
                    Path.Combine(localTargetFolderName, Path.GetFileName(backupFileName)),
                    localTargetFolderName, ReportComponentProgress);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.ExceptionOccurred, ex.Message, null, ex);
            }

            retVal = new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.PreparingForRestore);

            return retVal;
        }


        public void BeginValidateForRestore(string backupFolderName, IList<RegisteredService> registeredServices)
        {
            ValidateForRestoreWorkerDel validateForRestoreWorkerDel = ValidateForRestoreWorker;
            IncreaseNoofActiveActions();
            validateForRestoreWorkerDel.BeginInvoke(backupFolderName, registeredServices, ActionCompleted, RestoreConfigActionStatus.Validating);
        }

        public EventArgs ValidateForRestore(string backupFolderName, IList<RegisteredService> registeredServices)
        {
            IncreaseNoofActiveActions();
            try
            {
                return ValidateForRestoreWorker(backupFolderName, registeredServices);
            }
            finally
            {
                DecreaseNoofActiveActions();
            }
        }

        /// <summary>
        /// Reads the backup settings from the folder, validates each component against its own
        /// stored data and stops at the first missing settings, failure or abort; only if all pass
        /// are service account names gathered from every component.
        /// </summary>
        private EventArgs ValidateForRestoreWorker(string fullBackupFolderPath, IList<RegisteredService> registeredServices)
        {
            if (string.IsNullOrEmpty(fullBackupFolderPath))
            {
                return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Validating, RestoreConfigError.InvalidStartParameters, "Invalid start parameters to ValidateForRestore()", null, null);
            }

            ReportProgress(RestoreConfigActionStatus.Validating, 0);

            BackupConfigSettings backupConfigSettings = null;

            try
            {
                // Read the config file
                backupConfigSettings = _restoreConfigManagerExternalCommunication.ReadConfigFromFile(fullBackupFolderPath);
            }
            catch (System.Xml.XmlException ex)
            {
                // Only XmlException is mapped; other read errors leave the method.
                return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Validating, RestoreConfigError.InvalidConfigurationFile, ex.Message, null, ex);
            }

            // With no components added this throws ArgumentException: the synchronous call passes
            // it to the caller, the Begin variant reports it as ExceptionOccurred.
            _componentProgress = new ComponentListProgress(_restoreComponents.Count, 100);

            foreach (IConfigRestore restoreComponent in _restoreComponents)
            {
                BackupConfigComponentSettings backupConfigComponentSettings;
                RestoreValidationResult restoreValidationResult;
                // Settings are looked up by ComponentName; a component without an entry fails the
                // whole validation.
                if (backupConfigSettings.ComponentSettings.TryGetValue(restoreComponent.ComponentName, out backupConfigComponentSettings))
                {
                    // Do validation for each restore component
                    restoreValidationResult =
                       restoreComponent.ValidateForRestore(backupConfigComponentSettings.ConfigData, registeredServices,
                                                         ReportComponentProgress, IsAbortRequested);
                    // Check abort request

                    if (CheckAndResetAbortRequest())
                    {
                        return new RestoreActionAbortedEventArgs(RestoreConfigActionStatus.Validating);
                    }

                    if (!restoreValidationResult.Success)
                    {
                        // Validation failed
                        return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Validating,
                                                               restoreValidationResult.ValidationError,
                                                               restoreValidationResult.EnglishErrorDescription,
                                                               restoreValidationResult.ErrorParameters, null);
                    }
                }
                else
                {
                    // The message is a format string; the component name is passed separately as
                    // its parameter.
                    return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Validating, RestoreConfigError.NoComponentSettingsFound, "No component settings could be found for the restore component '{0}'.", new[] { restoreComponent.ComponentName }, null);
                }

                // The check above just cleared the flag, so this catches only a request made since
                // then.
                if (CheckAndResetAbortRequest())
                {
                    return new RestoreActionAbortedEventArgs(RestoreConfigActionStatus.Validating);
                }

                _componentProgress.NoofComponentsDone++;
            }

            // Null arrays are skipped and names from different components are kept even when
            // repeated.
            List<string> serviceAccountNames = new List<string>();

            foreach (IConfigRestore item in _restoreComponents)
            {
                string[] names = item.GetServiceAccounts(registeredServices);
                if (names != null)
                {
                    serviceAccountNames.AddRange(names);
                }
            }

            ReportProgress(RestoreConfigActionStatus.Validating, 100);

            // Carries the gathered account names with the success.
            return new ValidateSucceededEventArgs(serviceAccountNames);
        }


        public void BeginRestore(string backupFolderName)
        {
            RestoreWorkerDel restoreWorkerDel = RestoreWorker;
            IncreaseNoofActiveActions();
            restoreWorkerDel.BeginInvoke(backupFolderName, ActionCompleted, RestoreConfigActionStatus.Restoring);
        }

        public EventArgs Restore(string backupFolderName)
        {
            IncreaseNoofActiveActions();
            try
            {
               return RestoreWorker(backupFolderName);
            }
            finally
            {
                DecreaseNoofActiveActions();
            }
        }

        /// <summary>
        /// Restores each component from the folder in order and stops at the first failure. The
        /// manager never checks or clears the abort flag in this step; only components that poll
        /// IsAbortRequested can stop early.
        /// </summary>
        private EventArgs RestoreWorker(string backupFolderName)
        {
            if (string.IsNullOrEmpty(backupFolderName))
            {
                return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Restoring, RestoreConfigError.InvalidStartParameters, "Invalid start parameters to Restore()", null, null);
            }

            ReportProgress(RestoreConfigActionStatus.Restoring, 0);

            _componentProgress = new ComponentListProgress(_restoreComponents.Count, 100);

            RestoreComponentResult restoreComponentResult;

            foreach (IConfigRestore restoreComponent in _restoreComponents)
            {
                // Perform the restore of the components
                restoreComponentResult = restoreComponent.Restore(backupFolderName, ReportComponentProgress, IsAbortRequested);
                // Later components are not restored, and components already restored are left as
                // they are.
                if (!restoreComponentResult.Success)
                {
                    // The component's own error, text, parameters and exception pass through
                    // unchanged.
                    return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Restoring, restoreComponentResult.ComponentError, restoreComponentResult.EnglishErrorDescription, restoreComponentResult.ErrorParameters, restoreComponentResult.Exception);
                }

                _componentProgress.NoofComponentsDone++;
            }

            ReportProgress(RestoreConfigActionStatus.Restoring, 100);

            return new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.Restoring);
        }

        /// <summary>
        /// Not counted as an active action, so waiting never waits for itself.
        /// </summary>
        public void BeginWaitForZeroActiveActions(Int32 timeoutInMS)
        {
            WaitForZeroActiveActionsWorkerDel  waitForZeroActiveActionsWorkerDel = WaitForZeroActiveActionsWorker;
            waitForZeroActiveActionsWorkerDel.BeginInvoke(timeoutInMS, ActionCompleted, RestoreConfigActionStatus.WaitingForZeroActiveActions);
        }

        public EventArgs WaitForZeroActiveActions(Int32 timeoutInMS)
        {
            return WaitForZeroActiveActionsWorker(timeoutInMS);
        }

        /// <summary>
        /// Polls the active-action count about every 100 ms until it reaches zero or the deadline
        /// passes; a negative timeout waits without limit. The do-while checks at least once, so a
        /// 0 ms timeout checks once, sleeps, then reports the deadline as passed unless the count
        /// was already zero.
        /// </summary>
        private EventArgs WaitForZeroActiveActionsWorker(Int32 timeoutInMS)
        {
            DateTime timeout;

            if (timeoutInMS<0)
            {
                timeout = DateTime.MaxValue;
            }
            else
            {
               timeout = DateTime.UtcNow.AddMilliseconds(timeoutInMS);
            }

            do
            {
                if (NoofActiveActions == 0)
                {
                    return new WaitForZeroActiveActionsSucceededEventArgs(NoofActiveActions, false);
                }
                // Processes pending Windows messages on the calling thread, so a UI thread using
                // the synchronous variant keeps handling events while it waits.
                WinFormsApp.DoEvents();
                System.Threading.Thread.Sleep(100);
            } while (DateTime.UtcNow < timeout);
            // The true flag, against false above, marks that the deadline passed with actions
            // still running; the remaining count is included.
            return new WaitForZeroActiveActionsSucceededEventArgs(NoofActiveActions, true);
        }



        /// <summary>
        /// Like the service and wait steps, cleanup is not counted as an active action.
        /// </summary>
        public void BeginCleanUp(string fullSharedFolderPath, string sharedFolderName)
        {
            CleanUpWorkerDel cleanUpWorkerDel = CleanUpWorker;
            cleanUpWorkerDel.BeginInvoke(fullSharedFolderPath, sharedFolderName, ActionCompleted, RestoreConfigActionStatus.CleaningUp);
        }
        public EventArgs CleanUp(string fullSharedFolderPath, string sharedFolderName)
        {
            return CleanUpWorker(fullSharedFolderPath, sharedFolderName);
        }
        /// <summary>
        /// Only the folder path is checked; since ClearBackupFolder swallows errors, any non-empty
        /// path ends in success even if nothing was removed.
        /// </summary>
        private EventArgs CleanUpWorker(string fullSharedFolderPath, string sharedFolderName)
        {
            if (string.IsNullOrEmpty(fullSharedFolderPath))
            {
                return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.CleaningUp, RestoreConfigError.InvalidStartParameters, "Invalid start parameters to CleanUp()", null, null);
            }

            ReportProgress(RestoreConfigActionStatus.CleaningUp, 0);

            ClearBackupFolder(fullSharedFolderPath, sharedFolderName);

            // The one-argument overload keeps CleaningUp as the reported status.
            ReportProgress(100);

            return new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.CleaningUp);
        }

        /// <summary>
        /// Removes the share first, then the folder's files, then the folder itself. Any exception
        /// other than OutOfMemoryException ends the remaining steps silently: if RemoveShare
        /// throws, the files and folder stay. The DeleteFolder result is not checked.
        /// </summary>
        private void ClearBackupFolder(string fullSharedFolderPath, string sharedFolderName)
        {
            try
            {
                // Remove the share
                _restoreConfigManagerExternalCommunication.RemoveShare(sharedFolderName);

                if (_restoreConfigManagerExternalCommunication.DirectoryExists(fullSharedFolderPath))
                {
                    // Delete all files in backup folder
                    _restoreConfigManagerExternalCommunication.DeleteFiles(fullSharedFolderPath);

                    // Delete the folder
                    _restoreConfigManagerExternalCommunication.DeleteFolder(fullSharedFolderPath);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // swallow all exceptions since cleanup is not critical
            }
        }

        public void BeginStartServices()
        {
            StartServicesWorkerDel startServicesWorkerDel = StartServicesWorker;
            startServicesWorkerDel.BeginInvoke(ActionCompleted, RestoreConfigActionStatus.StartingServices);
        }
        public EventArgs StartServices()
        {
            return StartServicesWorker();
        }
        /// <summary>
        /// Starts each component's services in order and stops at the first component that returns
        /// false; later components are not started and the abort flag is not consulted.
        /// </summary>
        private EventArgs StartServicesWorker()
        {
            ReportProgress(RestoreConfigActionStatus.StartingServices, 0);

            _componentProgress = new ComponentListProgress(_restoreComponents.Count, 100);

            foreach (IConfigRestore restoreComponent in _restoreComponents)
            {
                if (!restoreComponent.StartServices(ReportComponentProgress))
                {
                    return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.StartingServices, RestoreConfigError.ServicesFailedToStart, "Component {0} failed to start services.", new[] { restoreComponent.ComponentName }, null);
                }

                _componentProgress.NoofComponentsDone++;
            }

            ReportProgress(100);

            return new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.StartingServices);
        }

        public void BeginStopServices()
        {
            StopServicesWorkerDel stopServicesWorkerDel = StopServicesWorker;
            stopServicesWorkerDel.BeginInvoke(ActionCompleted, RestoreConfigActionStatus.StoppingServices);
        }
        public EventArgs StopServices()
        {
            return StopServicesWorker();
        }
        /// <summary>
        /// Stops each component's services in order with the same first-failure rule as
        /// StartServicesWorker; components after a failing one keep running.
        /// </summary>
        private EventArgs StopServicesWorker()
        {
            ReportProgress(RestoreConfigActionStatus.StoppingServices, 0);

            _componentProgress = new ComponentListProgress(_restoreComponents.Count, 100);

            foreach (IConfigRestore restoreComponent in _restoreComponents)
            {
                if (!restoreComponent.StopServices(ReportComponentProgress))
                {
                    return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.StoppingServices, RestoreConfigError.ServicesFailedToStop, "Component {0} failed to stop services.", new[] { restoreComponent.ComponentName }, null);
                }

                _componentProgress.NoofComponentsDone++;
            }

            ReportProgress(100);

            return new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.StoppingServices);
        }

        /// <summary>
        /// All locking in the class uses the instance itself, shared by the counter and the abort
        /// flag.
        /// </summary>
        private void IncreaseNoofActiveActions()
        {
            lock (this)
            {
                _noofActiveActions++;
            }
        }

        private void DecreaseNoofActiveActions()
        {
            lock (this)
            {
                _noofActiveActions--;
            }
        }

        private int NoofActiveActions
        {
            get
            {
                lock (this)
                {
                    return _noofActiveActions;
                }
            }
        }

        /// <summary>
        /// Callers set this to true to ask a running step to stop; CheckAndResetAbortRequest
        /// consumes it, so one request aborts one check.
        /// </summary>
        public bool AbortRequested
        {
            get { lock (this) { return _abortRequested; } }
            set { lock (this) { _abortRequested = value; } }
        }


        /// <summary>
        /// Test and clear happen under one lock, so two checks cannot both consume the same
        /// request.
        /// </summary>
        private bool CheckAndResetAbortRequest()
        {
            lock (this)
            {
                if (_abortRequested)
                {
                    _abortRequested = false;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Adapts the flag to the AbortRequested delegate for components; it does not clear the
        /// flag, so components may poll it repeatedly.
        /// </summary>
        private bool IsAbortRequested()
        {
            return AbortRequested;
        }
        #region private delegate definitions
        /// <summary>
        /// Delegate BeginInvoke runs these workers on a thread-pool thread; it is supported only on
        /// .NET Framework.
        /// </summary>
        private delegate EventArgs PrepareForRestoreWorkerDel(string backupFileName, string localTargetFolderName, string shareName);
        private delegate EventArgs ValidateForRestoreWorkerDel(string backupFolderName, IList<RegisteredService> registeredServices);
        private delegate EventArgs RestoreWorkerDel(string backupFolderName);
        private delegate EventArgs WaitForZeroActiveActionsWorkerDel(Int32 timeoutInMs);
        private delegate EventArgs CleanUpWorkerDel(string fullSharedFolderPath, string sharedFolderName);
        private delegate EventArgs StartServicesWorkerDel();
        private delegate EventArgs StopServicesWorkerDel();
        #endregion

        #region callbacks from different methods
        /// <summary>
        /// Runs on the pool thread after a worker finishes; the async state passed to BeginInvoke
        /// selects the delegate type to end. EndInvoke rethrows any exception from the worker,
        /// which becomes a Failed result with ExceptionOccurred.
        /// </summary>
        private void ActionCompleted(IAsyncResult result)
        {
            System.Runtime.Remoting.Messaging.AsyncResult asyncResult = (System.Runtime.Remoting.Messaging.AsyncResult)result;
            EventArgs actionResult = null;
            var currentActionStatus = (RestoreConfigActionStatus)result.AsyncState;

            try
            {
                switch (currentActionStatus)
                {
                    case RestoreConfigActionStatus.PreparingForRestore:
                        // Lowered before EndInvoke so the count stays balanced even when EndInvoke
                        // throws.
                        DecreaseNoofActiveActions();
                        actionResult = ((PrepareForRestoreWorkerDel)asyncResult.AsyncDelegate).EndInvoke(result);
                        break;
                    case RestoreConfigActionStatus.Validating:
                        DecreaseNoofActiveActions();
                        actionResult = ((ValidateForRestoreWorkerDel)asyncResult.AsyncDelegate).EndInvoke(result);
                        break;
                    case RestoreConfigActionStatus.Restoring:
                        DecreaseNoofActiveActions();
                        actionResult = ((RestoreWorkerDel)asyncResult.AsyncDelegate).EndInvoke(result);
                        break;
                    case RestoreConfigActionStatus.WaitingForZeroActiveActions:
                        actionResult = ((WaitForZeroActiveActionsWorkerDel)asyncResult.AsyncDelegate).EndInvoke(result);
                        break;
                    case RestoreConfigActionStatus.StartingServices:
                        actionResult = ((StartServicesWorkerDel)asyncResult.AsyncDelegate).EndInvoke(result);
                        break;
                    case RestoreConfigActionStatus.StoppingServices:
                        actionResult = ((StopServicesWorkerDel)asyncResult.AsyncDelegate).EndInvoke(result);
                        break;
                    case RestoreConfigActionStatus.CleaningUp:
                        actionResult = ((CleanUpWorkerDel)asyncResult.AsyncDelegate).EndInvoke(result);
                        break;

                    // No Begin method passes a status that lands here, such as
                    // ManagementServerCheck or Undefined.
                    default:
                        // unknown action
                        actionResult = new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Undefined, RestoreConfigError.Undefined, "Unknown ActionStatus in ActionCompleted()", null, null);
                        break;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The status name goes into the message, for example "Exception occurred during
                // Restoring".
                actionResult = new RestoreActionFailedEventArgs(currentActionStatus, RestoreConfigError.ExceptionOccurred, "Exception occurred during " + currentActionStatus, null, ex);
            }

            // Dispatched by runtime type with Failed checked first; a result matching none of the
            // three types raises no event.
            var restoreConfigActionFailedEventArgs = actionResult as RestoreActionFailedEventArgs;
            if (restoreConfigActionFailedEventArgs != null)
            {
                OnRestoreActionFailed(restoreConfigActionFailedEventArgs);
            }
            else
            {
                var restoreConfigActionSucceededEventArgs = actionResult as RestoreActionSucceededEventArgs;
                if (restoreConfigActionSucceededEventArgs != null)
                {
                    OnRestoreActionSucceeded(restoreConfigActionSucceededEventArgs);
                }
                else
                {
                    var restoreConfigActionAbortedEventArgs = actionResult as RestoreActionAbortedEventArgs;
                    if (restoreConfigActionAbortedEventArgs != null)
                    {
                        OnRestoreActionAborted(restoreConfigActionAbortedEventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Adds finished steps and the current component's share to the base: with 3 components at
        /// 33 each, one done and the current at 50%, 0 + 33 + 33*50/100 = 0 + 33 + 16 = 49. The
        /// division is integer, so fractions are dropped.
        /// </summary>
        private void ReportComponentProgress(String componentName, Int32 percentDone)
        {
            Int32 totProgress = _currentProgress +
                _componentProgress.NoofComponentsDone * _componentProgress.PercentPerComponent +
                Convert.ToInt32((_componentProgress.PercentPerComponent) * percentDone / 100);

            var restoreConfigActionProgressEventArgs = new RestoreActionProgressEventArgs(_currentActionStatus, componentName, totProgress);
            OnRestoreActionProgress(restoreConfigActionProgressEventArgs);
        }

        /// <summary>
        /// Keeps the current status and only moves the base percentage.
        /// </summary>
        private void ReportProgress(Int32 currentProgress)
        {
            _currentProgress = currentProgress;

            var restoreConfigActionProgressEventArgs = new RestoreActionProgressEventArgs(_currentActionStatus, null, _currentProgress);
            OnRestoreActionProgress(restoreConfigActionProgressEventArgs);
        }

        /// <summary>
        /// Starts a new step: both status and base are replaced, and every later progress event
        /// carries this status.
        /// </summary>
        private void ReportProgress(RestoreConfigActionStatus currentActionStatus, Int32 currentProgress)
        {
            _currentActionStatus = currentActionStatus;
            _currentProgress = currentProgress;

            var restoreConfigActionProgressEventArgs = new RestoreActionProgressEventArgs(_currentActionStatus, null, _currentProgress);
            OnRestoreActionProgress(restoreConfigActionProgressEventArgs);
        }
        #endregion

        #region FireEvent method
        /// <summary>
        /// The handler is copied first so an unsubscribe after the null check cannot cause a null
        /// call; handler exceptions are rethrown unchanged, so in a Begin variant they end the
        /// worker and arrive in ActionCompleted as a failure.
        /// </summary>
        private void OnRestoreActionProgress(RestoreActionProgressEventArgs e)
        {
            EventHandler<RestoreActionProgressEventArgs> eh = RestoreActionProgress;
            if (eh != null)
            {
                try
                {
                    eh(this, e);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs from ActionCompleted; an exception from a handler is rethrown and leaves that
        /// callback.
        /// </summary>
        private void OnRestoreActionSucceeded(RestoreActionSucceededEventArgs e)
        {
            EventHandler<RestoreActionSucceededEventArgs> eh = RestoreActionSucceeded;
            if (eh != null)
            {
                try
                {
                    eh(this, e);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        private void OnRestoreActionFailed(RestoreActionFailedEventArgs e)
        {
            EventHandler<RestoreActionFailedEventArgs> eh = RestoreActionFailed;
            if (eh != null)
            {
                try
                {
                    eh(this, e);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        private void OnRestoreActionAborted(RestoreActionAbortedEventArgs e)
        {
            EventHandler<RestoreActionAbortedEventArgs> eh = RestoreActionAborted;
            if (eh != null)
            {
                try
                {
                    eh(this, e);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        #endregion
    }
}
