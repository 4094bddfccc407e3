/*
 * Keeps one tab workroom's playback and workspace mode in step with the shared monitor view state
 * of a smart wall monitor, in both directions. Changes raised by the workroom, its view selector,
 * its workspace item and its browse controller go out to the monitor view state as a target built
 * from the workroom, the monitor's parent id, the monitor id and a local-source flag. While a
 * smart wall view is selected, the monitor view state's playback, position and workspace mode
 * events come back in and are applied to this workroom, except those that came from this workroom
 * itself. Selection changes also leave one browse timer running among all workrooms that show the
 * same wall view. Dispose must be called to detach every handler.
 */
using System;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.MultiWindow
{
    /// <summary>
    /// Handlers for the workroom, view selector, workspace item and browse controller stay attached
    /// from construction until Dispose. The monitor view state handlers are attached and detached
    /// separately as smart wall views are entered and left.
    /// </summary>
    public class MonitorViewStateSynchronizer : IDisposable
    {
        [NotNull]
        private ITabWorkroom Workroom { get; }

        [NotNull]
        private IWorkSpaceItem WorkSpaceItem { get; }

        [NotNull]
        private VideoWallManager VideoWallManager => Workroom.WindowManager.ControllerManager.ApplicationController.VideoWallManager;

        [NotNull]
        private IMonitorViewState MonitorViewState => Workroom.WindowManager.ControllerManager.MonitorViewState;

        [NotNull]
        private IBrowseController BrowseController => Workroom.BrowseController;

        public MonitorViewStateSynchronizer([NotNull] ITabWorkroom workroom, [NotNull] IWorkSpaceItem workSpaceItem)
        {
            // Both arguments are checked before anything is stored or subscribed, so no handler
            // ever sees a null workroom or workspace item.
            workroom.NullCheck();
            workSpaceItem.NullCheck();
            Workroom = workroom;
            WorkSpaceItem = workSpaceItem;

            // Workroom/ViewSelector/WorkSpaceItem events
            Workroom.SelectionChanged += Workroom_SelectionChanged;
            // This handler decides when the monitor view state handlers are attached or detached.
            Workroom.ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
            WorkSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;

            // BrowseController events
            BrowseController.PlaybackModeChangedEvent += BrowseController_PlaybackModeChangedEvent;
            // The eight navigation and speed events share one handler, which sends the
            // controller's current browse time and speed, not data from the event.
            BrowseController.BrowseBeginEvent += BrowseController_BrowseSeekEvent;
            BrowseController.BrowseEndEvent += BrowseController_BrowseSeekEvent;
            BrowseController.BrowseGotoEvent += BrowseController_BrowseSeekEvent;
            BrowseController.BrowseNextEvent += BrowseController_BrowseSeekEvent;
            BrowseController.BrowseNextSequenceEvent += BrowseController_BrowseSeekEvent;
            BrowseController.BrowsePreviousEvent += BrowseController_BrowseSeekEvent;
            BrowseController.BrowsePreviousSequenceEvent += BrowseController_BrowseSeekEvent;
            BrowseController.PlaybackSpeedChangedEvent += BrowseController_BrowseSeekEvent;
            // High-frequency time changes have their own handler because they are only forwarded
            // while the wall monitor is in playback mode.
            BrowseController.HighFrequencyBrowseTimeChangedEvent += BrowseController_HighFrequencyBrowseTimeChangedEvent;
            BrowseController.TimeSelection += BrowseController_TimeSelection;
        }
        
        /// <summary>
        /// This should be carefully used until any side effect are caused.
        /// </summary>
        private void Subscribe()
        {
            // Each call attaches one more copy of each handler, so it must be paired with
            // Unsubscribe. ViewSelector_SelectedViewChanged keeps that pairing by unsubscribing
            // when leaving a smart wall view before subscribing for the next one.
            MonitorViewState.PlaybackChanged += MonitorViewState_PlaybackChanged;
            MonitorViewState.PlaybackPositionChanged += MonitorViewState_PlaybackPositionChanged;
            MonitorViewState.WorkspaceModeChanged += MonitorViewState_WorkspaceModeChanged;
        }

        /// <summary>
        /// This should be carefully used until any side effect are caused.
        /// </summary>
        private void Unsubscribe()
        {
            // Called when a smart wall view is left and again from Dispose.
            MonitorViewState.PlaybackChanged -= MonitorViewState_PlaybackChanged;
            MonitorViewState.PlaybackPositionChanged -= MonitorViewState_PlaybackPositionChanged;
            MonitorViewState.WorkspaceModeChanged -= MonitorViewState_WorkspaceModeChanged;
        }

        private void Workroom_SelectionChanged(object sender, WorkroomSelectionChangedEventArgs e)
        {
            // The sender is cast to IWorkroom, so this handler expects the event to be raised by a
            // workroom. A missing selected view becomes View.NotAnObject, so the reads below need
            // no null check.
            var workroom = (IWorkroom)sender;
            var view = workroom.ViewSelector.SelectedView ?? View.NotAnObject;

            // Synchronize the BrowseControllers to ensure that the playback works properly
            EnableFirstBrowseControllerTimerFor(view);

            if (e.IsSelected && view.ViewType == View.ViewTypes.SmartWall)
            {
                var monitorInfo = VideoWallManager.GetMonitorByViewId(view.Id) ?? Monitor.NotAnObject;
                ApplySmartWallMonitorStateFrom(monitorInfo);
            }
        }

        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            var oldView = e.OldView ?? View.NotAnObject;
            
            // Unsubscribing before subscribing means that switching from one smart wall view to
            // another leaves exactly one set of handlers attached.
            if (oldView.ViewType == View.ViewTypes.SmartWall)
            {
                Unsubscribe();
            }

            var newView = e.View ?? View.NotAnObject;
            
            if (newView.ViewType == View.ViewTypes.SmartWall)
            {
                Subscribe();

                // Synchronize the BrowseControllers to ensure that the playback works properly
                EnableFirstBrowseControllerTimerFor(newView);
                // Also run for the old view, so workrooms still showing it keep one enabled timer.
                // If the old view is not a smart wall, the call returns at once.
                EnableFirstBrowseControllerTimerFor(oldView);

                // Unlike Workroom_SelectionChanged, there is no NotAnObject fallback here. A view
                // with no monitor simply skips applying the wall state.
                var monitorInfo = VideoWallManager.GetMonitorByViewId(newView.Id); 
                if (monitorInfo != null)
                {
                    ApplySmartWallMonitorStateFrom(monitorInfo);
                }
            }
        }

        private void WorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpaceModeChangeEventArgs e)
        {
            // The outgoing handlers share one pattern: act only when the selected view is a smart
            // wall with a known monitor, then address that monitor by its parent id and its own
            // id.
            var selectedView = Workroom.ViewSelector.SelectedView;
            if (selectedView == null || selectedView.ViewType != View.ViewTypes.SmartWall)
            {
                return;
            }

            var monitorInfo = VideoWallManager.GetMonitorByViewId(selectedView.Id);
            if (monitorInfo == null)
            {
                return;
            }
            // The mode change's local-source flag is passed into the target unchanged.
            var monitorViewStateTarget = new MonitorViewStateTarget(Workroom, monitorInfo.Parent.Id, monitorInfo.Id, e.IsFromLocalSource);

            MonitorViewState.SetWorkSpaceMode(monitorViewStateTarget, e.NewWorkSpaceMode);
        }

        private void MonitorViewState_PlaybackChanged(object sender, MVSPlaybackEventHandlerArgs e)
        {
            // Echo filter. An event flagged local whose SourceId equals this workroom's
            // ViewStateUID is ignored. A local event from another ViewStateUID, or any non-local
            // event, passes through.
            if (!e.IsFromLocalSource || Workroom.ViewStateUID != e.SourceId)
            {
                // The change is applied only when this workroom is selected, its selected view's
                // monitor is the event's monitor, and its workspace item is enabled.
                if (Workroom.IsSelected && IsSmartWallFor(e.MonitorId) && IsWorkspaceEnabled)
                {
                    Workroom.BrowseController.SetPlaybackSpeed(e.PlaybackSpeed, e.IsFromLocalSource);
                    Workroom.BrowseController.SetPlaybackMode(e.PlaybackMode, e.IsFromLocalSource);
                }
            }
        }

        private void MonitorViewState_PlaybackPositionChanged(object sender, MVSPlaybackEventHandlerArgs e)
        {
            // Same filter as playback changes, but a position update sets speed and browse time
            // and leaves the playback mode alone.
            if (!e.IsFromLocalSource || Workroom.ViewStateUID != e.SourceId)
            {
                if (Workroom.IsSelected && IsSmartWallFor(e.MonitorId) && IsWorkspaceEnabled)
                {
                    Workroom.BrowseController.SetPlaybackSpeed(e.PlaybackSpeed, e.IsFromLocalSource);
                    Workroom.BrowseController.SetBrowseTime(e.BrowseTime, false, e.IsFromLocalSource);
                }
            }
        }
        
        private void MonitorViewState_WorkspaceModeChanged(object sender, MVSWorkspaceEventHandlerArgs e)
        {
            if (!e.IsFromLocalSource || Workroom.ViewStateUID != e.SourceId)
            {
                if (Workroom.IsSelected && IsSmartWallFor(e.MonitorId) && IsWorkspaceEnabled)
                {
                    // The mode is switched only for Live or Playback, and only when that mode is
                    // available. Any other mode, or an unavailable one, is dropped without notice.
                    if (e.WorkSpaceMode == WorkSpaceMode.Live && Controllers.WorkSpace.WorkSpaceItem.IsLiveModeAvailable())
                    {
                        Workroom.WorkSpaceItem.SwitchMode(e.WorkSpaceMode, e.IsFromLocalSource);
                    }
                    else if (e.WorkSpaceMode == WorkSpaceMode.Playback && Controllers.WorkSpace.WorkSpaceItem.IsPlaybackModeAvailable())
                    {
                        Workroom.WorkSpaceItem.SwitchMode(e.WorkSpaceMode, e.IsFromLocalSource);
                    }
                }
            }
        }

        private void BrowseController_PlaybackModeChangedEvent(object sender, PlaybackModeEventArgs e)
        {
            var selectedView = Workroom.ViewSelector.SelectedView;
            if (selectedView == null || selectedView.ViewType != View.ViewTypes.SmartWall)
            {
                return;
            }

            var monitorInfo = VideoWallManager.GetMonitorByViewId(selectedView.Id);
            if (monitorInfo == null)
            {
                return;
            }
            var monitorViewStateTarget = new MonitorViewStateTarget(Workroom, monitorInfo.Parent.Id, monitorInfo.Id, e.IsFromLocalSource);

            MonitorViewState.SetPlaybackMode(monitorViewStateTarget, e.PlaybackMode);
        }

        private void BrowseController_BrowseSeekEvent(object sender, EventArgs e)
        {
            var selectedView = Workroom.ViewSelector.SelectedView;
            if (selectedView == null || selectedView.ViewType != View.ViewTypes.SmartWall)
            {
                return;
            }

            // Defaults to local when the arguments are not SitedEventArgs, for example plain
            // EventArgs.
            var isFromLocalSource = true;
            if (e is SitedEventArgs sitedEventArgs)
            {
                isFromLocalSource = sitedEventArgs.IsFromLocalSource;
            }
            var monitorInfo = VideoWallManager.GetMonitorByViewId(selectedView.Id);
            if (monitorInfo == null)
            {
                return;
            }
            var monitorViewStateTarget = new MonitorViewStateTarget(Workroom, monitorInfo.Parent.Id, monitorInfo.Id, isFromLocalSource);

            // Browse time and speed are read from the controller at this moment, so all eight
            // events send the same kind of snapshot.
            MonitorViewState.PlaybackNavigate(monitorViewStateTarget, BrowseController.BrowseTime, BrowseController.PlaybackSpeed);
        }

        private void BrowseController_HighFrequencyBrowseTimeChangedEvent(object sender, TimeEventArgs e)
        {
            var selectedView = Workroom.ViewSelector.SelectedView;
            if (selectedView == null || selectedView.ViewType != View.ViewTypes.SmartWall)
            {
                return;
            }
            
            var isFromLocalSource = true;
            if (e is SitedEventArgs sitedEventArgs)
            {
                isFromLocalSource = sitedEventArgs.IsFromLocalSource;
            }

            var monitorInfo = VideoWallManager.GetMonitorByViewId(selectedView.Id);
            if (monitorInfo == null)
            {
                return;
            }

            var monitorViewStateTarget = new MonitorViewStateTarget(Workroom, monitorInfo.Parent.Id, monitorInfo.Id, isFromLocalSource);
            // Forwarded only while the monitor's runtime state is Playback. In Live or Stop these
            // frequent updates are dropped rather than sent.
            if (monitorInfo.RuntimeState.Mode == MonitorMode.Playback)
            {
                MonitorViewState.PlaybackNavigate(monitorViewStateTarget, BrowseController.BrowseTime, BrowseController.PlaybackSpeed);
            }
        }

        private void BrowseController_TimeSelection(object sender, EventArgs e)
        {
            var selectedView = Workroom.ViewSelector.SelectedView;
            if (selectedView == null || selectedView.ViewType != View.ViewTypes.SmartWall)
            {
                return;
            }

            var monitorInfo = VideoWallManager.GetMonitorByViewId(selectedView.Id);
            if (monitorInfo == null)
            {
                return;
            }
            // A time selection is always reported as local, with no check of the event arguments.
            var monitorViewStateTarget = new MonitorViewStateTarget(Workroom, monitorInfo.Parent.Id, monitorInfo.Id, true);

            MonitorViewState.PlaybackNavigate(monitorViewStateTarget, BrowseController.BrowseTime, BrowseController.PlaybackSpeed);
        }
        
        /// <summary>
        /// Gives the first selected workroom showing this view's wall monitor an enabled browse
        /// timer and disables the timers of all others showing it. Example: three workrooms show
        /// the view and the second is selected, so the first and third are disabled and the second
        /// is enabled. If none is selected, all three are disabled and none is enabled.
        /// </summary>
        private void EnableFirstBrowseControllerTimerFor(View view)
        {
            if (view == null || view.ViewType != View.ViewTypes.SmartWall)
            {
                return;
            }

            var monitorInfo = VideoWallManager.GetMonitorByViewId(view.Id);
            if (monitorInfo == null)
            {
                return;
            }

            // Workrooms are gathered across every window manager, not just this workroom's window.
            var windowManagerWorkrooms = Workroom.WindowManager.ControllerManager.MultiWindowController.GetAllWindowManagers().SelectMany(x => x.WorkroomController.Workrooms);
            var relatedWorkrooms = windowManagerWorkrooms.Where(workroom =>
            {
                var workroomView = workroom.ViewSelector.SelectedView ?? View.NotAnObject;

                // A workroom counts as related when its selected view has the same id as the view
                // attached to the monitor.
                return (monitorInfo.View as View).Id == workroomView.Id;
            }).ToArray();

            // Null when no related workroom is selected. The filter below then excludes nothing,
            // and the enable call at the end is skipped.
            var firstSelectedWorkroom = relatedWorkrooms.FirstOrDefault(x => x.IsSelected);

            if (relatedWorkrooms.Any())
            {
                // Find othres related workroom other than the workroom you selected and ensure the BrowseController of
                // those workrooms DISABLED, so the other windows' BrowseController won't interferes the playback
                // logic of this workroom which user has just selected.
                foreach (var workroom in relatedWorkrooms.Where(x => x != firstSelectedWorkroom))
                {
                    workroom.BrowseController.DisableBrowseTimer();
                }
            }
            
            // Synchronize the first's Browser Controller in the list again.
            firstSelectedWorkroom?.BrowseController.EnableBrowseTimer();
        }

        /// <summary>
        /// The wall's playback mode as the browse controller's mode of the same name.
        /// </summary>
        private static PlaybackModeType ToBrowsePlaybackMode(MonitorPlaybackState.PlaybackModeType playbackMode)
        {
            // Example: Reverse maps to Reverse. Any value not listed here, including a stop value,
            // maps to Stop.
            switch (playbackMode)
            {
                case MonitorPlaybackState.PlaybackModeType.Forward:
                    return PlaybackModeType.Forward;
                case MonitorPlaybackState.PlaybackModeType.Reverse:
                    return PlaybackModeType.Reverse;
                case MonitorPlaybackState.PlaybackModeType.Custom:
                    return PlaybackModeType.Custom;
                default:
                    return PlaybackModeType.Stop;
            }
        }

        /// <summary>
        /// Returns whether the the monitor state is able to be applied to the current WorkSpace.
        /// </summary>
        private bool ApplySmartWallMonitorStateFrom(Monitor monitorInfo)
        {
            // The runtime mode picks the branch. Stop applies nothing and returns false.
            MonitorState monitorState = monitorInfo.RuntimeState;
            switch (monitorState.Mode)
            {
                case MonitorMode.Stop:
                    return false;
                case MonitorMode.Live:
                    // Runs inside MonitorViewState.FrozenUpdateExecute, and its result is
                    // returned. Because && short-circuits, SwitchMode is not called when live mode
                    // is unavailable.
                    return MonitorViewState.FrozenUpdateExecute(() => Controllers.WorkSpace.WorkSpaceItem.IsLiveModeAvailable() && WorkSpaceItem.SwitchMode(WorkSpaceMode.Live, true));
                case MonitorMode.Playback:
                    // The runtime state is cast to MonitorPlaybackState in Playback mode; any
                    // other runtime type throws InvalidCastException.
                    var rtPlaybackState = (MonitorPlaybackState)monitorState;
                    return MonitorViewState.FrozenUpdateExecute(() =>
                    {
                        if (Controllers.WorkSpace.WorkSpaceItem.IsPlaybackModeAvailable())
                        {
                            // Seek time, speed and mode are applied even if the switch returns
                            // false; only the return value reflects the switch. Every call passes
                            // true as the local-source flag.
                            var isSwitchedToPlayback = WorkSpaceItem.SwitchMode(WorkSpaceMode.Playback, true);
                            Workroom.BrowseController.SetBrowseTime(rtPlaybackState.SeekTime, false, true);
                            Workroom.BrowseController.SetPlaybackSpeed(rtPlaybackState.PlaySpeed, true);
                            Workroom.BrowseController.SetPlaybackMode(ToBrowsePlaybackMode(rtPlaybackState.PlaybackMode), true);

                            return isSwitchedToPlayback;
                        }

                        return false;
                    });
                default:
                    // Any mode other than Stop, Live or Playback throws.
                    throw new ArgumentOutOfRangeException("monitorInfo.RuntimeState.Mode");
            }
        }
        
        private bool IsSmartWallFor(Guid monitorId)
        {
            var view = Workroom.ViewSelector.SelectedView;
            if (view == null || view.ViewType != View.ViewTypes.SmartWall)
            {
                return false;
            }

            // Compares the monitor of the selected view against the monitor id carried by an
            // incoming event.
            var monitorInfo = VideoWallManager.GetMonitorByViewId(view.Id) ?? Monitor.NotAnObject;

            return monitorInfo.Id == monitorId;
        }

        /// <summary>
        /// Reads Workroom.WorkSpaceItem, not the WorkSpaceItem passed to the constructor.
        /// </summary>
        private bool IsWorkspaceEnabled => Workroom.WorkSpaceItem.Enabled;
        
        #region IDisposable

        private bool _disposed;
        
        protected virtual void Dispose(bool disposing)
        {
            // _disposed is set first, so a second call does nothing. A call with disposing false
            // also does nothing.
            if (!_disposed && disposing)
            {
                _disposed = true;

                // Workroom/ViewSelector/WorkSpaceItem events (unsubscribe)
                Workroom.SelectionChanged -= Workroom_SelectionChanged;
                Workroom.ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
                WorkSpaceItem.WorkSpaceModeChangedEvent -= WorkSpaceItem_WorkSpaceModeChangedEvent;

                // BrowseController events (unsubscribe)
                BrowseController.PlaybackModeChangedEvent -= BrowseController_PlaybackModeChangedEvent;
                BrowseController.BrowseBeginEvent -= BrowseController_BrowseSeekEvent;
                BrowseController.BrowseEndEvent -= BrowseController_BrowseSeekEvent;
                BrowseController.BrowseGotoEvent -= BrowseController_BrowseSeekEvent;
                BrowseController.BrowseNextEvent -= BrowseController_BrowseSeekEvent;
                BrowseController.BrowseNextSequenceEvent -= BrowseController_BrowseSeekEvent;
                BrowseController.BrowsePreviousEvent -= BrowseController_BrowseSeekEvent;
                BrowseController.BrowsePreviousSequenceEvent -= BrowseController_BrowseSeekEvent;
                BrowseController.PlaybackSpeedChangedEvent -= BrowseController_BrowseSeekEvent;
                BrowseController.HighFrequencyBrowseTimeChangedEvent -= BrowseController_HighFrequencyBrowseTimeChangedEvent;
                BrowseController.TimeSelection -= BrowseController_TimeSelection;

                // Also, if subscribed earlier in Subscribe(), ensure unsubscribe:
                Unsubscribe();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already done all cleanup, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
