/*
 * Provides the evidence lock sub-item that opens the evidence lock list. The constructor fixes
 * State to Enabled and wires the click to Execute, and with no events subscribed nothing here
 * changes State afterwards.
 */
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Toolbar item for Evidence Lock
    /// </summary>
    public class WorkspaceToolBarItemEvidenceLockOpen : WorkspaceToolbarItem
    {
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceToolBarItemEvidenceLockOpen"/> class.
        /// </summary>
        /// <param name="workroom"><see cref="T:VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom"/> for this <see cref="WorkspaceToolBarItemEvidenceLockOpen"/></param>
        public WorkspaceToolBarItemEvidenceLockOpen([NotNull] ITabWorkroom workroom) : base(workroom)
        {
            Title = Strings.ToolbarItemEvidenceLockViewTitle;
            Tooltip = Strings.ToolbarItemEvidenceLockViewTooltip;

            Action = Execute;
            State = State.Enabled;
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed == false && disposing)
            {
                _disposed = true;

            }

            // Action is cleared on every Dispose call, regardless of the _disposed flag.
            Action = null;

            base.Dispose(disposing);
        }

        private void Execute()
        {
            // Unlike the create item, no timeline selection is checked. Every click records
            // telemetry and then invokes the list action.
            VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent("Evidence view from timeline button pressed", null, null);
            ActionsManager.Invoke(typeof(ShowEvidenceLockListAction));
        }
    }
}
