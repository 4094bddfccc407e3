/*
 * Modal dialog in the legacy map migration flow that is left only through Cancel or Continue. The
 * load handler removes the system menu and measures the window to its content. OnClosing cancels
 * every close until a button clears _validateClosing and sets DialogResult, which closes the
 * window and gives the caller false or true. The guide link logs telemetry and opens help.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer.AddLegacyMapFlow
{
    public partial class PositionKeepImage : VideoOSDialog
    {
        private const int GWL_STYLE = -0x10;

        private const int WS_SYSMENU = 0x00080000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// True until Cancel or Continue is pressed, and while true OnClosing cancels every close.
        /// </summary>
        private bool _validateClosing = true;

        internal PositionKeepImage()
        {
            InitializeComponent();
            Closing += OnClosing;
            Loaded += OnLoaded;
            Owner = System.Windows.Application.Current.MainWindow;
        }

        private void OnClosing(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_validateClosing)
            {
                e.Cancel = true;
            }
        }

        //Keep this otherwise its behaviors makes horizonatal size smaller that the content
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            var handle = new WindowInteropHelper(this).Handle;
            // Clearing WS_SYSMENU hides the system menu and title-bar close button, leaving the
            // buttons as the only exit.
            SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~WS_SYSMENU);

            // Unbounded width at the current height is measured first, then unbounded height at
            // the current width.
            Window.Measure(new Size(double.PositiveInfinity, Height));
            Window.Measure(new Size(Width, double.PositiveInfinity));
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Cleared first, because the DialogResult assignment closes the window and OnClosing
            // would reject that close while the flag is still true.
            _validateClosing = false;
            DialogResult = false;
        }

        private void ContinueButton_Click(object sender, EventArgs e)
        {
            _validateClosing = false;
            DialogResult = true;
        }

        private void GuideLink_Click(object sender, EventArgs e)
        {
            //Analytics
            ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Position keep image help clicked");

            // Same help topic argument as the other dialogs in this flow.
            ApplicationController.ShowHelp(68);
        }
    }
}
