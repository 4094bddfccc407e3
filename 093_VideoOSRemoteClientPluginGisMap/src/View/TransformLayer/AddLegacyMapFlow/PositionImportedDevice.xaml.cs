/*
 * Modal dialog in the legacy map migration flow that the user can leave only through Cancel or
 * Continue. On load the system menu is stripped, the window is measured to its content and its
 * minimum width is widened. Every close is cancelled until a button clears _validateClosing and
 * sets DialogResult, which closes the window and gives the caller false or true.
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
    public partial class PositionImportedDevice : VideoOSDialog
    {
        private const int GWL_STYLE = -0x10;

        private const int WS_SYSMENU = 0x00080000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Stays true until a button is pressed, so OnClosing rejects any other way of closing.
        /// </summary>
        private bool _validateClosing = true;

        internal PositionImportedDevice()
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
            // Removing WS_SYSMENU hides the system menu and the title-bar close button.
            SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~WS_SYSMENU);

            Window.Measure(new Size(double.PositiveInfinity, Height));
            Window.Measure(new Size(Width, double.PositiveInfinity));
            // Example: a window whose Width reads 400 after measuring gets a MinWidth of 480.
            Window.MinWidth = Window.Width + 80; //Show fully description on initial size for english
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Must be cleared before DialogResult is set, because setting DialogResult closes the
            // window and OnClosing would otherwise cancel that close.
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
            ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Position imported device help clicked");

            // Opens help through the application controller with the same topic argument the other
            // migration dialogs use.
            ApplicationController.ShowHelp(68);
        }
    }
}
