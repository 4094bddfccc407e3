using Calbevia.Patch.Bootstrapper.ManagedApplication.ViewModels;
using System;
using System.Threading;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services
{
    public class NavigationMapNode
    {
        public ViewTypes ViewType { get; }
        public string Details { get; set; }

        public NavigationMapNode(ViewTypes viewType)
        {
            ViewType = viewType;
        }

        public Func<ActionResultState> PreAction { get; set; }
        public Func<ActionResultState> PostAction { get; set; }
        public NavigationMapNode NextOnFail { get; set; }
        public NavigationMapNode NextOnSuccess { get; set; }

        /// <summary>
        /// Shared terminal node with no successors, so details set on it are visible to every path
        /// that reaches it.
        /// </summary>
        public static readonly NavigationMapNode ErrorView =
            new NavigationMapNode(ViewTypes.ErrorView) { NextOnFail = null, NextOnSuccess = null };
    }

    public class ViewNavigationMap
    {
        private readonly NavigationMapNode _root;

        public ViewNavigationMap()
        {
            var welcomeView = new NavigationMapNode(ViewTypes.WelcomeView) { NextOnFail = NavigationMapNode.ErrorView };
            welcomeView.PreAction = () => ActionResultState.Ok;

            _root = new NavigationMapNode(ViewTypes.AnalyzingView);

            _root.NextOnSuccess = welcomeView;
            _root.NextOnFail = NavigationMapNode.ErrorView;
            // Detection runs on a pool thread after the analyzing view is shown; its outcome is
            // expected to drive the next move, since this action itself always reports Ok.
            _root.PostAction = () =>
            {
                ThreadPool.QueueUserWorkItem((object nil) =>
                {
                    // Add some artificial delay, to give the UI a chance to show the view.
                    // This is to avoid the UI to flicker too much, when the analysis is very fast.
                    Thread.Sleep(500);
                    ManagedBootstrapper.BootstrapperEngine.Detect();
                });
                return ActionResultState.Ok;
            };


            Current = _root;
        }

        public NavigationMapNode Current { get; set; }

        public event MapNavigationDelegate OnShow;

        /// <summary>
        /// Must run after the welcome view is reached, because it links the welcome node
        /// (_root.NextOnSuccess) onward; before this call the welcome node has no success
        /// successor.
        /// </summary>
        public void Configure()
        {
            // Here, we have completed the welcome view.
            // Now we need to configure the rest of the views, based on the setup mode.
            var finalView = _root.NextOnSuccess;

            // Create the installing view (but not install anything yet, so we can still
            // check for running instances before we start the installation).
            var preInstallView = new NavigationMapNode(ViewTypes.InstallationView);

            // When the installation is ready, we will start the installation.
            preInstallView.PostAction = () =>
            {
                ThreadPool.QueueUserWorkItem((object nill) =>
                {
                    // Add some artificial delay, to give the UI a chance to show the view.
                    // This is to avoid the UI to flicker too much, when the planning is very fast.
                    Thread.Sleep(1000);
                    var setupMode = ApplicationService.SetupMode;
                    // An uninstall launch from the command line wins over the chosen setup mode;
                    // otherwise Install plans Modify and any other mode plans Uninstall.
                    if (ManagedBootstrapper.BootstrapperCommand.Action == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Uninstall)
                        ManagedBootstrapper.BootstrapperEngine.Plan(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Uninstall);
                    else
                        ManagedBootstrapper.BootstrapperEngine.Plan(setupMode == ViewModels.SetupMode.Install
                            ? Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Modify
                            : Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Uninstall);
                });
                return ActionResultState.Ok;
            };

            // At this point, we need to check for running instances.
            var whatsRunningView = new NavigationMapNode(ViewTypes.CloseRunningApplicationsView);

            finalView.NextOnSuccess = whatsRunningView;

            // After the welcome view, we need to check for running instances.
            whatsRunningView.PreAction = () =>
            {
                var isRunning = ApplicationService.IsProductApplicationStillRunning(out var processList);
                ViewNavigationService.Instance.RunningApplications = processList;
                // When nothing is running the close-applications view is skipped and navigation
                // goes straight on to installation.
                return isRunning ? ActionResultState.Ok : ActionResultState.Skip;
            };

            // After the check for running instances, when there are no running applications, we can
            // go ahead and install / uninstall.
            whatsRunningView.NextOnSuccess = preInstallView;

            // preInstallView's PostAction starts planning, so reaching that node begins the
            // install or removal.
            whatsRunningView.NextOnFail = NavigationMapNode.ErrorView;

            var postInstallView = new NavigationMapNode(ViewTypes.FinalView);
            preInstallView.NextOnSuccess = postInstallView;
            preInstallView.NextOnFail = NavigationMapNode.ErrorView;


        }

        public bool MoveToNext(bool hasErrors=false, string details=null)
        {
            if (Current == null)
                return false;

            // With no successor, such as from the error or final view, there is nowhere to move.
            var next = hasErrors ? Current.NextOnFail : Current.NextOnSuccess;
            if (next == null)
                return false;
            Current = next;
            Current.Details = details;
            if (Current.PreAction != null)
            {
                // PreAction runs before the view is shown, so it can both gather data for the view
                // and decide to skip it.
                var actionResult = Current.PreAction();
                if (actionResult == ActionResultState.Skip)
                {
                    // Skip this view, and go to the next.
                    MoveToNext(hasErrors, details);
                    return true;
                }
                // Show the view.
                OnShow?.Invoke(Current, actionResult == ActionResultState.Ok);
            }
            else
            {
                OnShow?.Invoke(Current, true);
            }
            // PostAction runs after the view is shown, which is why the delayed engine calls
            // inside it give the view time to appear.
            Current.PostAction?.Invoke();
            return true;
        }

        public void Start()
        {
            // We are just starting.
            _root.PreAction?.Invoke();
            OnShow?.Invoke(_root, true);
            _root.PostAction?.Invoke();
        }

        /// <summary>
        /// Shows the error view without changing Current, so a later MoveToNext continues from the
        /// node active before the error.
        /// </summary>
        public void MoveToError(string details = null)
        {
            NavigationMapNode.ErrorView.Details = details;
            OnShow?.Invoke(NavigationMapNode.ErrorView, true);
        }

    }
}
