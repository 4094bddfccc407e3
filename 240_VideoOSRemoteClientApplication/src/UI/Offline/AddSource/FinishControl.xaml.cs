/*
 * Shows the outcome of adding a source as the last wizard page, using values decided earlier. The
 * constructor sets the status text, turns the progress bar red on failure, and shows the
 * signed-source notice only when a signed source was added. Load then reports Succeeded or Failed
 * so the window sets its buttons, and the header text follows the same success flag.
 */
using System;
using ClientControl = VideoOS.Platform.Client;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VideoOS.Platform.Util;

namespace VideoOS.RemoteClient.Application.UI.Offline.AddSource
{
    using VideoOS.RemoteClient.Application.Data.Offline;
    using VideoOS.RemoteClient.Application.UI.Offline.Resources;
    using VideoOS.RemoteClient.Application.Controllers;
    
    using System.Globalization;

    /// <summary>
    /// Interaction logic for FinishControl.xaml
    /// </summary>
    internal partial class FinishControl : UserControl, ISelectDatabaseUserControl
    {
        /// <summary>
        /// Drives three things: the progress bar colour, the state reported by Load, and the header
        /// text.
        /// </summary>
        private bool _decryptAndRepairSuccess;
        
        public FinishControl(bool decryptAndRepairSuccess, string decryptAndRepairStatusText, bool signedSourceHasBeenAdded)
        {
            InitializeComponent();
            // The notice gets the product name inserted using the current culture. It is built
            // every time, even when it stays hidden.
            _signedSourceDetectedTextBox.Text = string.Format(CultureInfo.CurrentCulture,
                                                   resources.Strings.AddSourceWizard_AddedSourceIsSigned,
                                                   OemResourceController.Instance.ProductNameString);

            _decryptAndRepairSuccess = decryptAndRepairSuccess;
            _statusTextBlock.Text = decryptAndRepairStatusText;
            if (!_decryptAndRepairSuccess)
            {
                _progressBar.Foreground = System.Windows.Media.Brushes.Red;
            }

            _signedSourceDetectedTextBox.Visibility = signedSourceHasBeenAdded ? Visibility.Visible : Visibility.Collapsed;
        }

        private void FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState pageState)
        {
            if (WizardPageStateUpdate != null)
            {
                WizardPageStateUpdate(this, new WizardPageStateUpdateEventArgs(pageState));
            }
        }

        #region ISelectDatabaseUserControl Members

        public event EventHandler<WizardPageStateUpdateEventArgs> WizardPageStateUpdate;

        public void Load()
        {
            if (_decryptAndRepairSuccess)
            {
                FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState.Succeeded);

            }
            else
            {
                FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState.Failed);
            }
        }

        /// <summary>
        /// Nothing runs on this page, so there is nothing to cancel.
        /// </summary>
        public void Cancel()
        {
        }

        public bool ReadyForNextState()
        {
            return true;
        }

        public string WizardBarHeader
        {
            get
            {
                if (_decryptAndRepairSuccess)
                {
                    return resources.Strings.FinishCtrlWizardSucceededBarHeader;
                }
                return resources.Strings.FinishCtrlWizardFailedBarHeader;
            }
        }

        public string WizardBarInstruction
        {
            // This page has no instruction, so the window's instruction text block is cleared.
            get { return ""; }
        }

        #endregion
    }
}
