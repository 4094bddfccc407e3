using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Base class of the items of a workspace's toolbar (beside the view): each works on the tab workroom it is made for.
    /// </summary>
    public abstract class WorkspaceToolbarItem : ToolbarItemBase
    {
        /// <summary>
        /// Workroom
        /// </summary>
        protected ITabWorkroom Workroom { get; }

        /// <summary>
        /// Window manager
        /// </summary>
        protected IWindowManager WindowManager { get; }

        /// <summary>
        /// Controller manager
        /// </summary>
        protected IControllerManager ControllerManager { get; }

        /// <summary>
        /// View selector of the workroom (its selected view and view item)
        /// </summary>
        protected Controllers.ViewSelection.IWorkroomViewSelector ViewSelector => Workroom.ViewSelector;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workroom">The workroom</param>
        protected WorkspaceToolbarItem([NotNull] ITabWorkroom workroom)
        {
            workroom.NullCheck();

            Workroom = workroom;
            WindowManager = Workroom.WindowManager;
            ControllerManager = WindowManager.ControllerManager;
        }
    }
}
