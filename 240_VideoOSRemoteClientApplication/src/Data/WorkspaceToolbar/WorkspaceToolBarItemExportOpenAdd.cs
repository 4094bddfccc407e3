/*
 * Adds the workroom's selected view items to the export list, shows a toast for each
 * permission-denied result, then opens the export workspace unless every result was denied. The
 * item is enabled only when the workroom's window manager is the main window manager, and that
 * check runs once in the constructor.
 */
using System;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Option;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.Events;

using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    public class WorkspaceToolBarItemExportOpenAdd : WorkspaceToolbarItem
    {
        private bool _disposed;

        public WorkspaceToolBarItemExportOpenAdd([NotNull] ITabWorkroom workroom) : base(workroom)
        {
            Title = Strings.ToolbarItemExportSubItemTitle;
            Action = Execute;
            // State is set once here; nothing in this class re-evaluates it later.
            State = Workroom.WindowManager is IMainWindowManager ? ToolbarItem.State.Enabled : ToolbarItem.State.Disabled;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed & disposing)
            {
                _disposed = true;
            }

            Action = null;

            base.Dispose(disposing);
        }

        private void Execute()
        {
            // ToList materialises the results so the toast helper and the checks below all read
            // the same list.
            var results = ControllerManager.ApplicationController.ExportManager.AddSelectedViewItemsToExport(Workroom, true).ToList();
            ExportResultsNotificationHelper.ShowPermissionDeniedToasts(results, ControllerManager);
            // Any() covers the empty case: All() is true for an empty list, so without the guard
            // zero results would return here; with it, zero results still navigate.
            if (results.Any() && results.All(result => result.Status == AddToExportStatus.PermissionDenied))
                return; // All cameras were PermDenied, no use in continuing
            ControllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace();
        }
    }
}
