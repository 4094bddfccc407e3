/*
 * Keeps the tab workrooms of one window manager, building the right workroom subtype for each
 * workspace item and hooking into the base class's add and selection-change steps. Every workroom,
 * whether made alone for a plug-in workspace or in bulk from workspace/workroom id pairs, comes
 * from WorkroomFactory, which picks a subtype and initializes it. A selection change is bracketed
 * by two hooks: the before hook starts the "WorkSpaceChangeTime" probe, syncs an export workroom
 * from the views workroom and cleans up the old workroom. The after hook initializes the new
 * workroom from the old one, logs the change and finishes that probe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.Annotations;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.PerformanceCounters;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WorkroomController
{
    [System.Diagnostics.DebuggerDisplay("WorkroomController: IsTab, WorkroomCount:{_workrooms.Count}, SelectedWorkroom:{SelectedWorkroom}, {WindowManager}")]
    public class TabWorkroomController : WorkroomControllerBase<ITabWorkroom, TabWorkroom>, ITabWorkroomController
    {
        /// <summary>
        /// Each controller instance makes its own logger under the "Client" category from the
        /// process-wide factory.
        /// </summary>
        private readonly ILogger _logger =
            VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Handed to every workroom the factory builds, so all tabs of this controller share one
        /// setter.
        /// </summary>
        protected ViewSelectionSetterBase ViewSelectionSetter { get; }

        public TabWorkroomController([NotNull] IRegularWindowManager windowManager,
            [NotNull] ViewSelectionSetterBase viewSelectionSetter) : base(windowManager)
        {
            viewSelectionSetter.NullCheck();
            ViewSelectionSetter = viewSelectionSetter;
        }

        [NotNull]
        public IDrarivelTabWorkroom CreateDrarivelTabWorkroom([NotNull] IWorkSpaceItem workSpaceItem, [CanBeNull] IList<string> viewItemStates)
        {
            // A fresh id is passed, but the factory may still replace it with the workspace item's
            // own id for the first main-window tab.
            return CreateDrarivelTabWorkroom(workSpaceItem, Guid.NewGuid(), viewItemStates);
        }

        [NotNull]
        public IDrarivelTabWorkroom CreateDrarivelTabWorkroom([NotNull] IWorkSpaceItem workSpaceItem, Guid workroomId,
            [CanBeNull] IList<string> viewItemStates)
        {
            workSpaceItem.NullCheck();

            // Only plug-in workspaces are accepted, so the cast of the new workroom to
            // IDrarivelTabWorkroom below holds.
            if (!(workSpaceItem.Tag is WorkSpacePlugin))
            {
                throw new ArgumentException("workSpaceItem is not a DRARIVEL WorkSpacePlugin.", nameof(workSpaceItem));
            }

            // Telemetry below is recorded only after the workroom has been built, added and
            // selected, so a throwing factory leaves no telemetry entry.
            var workroom = (IDrarivelTabWorkroom)AddAndSelectWorkroom(WorkroomFactory(workSpaceItem, workroomId, viewItemStates));
            TrackTelemetry("DRARIVEL Workroom created", workSpaceItem);
            return workroom;
        }

        public void ReloadView()
        {
            // Workrooms are reloaded one by one in list order.
            Workrooms.ForEach(x => { x.ReloadView(); });
        }

        protected override TabWorkroom WorkroomFactory(IWorkSpaceItem workSpaceItem, Guid workroomId,
            IList<string> viewItemStates)
        {
            // In a main window, the first workroom built for a workspace item takes that item's Id
            // as its workroom id, overriding the one passed in. Example: creating two tabs for
            // item A gives the first the id A.Id and the second the passed or new Guid.
            if (WindowManager is IMainWindowManager && !_masterTabsAdded.Contains(workSpaceItem.Id))
            {
                workroomId = workSpaceItem.Id;
                _masterTabsAdded.Add(workSpaceItem.Id);
            }

            // Guid.Empty is never kept as a workroom id.
            if (workroomId == Guid.Empty)
            {
                workroomId = Guid.NewGuid();
            }

            TabWorkroom result;
            // The plug-in tag is checked first, so a plug-in item becomes a DrarivelTabWorkroom
            // even if its Id matched the views or export id.
            if (workSpaceItem.Tag is WorkSpacePlugin workSpacePlugin)
            {
                result = new DrarivelTabWorkroom(workroomId, WindowManager, workSpaceItem, workSpacePlugin,
                    viewItemStates, ViewSelectionSetter);
            }
            else if (workSpaceItem.Id == WorkSpaceController.WsViewId)
            {
                result = new ViewsTabWorkroom(workroomId, WindowManager, workSpaceItem, viewItemStates, ViewSelectionSetter);
            }
            else if (workSpaceItem.Id == WorkSpaceController.WsExportWorkSpaceId)
            {
                result = new ExportTabWorkroom(workroomId, WindowManager, workSpaceItem, viewItemStates, ViewSelectionSetter);
            }
            else
            {
                result = new TabWorkroom(workroomId, WindowManager, workSpaceItem, viewItemStates, ViewSelectionSetter);
            }
            // Callers always receive a workroom whose Initialize has already run.
            result.Initialize();
            return result;
        }

        protected override void AddWorkroomCore(TabWorkroom workroom)
        {
            _workrooms.Add(workroom);
        }

        protected override void BeforeSelectionChangeCore(ITabWorkroom unselectedWorkroom,
            ITabWorkroom selectedWorkroom)
        {
            // Started here and finished in AfterSelectionChangeCore, so the counter spans the
            // whole switch.
            PerformanceProbesManager.Counters["WorkSpaceChangeTime"].Start();
            base.BeforeSelectionChangeCore(unselectedWorkroom, selectedWorkroom);
            // On the first selection there is no previous workroom, so no sync or cleanup happens.
            if (unselectedWorkroom != null)
            {
                BeforeSwitchSyncWorkroom(selectedWorkroom);
                (unselectedWorkroom as TabWorkroom)?.CleanupState(selectedWorkroom);
            }
        }

        protected override void SetSelectedWorkroomCore(TabWorkroom workroom)
        {
            _selectedWorkroom = workroom;
        }

        protected override IList<TabWorkroom> CreateWorkroomsByWorkspaceIdsCore(
            [NotNull] ISet<(Guid WorkspaceId, Guid WorkroomId)> desiredWorkspaceIds, [CanBeNull] IList<string> viewItemStates)
        {
            List<TabWorkroom> createdWorkrooms = new List<TabWorkroom>();
            List<IWorkSpaceItem> workSpaceItems = new List<IWorkSpaceItem>();
            // An empty set selects every workspace; otherwise only workspaces whose id appears in
            // some pair are built.
            workSpaceItems.AddRange(WorkSpaceController.CreateWorkSpaceItems(WindowManager.ControllerManager,
                workspaceId => desiredWorkspaceIds.Count == 0 || desiredWorkspaceIds.Any(x => x.WorkspaceId == workspaceId)));

            foreach (var workSpaceItem in workSpaceItems)
            {
                // With no matching pair, FirstOrDefault yields a default tuple whose WorkroomId is
                // Guid.Empty, which is then replaced by a new Guid.
                Guid workroomId = desiredWorkspaceIds.FirstOrDefault(x => workSpaceItem.Id == x.WorkspaceId).WorkroomId;
                if (workroomId == default(Guid))
                    workroomId = Guid.NewGuid();
                createdWorkrooms.Add(WorkroomFactory(workSpaceItem, workroomId, viewItemStates));
                // The workrooms are only built and returned here, not added or selected.
                TrackTelemetry("Workroom created", workSpaceItem);
            }

            return createdWorkrooms;
        }

        protected override void AfterSelectionChangeCore(ITabWorkroom unselectedWorkroom,
            ITabWorkroom selectedWorkroom)
        {
            if (selectedWorkroom != null)
            {
                // InitializeState gets the previous workroom, which is null on the first
                // selection.
                AfterSwitchSyncWorkroom(selectedWorkroom);
                (selectedWorkroom as TabWorkroom)?.InitializeState(unselectedWorkroom);
            }
            base.AfterSelectionChangeCore(unselectedWorkroom, selectedWorkroom);
            WriteWorkSpaceItemChangeLogLines(selectedWorkroom);
            PerformanceProbesManager.Counters["WorkSpaceChangeTime"].Finish();
        }

        private void BeforeSwitchSyncWorkroom(ITabWorkroom selectedWorkroom)
        {
            // Sync happens only when switching to the export workspace, and copies from the first
            // views workroom found, if any.
            if (selectedWorkroom.WorkSpaceItem.Id == WorkSpaceController.WsExportWorkSpaceId)
            {
                var viewWorkroom = Workrooms.OfType<ITabWorkroom>().FirstOrDefault(
                    x => x.WorkSpaceItem.Id == WorkSpaceController.WsViewId);
                if (viewWorkroom != null && selectedWorkroom is TabWorkroom tabWorkroom)
                {
                    tabWorkroom.BeforeSwitchSyncFromWorkroom(viewWorkroom);
                }
            }
        }

        private void AfterSwitchSyncWorkroom(ITabWorkroom selectedWorkroom)
        {
        }

        private void WriteWorkSpaceItemChangeLogLines(ITabWorkroom selectedWorkroom)
        {
            // A cleared selection writes no log line.
            if (selectedWorkroom == null)
            {
                return;
            }
            _logger.LogDebug("WorkSpaceController.WorkSpace for window id {WindowId} has changed to: {WorkSpaceItemTitle}", WindowManager.WindowId, selectedWorkroom.WorkSpaceController.WorkSpaceItem.Title);
            (selectedWorkroom as ViewsTabWorkroom)?.WriteWorkSpaceModeChangedLogLines();
        }

        private IPerformanceProbesManager PerformanceProbesManager => _performanceProbesManager.Value;

        /// <summary>
        /// Ids of workspace items that have already given their id to a main-window tab; entries
        /// are only ever added.
        /// </summary>
        private HashSet<Guid> _masterTabsAdded = new HashSet<Guid>();

        /// <summary>
        /// Resolved on first use, which is the first selection change.
        /// </summary>
        private readonly Lazy<IPerformanceProbesManager> _performanceProbesManager = new Lazy<IPerformanceProbesManager>(() =>
            NotRecommendedIoCUtils.ResolveDependency<IPerformanceProbesManager>(true));
    }
}
