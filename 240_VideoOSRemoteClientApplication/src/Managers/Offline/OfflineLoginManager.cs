/*
 * Drives the login screen for an offline project. Login picks a front-page sub-model that matches
 * the project's protection level and shows it. The sub-model later calls OpenProjectCallback with
 * what the user entered. The callback checks or applies passwords, then runs DecryptAndRepairer
 * over the offline sources while blocking on a ManualResetEvent that the Completed handler sets.
 * It then posts a notice for signed sources and turns the collected media-storage errors into an
 * OpenProjectResult. The first to arrive of the sub-model's ConnectCompleted and the front page
 * closing unhooks both handlers and raises ProceedLogin.
 */
namespace VideoOS.RemoteClient.Application.Managers.Offline;

// The usings that an SDK project with implicit usings gives every file, which this file was written against.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Security;
using System.Security.Cryptography;
using System.Windows;

using DatabaseUtility.MediaStorage;

using Common;
using Controllers;
using Controllers.ControllerManager;
using Data.Offline;

using VideoOS.UI.Common.WPF.Frontpage;
using VideoOS.UI.Common.WPF.Frontpage.Common;
using VideoOS.UI.Common.WPF.Utils.Threading;

using VideoOS.Common.Login;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Common.Proxy.Server;

using VideoOS.Shared.ServerAPI;

using UI.Offline.AddSource.resources;

using VideoOS.Utilities.Security;

using Managers.FileManagers;
using VideoOS.Common;
using DialogLoginResult = VideoOS.Common.Login.DialogLoginResult;

using Math = System.Math;
using Thread = System.Threading.Thread;

/// <summary>
/// Manages the user interface flow during a login process.
/// When a new user interface has been defined, only changes must be handled by this class.
/// </summary>
internal class OfflineLoginManager
{
    private readonly IControllerManager _controllerManager;
    private readonly OfflineManager _offlineManager;
    private readonly IServerConfiguration _serverConfig;
    /// <summary>
    /// The protection level is read once in the constructor, so Login and OpenProjectCallback
    /// branch on the same value for this manager's lifetime.
    /// </summary>
    private readonly OfflineManager.ProtectionLevel _protectionLevel;
    private readonly FrontPageModel _frontPageModel;
    /// <summary>
    /// Starts unsignaled and is reset before each decrypt-and-repair run; the Completed handler
    /// sets it, which releases the thread waiting in DecryptAndRepairAllSources.
    /// </summary>
    private readonly ManualResetEvent _decryptAndRepairDoneEvent = new ManualResetEvent(false);
    private OfflineLoginModelBase _frontPageSubModel;
    private DecryptAndRepairer _decryptAndRepairer;
    /// <summary>
    /// Filled by the Completed handler before the event is set, and read afterwards by
    /// CheckDatabaseErrors.
    /// </summary>
    private List<DatabaseError> _decryptAndRepairErrors;

    public event EventHandler<ProceedLoginEventArgs> ProceedLogin;

    public OfflineLoginManager(IControllerManager controllerManager, IServerConfiguration serverConfig, FrontPageModel frontPageModel)
    {
        _controllerManager = controllerManager;
        _offlineManager = controllerManager.ApplicationController.OfflineManager;
        _serverConfig = serverConfig;
        _protectionLevel = _offlineManager.ProjectFileProtectionLevel;
        _frontPageModel = frontPageModel;
        // Subscribed at construction, so closing the front page raises ProceedLogin even if no
        // connect has completed.
        _frontPageModel.CloseEvent += _frontPageModel_CloseEvent;
    }

    public void Login()
    {
        // The callback passed here is what the sub-model invokes, so all of the project-opening
        // work runs from OpenProjectCallback.
        IOfflineConnectionInfo offlineConnectionInfo = new OfflineConnectionInfo(OpenProjectCallback)
        {
            ProjectName = _offlineManager.ProjectFileName
        };

        switch (_protectionLevel)
        {
            case OfflineManager.ProtectionLevel.NotProtected:
                _frontPageSubModel = new ProjectWithoutPasswordModel(offlineConnectionInfo);
                break;
            case OfflineManager.ProtectionLevel.ProjectProtected:
                _frontPageSubModel = new ProjectWithPasswordModel(offlineConnectionInfo);
                break;
            case OfflineManager.ProtectionLevel.SourceProtected:
                _frontPageSubModel = new ProjectWidthSourcePasswordModel(offlineConnectionInfo);

                // Each protected source must first pass the FIPS check; it then gets an entry with
                // its device names and an empty password for the user to fill in.
                List<OfflineSourceInfo> passwordProtectedSources = GetPasswordProtectedSources();
                foreach (OfflineSourceInfo sourceInfo in passwordProtectedSources)
                {
                    if (!EnsureValidEncryption(sourceInfo))
                    {
                        // A source whose encryption cannot be used under FIPS swaps in the
                        // no-password model and ends the loop; entries already added for earlier
                        // sources stay in the connection info.
                        _frontPageSubModel = new ProjectWithoutPasswordModel(offlineConnectionInfo);
                        break;
                    }

                    // Get device names
                    string deviceNames = _offlineManager.GetOfflineDeviceNames(sourceInfo.SourceId);
                    offlineConnectionInfo.PasswordSourceInfos.Add(new OfflinePasswordSourceInfo(sourceInfo.SourceId, deviceNames, ""));
                }
                break;
            default:
                _frontPageSubModel = new ProjectWithoutPasswordModel(offlineConnectionInfo);
                break;
        }

        _frontPageSubModel.ConnectCompleted += _frontPageSubModel_ConnectCompleted;

        // The language direction is set before Show, and the sub-model is attached after it; the
        // last call resets the sub-model's progress to zero with no text.
        _frontPageModel.LangDir = LanguageControl.SelectedLanguage.Name;
        _frontPageModel.Show();
        _frontPageModel.SubViewModel = _frontPageSubModel;

        LoginProgressChanged(0, "");
    }

    /// <summary>
    /// Projects can be created with encryption MediaStorageCrypt.FirstUserCrypt, FirstUserCrypt or FileCrypt.
    /// The first two use the Aes class for encryption/decryption and the last one uses the X2 binary.
    /// The schema for projects encrypted with FileCrypt is references with the x2 prefix, otherwise ms is used.
    /// A client computer in FIPS-compliance mode can't use the binary to decrypt the schema.
    /// </summary>
    /// <param name="sourceInfo">OfflineSourceInfo.</param>
    /// <returns></returns>
    private static bool EnsureValidEncryption(OfflineSourceInfo sourceInfo)
    {
        // When FIPS-only mode is off, any encryption is usable, so the source is accepted without
        // opening its bank.
        if (!CryptoConfig.AllowOnlyFipsAlgorithms)
        {
            return true;
        }

        try
        {
            // This empty-password check only serves to raise the UnsupportedEncryption exception;
            // its return value is ignored, and other exceptions propagate.
            BankInfo.IsPasswordValid(sourceInfo.BankPath, string.Empty);
        }
        catch (MediaStorageUtilityException e) when (e.Error == MediaStorageUtilityException.ErrorCode.UnsupportedEncryption)
        {
            return false;
        }

        // Reached only in FIPS-only mode with a supported encryption; whether the bank data can be
        // decrypted becomes the result.
        return BankInfo.CanDecryptData(sourceInfo.BankPath);
    }

    /// <summary>
    /// Called when the user interface has been apparently successfully filled with data
    /// When a new user interface has been defined, only this method must be handled
    /// </summary>
    private void _frontPageSubModel_ConnectCompleted(object sender, ConnectEventArgs e)
    {
        // Both handlers are removed first, so a later close of the front page cannot raise
        // ProceedLogin a second time.
        _frontPageModel.CloseEvent -= _frontPageModel_CloseEvent;
        _frontPageSubModel.ConnectCompleted -= _frontPageSubModel_ConnectCompleted;

        FireProceedLogin(new ProceedLoginEventArgs
        {
            LoginSucceeded = e.DialogLoginResult.LoginResult == LoginResults.Successful
        });
    }

    /// <summary>
    /// Runs synchronously and returns an already completed task. The token is not read; cancelling
    /// goes through the sub-view's IsCanceling flag, which the progress handler checks.
    /// </summary>
    private Task<DialogLoginResult> OpenProjectCallback(IOfflineConnectionInfo connectionInfo, CancellationToken cancellationToken)
    {
        var httpConnectionInfo = connectionInfo as OfflineConnectionInfo;

        var result = new OpenProjectResult();

        // Times the whole open so that the result can be held back until about one second has
        // passed.
        var login = new Stopwatch();
        login.Start();

        if (_protectionLevel == OfflineManager.ProtectionLevel.SourceProtected)
        {
            var pdict = new Dictionary<Guid, SecureString>();
            foreach (OfflinePasswordSourceInfo sourceInfo in httpConnectionInfo.PasswordSourceInfos)
            {
                // Each typed password is wrapped in a SecureString keyed by source id;
                // Dictionary.Add throws if the same source id appears twice.
                pdict.Add(sourceInfo.SourceId, sourceInfo.SourcePassword.EncryptString());
            }

            if (pdict.Count > 0)
            {
                SetSourcePasswords(pdict);
            }
        }
        else if (_protectionLevel == OfflineManager.ProtectionLevel.ProjectProtected)
        {
            try
            {
                // A wrong project password returns at once with WrongProjectPassword. That skips
                // decryption, repair, the signed-source check and the final progress update.
                if (!_offlineManager.IsProjectPasswordValid(httpConnectionInfo.ProjectPassword))
                {
                    result.Result = ResultType.WrongProjectPassword;
                    return Task.FromResult<DialogLoginResult>(result);
                }

                _offlineManager.DecryptSourcePasswords(httpConnectionInfo.ProjectPassword);
            }
            catch (OfflineFipsAlgorithmException)
            {
                // The validation is done through the ProjectProperties password. Continue and wait for a result from the decryption.
            }
        }
        else if (_protectionLevel == OfflineManager.ProtectionLevel.NotProtected)
        {
            // Show that we're loading the viewer groups
            string message = Managers.Resources.Strings.LoginProgressTextLoadingViewGroups;
            // A configuration with no offline sources shows the no-sources text instead; a null
            // configuration keeps the loading text.
            if (_serverConfig != null && _serverConfig.AllOfflineSources.Count == 0)
            {
                message = Managers.Resources.Strings.LoginNoSources;
            }

            LoginProgressChanged(0.1, message);
        }

        // Blocks until the repairer completes; it must run before CheckDatabaseErrors, which reads
        // the errors it leaves behind.
        DecryptAndRepairAllSources();

        // Checking for signed sources (MKB/MKV). MIPVDR-58
        CheckForSignedSources();

        login.Stop();

        bool databaseErrors = CheckDatabaseErrors(result);

        // Pads the open to at least 1000 ms. Example: 400 ms elapsed at progress 0.5 gives a 600
        // ms wait and a step of 0.05, so ten 60 ms sleeps raise progress to 1.0. At progress 0 the
        // remaining share is 1, so the whole wait is one sleep with no animation.
        long wait = 1000 - login.ElapsedMilliseconds;
        if (wait > 0)
        {
            double progress = 0.1;
            if (_frontPageModel != null)
            {
                progress = _frontPageModel.Progress;
            }

            int steps = 10;
            double remainingProgress = Math.Min(1 - progress, 1);
            if (remainingProgress < 1)
            {
                double p = remainingProgress / steps;
                for (int i = 0; i < steps; i++)
                {
                    progress += p;
                    _frontPageModel.Progress = progress;
                    Thread.Sleep((int)wait / steps);
                }
            }
            else
            {
                Thread.Sleep((int)wait);
            }
        }

        // The result is Success unless some error counted. Otherwise it is UnrecoverableError if
        // any entry is marked not recoverable, and Error if none is. Entries that did not count
        // still stay in DatabaseErrors.
        LoginProgressChanged(1, "");
        result.Result = databaseErrors
            ? result.DatabaseErrors.Any(e => !e.IsRecoverable)
                ? ResultType.UnrecoverableError
                : ResultType.Error
            : ResultType.Success;

        return Task.FromResult<DialogLoginResult>(result);
    }

    /// <summary>
    /// Only media-storage errors are examined; errors of other database types add no entry. Returns
    /// true when at least one handled error counts.
    /// </summary>
    private bool CheckDatabaseErrors(OpenProjectResult result)
    {
        bool databaseErrors = false;
        foreach (DatabaseError databaseError in _decryptAndRepairErrors)
        {
            bool saveError = false;
            if (databaseError.DatabaseType == OfflineDatabaseType.MediaStorage)
            {
                saveError = HandleMediaStorageError(databaseError as MediaStorageError, result);
            }

            if (saveError)
            {
                databaseErrors = true;
            }
        }

        return databaseErrors;
    }

    /// <summary>
    /// Adds one entry with a message and the source's device names for every code. InvalidPassword,
    /// UnsupportedEncryption, Unknown and unlisted codes return true. RepairFailed, MissingTable
    /// and RepairNotAccepted are reported but return false.
    /// </summary>
    private bool HandleMediaStorageError(MediaStorageError error, OpenProjectResult result)
    {
        bool saveError = false;

        var databaseError = new DatabaseErrors();
        switch (error.ErrorCode)
        {
            case MediaStorageErrorCode.InvalidPassword:
                saveError = true;
                databaseError.Message = Strings.DecryptAndRepairCtrlErrorTextDecryptUncompress;
                databaseError.Devices = _offlineManager.GetOfflineDeviceNames(error.SourceId);
                break;
            case MediaStorageErrorCode.RepairFailed:
                databaseError.Message = Strings.DecryptAndRepairCtrlErrorTextRepair;
                databaseError.Devices = _offlineManager.GetOfflineDeviceNames(error.SourceId);
                break;
            case MediaStorageErrorCode.MissingTable:
                databaseError.Message = Strings.DecryptAndRepairCtrlErrorTextMissingSourceFiles;
                databaseError.Devices = _offlineManager.GetOfflineDeviceNames(error.SourceId);
                break;
            case MediaStorageErrorCode.RepairNotAccepted:
                databaseError.Message = Resources.Strings.OfflineLoginManagerErrorTextRepairNotAccepted;
                databaseError.Devices = _offlineManager.GetOfflineDeviceNames(error.SourceId);
                break;
            case MediaStorageErrorCode.UnsupportedEncryption:
                saveError = true;
                databaseError.Message = Strings.DecryptAndRepairCtrlErrorTextUnsupportedAlgorithm;
                databaseError.Devices = _offlineManager.GetOfflineDeviceNames(error.SourceId);
                // This is the only code that explicitly marks its entry not recoverable, which
                // turns the overall result into UnrecoverableError.
                databaseError.IsRecoverable = false;
                break;
            case MediaStorageErrorCode.Unknown:
            default:
                saveError = true;
                databaseError.Message = Strings.DecryptAndRepairCtrlErrorTextUnknown;
                databaseError.Devices = _offlineManager.GetOfflineDeviceNames(error.SourceId);
                break;
        }

        result.DatabaseErrors.Add(databaseError);

        return saveError;
    }

    private void DecryptAndRepairAllSources()
    {
        _decryptAndRepairDoneEvent.Reset();

        // Works on a list copy of the configuration's offline sources; _serverConfig must be
        // non-null here.
        _decryptAndRepairer = new DecryptAndRepairer(_serverConfig.AllOfflineSources.ToList());
        _decryptAndRepairer.ProgressChanged += DecryptAndRepairer_ProgressChanged;
        _decryptAndRepairer.Completed += DecryptAndRepair_Completed;
        _decryptAndRepairer.RepairConfirmationRequested += DecryptAndRepair_RepairConfirmationRequested;
        _decryptAndRepairer.DecryptAndRepair();

        _decryptAndRepairDoneEvent.WaitOne();
    }

    private void CheckForSignedSources()
    {
        // Counts only sources that are both signed and ready; one notice is posted however many of
        // them match.
        IEnumerable<OfflineSourceInfo> signedSources = _serverConfig.AllOfflineSources.Where(knownSource => knownSource.SigningStatus == OfflineSourceSigningStatus.Signed && knownSource.SourceIsReady);
        if (signedSources.Any())
        {
            // The fixed Guid identifies this message to the message controller.
            _controllerManager.ClientMessageController.AddMessage(Resources.Strings.ProjectContainsSignedSources, ClientMessagePriority.Normal, new Guid("5E33EE20-9F1B-4926-BB29-73EBBC155278"), MessageType.None);
        }
    }

    /// <summary>
    /// Does nothing until Login has created the sub-model.
    /// </summary>
    private void LoginProgressChanged(double progress, string text)
    {
        if (_frontPageSubModel != null)
        {
            _frontPageSubModel.UpdateProgress(progress, text);
        }
    }

    /// <summary>
    /// Uses InvokeOrCall, while the progress and completion handlers use BeginInvokeOrCall. Only a
    /// Yes answer sets AllowRepair; any other answer leaves it unchanged.
    /// </summary>
    private void DecryptAndRepair_RepairConfirmationRequested(object sender, RepairEventArgs e)
    {
        System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
        {
            var result = VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(null, UI.Offline.Resources.Strings.RepairDatabaseQuestion, UI.Offline.Resources.Strings.RepairDatabaseTitle, VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxButton.YesNo, VideoOS.Common.Definition.WpfMessageBoxImage.Warning);
            if (result == VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxResult.Yes)
            {
                e.AllowRepair = true;
            }
        });
    }

    private void DecryptAndRepair_Completed(object sender, DoneEventArgs e)
    {
        System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(() =>
        {
            // The errors are stored and all three handlers detached before the event is set, so
            // the woken thread finds the error list ready.
            _decryptAndRepairErrors = e.Errors;
            _decryptAndRepairer.ProgressChanged -= DecryptAndRepairer_ProgressChanged;
            _decryptAndRepairer.Completed -= DecryptAndRepair_Completed;
            _decryptAndRepairer.RepairConfirmationRequested -= DecryptAndRepair_RepairConfirmationRequested;
            _decryptAndRepairDoneEvent.Set();
        });
    }

    private void DecryptAndRepairer_ProgressChanged(object sender, DecryptAndRepairProgressChangedEventArgs e)
    {
        System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(() =>
        {
            // The repairer reports 0 to 100 percent, which is scaled here to 0 to 1, so 45 becomes
            // 0.45.
            LoginProgressChanged(e.PercentCompleted / 100.0, UI.Offline.AddSource.resources.Strings.DecryptAndRepairCtrlStatusProcessing);
            if (_frontPageModel != null)
            {
                // Passes the sub-view's canceling flag back to the repairer through the event
                // args.
                e.Cancel = _frontPageModel.SubViewModel.IsCanceling;
            }
        });
    }

    private void _frontPageModel_CloseEvent(object sender, System.EventArgs e)
    {
        // ProceedLogin is raised here without setting LoginSucceeded.
        _frontPageModel.CloseEvent -= _frontPageModel_CloseEvent;
        if (_frontPageSubModel != null)
        {
            _frontPageSubModel.ConnectCompleted -= _frontPageSubModel_ConnectCompleted;
        }

        FireProceedLogin(new ProceedLoginEventArgs());
    }

    /// <summary>
    /// Returns null for any other protection level; Login calls it only in the source-protected
    /// case.
    /// </summary>
    private List<OfflineSourceInfo> GetPasswordProtectedSources()
    {
        if (_protectionLevel == OfflineManager.ProtectionLevel.SourceProtected)
        {
            return _offlineManager.GetPasswordProtectedSources();
        }

        return null;
    }

    /// <summary>
    /// Turns each SecureString back into clear text on the matching configured source. A null
    /// dictionary, another protection level or an unknown source id changes nothing.
    /// </summary>
    private void SetSourcePasswords(Dictionary<Guid, SecureString> sourceIdPasswordDictionary)
    {
        if (sourceIdPasswordDictionary == null)
        {
            return;
        }

        if (_protectionLevel == OfflineManager.ProtectionLevel.SourceProtected)
        {
            foreach (Guid sourceId in sourceIdPasswordDictionary.Keys)
            {
                OfflineSourceInfo sourceInfo = _serverConfig.GetOfflineSource(sourceId);
                if (sourceInfo != null)
                {
                    sourceInfo.ClearPassword = sourceIdPasswordDictionary[sourceId].DecryptSecureString();
                }
            }
        }
    }

    private void FireProceedLogin(ProceedLoginEventArgs e)
    {
        ProceedLogin?.Invoke(this, e);
    }
}
