/*
 * One shared instance ties the patch window to the bootstrapper engine. SetupAndShowMainWindow
 * must run first: it binds the buttons, subscribes ShowView to the map and starts it, and
 * BootstrapperDispatcher and MainWindowViewModel must already be set before the first page is
 * shown. Engine callbacks that change page go through BootstrapperDispatcher.Invoke, while the
 * progress callbacks only set properties on the installation view model. SetupMode, set while
 * packages are detected, later decides the button text and install or uninstall mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Calbevia.Patch.Bootstrapper.NET8.ViewModels;
using Calbevia.Patch.Bootstrapper.NET8.Views;
using WixToolset.BootstrapperApplicationApi;

namespace Calbevia.Patch.Bootstrapper.NET8.Services;

/// <summary>
/// Walks the navigation map in the patch window: each page is shown through the window's
/// transition control on its dispatcher, the window's buttons lead on, and the engine's events
/// update the installation page or move on themselves.
/// </summary>
public class ViewNavigationService
{
    /// <summary>The prefix of the progress lines that the patch's custom actions send.</summary>
    private const string CustomActionDataPrefix = "[PI_CA_DATA]";

    /// <summary>
    /// Created once and reused each time the installation page is shown, so progress set by engine
    /// events is kept.
    /// </summary>
    private readonly InstallationViewModel _installationViewModel = new();
    private MainWindow _mainWindow;

    /// <summary>
    /// Created once per process and shared by the window and the engine's event controller.
    /// </summary>
    public static ViewNavigationService Instance { get; } = new();

    public Dispatcher BootstrapperDispatcher { get; set; }

    public IntPtr MainWindowHandle { get; set; }

    public MainWindowViewModel MainWindowViewModel { get; set; }

    public ViewNavigationMap Map { get; } = new();

    /// <summary>The names of the product's applications that run.</summary>
    public List<string> RunningApplications { get; set; } = new();

    /// <summary>True while the patch is planned and applied; closing then asks first.</summary>
    public bool IsWorking { get; private set; }

    public void SetupAndShowMainWindow(MainWindow mainWindow)
    {
        _mainWindow = mainWindow;
        var viewModel = new MainWindowViewModel();
        mainWindow.DataContext = viewModel;
        mainWindow.ButtonLeft.Command = viewModel.ButtonLeftCommand;
        mainWindow.ButtonMiddle.Command = viewModel.ButtonMiddleCommand;
        mainWindow.ButtonRight.Command = viewModel.ButtonRightCommand;
        mainWindow.ButtonMiddle.ImageSource = viewModel.ShieldIcon;
        // Subscribed before Map.Start so that the first page already reaches ShowView.
        Map.OnShow += ShowView;
        mainWindow.Show();
        // Read after Show, because the window has no native handle before it has been shown.
        MainWindowHandle = new WindowInteropHelper(mainWindow).Handle;
        Map.Start();
    }

    /// <summary>Left: cancel and close.</summary>
    public void LeftButtonCommand() => ApplicationService.Exit(true);

    /// <summary>Middle: go on from the welcome page (install or uninstall).</summary>
    public void MiddleButtonCommand() => Map.MoveToNext();

    /// <summary>Right: close the window.</summary>
    public void RightButtonCommand() => _mainWindow.Close();

    private void ShowView(NavigationMapNode node, bool preActionResult)
    {
        BootstrapperDispatcher.Invoke(() =>
        {
            // True only on the installation page; showing any other page clears it.
            IsWorking = node.ViewType == ViewTypes.InstallationView;
            _installationViewModel.IsInInstallMode = ApplicationService.SetupMode != SetupMode.Uninstall;
            var (view, viewModel) = CreateView(node);
            // Details that a view model already holds are kept; the node's details only fill a
            // null.
            viewModel.Details ??= node.Details;
            view.DataContext = viewModel;
            // The middle button reads "Uninstall" or "Install" from SetupMode and is enabled only
            // on the welcome page; both values are also copied straight onto the button.
            MainWindowViewModel.ButtonMiddleText = ApplicationService.SetupMode == SetupMode.Uninstall ? "Uninstall" : "Install";
            MainWindowViewModel.IsMiddleButtonEnabled = node.ViewType == ViewTypes.WelcomeView;
            _mainWindow.ButtonMiddle.Content = MainWindowViewModel.ButtonMiddleText;
            _mainWindow.ButtonMiddle.IsEnabled = MainWindowViewModel.IsMiddleButtonEnabled;
            _mainWindow.ButtonLeft.Content = MainWindowViewModel.ButtonLeftText;
            _mainWindow.ButtonRight.Content = MainWindowViewModel.ButtonRightText;
            _mainWindow.TransitionControl.ShowView(view, TransitionType.Left);
        });
    }

    /// <summary>
    /// The welcome page reuses MainWindowViewModel and the installation page the shared view model;
    /// the others get a fresh view model each time, and any unknown view type gets the error page.
    /// </summary>
    private (UserControl View, ViewModelBase ViewModel) CreateView(NavigationMapNode node)
    {
        return node.ViewType switch
        {
            ViewTypes.AnalyzingView => (new AnalyzingView(), new AnalyzingViewModel(node.Details)),
            ViewTypes.WelcomeView => (new WelcomeView(), MainWindowViewModel),
            ViewTypes.CloseRunningApplicationsView => (new CloseRunningApplicationsView(), new CloseRunningApplicationsViewModel()),
            ViewTypes.InstallationView => (new InstallationView(), _installationViewModel),
            ViewTypes.FinalView => (new FinalView(), new FinalViewModel()),
            _ => (new ErrorView(), new ErrorViewModel())
        };
    }

    public void EventController_DetectPackageComplete(DetectPackageCompleteEventArgs e)
    {
        // A patch that is there already can only be removed.
        ApplicationService.SetupMode = e.State == PackageState.Present ? SetupMode.Uninstall : SetupMode.Install;
    }

    public void EventController_DetectRelatedMsiPackage(DetectRelatedMsiPackageEventArgs e)
    {
        // A downgrade cancels detection, sets exit code 2 and moves to the error page with the
        // installed version. This call to MoveToError is made directly, not through the
        // dispatcher.
        if (e.Operation == RelatedOperation.Downgrade)
        {
            e.Cancel = true;
            ApplicationService.SetExitCode(2);
            Map.MoveToError($"A newer version {e.Version} is already installed !");
        }
        else if (e.Operation is RelatedOperation.MinorUpdate or RelatedOperation.MajorUpgrade)
        {
            // Minor updates and major upgrades record the related product code.
            ApplicationService.PreviousBundleTag = e.ProductCode;
        }
    }

    public void EventController_DetectComplete(DetectCompleteEventArgs e)
    {
        // A negative status is a failure and is passed on as 8-digit hex, for example -1 becomes
        // "0xFFFFFFFF"; a status of 0 or more passes null details.
        BootstrapperDispatcher.Invoke(() => Map.MoveToNext(e.Status < 0, e.Status < 0 ? $"0x{e.Status:X8}" : null));
    }

    public void EventController_Error(ErrorEventArgs e)
    {
        BootstrapperDispatcher.Invoke(() => Map.MoveToError(e.ErrorMessage));
    }

    public void EventController_ExecutePackageBegin(ExecutePackageBeginEventArgs e)
    {
        _installationViewModel.IsStarted = true;
        // The package being run is shown by its ID.
        _installationViewModel.CurrentText = e.PackageId;
    }

    public void EventController_ExecuteMsiMessage(ExecuteMsiMessageEventArgs e)
    {
        // The custom actions' own progress lines are shown; other messages are only logged.
        if (e.Message?.StartsWith(CustomActionDataPrefix, StringComparison.Ordinal) == true)
        {
            // The prefix is cut off: "[PI_CA_DATA]Copying files" shows "Copying files"; a null
            // message fails the comparison and is skipped.
            _installationViewModel.SetupDetails = e.Message.Substring(CustomActionDataPrefix.Length);
        }
    }

    public void EventController_ExecuteProgress(ExecuteProgressEventArgs e)
    {
        // The current package's percentage, kept apart from the overall figure that
        // EventController_Progress sets.
        _installationViewModel.CurrentProgress = e.OverallPercentage;
    }

    public void EventController_Progress(ProgressEventArgs e)
    {
        _installationViewModel.OveralProgress = e.OverallPercentage;
    }

    public void EventController_ApplyComplete(ApplyCompleteEventArgs e)
    {
        BootstrapperDispatcher.Invoke(() =>
        {
            // Cleared on the dispatcher thread, the same thread that ShowView sets it on, before
            // moving on with the same status check as detection.
            IsWorking = false;
            Map.MoveToNext(e.Status < 0, e.Status < 0 ? $"0x{e.Status:X8}" : null);
        });
    }
}
