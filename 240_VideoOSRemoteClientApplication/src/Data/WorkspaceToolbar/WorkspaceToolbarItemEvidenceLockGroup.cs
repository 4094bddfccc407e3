/*
 * Provides the grouped evidence lock toolbar entry, which owns a create sub-item and an open
 * sub-item built for the same workroom. The constructor assigns no Action to the group. Its State
 * comes from UpdateState, which combines the evidence lock option, the connected servers' evidence
 * lock setting and the workspace mode. It is recomputed whenever a subscribed workspace, option,
 * linked-parent or system information event fires. Dispose detaches those handlers and disposes
 * both sub-items, since the group created them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Toolbar group item for Evidence Lock
    /// </summary>
    public class WorkspaceToolBarItemEvidenceLockGroup : WorkspaceToolbarItem, IGroupedWorkspaceToolBarItem
    {
        /// <summary>
        /// Guards Dispose so handlers are detached and sub-items disposed at most once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceToolBarItemEvidenceLockGroup"/> class.
        /// </summary>
        /// <param name="workroom"><see cref="T:VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom"/> for this <see cref="WorkspaceToolBarItemEvidenceLockGroup"/></param>
        public WorkspaceToolBarItemEvidenceLockGroup([NotNull] ITabWorkroom workroom, TimeSpan toastTimeSpan) : base(workroom)
        {
            // Workspace mode changes are taken from WorkSpaceItem here, while workspace state
            // changes come from WorkSpaceController.
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;

            Workroom.LinkedWorkroomParentChanged += Workroom_LinkedWorkroomParentChanged;

            ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            ControllerManager.ApplicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;

            ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;

            Title = Strings.ToolbarItemEvidenceLockTitle;
            Tooltip = Strings.ToolbarItemEvidenceLockTooltip;
            IconSource = new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.IconEvidenceLockTimeline };

            // The list order is create, then open; toastTimeSpan is used only by the create
            // sub-item.
            SubWorkspaceToolbarItems =
                new ReadOnlyCollection<WorkspaceToolbarItem>(new List<WorkspaceToolbarItem> 
                   { 
                       new WorkspaceToolBarItemEvidenceLockCreate(workroom, toastTimeSpan),
                       new WorkspaceToolBarItemEvidenceLockOpen(workroom)
                   });

            // Sets the initial state; the events above only report later changes.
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

                ControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;

                // The sub-items belong to this group, so they are disposed here, and only on the
                // first managed Dispose.
                foreach (var toolbarItem in SubWorkspaceToolbarItems)
                {
                    toolbarItem.Dispose();
                }
            }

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

        private void ApplicationController_SystemInformationChangedEvent(object sender, SystemInformationChangeEventArgs e)
        {
            UpdateState();
        }

        private void Workroom_LinkedWorkroomParentChanged(object sender, EventArgs e)
        {
            UpdateState();
        }
        
        public IReadOnlyCollection<WorkspaceToolbarItem> SubWorkspaceToolbarItems { get; }

        private void UpdateState()
        {
            // A linked workroom parent hides the group before any option or server checks run.
            if (Workroom.LinkedWorkroomParent != null)
            {
                State = State.Hidden;
            }
            else
            {
                State state = State.Hidden;
                // The option must exist as an EnumOption whose value casts to
                // OptionAvailable.Available. A missing option or any other value hides the group
                // and returns early.
                var evidenceLockOption = ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.EvidenceLockUse) as EnumOption;
                var isEvidenceLockEnabled = evidenceLockOption != null && (OptionAvailable) evidenceLockOption.Value == OptionAvailable.Available;
                if (!isEvidenceLockEnabled)
                {
                    State = state;
                    return;
                }

                // Check whether EvidenceLock is turned on for at least one server
                if (isEvidenceLockEnabled && ControllerManager.ApplicationController.SystemInformation != null && ControllerManager.ServerCommandController != null)
                {
                    isEvidenceLockEnabled = false;
                    foreach (var serverId in ControllerManager.ServerCommandController.ConnectedServerIds)
                    {
                        var server = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(serverId);
                        if (server != null && server.EvidenceLock)
                        {
                            isEvidenceLockEnabled = true;
                            break;
                        }
                    }
                }

                // Enabled in playback outside Setup; Disabled when IsLiveOrPlayback holds in other
                // cases; Hidden otherwise.
                if (isEvidenceLockEnabled)
                {
                    var isPlayback = Workroom.WorkSpaceController.IsPlayback;
                    var isSetup = (Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup);

                    if (isPlayback && !isSetup)
                    {
                        state = State.Enabled;
                    }
                    else if (Workroom.WorkSpaceController.IsLiveOrPlayback)
                    {
                        state = State.Disabled;
                    }
                }

                State = state;
            }
        }
    }
}
