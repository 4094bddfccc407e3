/*
 * Shows progress while the server configuration is reloaded, moving a login-style progress bar in
 * response to the server command controller's ConfigurationProgress event. The constructor starts
 * the bar at a fixed offset, sets the connecting text and subscribes to the event. Each event then
 * rescales the reported fraction into the rest of the bar and switches to the retrieving text.
 * Closing the form removes the subscription, so the subscribe in the constructor and the
 * unsubscribe in FormClosing must stay paired.
 */
using System;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Managers.Resources;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    public partial class ReloadingConfigurationProgress : Form
    {
        /// <summary>
        /// Write-only; the value becomes the form's caption.
        /// </summary>
        public string Titlebar
        {
            set { Text = value; }
        }

        /// <summary>
        /// Percent the bar shows before any event arrives; events fill only the range from here to
        /// 100.
        /// </summary>
        private readonly int _loginProgressStart = 20;

        public ReloadingConfigurationProgress()
        {
            InitializeComponent();
            loginProgressBar1.Speed = 3;                    // We don't know how much data has to be loaded, so just let the progress bar run (we can also make it slow down at the end).
            loginProgressBar1.Progress = _loginProgressStart;
            loginProgressBar1.Text = Strings.LoginProgressTextConnect;

            // The controller event keeps a reference to this form until FormClosing removes the
            // handler again.
            FormClosing += RealoadingConfigurationProgress_FormClosing;
            Application.ControllerManager.ServerCommandController.ConfigurationProgress += ServerCommandController_ConfigurationProgress;
        }

        private void RealoadingConfigurationProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            Application.ControllerManager.ServerCommandController.ConfigurationProgress -= ServerCommandController_ConfigurationProgress;
        }

        private void ServerCommandController_ConfigurationProgress(object sender, Controllers.ServerCommandController.ConfigurationProgressEventArgs e)
        {
            // The controller can raise the event off the UI thread, so the call is re-issued
            // through Invoke on the bar's thread and this pass returns.
            if (loginProgressBar1.InvokeRequired)
            {
                loginProgressBar1.Invoke(new EventHandler<Controllers.ServerCommandController.ConfigurationProgressEventArgs>(ServerCommandController_ConfigurationProgress), new object[] { sender, e });
                return;
            }

            var delta = 100 - _loginProgressStart;
            // e.Progress is scaled as a fraction of the remaining 80: 0 gives 20, 0.5 gives 20 +
            // 80 * 0.5 = 60, and 1 gives 100.
            double progress = _loginProgressStart + delta * e.Progress;
            // The cast truncates, so a fraction of 0.33 gives 46.4 and the bar shows 46.
            loginProgressBar1.Progress = (int)progress;

            loginProgressBar1.Text = Strings.LoginProgressTextRetrievingData;
        }
    }
}
