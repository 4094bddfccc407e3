using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Calbevia.Patch.Bootstrapper.ManagedApplication.ViewModels;
using Calbevia.Patch.Bootstrapper.ManagedApplication.Views;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services
{
    /// <summary>
    /// Walks the navigation map in the patch window: each node's page is shown on the window's
    /// dispatcher, Next moves on, and the engine's events update the pages or move on themselves.
    /// </summary>
    public class ViewNavigationService
    {
        /// <summary>The prefix of the progress lines that the patch's custom actions send.</summary>
        private const string CustomActionDataPrefix = "[PI_CA_DATA]";

        private readonly ViewNavigationMap _map = new ViewNavigationMap();
        private MainWindow _mainWindow;
        private bool _isConfigured;

        internal readonly InstallationViewModel _installationViewModel = new InstallationViewModel();

        public static ViewNavigationService Instance { get; } = new ViewNavigationService();

        public Dispatcher BootstrapperDispatcher { get; set; }

        /// <summary>The product's applications that run, found before the installation page.</summary>
        public List<Process> RunningApplications { get; set; }

        public void SetupAndShowMainWindow(MainWindow mainWindow)
        {
            _mainWindow = mainWindow;
            _mainWindow.NextButton.Click += (sender, e) => MoveToNext();
            _mainWindow.CloseButton.Click += (sender, e) => _mainWindow.Close();
            _mainWindow.Closed += (sender, e) => BootstrapperDispatcher.InvokeShutdown();
            _map.OnShow += ShowView;
            _mainWindow.Show();
            _map.Start();
        }

        private void MoveToNext(bool hasErrors = false, string details = null)
        {
            _map.MoveToNext(hasErrors, details);
            // The rest of the map depends on the setup mode, known once the welcome page is shown.
            if (!_isConfigured && _map.Current?.ViewType == ViewTypes.WelcomeView)
            {
                _map.Configure();
                _isConfigured = true;
            }
        }

        private void ShowView(NavigationMapNode node, bool preActionResult)
        {
            BootstrapperDispatcher.Invoke(() =>
            {
                _mainWindow.ViewHost.Content = CreateView(node.ViewType);
                _mainWindow.DetailsText.Text = node.Details ?? string.Empty;
                // Next leads on from the pages that wait for the user; the others move on by
                // themselves when the engine reports.
                _mainWindow.NextButton.IsEnabled = node.ViewType == ViewTypes.WelcomeView;
                _mainWindow.NextButton.Content = ApplicationService.SetupMode == SetupMode.Uninstall ? "Uninstall" : "Install";
            });
        }

        private UserControl CreateView(ViewTypes viewType)
        {
            switch (viewType)
            {
                case ViewTypes.CloseRunningApplicationsView:
                    var closeView = new CloseRunningApplicationsView();
                    closeView.RetryButton.Click += (sender, e) => _map.MoveToNext();
                    closeView.IgnoreButton.Click += (sender, e) => _map.MoveToNext();
                    closeView.CancelButton.Click += (sender, e) => _mainWindow.Close();
                    return closeView;
                case ViewTypes.InstallationView:
                    return new InstallationView { DataContext = _installationViewModel };
                case ViewTypes.ErrorView:
                    return new ErrorView();
                case ViewTypes.FinalView:
                    return new FinalView();
                default:
                    return null;
            }
        }

        public void EventController_DetectPackageComplete(DetectPackageCompleteEventArgs e)
        {
            // A patch that is there already can only be removed.
            ApplicationService.SetupMode = e.State == PackageState.Present ? SetupMode.Uninstall : SetupMode.Install;
        }

        public void EventController_DetectRelatedBundle(DetectRelatedBundleEventArgs e)
        {
            if (e.Operation == RelatedOperation.Downgrade)
            {
                e.Result = Result.Cancel;
                ApplicationService.SetExitCode(2);
                _map.MoveToError($"A newer version {e.Version} is already installed !");
                return;
            }

            if (e.Operation == RelatedOperation.MinorUpdate || e.Operation == RelatedOperation.MajorUpgrade)
            {
                ApplicationService.PreviousBundleTag = e.ProductCode;
            }
        }

        public void EventController_DetectComplete(DetectCompleteEventArgs e)
        {
            MoveToNext(e.Status < 0, e.Status < 0 ? $"Detection failed: 0x{e.Status:X8}" : null);
        }

        public void EventController_Error(ErrorEventArgs e)
        {
            _map.MoveToError(e.ErrorMessage);
        }

        public void EventController_ExecutePackageBegin(ExecutePackageBeginEventArgs e)
        {
            _installationViewModel.SetupDetails = e.PackageId;
        }

        public void EventController_ExecuteMsiMessage(ExecuteMsiMessageEventArgs e)
        {
            // The custom actions' own progress lines are shown; the installer's other messages are
            // only logged.
            if (e.Message != null && e.Message.StartsWith(CustomActionDataPrefix, StringComparison.Ordinal))
            {
                _installationViewModel.SetupDetails = e.Message.Substring(CustomActionDataPrefix.Length);
            }
        }

        public void EventController_ExecuteProgress(ExecuteProgressEventArgs e)
        {
            _installationViewModel.Progress = e.OverallPercentage;
        }

        public void EventController_Progress(ProgressEventArgs e)
        {
            _installationViewModel.Progress = e.OverallPercentage;
        }

        public void EventController_ApplyComplete(ApplyCompleteEventArgs e)
        {
            BootstrapperDispatcher.Invoke(() => MoveToNext(e.Status < 0, e.Status < 0 ? $"The patch failed: 0x{e.Status:X8}" : null));
        }
    }
}
