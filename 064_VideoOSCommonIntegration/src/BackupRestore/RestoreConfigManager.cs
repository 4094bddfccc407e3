using System;
using System.Collections.Generic;
using System.Threading;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using VideoOS.Management;
using System.Windows.Forms;

namespace VideoOS.Common.Integration.BackupRestore
{
	/// <summary>
	/// Manages restore of configuration.
	/// </summary>
	public class RestoreConfigManager
	{
		/// <summary>
		/// Number of running prepare, validate and restore actions, read by
		/// WaitForZeroActiveActions.
		/// </summary>
		private int _noofActiveActions;
		private IRestoreConfigManagerExternalCommunication _restoreConfigManagerExternalCommunication;
		private List<IConfigRestore> _restoreComponents = new List<IConfigRestore>();
		/// <summary>
		/// Status, base percent and component split are shared by all actions. Each action replaces
		/// them, so progress reports make sense for one action at a time.
		/// </summary>
		private RestoreConfigActionStatus _currentActionStatus;
		private int _currentProgress;
		private ComponentListProgress _componentProgress;
		private bool _abortRequested;

		/// <summary>
		/// Initializes a new instance of the <see cref="RestoreConfigManager"/> class.
		/// </summary>
		/// <param name="restoreConfigManagerExternalCommunication">Interface for external communication.</param>
		public RestoreConfigManager(IRestoreConfigManagerExternalCommunication restoreConfigManagerExternalCommunication)
		{
			_restoreConfigManagerExternalCommunication = restoreConfigManagerExternalCommunication;
			_currentActionStatus = RestoreConfigActionStatus.Undefined;
			_currentProgress = 0;
			_abortRequested = false;
			_noofActiveActions = 0;
		}

		/// <summary>
		/// Adds a component to this manager.
		/// </summary>
		/// <param name="restoreComponent">An object that implements the IConfigRestore interface.</param>
		public void AddComponent(IConfigRestore restoreComponent)
		{ 
			_restoreComponents.Add(restoreComponent);
		}

		/// <summary>
		/// Prepares for config restore asynchronously.
		/// </summary>
		/// <param name="backupFileName">Name of the *.dzip file to be used.</param>
		/// <param name="localTargetFolderName">Name of the location to copy the *.dzip file.</param>
		/// <param name="shareName">Name of the shared folder.</param>
		/// <remarks>Fires one of the events RestoreActionSucceeded, RestoreActionFailed or RestoreActionAborted when async action is complete.</remarks>
		public void BeginPrepareForRestore(string backupFileName, string localTargetFolderName, string shareName)
		{ 
			PrepareForRestoreWorkerDel prepareForRestoreWorkerDel = new PrepareForRestoreWorkerDel(PrepareForRestoreWorker);
			// Runs the worker on a thread-pool thread. The status passed as AsyncState tells
			// ActionCompleted which delegate to end, and the result arrives only as an event.
			IncreaseNoofActiveActions();
			prepareForRestoreWorkerDel.BeginInvoke(backupFileName, localTargetFolderName, shareName, ActionCompleted, RestoreConfigActionStatus.PreparingForRestore);
			prepareForRestoreWorkerDel = null;
		}

		/// <summary>
		/// Initial actions that needs to be made before a config restore.
		/// </summary>
		/// <param name="backupFileName">Name of the *.dzip file to be used.</param>
		/// <param name="localTargetFolderName">Name of the location to copy the *.dzip file.</param>
		/// <param name="shareName">Name of the shared folder.</param>
		/// <returns>RestoreActionSucceededEventArgs, RestoreActionFailedEventArgs or RestoreActionAbortedEventArgs.</returns>
		public EventArgs PrepareForRestore(string backupFileName, string localTargetFolderName, string shareName)
		{ 
			// Pairs with the increment made here before the worker runs. The finally keeps the count
			// right on early returns and exceptions.
			IncreaseNoofActiveActions();
			try
			{
				return PrepareForRestoreWorker(backupFileName, localTargetFolderName, shareName);
			}
			finally //(also Except. not caught)
			{ 
				DecreaseNoofActiveActions();
			}
		}

		private EventArgs PrepareForRestoreWorker(string backupFileName, string localTargetFolderName, string shareName)
		{
			// Counted by the caller before the worker starts, so a wait started right after the
			// Begin call sees the action. Every early return below is balanced by the decrement
			// in PrepareForRestore's finally or in ActionCompleted.

			if (string.IsNullOrEmpty(backupFileName) ||
				string.IsNullOrEmpty(localTargetFolderName))
			{
				return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.InvalidStartParameters, "Invalid start parameters to PrepareForRestore()", null, null);
			}

			// Failures from emptying the folder and reading the connection string below are not
			// caught in this method.
			ReportProgress(RestoreConfigActionStatus.PreparingForRestore, 0);

			// Delete existing files in the folder
			_restoreConfigManagerExternalCommunication.DeleteFiles(localTargetFolderName);

			// Share the restore folder using sharename
			string connectionString = _restoreConfigManagerExternalCommunication.ConnectionString();
			CorporateSqlData corpSqlData = new CorporateSqlData(connectionString);

			try
			{
				// Only this call's failures are mapped here. A SQL Server running as a local
				// account, SQL errors, and everything else as CreateShareFailed.
				// OutOfMemoryException is rethrown rather than turned into a result.
				_restoreConfigManagerExternalCommunication.CreateSharedFolderSqlServerAccount(localTargetFolderName, shareName, corpSqlData);
			}
			catch (SqlServerUseLocalUserAccountException ex)
			{ 
				return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.SqlServerRunningAsLocal, ex.Message, null, ex);
			}
			catch (SqlException ex)
			{
				// Built only to read the database name out of the connection string for the error
				// parameters. It is never opened.
				SqlConnection sqlConnection = new SqlConnection(connectionString);

				// The first error whose number is recognised decides the result. If none matches,
				// the generic SqlRestoreError is used.
				foreach (SqlError error in ex.Errors)
				{
					switch (error.Number)
					{ 
						case 4060: //Cannot open database requested database
							return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.SqlAccessDatabaseError, ex.Message, new string[] { sqlConnection.Database }, ex);
						case 18456: //Login failed for user [sa], Reason: The password does not match..
							return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.SqlAuthenticationError, ex.Message, null, ex);
					}
				}
				return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.SqlRestoreError, ex.Message, null, ex);
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
			{
				return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.CreateShareFailed, ex.Message, null, ex);
			}

			//2 components (copy and decompress)
			_componentProgress = new ComponentListProgress(2, 100);

			// Copy the restore file to the restore folder
			try
			{
				// Copy and decompress count as two components of 50% each, so the copy reports
				// 0–50 and decompression 50–100. FileNotFoundException derives from IOException,
				// so its catch must come first. Both map to FileNotFound, and other exception
				// types from the copy pass through.
				_restoreConfigManagerExternalCommunication.CopyFileWithProgress(backupFileName, localTargetFolderName, ReportComponentProgress);
			}
			catch (FileNotFoundException ex)
			{
				return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.FileNotFound, ex.Message, null, ex);
			}
			catch (IOException ex)
			{ 
				return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.PreparingForRestore, RestoreConfigError.FileNotFound, ex.Message, null, ex);
			}

			// Abort is checked only between copy and decompress. Once decompression starts it runs
			// to the end.
			if (CheckAndResetAbortRequest())
			{
				return new RestoreActionAbortedEventArgs(RestoreConfigActionStatus.PreparingForRestore);
			}

			// Marks the copy done so decompression progress starts at 50. Decompression reads the
			// copied archive under its own file name inside the target folder. Its exceptions are
			// not caught here.
			_componentProgress.NoofComponentsDone++;

			// Decompress the file
			_restoreConfigManagerExternalCommunication.DecompressFileWithProgress(Path.Combine(localTargetFolderName, Path.GetFileName(backupFileName)), localTargetFolderName, ReportComponentProgress);

			return new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.PreparingForRestore);
		}

		/// <summary>
		/// Validates for config restore asynchronously.
		/// </summary>
		/// <param name="backupFolderName">The backup folder name.</param>
		/// <param name="registeredServices">List of possible servers to restore to.</param>
		/// <remarks>Fires one of the events ValidateSucceeded, RestoreActionFailed or RestoreActionAborted when async action is complete.</remarks>
		public void BeginValidateForRestore(string backupFolderName, IList<RegisteredService> registeredServices)
		{ 
			ValidateForRestoreWorkerDel validateForRestoreWorkerDel = new ValidateForRestoreWorkerDel(ValidateForRestoreWorker);
			IncreaseNoofActiveActions();
			validateForRestoreWorkerDel.BeginInvoke(backupFolderName, registeredServices, ActionCompleted, RestoreConfigActionStatus.Validating);
			validateForRestoreWorkerDel = null;
		}

		/// <summary>
		/// Validates for config restore.
		/// </summary>
		/// <param name="backupFolderName">Directory name to the config files.</param>
		/// <param name="registeredServices">List of possible servers to restore to.</param>
		/// <returns>ValidateSucceededEventArgs, RestoreActionFailedEventArgs or RestoreActionAbortedEventArgs.</returns>
		public EventArgs ValidateForRestore(string backupFolderName, IList<RegisteredService> registeredServices)
		{ 
			IncreaseNoofActiveActions();
			try
			{
				return ValidateForRestoreWorker(backupFolderName, registeredServices);
			}
			finally //(also Except. not caught)
			{ 
				DecreaseNoofActiveActions();
			}
		}

		private EventArgs ValidateForRestoreWorker(string fullBackupFolderPath, IList<RegisteredService> registeredServices)
		{
			if (string.IsNullOrEmpty(fullBackupFolderPath))
			{
				return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Validating, RestoreConfigError.InvalidStartParameters, "Invalid start parameters to ValidateForRestore()", null, null);
			}

			ReportProgress(RestoreConfigActionStatus.Validating, 0);

			//Read the config file
			BackupConfigSettings backupSettings = null;

			try
			{ 
				backupSettings = _restoreConfigManagerExternalCommunication.ReadConfigFromFile(fullBackupFolderPath);
			}
			catch (System.Xml.XmlException ex)
			{ 
				return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Validating, RestoreConfigError.InvalidConfigurationFile, ex.Message, null, ex);
			}

			// Validate for restore
			_componentProgress = new ComponentListProgress(_restoreComponents.Count, 100);

			foreach (IConfigRestore restoreComponent in _restoreComponents)
			{
				BackupConfigComponentSettings backupComponentSettings;
				if (backupSettings.ComponentSettings.TryGetValue(restoreComponent.ComponentName, out backupComponentSettings) == true)
				{
					// The component gets IsAbortRequested, which reads without clearing. The
					// component can stop early while the flag stays set for the check below.
					RestoreValidationResult validationResult = restoreComponent.ValidateForRestore(backupComponentSettings.ConfigData, registeredServices, ReportComponentProgress, IsAbortRequested);
					// Abort is checked before the component's result, so a requested abort is
					// reported as aborted even if that component also failed.
					// CheckAndResetAbortRequest clears the flag, so one request stops one action
					// only.
					if (CheckAndResetAbortRequest())
					{
						return new RestoreActionAbortedEventArgs(RestoreConfigActionStatus.Validating);
					}
					if (!validationResult.Success)
					{
						return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Validating, validationResult.ValidationError, validationResult.EnglishErrorDescription, validationResult.ErrorParameters, null);
					}
				}
				else
				{
					// The description is a format pattern, and the component name goes in the
					// parameters. A component with no section in the backup fails validation
					// outright.
					return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Validating, RestoreConfigError.NoComponentSettingsFound, @"No component settings could be found for the restore component '{0}'.", new string[] { restoreComponent.ComponentName }, null);
				}

				if (CheckAndResetAbortRequest())
				{
					return new RestoreActionAbortedEventArgs(RestoreConfigActionStatus.Validating);
				}

				_componentProgress.NoofComponentsDone++;
			}

			//Gather all service account names and return them
			List<string> serviceAccounts = new List<string>();
			string[] componentServiceAccounts;

			// Runs only after every component passed validation. Null arrays are skipped and
			// duplicate account names are kept.
			foreach (IConfigRestore restoreComponent in _restoreComponents)
			{
				componentServiceAccounts = restoreComponent.GetServiceAccounts(registeredServices);
				if (componentServiceAccounts != null)
				{
					serviceAccounts.AddRange(componentServiceAccounts);
				}
			}

			ReportProgress(RestoreConfigActionStatus.Validating, 100);

			return new ValidateSucceededEventArgs(serviceAccounts);
		}

		/// <summary>
		/// Restores all config to this computer asynchronously.
		/// </summary>
		/// <param name="backupFolderName">The backup folder name.</param>
		/// <remarks>Fires one of the events RestoreActionSucceededEventArgs, RestoreActionFailedEventArgs or RestoreActionAbortedEventArgs when async action is complete.</remarks>
		public void BeginRestore(string backupFolderName)
		{ 
			RestoreWorkerDel validateForRestoreWorkerDel = new RestoreWorkerDel(RestoreWorker);
			IncreaseNoofActiveActions();
			validateForRestoreWorkerDel.BeginInvoke(backupFolderName, ActionCompleted, RestoreConfigActionStatus.Restoring);
			validateForRestoreWorkerDel = null;
		}

		/// <summary>
		/// Restore all config to this computer.
		/// </summary>
		/// <param name="backupFolderName">The backup folder name.</param>
		/// <returns>RestoreActionSucceededEventArgs, RestoreActionFailedEventArgs or RestoreActionAbortedEventArgs.</returns>
		public EventArgs Restore(string backupFolderName)
		{ 
			IncreaseNoofActiveActions();
			try
			{
				return RestoreWorker(backupFolderName);
			}
			finally //(also Except. not caught)
			{ 
				DecreaseNoofActiveActions();
			}
		}

		private EventArgs RestoreWorker(string backupFolderName)
		{
			if (string.IsNullOrEmpty(backupFolderName))
			{
				return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Restoring, RestoreConfigError.InvalidStartParameters, "Invalid start parameters to Restore()", null, null);
			}

			ReportProgress(RestoreConfigActionStatus.Restoring, 0);

			// Restore all config
			_componentProgress = new ComponentListProgress(_restoreComponents.Count, 100);

			foreach (IConfigRestore restoreComponent in _restoreComponents)
			{
				// Restore has no abort check of its own. Abort reaches the components only through
				// IsAbortRequested, and a flag still set afterwards is cleared only by the next
				// CheckAndResetAbortRequest in prepare or validate.
				RestoreComponentResult restoreComponentResult = restoreComponent.Restore(backupFolderName, ReportComponentProgress, IsAbortRequested);
				if (!restoreComponentResult.Success)
				{
					return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Restoring, restoreComponentResult.ComponentError, restoreComponentResult.EnglishErrorDescription, restoreComponentResult.ErrorParameters, restoreComponentResult.Exception);
				}
				_componentProgress.NoofComponentsDone++;
			}

			ReportProgress(RestoreConfigActionStatus.Restoring, 100);

			return new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.Restoring);
		}

		/// <summary>
		/// Waits for zero active actions asynchronously.
		/// </summary>
		/// <param name="timeoutInMS">Timeout in ms (-1 to wait forever)</param>
		/// <remarks>Fires one of the events WaitForZeroActiveActionsSucceeded, RestoreActionFailed or RestoreActionAborted when async action is complete.</remarks>
		public void BeginWaitForZeroActiveActions(int timeoutInMS)
		{ 
			WaitForZeroActiveActionsWorkerDel waitForZeroActiveActionsWorkerDel = new WaitForZeroActiveActionsWorkerDel(WaitForZeroActiveActionsWorker);
			waitForZeroActiveActionsWorkerDel.BeginInvoke(timeoutInMS, ActionCompleted, RestoreConfigActionStatus.WaitingForZeroActiveActions);
			waitForZeroActiveActionsWorkerDel = null;
		}

		/// <summary>
		/// Waits for zero active actions.
		/// </summary>
		/// <param name="timeoutInMS">Timeout in ms (-1 to wait forever).</param>
		/// <returns>WaitForZeroActiveActionsSucceededEventArgs, RestoreActionFailedEventArgs or RestoreActionAbortedEventArgs.</returns>
		public EventArgs WaitForZeroActiveActions(int timeoutInMS)
		{ 
			// Runs on the calling thread and returns only when the count reaches zero or the
			// timeout passes.
			return WaitForZeroActiveActionsWorker(timeoutInMS);
		}

		private EventArgs WaitForZeroActiveActionsWorker(int timeoutInMS)
		{
			DateTime endTime;
			
			// Any negative value waits without limit. Otherwise the deadline is in UTC, so local
			// clock shifts do not move it.
			if (timeoutInMS < 0)
			{
				endTime = DateTime.MaxValue;
			}
			else
			{
				endTime = DateTime.UtcNow.AddMilliseconds(timeoutInMS);
			}

			do
			{
				// The do-while checks at least once, so a timeout of 0 still reports success when
				// nothing is running.
				if (NoofActiveActions == 0)
				{ 
					//No other active actions
					return new WaitForZeroActiveActionsSucceededEventArgs(NoofActiveActions, false);
				}

				// Pumps the calling thread's message queue so a UI thread waiting here stays
				// responsive. Queued UI messages, and whatever handlers they trigger, run inside
				// this loop.
				Application.DoEvents();
				Thread.Sleep(100);
			} while (DateTime.UtcNow < endTime);

            // A timeout is reported through the same succeeded type, with the second argument true
            // and the remaining count. Callers tell timeout from success by that flag.
            return new WaitForZeroActiveActionsSucceededEventArgs(NoofActiveActions, true);
		}

		/// <summary>
		/// Cleans up after a restore asynchronously.
		/// </summary>
		/// <param name="fullSharedFolderPath">Full path and share name for the shared restore folder.</param>
		/// <param name="sharedFolderName">Name of the shared folder.</param>
		/// <remarks>Fires one of the events RestoreActionSucceeded, RestoreActionFailed or RestoreActionAborted when async action is complete.</remarks>
		public void BeginCleanUp(string fullSharedFolderPath, string sharedFolderName)
		{ 
			CleanUpWorkerDel cleanUpWorkerDel = new CleanUpWorkerDel(CleanUpWorker);
			cleanUpWorkerDel.BeginInvoke(fullSharedFolderPath, sharedFolderName, ActionCompleted, RestoreConfigActionStatus.CleaningUp);
			cleanUpWorkerDel = null;
		}

		/// <summary>
		/// Cleans up after a restore.
		/// </summary>
		/// <param name="fullSharedFolderPath">Full path and share name for the shared restore folder.</param>
		/// <param name="sharedFolderName">Name of the shared folder.</param>
		/// <returns>RestoreActionSucceededEventArgs, RestoreActionFailedEventArgs or RestoreActionAbortedEventArgs.</returns>
		public EventArgs CleanUp(string fullSharedFolderPath, string sharedFolderName)
		{ 
			return CleanUpWorker(fullSharedFolderPath, sharedFolderName);
		}

		private EventArgs CleanUpWorker(string fullSharedFolderPath, string sharedFolderName)
		{
			// Only the folder path is checked. A null or empty share name goes through to
			// RemoveShare.
			if (string.IsNullOrEmpty(fullSharedFolderPath))
			{
				return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.CleaningUp, RestoreConfigError.InvalidStartParameters, "Invalid start parameters to CleanUp()", null, null);
			}

			ReportProgress(RestoreConfigActionStatus.CleaningUp, 0);

			// Clear
			ClearBackupFolder(fullSharedFolderPath, sharedFolderName);
			// The one-argument overload keeps the CleaningUp status set above.
			ReportProgress(100);

			return new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.CleaningUp);
		}

		/// <summary>
		/// Steps run in order: share, files, folder. Any exception other than OutOfMemoryException
		/// silently skips the remaining steps, so CleanUp still reports success when the share or
		/// folder remains.
		/// </summary>
		private void ClearBackupFolder(string fullSharedFolderPath, string sharedFolderName)
		{
			try
			{
				// Delete the shared directory
				_restoreConfigManagerExternalCommunication.RemoveShare(sharedFolderName);

				// A missing folder is not an error; only the share is removed.
				if (_restoreConfigManagerExternalCommunication.DirectoryExists(fullSharedFolderPath))
				{
					//Delete files
					_restoreConfigManagerExternalCommunication.DeleteFiles(fullSharedFolderPath);

					//Delete shared directory
					_restoreConfigManagerExternalCommunication.DeleteFolder(fullSharedFolderPath);
				}
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Starts services asynchronously.
		/// </summary>
		/// <remarks>Fires one of the events RestoreActionSucceeded, RestoreActionFailed or RestoreActionAborted when async action is complete.</remarks>
		public void BeginStartServices()
		{ 
			StartServicesWorkerDel startServicesWorkerDel = new StartServicesWorkerDel(StartServicesWorker);
			startServicesWorkerDel.BeginInvoke(ActionCompleted, RestoreConfigActionStatus.StartingServices);
			startServicesWorkerDel = null;
		}

		/// <summary>
		/// Starts services.
		/// </summary>
		/// <returns>RestoreActionSucceededEventArgs, RestoreActionFailedEventArgs or RestoreActionAbortedEventArgs.</returns>
		public EventArgs StartServices()
		{ 
			return StartServicesWorker();
		}

		private EventArgs StartServicesWorker()
		{
			// Not counted in the active actions, so WaitForZeroActiveActions does not wait for
			// services to start or stop.
			ReportProgress(RestoreConfigActionStatus.StartingServices, 0);

			// Start services for each component
			_componentProgress = new ComponentListProgress(_restoreComponents.Count, 100);

			foreach (IConfigRestore restoreComponent in _restoreComponents)
			{
				// Components run in registration order. The first that returns false ends the
				// loop, and later components are not started.
				bool restoreComponentResult = restoreComponent.StartServices(ReportComponentProgress);
				if (!restoreComponentResult)
				{
					return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.StartingServices, RestoreConfigError.ServicesFailedToStart, "Component {0} failed to start services.", new string[] { restoreComponent.ComponentName }, null);
				}
				_componentProgress.NoofComponentsDone++;
			}

			ReportProgress(100);

			return new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.StartingServices);
		}

		/// <summary>
		/// Stops services asynchronously.
		/// </summary>
		/// <remarks>Fires one of the events RestoreActionSucceeded, RestoreActionFailed or RestoreActionAborted when async action is complete.</remarks>
		public void BeginStopServices()
		{ 
			StopServicesWorkerDel stopServicesWorkerDel = new StopServicesWorkerDel(StopServicesWorker);
			stopServicesWorkerDel.BeginInvoke(ActionCompleted, RestoreConfigActionStatus.StoppingServices);
			stopServicesWorkerDel = null;
		}

		/// <summary>
		/// Stops services.
		/// </summary>
		/// <returns>RestoreActionSucceededEventArgs, RestoreActionFailedEventArgs or RestoreActionAbortedEventArgs.</returns>
		public EventArgs StopServices()
		{ 
			return StopServicesWorker();
		}

		private EventArgs StopServicesWorker()
		{
			ReportProgress(RestoreConfigActionStatus.StoppingServices, 0);

			// Stop services for each component
			_componentProgress = new ComponentListProgress(_restoreComponents.Count, 100);
			
			foreach (IConfigRestore restoreComponent in _restoreComponents)
			{
				// The first component that returns false ends the loop, and later components are
				// not stopped.
				bool restoreComponentResult = restoreComponent.StopServices(ReportComponentProgress);
				if (!restoreComponentResult)
				{
					return new RestoreActionFailedEventArgs(RestoreConfigActionStatus.StoppingServices, RestoreConfigError.ServicesFailedToStop, "Component {0} failed to stop services.", new string[] { restoreComponent.ComponentName }, null);
				}
				_componentProgress.NoofComponentsDone++;
			}

			ReportProgress(100);

			return new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.StoppingServices);
		}

		private void IncreaseNoofActiveActions()
		{ 
			// The counter and the abort flag are used from both caller and thread-pool threads.
			// Every access goes through this lock.
			lock(this)
			{
				_noofActiveActions++;
			}
		}

		private void DecreaseNoofActiveActions()
		{ 
			lock(this)
			{
				_noofActiveActions--;
			}
		}

		private int NoofActiveActions
		{ 
			get
			{
				lock(this)
				{
					return _noofActiveActions;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether abort has been requested.
		/// </summary>
		/// <value><c>true</c> if abort has been requested; otherwise, <c>false</c>.</value>
		public bool AbortRequested
		{ 
			get
			{
				lock(this)
				{
					return _abortRequested;
				}
			}
			set
			{
				lock(this)
				{
					_abortRequested = value;
				}
			}
		}

		/// <summary>
		/// Clears the flag as it reads it, so one AbortRequested = true answers true here at most
		/// once.
		/// </summary>
		private bool CheckAndResetAbortRequest()
		{ 
			lock(this)
			{
				if (_abortRequested)
				{
					_abortRequested = false;
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		private bool IsAbortRequested()
		{ 
			return AbortRequested;
		}

		/// <summary>
		/// Callback for every BeginInvoke in this class, run on a thread-pool thread, so the
		/// completion events it raises do not arrive on the UI thread. AsyncState carries the
		/// action status, and only that status says which delegate type AsyncDelegate must be cast
		/// to. A status with no case here gives a failed event instead of a result.
		/// </summary>
		private void ActionCompleted(IAsyncResult result)
		{
			//Recreate the delegate.
			System.Runtime.Remoting.Messaging.AsyncResult asyncResult = (System.Runtime.Remoting.Messaging.AsyncResult)result;
			EventArgs eventArgs = null;
			RestoreConfigActionStatus restoreConfigActionStatus = (RestoreConfigActionStatus)result.AsyncState;

			try
			{
				switch (restoreConfigActionStatus)
				{
					case RestoreConfigActionStatus.PreparingForRestore:
						{
							// Balances the IncreaseNoofActiveActions in the Begin method. It runs
							// before EndInvoke, so the count drops even when the worker threw.
							// Only prepare, validate and restore are counted, matching the three
							// cases that decrement here.
							DecreaseNoofActiveActions();

							PrepareForRestoreWorkerDel prepareForRestoreWorkerDel = (PrepareForRestoreWorkerDel)asyncResult.AsyncDelegate;
							//Get the result.
							eventArgs = prepareForRestoreWorkerDel.EndInvoke(result);

							break;
						}
					case RestoreConfigActionStatus.Validating:
						{
							DecreaseNoofActiveActions();

							ValidateForRestoreWorkerDel validateForRestoreWorkerDel = (ValidateForRestoreWorkerDel)asyncResult.AsyncDelegate;
							//Get the result.
							eventArgs = validateForRestoreWorkerDel.EndInvoke(result);

							break;
						}
					case RestoreConfigActionStatus.Restoring:
						{
							DecreaseNoofActiveActions();

							RestoreWorkerDel restoreWorkerDel = (RestoreWorkerDel)asyncResult.AsyncDelegate;
							//Get the result.
							eventArgs = restoreWorkerDel.EndInvoke(result);

							break;
						}
					case RestoreConfigActionStatus.WaitingForZeroActiveActions:
						{
							WaitForZeroActiveActionsWorkerDel waitForZeroActiveActionsWorkerDel = (WaitForZeroActiveActionsWorkerDel)asyncResult.AsyncDelegate;
							//Get the result.
							eventArgs = waitForZeroActiveActionsWorkerDel.EndInvoke(result);

							break;
						}
					case RestoreConfigActionStatus.StartingServices:
						{
							StartServicesWorkerDel startServicesWorkerDel = (StartServicesWorkerDel)asyncResult.AsyncDelegate;
							//Get the result.
							eventArgs = startServicesWorkerDel.EndInvoke(result);

							break;
						}
					case RestoreConfigActionStatus.StoppingServices:
						{
							StopServicesWorkerDel stopServicesWorkerDel = (StopServicesWorkerDel)asyncResult.AsyncDelegate;
							//Get the result.
							eventArgs = stopServicesWorkerDel.EndInvoke(result);

							break;
						}
					case RestoreConfigActionStatus.CleaningUp:
						{
							CleanUpWorkerDel cleanUpWorkerDel = (CleanUpWorkerDel)asyncResult.AsyncDelegate;
							//Get the result.
							eventArgs = cleanUpWorkerDel.EndInvoke(result);

							break;
						}
					default:
						{
							eventArgs = new RestoreActionFailedEventArgs(RestoreConfigActionStatus.Undefined, RestoreConfigError.Undefined, "Unknown ActionStatus in ActionCompleted()", null, null);

							break;
						}
				}
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
			{ 
				// EndInvoke rethrows whatever the worker threw. Any uncaught exception in an
				// action, including one thrown by a progress handler, therefore ends as a
				// RestoreActionFailed event carrying it.
				eventArgs = new RestoreActionFailedEventArgs(restoreConfigActionStatus, RestoreConfigError.ExceptionOccurred, "Exception occurred during " + restoreConfigActionStatus.ToString(), null, ex);
			}

			// At most one completion event is raised, chosen by the runtime type of the result. A
			// result that is none of these three types raises no event here.
			RestoreActionFailedEventArgs restoreActionFailedEventArgs = eventArgs as RestoreActionFailedEventArgs;
			if (restoreActionFailedEventArgs != null)
			{
				OnRestoreActionFailed(restoreActionFailedEventArgs);
				return;
			}

			RestoreActionSucceededEventArgs restoreActionSucceededEventArgs = eventArgs as RestoreActionSucceededEventArgs;
			if (restoreActionSucceededEventArgs != null)
			{
				OnRestoreActionSucceeded(restoreActionSucceededEventArgs);
				return;
			}

			RestoreActionAbortedEventArgs restoreActionAbortedEventArgs = eventArgs as RestoreActionAbortedEventArgs;
			if (restoreActionAbortedEventArgs != null)
			{
				OnRestoreActionAborted(restoreActionAbortedEventArgs);
				return;
			}
		}

		private void ReportComponentProgress(string componentName, int percentDone)
		{
			// Overall percent = base progress + finished components × share + the current
			// component's part of its share. Example: 3 components share 100, so 33 each. With
			// base 0, one done and the next at 50%, this is 0 + 33 + 33*50/100 = 0 + 33 + 16 = 49.
			// Integer division means all three done reach 99, not 100, until the closing
			// ReportProgress(100).
			int totalPercentDone = _currentProgress + (_componentProgress.NoofComponentsDone * _componentProgress.PercentPerComponent) + Convert.ToInt32((_componentProgress.PercentPerComponent * percentDone) / 100);
			RestoreActionProgressEventArgs eventArgs = new RestoreActionProgressEventArgs(_currentActionStatus, componentName, totalPercentDone);
			OnRestoreActionProgress(eventArgs);
		}

		private void ReportProgress(int currentProgress)
		{ 
			_currentProgress = currentProgress;

			RestoreActionProgressEventArgs eventArgs = new RestoreActionProgressEventArgs(_currentActionStatus, null, _currentProgress);
			OnRestoreActionProgress(eventArgs);
		}

		private void ReportProgress(RestoreConfigActionStatus currentActionStatus, int currentProgress)
		{ 
			_currentActionStatus = currentActionStatus;
			_currentProgress = currentProgress;

			RestoreActionProgressEventArgs eventArgs = new RestoreActionProgressEventArgs(_currentActionStatus, null, _currentProgress);
			OnRestoreActionProgress(eventArgs);
		}

		private class ComponentListProgress
		{
			/// <summary>
			/// Gets or sets the noof components.
			/// </summary>
			/// <value>The noof components.</value>
			public int NoofComponents
			{ 
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the noof components done.
			/// </summary>
			/// <value>The noof components done.</value>
			public int NoofComponentsDone
			{ 
				get;
				set; 
			}

			/// <summary>
			/// Gets or sets the percent per component.
			/// </summary>
			/// <value>The percent per component.</value>
			public int PercentPerComponent
			{ 
				get;
				set;
			}

			/// <summary>
			/// Gets or sets the percent in total.
			/// </summary>
			/// <value>The percent in total.</value>
			public int PercentInTotal
			{ 
				get;
				set;
			}

			public ComponentListProgress(int noofComponents, int percentInTotal)
			{ 
				// An empty component list throws here. Validate, restore, start and stop with no
				// registered components therefore end in an exception instead of a result.
				if (noofComponents <= 0)
				{
					throw new ArgumentException("noofComponents must be positive");
				}

				if (percentInTotal <= 0)
				{
					throw new ArgumentException("percentInTotal must be positive");
				}

				NoofComponents = noofComponents;
				NoofComponentsDone = 0;
				PercentInTotal = percentInTotal;
				// Integer division drops the remainder, e.g. 100/3 gives 33 per component.
				PercentPerComponent = PercentInTotal/NoofComponents;
			}
		}

		/// <summary>
		/// RestoreActionProgress event.
		/// </summary>
		public event EventHandler<RestoreActionProgressEventArgs> RestoreActionProgress;

		/// <summary>
		/// OnRestoreActionSucceeded event.
		/// </summary>
		public event EventHandler<RestoreActionSucceededEventArgs> RestoreActionSucceeded;

		/// <summary>
		/// OnRestoreActionFailed event.
		/// </summary>
		public event EventHandler<RestoreActionFailedEventArgs> RestoreActionFailed;

		/// <summary>
		/// OnRestoreActionAborted event.
		/// </summary>
		public event EventHandler<RestoreActionAbortedEventArgs> RestoreActionAborted;

		/// <summary>
		/// Raises the <see cref="E:RestoreActionProgress"/> event.
		/// </summary>
		/// <param name="e">An <see cref="VideoOS.Common.Integration.BackupRestore.RestoreActionProgressEventArgs"/> instance containing the event data.</param>
		private void OnRestoreActionProgress(RestoreActionProgressEventArgs e)
		{
			// The copy keeps a handler removed between the null check and the call from causing a
			// null call. The catch rethrows, so handler exceptions go back to the raiser. From a
			// worker they end that action; from ActionCompleted they leave the callback.
			EventHandler<RestoreActionProgressEventArgs> temp = RestoreActionProgress;
			if (temp != null)
			{
				try
				{
					temp(this, e);
				}
				catch (Exception)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:RestoreActionSucceeded"/> event.
		/// </summary>
		/// <param name="e">An <see cref="VideoOS.Common.Integration.BackupRestore.RestoreActionSucceededEventArgs"/> instance containing the event data.</param>
		private void OnRestoreActionSucceeded(RestoreActionSucceededEventArgs e)
		{
			EventHandler<RestoreActionSucceededEventArgs> temp = RestoreActionSucceeded;
			if (temp != null)
			{
				try
				{
					temp(this, e);
				}
				catch (Exception)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:RestoreActionFailed"/> event.
		/// </summary>
		/// <param name="e">An <see cref="VideoOS.Common.Integration.BackupRestore.RestoreActionFailedEventArgs"/> instance containing the event data.</param>
		private void OnRestoreActionFailed(RestoreActionFailedEventArgs e)
		{
			EventHandler<RestoreActionFailedEventArgs> temp = RestoreActionFailed;
			if (temp != null)
			{
				try
				{
					temp(this, e);
				}
				catch (Exception)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:RestoreActionAborted"/> event.
		/// </summary>
		/// <param name="e">An <see cref="VideoOS.Common.Integration.BackupRestore.RestoreActionAbortedEventArgs"/> instance containing the event data.</param>
		private void OnRestoreActionAborted(RestoreActionAbortedEventArgs e)
		{
			EventHandler<RestoreActionAbortedEventArgs> temp = RestoreActionAborted;
			if (temp != null)
			{
				try
				{
					temp(this, e);
				}
				catch (Exception)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// The status passed as AsyncState at each BeginInvoke must match the delegate type cast
		/// for it in ActionCompleted.
		/// </summary>
		private delegate EventArgs PrepareForRestoreWorkerDel(string backupFileName, string localTargetFolderName, string shareName);
		private delegate EventArgs ValidateForRestoreWorkerDel(string backupFolderName, IList<RegisteredService> registeredServices);
		private delegate EventArgs RestoreWorkerDel(string backupFolderName);
		private delegate EventArgs WaitForZeroActiveActionsWorkerDel(int timeoutInMs);
		private delegate EventArgs StartServicesWorkerDel();
		private delegate EventArgs StopServicesWorkerDel();
		private delegate EventArgs CleanUpWorkerDel(string fullSharedFolderPath, string sharedFolderName);
	}
}
