using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration.Command;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Contains data from backup.  
    /// </summary>
    public class BackupConfigResultData
    {
        /// <summary>
        /// The overall result of the backup.
        /// </summary>
        public BackupConfigResult Result { get; private set; }

        /// <summary>
        /// If the backup failed this is the last action performed.
        /// </summary>
        public VideoOS.Common.Integration.Command.BackupConfigActionStatus ActionStatus { get; private set; }

        /// <summary>
        /// This is set to an error code if the backup failed.
        /// </summary>
        public VideoOS.Common.Integration.Command.BackupConfigError Error { get; private set; }

        /// <summary>
        /// List of file names that should be returned to the management server as an acknowledge of the backup command.
        /// </summary>
        public IList<string> FileNamesToReturn { get; private set; }

        /// <summary>
        /// An errordescription in English that can be used for logging. 
        /// </summary>
        public string EnglishErrorDescription { get; set; }

        /// <summary>
        /// The path to a folder that caused the error.
        /// </summary>
        public string[] ErrorParameters { get; private set; }

        /// <summary>
        /// Constructor of BackupConfigResultData.
        /// </summary>
        /// <param name="result">The result of the backup.</param>
        /// <param name="actionStatus">The last action performed if there was a failure.</param>
        /// <param name="error">This is set to an error code if the backup failed.</param>
        /// <param name="fileNamesToReturn">Names of the file(s) to return to the managment server.</param>
        /// <param name="englishErrorDescription">The error description to use when logging unsuccessful backup.</param>
        /// <param name="errorParameters">Parameters of the error description that should be used when logging unsuccessful backup.</param>
        /// <param name="serverException">The exception causing the backup failure if any.</param>
        private BackupConfigResultData(BackupConfigResult result, VideoOS.Common.Integration.Command.BackupConfigActionStatus actionStatus,
                                       VideoOS.Common.Integration.Command.BackupConfigError error, IList<string> fileNamesToReturn,
                                       string englishErrorDescr, string[] errorParameters, Exception serverException)
        {
            this.Result = result;
            this.ActionStatus = actionStatus;
            this.Error = error;
            // Only success results carry files; aborted and failed results leave this null.
            this.FileNamesToReturn = fileNamesToReturn;
            this.EnglishErrorDescription = englishErrorDescr;
            this.ErrorParameters = errorParameters;
            this.ServerException = serverException;
        }

        /// <summary>
        /// Creates a <c>BackupConfigResultData</c> success result.
        /// </summary>
        /// <param name="fileNamesToReturn">Names of the file(s) to return to the managment server.</param>
        /// <returns></returns>
        public static BackupConfigResultData CreateSuccessResult(IList<string> fileNamesToReturn)
        {
            // Success and aborted results leave ActionStatus as Undefined, the same as every
            // factory here.
            return new BackupConfigResultData(BackupConfigResult.Success, VideoOS.Common.Integration.Command.BackupConfigActionStatus.Undefined, VideoOS.Common.Integration.Command.BackupConfigError.Undefined, fileNamesToReturn, null, null, null);
        }

        /// <summary>
        /// Creates a <c>BackupConfigResultData</c> result indicating the operation was aborted.
        /// </summary>
        /// <returns></returns>
        public static BackupConfigResultData CreateAbortedResult()
        {
            return new BackupConfigResultData(BackupConfigResult.Aborted, VideoOS.Common.Integration.Command.BackupConfigActionStatus.Undefined, VideoOS.Common.Integration.Command.BackupConfigError.Undefined, null, null, null, null);
        }

        /// <summary>
        /// Creates a <c>BackupConfigResultData</c> failed result.
        /// </summary>
        /// <param name="backupError">The error that caused the failure.</param>
        /// <returns></returns>
        public static BackupConfigResultData CreateFailedResult(BackupConfigError backupError)
        {
            return new BackupConfigResultData(BackupConfigResult.Failed, VideoOS.Common.Integration.Command.BackupConfigActionStatus.Undefined, backupError, null, null, null, null);
        }

        /// <summary>
        /// Creates a <c>BackupConfigResultData</c> failed result.
        /// </summary>
        /// <param name="backupError">The error that caused the failure.</param>
        /// <param name="englishErrorDescription">The error description to use when logging unsuccessful backup.</param>
        /// <param name="errorParameters">Parameters of the error description that should be used when logging unsuccessful backup.</param>
        /// <param name="serverException">The exception causing the backup failure if any.</param>
        /// <returns></returns>
        public static BackupConfigResultData CreateFailedResult(BackupConfigError backupError, string englishErrorDescription, string[] errorParameters, Exception serverException)
        {
            // Every failed result also reports ActionStatus Undefined, so the last action is not
            // recorded here.
            return new BackupConfigResultData(BackupConfigResult.Failed, VideoOS.Common.Integration.Command.BackupConfigActionStatus.Undefined, backupError, null, englishErrorDescription, errorParameters, serverException);
        }

        /// <summary>
        /// The exception if any occurred on the server.
        /// </summary>
        public Exception ServerException { get; set; }
    }

    /// <summary>
    /// Helper class for reporting backup progress for use by a BackupConfigManager.
    /// </summary>
    public class BackupProgressEventArgs : EventArgs
    {
        /// <summary>
        /// The task that is currently performed
        /// </summary>
        public VideoOS.Common.Integration.Command.BackupConfigActionStatus ActionStatus { get; private set; }

        /// <summary>
        /// The name of the component that reports progress.
        /// </summary>
        public string ComponentName { get; private set; }

        /// <summary>
        /// Progress in percent of the total progress for the current action status.
        /// </summary>
        public int CurrentActionProgress { get; private set; }

        /// <summary>
        /// Constructor for BackupProgressEventArgs.
        /// </summary>
        /// <param name="status">Task that is current performed.</param>
        /// <param name="componentName">The name of the component that reports progress.</param>
        /// <param name="currentActionProgress">Progress in percent of the total progress for the current action status.</param>
        public BackupProgressEventArgs(VideoOS.Common.Integration.Command.BackupConfigActionStatus status, string componentName, int currentActionProgress)
        {
            ActionStatus = status;
            ComponentName = componentName;
            // This carries the overall percent for the whole backup, from 0 to 100, and not the
            // progress of one phase.
            CurrentActionProgress = currentActionProgress;
        }
    }
}
