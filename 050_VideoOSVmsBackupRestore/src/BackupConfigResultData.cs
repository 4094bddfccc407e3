using System;
using System.Collections.Generic;

namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// Contains return values from Commands executed by backup processor.
    /// </summary>
    public class BackupConfigResultData
    {
        /// <summary>
        /// Result of the operation.
        /// <para>This can provide more information if something went wrong.</para>
        /// </summary>
        public BackupConfigManager.BackupConfigResult Result { get; private set; }

        /// <summary>
        /// The last progress the backup processor reported.
        /// </summary>
        public BackupConfigManager.BackupConfigActionStatus ActionStatus { get; private set; }

        /// <summary>
        /// Error string describing more closely how or why the error action failed.
        /// <para>This can provide more information if something went wrong.</para>
        /// </summary>
        public BackupConfigManager.BackupConfigError Error { get; private set; }

        /// <summary>
        /// Return the file names that was backup processed.
        /// </summary>
        public IList<string> FileNamesToReturn{get; private set;}

        /// <summary>
        /// What error description was used in an English error message server side.
        /// </summary>
        public string EnglishErrorDescription { get; set; }

        /// <summary>
        /// Parameters for error handling.
        /// </summary>
        public string[] ErrorParameters { get; private set; }

        /// <summary>
        /// Carries the exception that caused a failure, or null. The failure overloads that take no
        /// exception leave it null.
        /// </summary>
        public Exception ServerException { get; set; }

        private BackupConfigResultData(BackupConfigManager.BackupConfigResult result, BackupConfigManager.BackupConfigActionStatus actionStatus, BackupConfigManager.BackupConfigError error, IList<string> fileNamesToReturn, string englishErrorDescr, string[] errorParameters, Exception serverException)
        {
            // ActionStatus is always Undefined from every factory, so it does not report the phase
            // in which the backup stopped.
            Result = result;
            ActionStatus = actionStatus;
            Error = error;
            // Null for aborted and failed results. For success, Backup passes a single bundled
            // file name relative to the backup folder.
            FileNamesToReturn = fileNamesToReturn;
            EnglishErrorDescription = englishErrorDescr;
            ErrorParameters = errorParameters;
            ServerException = serverException;
        }

        /// <summary>
        /// Success result.
        /// </summary>
        /// <param name="fileNamesToReturn">What files are created.</param>
        /// <returns>The result.</returns>
        public static BackupConfigResultData CreateSuccessResult(IList<string> fileNamesToReturn)
        {
            // The list is stored as passed, without copying.
            return new BackupConfigResultData(
                BackupConfigManager.BackupConfigResult.Success,
                BackupConfigManager.BackupConfigActionStatus.Undefined,
                BackupConfigManager.BackupConfigError.Undefined,
                fileNamesToReturn, null, null, null);
        }

        /// <summary>
        /// Aborted result-
        /// </summary>
        /// <returns></returns>
        public static BackupConfigResultData CreateAbortedResult()
        {
            // Abort carries no error code or files. Callers tell it apart from failure only by
            // Result.
            return new BackupConfigResultData(
                BackupConfigManager.BackupConfigResult.Aborted,
                BackupConfigManager.BackupConfigActionStatus.Undefined,
                BackupConfigManager.BackupConfigError.Undefined,
                null, null, null, null);
        }

        /// <summary>
        /// Short form with no description, parameters or exception. These stay null.
        /// </summary>
        public static BackupConfigResultData CreateFailedResult(BackupConfigManager.BackupConfigError backupError)
        {
            return new BackupConfigResultData(
                BackupConfigManager.BackupConfigResult.Failed,
                BackupConfigManager.BackupConfigActionStatus.Undefined,
                backupError,
                null, null, null, null);
        }

        /// <summary>
        /// Used when a component or exception supplies detail. The error code is passed through
        /// unchanged, so it may come from a component's own results.
        /// </summary>
        public static BackupConfigResultData CreateFailedResult(
            BackupConfigManager.BackupConfigError backupError, 
            string englishErrorDescription, 
            string[] errorParameters, 
            Exception serverException)
        {
            return new BackupConfigResultData(
                BackupConfigManager.BackupConfigResult.Failed,
                BackupConfigManager.BackupConfigActionStatus.Undefined,
                backupError,
                null,
                englishErrorDescription, errorParameters, serverException);
        }
    }
}
