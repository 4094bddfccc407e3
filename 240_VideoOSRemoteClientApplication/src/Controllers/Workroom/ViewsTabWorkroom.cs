/*
 * Keeps a views tab's title in step with the selected view: its display name, or a fixed main or
 * new views name when nothing is selected. A PropertyChangedEvent subscription is held on the
 * currently selected view only; it moves when the selection changes and is dropped on Close.
 * Export start, view-group changes and mode changes are handled too, and base subscriptions are
 * added after this class's own. Non-master tabs opened offline start at the offline minimum time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom
{
    public class ViewsTabWorkroom : TabWorkroom
    {
        private readonly Microsoft.Extensions.Logging.ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        public ViewsTabWorkroom(Guid id, IWindowManager parent, IWorkSpaceItem workSpaceItem, IList<string> viewItemStates, ViewSelectionSetterBase selectionSetter)
            : base(id, parent, workSpaceItem, viewItemStates, selectionSetter)
        {
            // Titles the tab from any view already selected at construction and listens to that
            // view for changes.
            UpdateTitle(ViewSelector.SelectedView);
            if (ViewSelector.SelectedView != null)
            {
                ViewSelector.SelectedView.PropertyChangedEvent += View_PropertyChangedEvent;
            }

            // Only non-master tabs jump to the offline minimum time; the master tab keeps its
            // browse time.
            if (!IsMasterViewsTab && parent.ControllerManager.ApplicationController.IsOffline)
            {
                BrowseController.SetBrowseTime(parent.ControllerManager.ApplicationController.OfflineManager.MinTime, false, false);
            }
        }

        protected override void SubscribeEvents()
        {
            WorkSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;
            WindowManager.ControllerManager.ApplicationController.ExportManager.ExportStartedEvent += ExportManager_ExportStartedEvent;
            WindowManager.ControllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
            ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;

            // Base subscriptions come after this class's own; UnsubscribeEvents mirrors the same
            // order.
            base.SubscribeEvents();
        }

        protected override void UnsubscribeEvents()
        {
            WorkSpaceItem.WorkSpaceModeChangedEvent -= WorkSpaceItem_WorkSpaceModeChangedEvent;
            WindowManager.ControllerManager.ApplicationController.ExportManager.ExportStartedEvent -= ExportManager_ExportStartedEvent;
            WindowManager.ControllerManager.ApplicationController.ViewGroupModifiedEvent -= ApplicationController_ViewGroupModifiedEvent;
            ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;

            base.UnsubscribeEvents();
        }

        private void WorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpaceModeChangeEventArgs e)
        {
            WriteWorkSpaceModeChangedLogLines();
        }

        /// <summary>
        /// Disabling timeline selection mode ends any sync to live that was active when the export
        /// started.
        /// </summary>
        private void ExportManager_ExportStartedEvent(object sender, EventArgs e)
        {
            // The user might be synced to live before starting the export in playback and if so we stop the sync now.
            // When the export dialog opens and closes we will probably sync to live as usual.
            TimelineState.Mode = Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeDisabled;
        }

        private void ApplicationController_ViewGroupModifiedEvent(object sender, ViewGroupEventArgs e)
        {
            View view = ViewSelector.SelectedView;
            if (view != null)
            {
                ViewGroup viewGroup = view.GetViewGroup();
                // The title is left alone only when both groups are known and differ; if either is
                // null, the event is treated as relevant.
                if (viewGroup != null && e.ViewGroup != null && viewGroup != e.ViewGroup)
                {
                    return;
                }
                // Views {A,B} with C selected means removed, so the title is left as is. An empty
                // Views list counts as not removed, so the title updates.
                bool wasRemoved = (e.Views.Any() && e.Views.SingleOrDefault(x => x.Id == view.Id) == null);
                if (wasRemoved)
                {
                    return;
                }
                UpdateTitle(view);
            }
        }

        /// <summary>
        /// The old view is detached before the new one is attached, so only one view at a time
        /// drives title updates.
        /// </summary>
        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            if (e.OldView != null)
            {
                e.OldView.PropertyChangedEvent -= View_PropertyChangedEvent;
            }
            UpdateTitle(e.View);
            if (e.View != null)
            {
                e.View.PropertyChangedEvent += View_PropertyChangedEvent;
            }
        }

        private void View_PropertyChangedEvent(object sender, EventArgs e)
        {
            UpdateTitle(ViewSelector.SelectedView);
        }

        private void UpdateTitle(View view)
        {
            if (view == null)
            {
                // The master tab (Id equal to the workspace item's Id) gets the main views name;
                // other tabs get the new views name.
                WorkSpaceItem.Title = IsMasterViewsTab ? Controllers.resources.Strings.TabNameMainViews : Controllers.resources.Strings.TabNameNewViews;
            }
            else
            {
                WorkSpaceItem.Title = view.DisplayName;
            }
        }

        private bool IsMasterViewsTab => Id == WorkSpaceItem.Id;

        internal override void InitializeState(ITabWorkroom unselectedWorkroom)
        {
            base.InitializeState(unselectedWorkroom);

            // A null unselectedWorkroom means there was no previous tab, so nothing is cleaned up.
            if (unselectedWorkroom != null)
            {
                Guid id = unselectedWorkroom.WorkSpaceItem.Id;
                // Coming from the workspace with the WsViewId id leaves temporary items in place.
                if (id != Controllers.WorkSpace.WorkSpaceController.WsViewId)
                {
                    // View updates are paused during removal; finally re-enables them even if
                    // removal throws.
                    ViewSelector.EnableViewUpdate = false;
                    try
                    {
                        // Temp items should be removed when switching from one view-tab to another view-tab
                        ContentManager.ContentGrid.RemoveTemporaryViewItems(false);
                    }
                    finally
                    {
                        ViewSelector.EnableViewUpdate = true;
                    }
                }
            }
        }

        internal void WriteWorkSpaceModeChangedLogLines()
        {
            // Playback maps to "BrowseMode" and any other mode maps to "LiveMode".
            string workSpaceModeText = this.WorkSpaceItem.WorkSpaceMode == WorkSpace.WorkSpaceMode.Playback ? "BrowseMode" : "LiveMode";
            _logger.LogDebug("WorkSpaceController.WorkSpaceMode for window id {WindowId}; WorkSpace: {WorkSpaceItemTitle} has changed to: {WorkSpaceMode}",
                new object[] {WindowManager.WindowId, WorkSpaceController.WorkSpaceItem.Title, workSpaceModeText});
        }

        public override void Close()
        {
            if (LifetimeState == LifetimeState.Closed)
                return;
            // Detaches from the selected view before the base close; the guard above keeps this
            // from running twice.
            if (ViewSelector.SelectedView != null)
            {
                ViewSelector.SelectedView.PropertyChangedEvent -= View_PropertyChangedEvent;
            }
            base.Close();
        }
    }
}
