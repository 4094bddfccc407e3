/*
 * Provides the grouped export toolbar entry, owning a WorkspaceToolBarItemExportOpenAdd item and
 * an add sub-item for the same workroom. The group's own State is recomputed through UpdateState
 * on workspace state, workspace mode, linked-parent and option events. Each time, it reads the
 * export option from the export manager. Dispose detaches these handlers once and disposes both
 * sub-items. The constructor assigns no Action to the group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Toolbar group item for adding all view items to export workspace
    /// </summary>
    public class WorkspaceToolBarItemExportGroup : WorkspaceToolbarItem, IGroupedWorkspaceToolBarItem
    {
        /// <summary>
        /// Guards Dispose so handlers are detached and sub-items disposed at most once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceToolBarItemExportGroup"/> class.
        /// </summary>
        /// <param name="workroom"><see cref="T:VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom"/> for this <see cref="WorkspaceToolBarItemExportGroup"/></param>
        public WorkspaceToolBarItemExportGroup([NotNull] ITabWorkroom workroom, TimeSpan toastTimeSpan) : base(workroom)
        {
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;

            Workroom.LinkedWorkroomParentChanged += Workroom_LinkedWorkroomParentChanged;

            ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            ControllerManager.ApplicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;
            
            Title = Strings.ToolbarItemExportTitle;
            Tooltip = Strings.ToolbarItemExportTooltip;

            IconSource = new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.IconExportAdd };

            // toastTimeSpan is passed only to the add sub-item; WorkspaceToolBarItemExportOpenAdd
            // takes just the workroom.
            SubWorkspaceToolbarItems =
                new ReadOnlyCollection<WorkspaceToolbarItem>(new List<WorkspaceToolbarItem>
                   {
                       new WorkspaceToolBarItemExportOpenAdd(workroom),
                       new WorkspaceToolBarItemExportAdd(workroom, toastTimeSpan)
                   });

            // Sets the initial state; the events only report later changes.
            UpdateState();
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed == false && disposing)
            {
                _disposed = true;

                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                Workroom.WorkSpaceItem.WorkSpaceModeChangedEvent -= WorkSpaceItem_WorkSpaceModeChangedEvent;

                Workroom.LinkedWorkroomParentChanged -= Workroom_LinkedWorkroomParentChanged;

                ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
                ControllerManager.ApplicationController.OptionManager.OptionsLoaded -= OptionManager_OptionsLoaded;

                // The sub-items were created by this group, so it disposes them.
                foreach (var toolbarItem in SubWorkspaceToolbarItems)
                {
                    toolbarItem.Dispose();
                }
            }

            // Action is cleared on every Dispose call, regardless of the _disposed flag.
            Action = null;

            base.Dispose(disposing);
        }

        private void OptionManager_OptionsLoaded(object sender, EventArgs e)
        {
            UpdateState();
        }

        private void OptionManager_OptionChanged(object sender, Options.OptionChangedEventArgs e)
        {
            UpdateState();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateState();
        }

        private void WorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpaceModeChangeEventArgs e)
        {
            UpdateState();
        }

        private void Workroom_LinkedWorkroomParentChanged(object sender, EventArgs e)
        {
            UpdateState();
        }

        /// <summary>
        /// The group is Hidden under a linked parent or when the export option is off. With the
        /// option on, playback outside Setup is Enabled. Playback in Setup stays Hidden, because
        /// the else-if cannot be reached from inside the playback branch. Outside playback, a true
        /// IsLiveOrPlayback gives Disabled. Example: in playback with Setup state this group is
        /// Hidden, while the retrieval button in the same case shows Disabled if IsLiveOrPlayback
        /// is true.
        /// </summary>
        private void UpdateState()
        {
            if (Workroom.LinkedWorkroomParent != null)
            {
                State = State.Hidden;
            }
            else
            {
                State state = State.Hidden;

                if (ControllerManager.ApplicationController.ExportManager.IsExportOptionEnabled)
                {
                    if (Workroom.WorkSpaceController.IsPlayback)
                    {
                        if (Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                        {
                            state = State.Enabled;
                        }
                    }
                    else if (Workroom.WorkSpaceController.IsLiveOrPlayback)
                    {
                        state = State.Disabled;
                    }
                }

                State = state;
            }
        }
        
        public IReadOnlyCollection<WorkspaceToolbarItem> SubWorkspaceToolbarItems { get; }
    }
}
