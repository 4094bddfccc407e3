/*
 * Builds the toolbar for one tab workroom. The constructor resolves a search manager and a toolbar
 * item manager factory from the container, then builds the view model and its view from them. The
 * class exposes that view and its model. Close passes shutdown on to the view.
 */
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar
{
    public class WorkspaceToolBar
    {
        private WorkspaceToolbarView _workspaceToolbarView;
        
        public ITabWorkroom Workroom { get; }
        
        public WorkspaceToolBar([VideoOS.UI.Common.WPF.Annotations.NotNull] ITabWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));
            Workroom = workroom;
            
            // Both services are resolved from the shared container at construction, so the
            // container must already be set up before any toolbar is created.
            var searchManager = NotRecommendedIoCUtils.ResolveDependency<Components.Search.ISearchManager>();
            var drarivelWorkspaceToolbarItemManagerFactory = NotRecommendedIoCUtils.ResolveDependency<IMIPWorkspaceToolbarItemManagerFactory>();
            // Create is called once for each toolbar, with this workroom, so every toolbar's view
            // model gets a manager created for its own workroom.
            _workspaceToolbarView = new WorkspaceToolbarView(new WorkspaceToolbarViewModel(workroom, searchManager, drarivelWorkspaceToolbarItemManagerFactory.Create(Workroom)));
        }

        internal WorkspaceToolbarView WpfControl => _workspaceToolbarView;

        public WorkspaceToolbarViewModel Model => _workspaceToolbarView.Model;

        public void Close()
        {
            _workspaceToolbarView.Close();
        }
    }
}
