/*
 * Shows configuration-reload progress in a window without a close button. The constructor
 * subscribes to the server command controller's ConfigurationProgress event and the Closed handler
 * unsubscribes, so the window stays referenced by the controller only while open. Each progress
 * event is moved onto the UI thread and mapped into the bar range from LoginProgressStart to 100.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Interaction logic for ReloadConfigurationProgressWindow.xaml
    /// </summary>
    public partial class ReloadConfigurationProgressWindow : Window
    {
        /// <summary>
        /// Bar position shown before any progress arrives; also the bottom of the range that
        /// progress fractions are scaled into.
        /// </summary>
        private static readonly int LoginProgressStart = 20;

        /// <summary>
        /// Creates a new ReloadConfigurationProgressWindow
        /// </summary>
        public ReloadConfigurationProgressWindow()
        {
            InitializeComponent();

            Application.ControllerManager.ServerCommandController.ConfigurationProgress +=
                ServerCommandController_ConfigurationProgress;
            _loginProgressBar.Value = LoginProgressStart;
            _loginProgressText.Text = VideoOS.RemoteClient.Application.Managers.Resources.Strings.LoginProgressTextConnect;
        }

        private void ReloadConfigurationProgressWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Clearing WS_SYSMENU from the window style removes the caption buttons, so the user
            // cannot close the window from the title bar.
            IntPtr handle = new WindowInteropHelper(this).Handle;
            //remove close button
            NativeMethods.SetWindowLong(handle, NativeMethods.GWL_STYLE,
                NativeMethods.GetWindowLong(handle, NativeMethods.GWL_STYLE) & ~NativeMethods.WS_SYSMENU);
        }

        private void ReloadConfigurationProgressWindow_OnClosed(object sender, System.EventArgs e)
        {
            Application.ControllerManager.ServerCommandController.ConfigurationProgress -=
                ServerCommandController_ConfigurationProgress;
        }

        private void ServerCommandController_ConfigurationProgress(object sender,
            ServerCommandController.ConfigurationProgressEventArgs e)
        {
            // Progress events may be raised off the UI thread; such calls re-post themselves to
            // the dispatcher and return.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke((Action)(() => ServerCommandController_ConfigurationProgress(sender, e)));
                return;
            }

            double progressStart = LoginProgressStart;
            int progressDiff = 100 - LoginProgressStart;
            // Scales Progress into the remaining 80 points, e.g. 0.5 gives 20 + 80 × 0.5 = 60.
            double progressValue = progressStart + progressDiff * e.Progress;
            // The cast truncates, so 99.9 shows as 99.
            int progressValueInt = (int)progressValue;
            _loginProgressBar.Value = progressValueInt;
            _loginProgressText.Text = VideoOS.RemoteClient.Application.Managers.Resources.Strings.LoginProgressTextRetrievingData;
        }
    }
}
