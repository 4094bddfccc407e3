/*
 * Runs a server configuration backup from a progress dialog and copies the produced files to a
 * local folder. Init stores the destination, service address, credential and logger and hooks the
 * Shown and Abort events, so it must be called before the dialog is shown. Once shown, a worker
 * thread opens a WCF channel to the server proxy service, adding a bearer token when the address
 * path contains "OAuth". It sends a start command, polls for responses and turns status responses
 * into progress updates. On success it copies the listed files from the server's backup folder.
 * The volatile abort flag is shared between the UI thread and the worker.
 */
namespace VideoOS.Installer.UI.Framework.Backup
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.ServiceModel;
    using System.Threading;
    using System.Windows.Forms;

    using VideoOS.Diagnostics.Logging;
    using VideoOS.IdentityServer.Common;
    using VideoOS.IdentityServer.Common.Handlers;
    using VideoOS.IdentityServer.Common.Handlers.IdentityServerToken;
    using VideoOS.IdentityServer.Common.ServiceModel;
    using VideoOS.Installer.Common;
    using VideoOS.Installer.UI.Framework.Properties;
    using VideoOS.Installer.UI.Framework.SharedWizardPages;

    /// <summary>
    /// Progress dialog whose updates go through the base dialog's OnProgress, OnFailed,
    /// OnSubtaskCompleted and OnCompleted methods, mostly from the worker thread.
    /// </summary>
    public class DialogBackup : ProgressDialog
    {
        /// <summary>
        /// Local folder that receives the backup files once the server finishes.
        /// </summary>
        private string _destinationPath;

        /// <summary>
        /// Highest progress seen during the Validating and CreatingBackup stages, never above 100;
        /// the compressing and saving stages add their share on top of it.
        /// </summary>
        private int _totalValue;
        /// <summary>
        /// Set by Init, but replaced with a plain HTTP address when a token-based attempt fails,
        /// before the single retry.
        /// </summary>
        private Uri _serverProxyServiceUri;
        private NetworkCredential _credential;
        private Thread _workerThread;
        /// <summary>
        /// UI culture captured on the UI thread in the Shown handler and applied to the worker, so
        /// resource strings load in the same language.
        /// </summary>
        private CultureInfo _workerUICulture;
        private ILog _logger;
        /// <summary>
        /// Volatile because the Abort handler writes it on the UI thread while the polling loop and
        /// copy progress handler read it on the worker.
        /// </summary>
        private volatile bool _abortRequested;

        public DialogBackup()
        {
            // Hides the caption buttons, so the dialog cannot be closed from its title bar.
            this.ControlBox = false;
            this.ShowInTaskbar = false;
        }

        /// <summary>
        /// Each call adds another Shown and Abort handler, so calling it twice would start two
        /// workers for one showing.
        /// </summary>
        public void Init(string destinationPath, Uri serverProxyServiceUri, NetworkCredential credential, ILog logger)
        {
            this._destinationPath = destinationPath;
            this._serverProxyServiceUri = serverProxyServiceUri;
            this._credential = credential;
            this._logger = logger;

            this.Shown += this.BackupDialog_Shown;

            this.Abort += this.DialogBackup_Abort;

            this.LoadResources();
        }

        private void LoadResources()
        {
            this.Text = Resources.DialogBackup_Title;
        }

        /// <summary>
        /// Sets the flag before showing the message, so the polling loop stops at its next check
        /// even while the message box is open.
        /// </summary>
        private void DialogBackup_Abort(object sender, AbortingEventArgs e)
        {
            this._abortRequested = true;
            // The message depends on whether the operation is still running or the server part has
            // already ended.
            if (e.IsRunning)
            {
                MessageHelper.ShowInstallerMessageBox(
                    string.Empty,
                    Resources.DialogBackup_AbortRequested,
                    InstallerMessageBoxIcon.Error,
                    InstallerMessageBoxButtons.OK);
            }
            else
            {
                MessageHelper.ShowInstallerMessageBox(
                    string.Empty,
                    Resources.DialogBackup_BackupFinishedAbortRequested,
                    InstallerMessageBoxIcon.Error,
                    InstallerMessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Create a worker thread after the dialog displayed. This thread will request the mangement server to do the backup job.
        /// And also copying the file from the backup directory in Management server to user specified directory.
        /// </summary>
        private void BackupDialog_Shown(object sender, EventArgs e)
        {
            this._workerUICulture = Thread.CurrentThread.CurrentUICulture;

            // Blocking work runs on a separate thread so the dialog stays responsive: each poll
            // may wait up to two minutes, and the copy also blocks. It is a foreground thread by
            // default, so it keeps the process alive until it returns.
            this._workerThread = new Thread(new ThreadStart(this.BackupWorkThread));
            this._workerThread.Name = "BackupWorkThread";

            this._workerThread.Start();
        }

        private void BackupWorkThread()
        {
            // carry over culture informations to this new thread
            Thread.CurrentThread.CurrentUICulture = this._workerUICulture;

            // Declared outside the try block so the catch block can decide whether to retry over
            // plain HTTP.
            bool isIdPEnvironment = false;

            try
            {
                string idpAddress = null;
                // Case-insensitive substring test on the path only; any path that contains "oauth"
                // in any casing selects the token-based branch.
                isIdPEnvironment = this._serverProxyServiceUri.AbsolutePath.IndexOf("OAuth", StringComparison.OrdinalIgnoreCase) != -1;

                EndpointAddress endpointAddress = new EndpointAddress(this._serverProxyServiceUri);

                if (isIdPEnvironment)
                {
                    // The token-based branch needs the identity provider address in GlobalData;
                    // without it the exception goes to the catch block below.
                    if (!GlobalData.TryGetValue("IDPADDRESS", out idpAddress))
                    {
                        throw new ArgumentNullException("IDPADDRESS");
                    }

                    this._logger.LogInfo("Create TokenHandler for {0}.", idpAddress);
                    // Token handler, token cache and channel factory are nested so they are
                    // disposed in reverse order after ExecuteBackup returns or throws.
                    using (IdentityServerWindowsTokenHandler identityServerTokenHandler =
                           new IdentityServerWindowsTokenHandler(
                               this._credential,
                               new IdentityServerClientSettings(
                                   new Uri(idpAddress),
                                   "GrantValidatorClient",
                                   "windows_credentials")))
                    {
                        using (SimpleTokenCache cache =
                               new SimpleTokenCache(identityServerTokenHandler))
                        {
                            using (ChannelFactory<IServerProxyService> proxyServiceChannelFactory =
                                   new ChannelFactory<IServerProxyService>(
                                       ServerProxyServiceHelper.GetBinding(this._serverProxyServiceUri.Scheme == Uri.UriSchemeHttps),
                                       endpointAddress))
                            {
                                proxyServiceChannelFactory.Credentials.Windows.ClientCredential = this._credential;
                                // Prevents any interactive credential prompt, because the call
                                // runs on a worker thread with a supplied credential.
                                proxyServiceChannelFactory.Credentials.SupportInteractive = false;
                                // Adds the cached bearer token to calls made through channels from
                                // this factory.
                                proxyServiceChannelFactory.Endpoint.AddBearerTokenBehavior(cache);

                                this._logger.LogInfo("Starting channel {0}.", this._serverProxyServiceUri);
                                IServerProxyService serverProxyService = proxyServiceChannelFactory.CreateChannel();

                                this.ExecuteBackup(serverProxyService);
                            }
                        }
                    }
                }
                else
                {
                    // The non-token branch always uses the WS HTTP binding, whatever the address
                    // scheme, and sends no bearer token.
                    using (ChannelFactory<IServerProxyService> proxyServiceChannelFactory =
                           new ChannelFactory<IServerProxyService>(
                               ServerProxyServiceHelper.GetWSHttpBinding(),
                               endpointAddress))
                    {
                        proxyServiceChannelFactory.Credentials.Windows.ClientCredential = this._credential;
                        proxyServiceChannelFactory.Credentials.SupportInteractive = false;

                        this._logger.LogInfo("Starting channel {0}.", this._serverProxyServiceUri);
                        IServerProxyService serverProxyService = proxyServiceChannelFactory.CreateChannel();

                        this.ExecuteBackup(serverProxyService);
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.LogError("An error has occurred on {0}: {1}", nameof(this.BackupWorkThread), ex);

                // After a token-based failure, the worker retries once against a fixed plain HTTP
                // address on the same host and default port. The new path has no "OAuth", so the
                // recursive call takes the non-token branch, and its own failure is reported
                // through OnFailed.
                if (isIdPEnvironment)
                {
                    UriBuilder uriBuilder = new UriBuilder(Uri.UriSchemeHttp, this._serverProxyServiceUri.Host)
                    {
                        Path = @"ManagementServer/ServerProxyService.svc"
                    };
                    this._serverProxyServiceUri = uriBuilder.Uri;
                    this.BackupWorkThread();
                }
                else
                {
                    // Only the non-token branch reports the failure and ends the dialog with
                    // DialogResult.No.
                    this.OnFailed(null, new FailedEventArgs(ex, ex.Message));
                    this.DialogResult = DialogResult.No;
                }
            }
        }

        private void ExecuteBackup(IServerProxyService serverProxyService)
        {
            bool succeeded = false;
            bool backupFinished = false;
            string[] filesHandled = null;
            // The same id ties together the start command, every GetResponses poll and a possible
            // abort command.
            Guid commandId = Guid.NewGuid();

            BackupConfigCommand backupConfigCommand = new BackupConfigCommand(BackupConfigAction.StartBackup);
            backupConfigCommand.Token = BackupConfigCommand.TokenId;

            this._logger.LogInfo("SendCommand BackupConfigAction.StartBackup.");
            serverProxyService.SendCommand(commandId, backupConfigCommand);
            int countRetryIfNoResponse = 0;

            // Polling ends on a final server response, a user abort, or ten null replies in a row.
            while (!backupFinished && !this._abortRequested)
            {
                // Short pause between polls, also after empty or null replies.
                Thread.Sleep(50);
                ResponseBase[] responses = serverProxyService.GetResponses(commandId, TimeSpan.FromMinutes(2));

                // A null array counts as no response. Any non-null array, even an empty one,
                // resets the counter. For example, nine nulls followed by an empty array leave the
                // counter at zero.
                if (responses == null)
                {
                    countRetryIfNoResponse++;
                    string message = "No response from the server at [{0}] after {1} retries.";

                    if (countRetryIfNoResponse >= 10)
                    {
                        this._logger.LogError(message, this._serverProxyServiceUri, 10);
                        this.OnFailed(null, new FailedEventArgs(null, message));
                        break;
                    }

                    this._logger.LogError(message, this._serverProxyServiceUri, countRetryIfNoResponse);
                    continue;
                }

                // reset since servie is now running
                countRetryIfNoResponse = 0;

                foreach (ResponseBase response in responses)
                {
                    // Heartbeats and null entries only keep the loop going and carry no progress.
                    if (response == null || response is HeartBeatResponse)
                    {
                        continue;
                    }

                    if (response is BackupConfigStatusResponse)
                    {
                        this.OnBackupStatus((BackupConfigStatusResponse)response);
                    }
                    else
                    {
                        if (response is BackupConfigCompletedResponse)
                        {
                            backupFinished = true;
                            succeeded = true;
                            filesHandled = ((BackupConfigCompletedResponse)response).FilesHandled;
                            // Marks the server side as finished at 70, matching the seven-tenths
                            // scaling used for the server stages in OnBackupStatus.
                            this.OnSubtaskCompleted(this, new SubtaskCompletedEventArgs(70));
                        }
                        else if (response is BackupConfigAbortedResponse)
                        {
                            backupFinished = true;
                            // Leaves the foreach; the while loop then ends because backupFinished
                            // is true. succeeded stays false, so no files are copied.
                            break;
                        }
                        else if (response is BackupConfigFailedResponse)
                        {
                            backupFinished = true;
                            this.OnError((BackupConfigFailedResponse)response);
                            // OnError reports the failure; succeeded stays false, so the copy step
                            // is skipped.
                            break;
                        }
                    }
                }
            }

            // An abort command is sent only if the user aborted before the server reported a final
            // state; it reuses the command id so the server can match it.
            if (this._abortRequested && !backupFinished)
            {
                BackupConfigCommand backupAbortConfigCommand = new BackupConfigCommand(BackupConfigAction.AbortBackup);
                backupAbortConfigCommand.Token = BackupConfigCommand.TokenId;
                serverProxyService.SendCommand(commandId, backupAbortConfigCommand);
            }
            // Files are copied only after a completed response with a file list and no user abort.
            if (succeeded && filesHandled != null && !this._abortRequested)
            {
                // The file names from the server are relative to the backup folder read from the
                // server configuration.
                string sourceDir = GetBackupSourceDirectory();
                this._logger.LogInfo("Server BackupConfigCommand completed. Start moving files [{0}] to destination dir [{1}].", string.Join(", ", filesHandled.Select(file => sourceDir + "\\" + file)), this._destinationPath);

                FileCopyWithProgress fileCopier = new FileCopyWithProgress(
                    filesHandled.Select(x => Path.Combine(sourceDir, x)),
                    this._destinationPath,
                    true,
                    this._logger);
                fileCopier.FileCopyProgress += this.FileCopier_FileCopyProgress;
                fileCopier.FileCopyFailed += this.FileCopier_FileCopyFailed;
                fileCopier.FileCopySuccess += this.FileCopier_FileCopySuccess;
                // Completion is reported below only if DialogResult has not been set to No by
                // then.
                fileCopier.StartCopy(true);

                if (this.DialogResult != DialogResult.No)
                {
                    this.OnCompleted(this, new CompletedEventArgs(Resources.DialogBackup_FinishedCopying, Resources.DialogBackup_Finished));
                }
            }
        }

        /// <summary>
        /// A finished copy is reported as SavingFiles at 100, so it goes through the same progress
        /// mapping as server status.
        /// </summary>
        private void FileCopier_FileCopySuccess(object sender, FileCopySuccessEventArgs e)
        {
            BackupConfigStatusResponse response = new BackupConfigStatusResponse(
                BackupConfigActionStatus.SavingFiles,
                nameof(FileCopyWithProgress),
                100);
            this.OnBackupStatus(response);
        }

        /// <summary>
        /// Copy failures are wrapped as a MoveFilesFailed response, so they reach OnFailed through
        /// the same path as server-side failures.
        /// </summary>
        private void FileCopier_FileCopyFailed(object sender, FileCopyFailedEventArgs e)
        {
            BackupConfigFailedResponse response = new BackupConfigFailedResponse(
                BackupConfigError.MoveFilesFailed,
                e?.Message,
                null,
                e?.Exception);
            this.OnError(response);
        }

        private void FileCopier_FileCopyProgress(object sender, FileCopyProgressEventArgs e)
        {
            // On abort the copier is asked to stop, but this progress update is still passed on.
            if (this._abortRequested)
            {
                ((FileCopyWithProgress)sender)?.Abort();
            }

            BackupConfigStatusResponse backupConfigResponse = new BackupConfigStatusResponse(
                BackupConfigActionStatus.SavingFiles,
                nameof(FileCopyWithProgress),
                e.PercentComplete);

            this.OnBackupStatus(backupConfigResponse);
        }

        /// <summary>
        /// Turns stage progress into overall progress. Validating and CreatingBackup raise
        /// _totalValue, while compressing and saving add a share on top of it. Example: Validating
        /// at 40 with _totalValue 0 sets it to 40 and shows 40*7/10 = 28; CreatingBackup at 100
        /// then shows 70.
        /// </summary>
        private void OnBackupStatus(BackupConfigStatusResponse response)
        {
            int currentActionProgress = response.CurrentActionProgress;
            BackupConfigActionStatus actionStatus = response.ActionStatus;
            switch (actionStatus)
            {
                case BackupConfigActionStatus.Validating:
                    // _totalValue only grows, and values above 100 are ignored, so the bar never
                    // moves backwards during these stages.
                    if (currentActionProgress > this._totalValue && currentActionProgress <= 100)
                    {
                        this._totalValue = currentActionProgress;
                    }

                    this.OnProgress(this, new ProgressEventArgs(currentActionProgress, this._totalValue * 7 / 10, Resources.DialogBackup_ValidatingSubtask, true));
                    break;
                case BackupConfigActionStatus.CreatingBackup:
                    if (currentActionProgress > this._totalValue && currentActionProgress <= 100)
                    {
                        this._totalValue = currentActionProgress;
                    }

                    this.OnProgress(this, new ProgressEventArgs(currentActionProgress, this._totalValue * 7 / 10, Resources.DialogBackup_GeneratingBackupSubtask, true));
                    break;
                case BackupConfigActionStatus.CompressingBackupFiles:
                    // Compression adds a fifth of its own progress, capped at 100, before scaling.
                    // With _totalValue 50 and compression at 50: 50 + 10 = 60, shown as 42.
                    int currentProgress = this._totalValue + (currentActionProgress * 2 / 10);
                    if (currentProgress > 100)
                    {
                        currentProgress = 100;
                    }

                    this.OnProgress(this, new ProgressEventArgs(currentActionProgress, currentProgress * 7 / 10, Resources.DialogBackup_Compressing, true));
                    break;
                case BackupConfigActionStatus.SavingFiles:
                    // Saving adds a fifth of the copy progress but is not scaled by seven tenths.
                    // With _totalValue 100 and the copy at 50: 100 + 10 = 110, capped to 100.
                    int total = this._totalValue + (currentActionProgress * 20 / 100);
                    if (total > 100)
                    {
                        total = 100;
                    }

                    this.OnProgress(this, new ProgressEventArgs(currentActionProgress, total, Resources.DialogBackup_SavingFiles, true));
                    break;
            }
        }

        private void OnError(BackupConfigFailedResponse response)
        {
            // Logs with the invariant culture, so the entry reads the same whatever the worker's
            // UI culture.
            this._logger.LogError(string.Format(CultureInfo.InvariantCulture, "An error has occurred: [{0}:\r\n{1}]", response?.EnglishErrorDescription, response?.ServerException));

            this.OnFailed(this, new FailedEventArgs(response.ServerException, response.EnglishErrorDescription));
        }

        /// <summary>
        /// Reads the BackupFolder setting from ServerConfig.xml in the directory that holds the
        /// license file. Returns null when GlobalData has no LICENSEPATH.
        /// </summary>
        private static string GetBackupSourceDirectory()
        {
            if (GlobalData.TryGetValue("LICENSEPATH", out string licensePath))
            {
                return ServerConfigHelper.GetBackupFolderFromServerConfig(
                    Path.Combine(Path.GetDirectoryName(licensePath), "ServerConfig.xml"),
                    Path.GetDirectoryName(licensePath), "BackupFolder");
            }

            return null;
        }
    }
}
