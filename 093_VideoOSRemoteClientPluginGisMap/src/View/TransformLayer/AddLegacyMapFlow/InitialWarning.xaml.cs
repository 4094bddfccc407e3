/*
 * Modal warning owned by the main window that starts the legacy map migration flow. Cancel and
 * Continue close it and give the caller false or true from ShowDialog. The guide link logs a
 * telemetry event and opens help without closing the dialog.
 */
using System;
using System.Windows;

using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Plugin.GisMap.resources;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer.AddLegacyMapFlow
{
    public partial class InitialWarning : VideoOSDialog
    {
        internal InitialWarning()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Owner = System.Windows.Application.Current.MainWindow;

            //Analytics
            ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Initial warning started");
        }

        //Keep this otherwise its behaviors makes horizonatal size smaller that the content
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Two measure passes run on load: unbounded width at the current height, then
            // unbounded height at the current width.
            Window.Measure(new Size(double.PositiveInfinity, Height));
            Window.Measure(new Size(Width, double.PositiveInfinity));
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // The caller sees false from ShowDialog and can stop the flow; Continue below gives
            // true.
            DialogResult = false;
            Close();
        }

        private void ContinueButton_Click(object sender, EventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void GuideLink_Click(object sender, EventArgs e)
        {
            //Analytics
            ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Initial warning help clicked");

            ApplicationController.ShowHelp(68);
        }
    }
}
