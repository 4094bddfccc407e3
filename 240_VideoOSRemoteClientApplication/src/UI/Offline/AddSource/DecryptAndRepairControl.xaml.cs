/*
 * Runs decrypt-and-repair over a list of offline sources as a wizard page and reports the outcome.
 * Load reports Processing and starts a DecryptAndRepairer. The worker's progress, completion and
 * repair-confirmation events are routed through the dispatcher so that UI work happens on the
 * control's thread. Cancel only sets a flag, which is handed back to the worker through progress
 * events. On completion the page picks a status text, reports Succeeded or Failed, raises
 * DoneDecryptingAndRepair with the success flag and text, and detaches from the worker.
 */
using System;
using ClientControl = VideoOS.Platform.Client;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.RemoteClient.Application.UI.Offline.Resources;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

namespace VideoOS.RemoteClient.Application.UI.Offline.AddSource
{
    /// <summary>
    /// Interaction logic for DecryptAndRepairControl.xaml
    /// </summary>
    internal partial class DecryptAndRepairControl : UserControl, ISelectDatabaseUserControl
    {
        /// <summary>
        /// Carries the final success flag and the status text shown on this page, so a subscriber
        /// can pass them on, for example to FinishControl's constructor.
        /// </summary>
        public class DoneDecryptingAndRepairEventArgs : EventArgs
        {
            protected bool _success;
            protected string _statusText;
            public DoneDecryptingAndRepairEventArgs(bool success, string statusText)
            {
                _statusText = statusText;
                _success = success;
            }
            public virtual bool Success { get { return _success; } set { _success = value; } }
            public virtual string StatusText { get { return _statusText; } set { _statusText = value; } }
        }

        public delegate void DoneDecryptingAndRepairEventHandler(object sender, DoneDecryptingAndRepairEventArgs e);
        public event DecryptAndRepairControl.DoneDecryptingAndRepairEventHandler DoneDecryptingAndRepair;

        private DecryptAndRepairer _decryptAndRepairer;

        /// <summary>
        /// Set by Cancel. The worker sees it only when it next raises ProgressChanged, so
        /// cancellation takes effect at a progress report rather than at once.
        /// </summary>
        private bool _isCancelled;
        /// <summary>
        /// The sources given at construction. Load passes them to DoWork.
        /// </summary>
        private IList<OfflineSourceInfo> _offlineSourceInfos;

        public DecryptAndRepairControl(IList<OfflineSourceInfo> offlineSourceInfos)
        {
            InitializeComponent();
            _offlineSourceInfos = offlineSourceInfos;
            // The status shows the processing text from construction until the work reports
            // completion.
            SetStatusText(resources.Strings.DecryptAndRepairCtrlStatusProcessing);
        }

        /// <summary>
        /// A new worker is created on each call, and all three handlers are attached before
        /// DecryptAndRepair starts, so no early event goes unhandled.
        /// </summary>
        public void DoWork(IList<OfflineSourceInfo> offlineSourceInfos)
        {
            _decryptAndRepairer = new DecryptAndRepairer(offlineSourceInfos);
            _decryptAndRepairer.ProgressChanged += DecryptAndRepairer_ProgressChanged;
            _decryptAndRepairer.Completed += DecryptAndRepair_Completed;
            _decryptAndRepairer.RepairConfirmationRequested += DecryptAndRepair_RepairConfirmationRequested;
            _decryptAndRepairer.DecryptAndRepair();
        }

        /// <summary>
        /// Maps true to Succeeded and false to Failed.
        /// </summary>
        private void FireWizardPageStateUpdateEvent(bool succeeded)
        {
            FireWizardPageStateUpdateEvent(succeeded ? WizardPageStateUpdateEventArgs.PageState.Succeeded : WizardPageStateUpdateEventArgs.PageState.Failed);
        }

        private void FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState pageState)
        {
            if (WizardPageStateUpdate != null)
            {
                WizardPageStateUpdate(this, new WizardPageStateUpdateEventArgs(pageState));
            }
        }

        private void DecryptAndRepairer_ProgressChanged(object sender, DecryptAndRepairProgressChangedEventArgs e)
        {
            this.Dispatcher.InvokeOrCall(new Action(() =>
            {
                _progressBar.Value = e.PercentCompleted;
            }));
            // The cancel flag is handed back to the worker through the event args on every
            // progress report.
            e.Cancel = _isCancelled;
        }

        private void DecryptAndRepair_Completed(object sender, DoneEventArgs e)
        {
            this.Dispatcher.InvokeOrCall(new Action(() =>
            {
                _progressBar.Value = 100;
                string statusText;
                // A failure starts with the generic failed text. That text is replaced only when
                // the first entry in e.Errors is a MediaStorageError. A null or empty list, or a
                // first error of another type, keeps the generic text.
                if (e.Success)
                {
                    statusText = SetStatusText(resources.Strings.DecryptAndRepairCtrlStatusCompleted);
                }
                else
                {
                    statusText = SetStatusText(resources.Strings.DecryptAndRepairCtrlStatusFailed);
                    List<DatabaseError> errors = e.Errors;
                    if ((errors != null) && (errors.Count > 0))
                    {
                        MediaStorageError error = errors[0] as MediaStorageError;
                        if (error != null)
                        {
                            statusText = ConvertToStatusText(error);
                        }
                    }
                }
                // The state update goes out before DoneDecryptingAndRepair, so the window's
                // buttons already reflect the outcome when its subscribers act.
                FireWizardPageStateUpdateEvent(e.Success);
                if (DoneDecryptingAndRepair != null)
                {
                    DoneDecryptingAndRepair(this, new DoneDecryptingAndRepairEventArgs(e.Success, statusText));
                }
            }));
            // Detaching stops any further events from this finished worker from reaching the page.
            _decryptAndRepairer.ProgressChanged -= DecryptAndRepairer_ProgressChanged;
            _decryptAndRepairer.Completed -= DecryptAndRepair_Completed;
            _decryptAndRepairer.RepairConfirmationRequested -= DecryptAndRepair_RepairConfirmationRequested;
        }

        /// <summary>
        /// Each matched code also writes its text to the status block through SetStatusText and
        /// returns the prefixed string. For example, InvalidPassword yields the pre-text plus the
        /// decrypt/uncompress error text. A code with no case returns an empty string, which the
        /// completion handler then passes on in place of the generic failed text.
        /// </summary>
        private string ConvertToStatusText(MediaStorageError mediaStorageError)
        {
            string statusText = "";
            if (mediaStorageError == null)
            {
                return statusText;
            }
            switch (mediaStorageError.ErrorCode)
            {
                case MediaStorageErrorCode.InvalidPassword:
                    statusText = SetStatusText(resources.Strings.DecryptAndRepairCtrlErrorTextDecryptUncompress);
                    break;
                case MediaStorageErrorCode.MissingTable:
                    statusText = SetStatusText(resources.Strings.DecryptAndRepairCtrlErrorTextMissingSourceFiles);
                    break;
                case MediaStorageErrorCode.RepairFailed:
                    statusText = SetStatusText(resources.Strings.DecryptAndRepairCtrlErrorTextRepair);
                    break;
                case MediaStorageErrorCode.RepairNotAccepted:
                    statusText = SetStatusText(resources.Strings.DecryptAndRepairCtrlErrorTextRepairNotAccepted);
                    break;
                case MediaStorageErrorCode.DatabaseNotOpen:
                case MediaStorageErrorCode.ReadConfigurationError:
                case MediaStorageErrorCode.FailedOpeningDatabase:
                case MediaStorageErrorCode.DatabaseStateException:
                case MediaStorageErrorCode.SystemException:
                    statusText = SetStatusText(resources.Strings.DecryptAndRepairCtrlStatusFailed);
                    break;
                case MediaStorageErrorCode.Unknown:
                    statusText = SetStatusText(resources.Strings.DecryptAndRepairCtrlErrorTextUnknown);
                    break;
				case MediaStorageErrorCode.UnsupportedEncryption:
                    statusText = SetStatusText(resources.Strings.DecryptAndRepairCtrlErrorTextUnsupportedAlgorithm);
                    break;
            }
            return statusText;
        }

        private void DecryptAndRepair_RepairConfirmationRequested(object sender, RepairEventArgs e)
        {
            this.Dispatcher.InvokeOrCall(new Action(() =>
            {
                WpfMessageBoxResult result = WpfMessageBox.Show(null,
                    VideoOS.RemoteClient.Application.UI.Offline.Resources.Strings.RepairDatabaseQuestion,
                    VideoOS.RemoteClient.Application.UI.Offline.Resources.Strings.RepairDatabaseTitle,
                    VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxButton.YesNo,
                    VideoOS.Common.Definition.WpfMessageBoxImage.Warning);
                // Only a Yes answer sets AllowRepair. Any other result leaves the value the worker
                // put in the args.
                if (result == VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxResult.Yes)
                {
                    e.AllowRepair = true;
                }
            }));
        }

        /// <summary>
        /// Prefixes the text with the status pre-text, writes the result to the status block on the
        /// UI thread, and returns the full string so callers can pass on exactly what was shown.
        /// </summary>
        private string SetStatusText(string text)
        {
            var statusText = resources.Strings.DecryptAndRepairCtrlStatusPreText + text;
            this.Dispatcher.InvokeOrCall(new Action(() =>
            {
                _statusTextBlock.Text = statusText;
            }), DispatcherPriority.Normal);

            return statusText;
        }
        #region ISelectDatabaseUserControl Members

        public event EventHandler<WizardPageStateUpdateEventArgs> WizardPageStateUpdate;

        /// <summary>
        /// Reports Processing first, so the window disables Next, Restart and Close before the work
        /// begins.
        /// </summary>
        public void Load()
        {
            FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState.Processing);
            DoWork(_offlineSourceInfos);
        }

        public void Cancel()
        {
            _isCancelled = true;
        }

        /// <summary>
        /// Always true, so Next is gated only by the enabled state that state updates set.
        /// </summary>
        public bool ReadyForNextState()
        {
            return true;
        }

        public string WizardBarHeader
        {
            get { return resources.Strings.DecryptAndRepairCtrlWizardBarHeader; }
        }

        public string WizardBarInstruction
        {
            get { return resources.Strings.DecryptAndRepairCtrlWizardBarInstruction; }
        }

        #endregion
    }
}
