using System;
using System.Threading;
using Calbevia.Patch.Bootstrapper.NET8.ViewModels;
using WixToolset.BootstrapperApplicationApi;

namespace Calbevia.Patch.Bootstrapper.NET8.Services;

/// <summary>
/// A page of the patch window with what runs before it is shown (which may skip it) and after,
/// and the pages that follow on success and on failure.
/// </summary>
public class NavigationMapNode
{
    public NavigationMapNode(ViewTypes viewType)
    {
        ViewType = viewType;
    }

    public ViewTypes ViewType { get; }

    public string Details { get; set; }

    public Func<ActionResultState> PreAction { get; set; }

    public Func<ActionResultState> PostAction { get; set; }

    public NavigationMapNode NextOnFail { get; set; }

    public NavigationMapNode NextOnSuccess { get; set; }

    /// <summary>The one error page that every path ends on when it fails.</summary>
    public static readonly NavigationMapNode ErrorView = new(ViewTypes.ErrorView);
}

/// <summary>
/// The order of the patch window's pages: analyzing (detection), welcome, the product's running
/// applications, installation (planning and applying) and the final page.
/// </summary>
public class ViewNavigationMap
{
    private readonly NavigationMapNode _root = new(ViewTypes.AnalyzingView);
    private bool _isConfigured;

    public ViewNavigationMap()
    {
        _root.NextOnSuccess = new NavigationMapNode(ViewTypes.WelcomeView) { NextOnFail = NavigationMapNode.ErrorView };
        _root.NextOnFail = NavigationMapNode.ErrorView;
        // Detection runs on a pool thread once the analyzing page is shown; its end moves on.
        _root.PostAction = () =>
        {
            ThreadPool.QueueUserWorkItem(_ => PatchBootstrapper.Engine.Detect());
            return ActionResultState.Ok;
        };
        Current = _root;
    }

    public NavigationMapNode Current { get; private set; }

    public event MapNavigationDelegate OnShow;

    public void Start()
    {
        _root.PreAction?.Invoke();
        OnShow?.Invoke(_root, true);
        _root.PostAction?.Invoke();
    }

    /// <summary>
    /// Links the pages after the welcome page; they depend on the setup mode known by then.
    /// </summary>
    private void Configure()
    {
        var runningApplicationsView = new NavigationMapNode(ViewTypes.CloseRunningApplicationsView) { NextOnFail = NavigationMapNode.ErrorView };
        var installationView = new NavigationMapNode(ViewTypes.InstallationView) { NextOnFail = NavigationMapNode.ErrorView };
        _root.NextOnSuccess.NextOnSuccess = runningApplicationsView;
        runningApplicationsView.NextOnSuccess = installationView;
        installationView.NextOnSuccess = new NavigationMapNode(ViewTypes.FinalView);

        // The page is skipped when none of the product's applications runs.
        runningApplicationsView.PreAction = () =>
        {
            var isRunning = ApplicationService.IsProductApplicationStillRunning(out var runningApplications);
            ViewNavigationService.Instance.RunningApplications = runningApplications;
            return isRunning ? ActionResultState.Ok : ActionResultState.Skip;
        };

        // Planning starts once the installation page shows; an uninstall launch wins over the mode.
        installationView.PostAction = () =>
        {
            ThreadPool.QueueUserWorkItem(_ => PatchBootstrapper.Engine.Plan(
                PatchBootstrapper.Command.Action == LaunchAction.Uninstall || ApplicationService.SetupMode == SetupMode.Uninstall
                    ? LaunchAction.Uninstall
                    : LaunchAction.Modify));
            return ActionResultState.Ok;
        };
        _isConfigured = true;
    }

    public bool MoveToNext(bool hasErrors = false, string details = null)
    {
        if (!_isConfigured && Current.ViewType == ViewTypes.WelcomeView)
        {
            Configure();
        }

        var next = hasErrors ? Current.NextOnFail : Current.NextOnSuccess;
        if (next is null)
        {
            return false;
        }

        Current = next;
        Current.Details = details;
        var result = Current.PreAction?.Invoke() ?? ActionResultState.Ok;
        if (result == ActionResultState.Skip)
        {
            return MoveToNext(hasErrors, details);
        }

        OnShow?.Invoke(Current, result == ActionResultState.Ok);
        Current.PostAction?.Invoke();
        return true;
    }

    /// <summary>Shows the error page; Current stays where it was.</summary>
    public void MoveToError(string details = null)
    {
        NavigationMapNode.ErrorView.Details = details;
        OnShow?.Invoke(NavigationMapNode.ErrorView, true);
    }
}
