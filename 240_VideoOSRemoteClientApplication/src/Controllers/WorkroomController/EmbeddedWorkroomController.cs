/*
 * Builds and holds the workrooms of an embedded window manager on top of WorkroomControllerBase,
 * whose protected overrides here create, add and select them. InitializeWorkrooms initializes the
 * controller and then requests workrooms for the single WsViewId workspace.
 * CreateWorkroomsByWorkspaceIdsCore turns each matching workspace item into an initialized
 * workroom through the virtual WorkroomFactory. ExportEmbeddedWorkroomController differs only in
 * that factory, which yields ExportEmbeddedWorkroom instances.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.Utilities.Validation;

// ReSharper disable once CheckNamespace
namespace VideoOS.RemoteClient.Application.Controllers.WorkroomController
{
    [DebuggerDisplay("WorkroomController: IsEmbedded, WorkroomCount:{_workrooms.Count}, SelectedWorkroom:{SelectedWorkroom}, {WindowManager}")]
    public class EmbeddedWorkroomController : WorkroomControllerBase<IEmbeddedWorkroom, EmbeddedWorkroom>
                                            , IEmbeddedWorkroomController
    {
        protected ViewSelectionSetterBase ViewSelectionSetter { get; }

        /// <summary>
        /// Both arguments must be non-null; the selection setter is handed to every workroom this
        /// controller creates.
        /// </summary>
        public EmbeddedWorkroomController([VideoOS.UI.Common.WPF.Annotations.NotNull] IEmbeddedWindowManager windowManager, [VideoOS.UI.Common.WPF.Annotations.NotNull] ViewSelectionSetterBase viewSelectionSetter)
            : base(windowManager)
        {
            viewSelectionSetter.NullCheck(nameof(viewSelectionSetter));
            ViewSelectionSetter = viewSelectionSetter;
        }

        /// <summary>
        /// Initializes the EmbeddedWorkrooms.
        /// </summary>
        /// <param name="initialWorkspaceId"></param>
        /// <param name="viewItemStates"></param>
        /// <param name="setSelectedView"></param>
        /// <returns></returns>
        public override bool InitializeWorkrooms(Guid initialWorkspaceId = default, [VideoOS.UI.Common.WPF.Annotations.CanBeNull] IList<string>? viewItemStates = null, bool setSelectedView = true)
        {
            Initialize();
            // Initialize runs first. The one-element set restricts creation to the WsViewId
            // workspace, and initialWorkspaceId and viewItemStates are passed on unchanged.
            return InitializeWorkrooms(new HashSet<Guid> { WorkSpaceController.WsViewId }, initialWorkspaceId, viewItemStates);
        }

        protected override EmbeddedWorkroom WorkroomFactory(IWorkSpaceItem workSpaceItem, Guid workroomId, IList<string>? viewItemStates)
        {
            EmbeddedWorkroom workroom = new EmbeddedWorkroom(workroomId, WindowManager, workSpaceItem, viewItemStates, ViewSelectionSetter);
            // The workroom is initialized here, so callers get it already moved to the Initialized
            // lifetime state.
            workroom.Initialize();
            return workroom;
        }

        protected override void AddWorkroomCore(EmbeddedWorkroom workroom)
        {
            // Appends without checking whether the workroom is already present.
            _workrooms.Add(workroom);
        }

        protected override void SetSelectedWorkroomCore(EmbeddedWorkroom workroom)
        {
            _selectedWorkroom = workroom;
        }

        protected override IList<EmbeddedWorkroom> CreateWorkroomsByWorkspaceIdsCore([VideoOS.UI.Common.WPF.Annotations.NotNull] ISet<(Guid WorkspaceId, Guid WorkroomId)> desiredWorkspaceIds, [VideoOS.UI.Common.WPF.Annotations.CanBeNull] IList<string>? viewItemStates)
        {
            List<EmbeddedWorkroom> workrooms = new List<EmbeddedWorkroom>();

            var workspaceItems = WorkSpaceController.CreateWorkSpaceItems(WindowManager.ControllerManager, workspaceId =>
            {
                // An empty set accepts every workspace; otherwise only workspace ids that appear
                // in some pair of the set are kept.
                return desiredWorkspaceIds.Count == 0 || desiredWorkspaceIds.Any(x => x.WorkspaceId == workspaceId);
            });
            foreach (var workSpaceItem in workspaceItems)
            {
                // When no pair matches, FirstOrDefault yields a default tuple, so WorkroomId is
                // Guid.Empty. If one workspace id appears in several pairs, the first pair found
                // supplies the id.
                Guid workroomId = desiredWorkspaceIds.FirstOrDefault(x => workSpaceItem.Id == x.WorkspaceId).WorkroomId;
                // A match whose WorkroomId is Guid.Empty also lands here. For example, the set
                // {(A, Guid.Empty)} gives workspace A a freshly generated id.
                if (workroomId == default)
                {
                    workroomId = Guid.NewGuid();
                }
                workrooms.Add(WorkroomFactory(workSpaceItem, workroomId, viewItemStates));
            }

            return workrooms;
        }
    }

    [DebuggerDisplay("WorkroomController: IsExport, WorkroomCount:{_workrooms.Count}, SelectedWorkroom:{SelectedWorkroom}, {WindowManager}")]
    public class ExportEmbeddedWorkroomController : EmbeddedWorkroomController, IExportEmbeddedWorkroomController
    {
        public ExportEmbeddedWorkroomController([VideoOS.UI.Common.WPF.Annotations.NotNull] IEmbeddedWindowManager windowManager, [VideoOS.UI.Common.WPF.Annotations.NotNull] ViewSelectionSetterBase viewSelectionSetter)
            : base(windowManager, viewSelectionSetter)
        {
        }

        /// <summary>
        /// Only the created type differs from the base factory; initialization is the same.
        /// </summary>
        protected override EmbeddedWorkroom WorkroomFactory(IWorkSpaceItem workSpaceItem, Guid workroomId, IList<string>? viewItemStates)
        {
            ExportEmbeddedWorkroom workroom = new ExportEmbeddedWorkroom(workroomId, WindowManager, workSpaceItem, viewItemStates, ViewSelectionSetter);
            workroom.Initialize();
            return workroom;
        }
    }
}
