using System;
using System.Threading;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.RemoteClient.Data.ServiceChannelData;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Data
{
    /// <summary>
    /// The live and playback state of the smart wall monitors that the client's windows show. A change made in a
    /// workroom is stored as the monitor's state, sent to the server and raised for the other windows; a change of a
    /// monitor's state from elsewhere is raised as a change that is not from a local source.
    /// </summary>
    public class MonitorViewState : IMonitorViewState
    {
        [NotNull]
        private readonly IControllerManager _controllerManager;

        private int _frozenUpdates;
        private VideoWallManager _subscribedVideoWallManager;

        public MonitorViewState([NotNull] IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
        }

        public event EventHandler<MVSWorkspaceEventHandlerArgs> WorkspaceModeChanged;

        public event EventHandler<MVSPlaybackEventHandlerArgs> PlaybackChanged;

        public event EventHandler<MVSPlaybackEventHandlerArgs> PlaybackPositionChanged;

        public event EventHandler<MVSEventHandlerArgsBase> IsConnectedChanged;

        private VideoWallManager VideoWallManager => _controllerManager.ApplicationController.VideoWallManager;

        public bool SetWorkSpaceMode(MonitorViewStateTarget hint, WorkSpaceMode workSpaceMode)
        {
            MonitorState state;
            if (workSpaceMode == WorkSpaceMode.Live)
                state = new MonitorLiveState();
            else if (workSpaceMode == WorkSpaceMode.Playback)
                state = CurrentPlaybackState(hint);
            else
                return false;

            if (!Store(hint, state))
                return false;
            WorkspaceModeChanged?.Invoke(this, new MVSWorkspaceEventHandlerArgs(hint, workSpaceMode));
            return true;
        }

        public bool SetPlaybackMode(MonitorViewStateTarget hint, PlaybackModeType playbackModeType)
        {
            MonitorPlaybackState state = CurrentPlaybackState(hint);
            state.PlaybackMode = (MonitorPlaybackState.PlaybackModeType)playbackModeType;
            if (!Store(hint, state))
                return false;
            PlaybackChanged?.Invoke(this, new MVSPlaybackEventHandlerArgs(hint, playbackModeType, state.SeekTime, state.PlaySpeed));
            return true;
        }

        public bool PlaybackNavigate(MonitorViewStateTarget hint, DateTime browseTime, double playSpeed)
        {
            MonitorPlaybackState state = CurrentPlaybackState(hint);
            state.SeekTime = browseTime;
            state.PlaySpeed = playSpeed;
            if (!Store(hint, state))
                return false;
            PlaybackPositionChanged?.Invoke(this, new MVSPlaybackEventHandlerArgs(hint, (PlaybackModeType)state.PlaybackMode, browseTime, playSpeed));
            return true;
        }

        public bool SetConnectedState(MonitorViewStateTarget hint, bool isConnected)
        {
            VideoWallManager videoWallManager = VideoWallManager;
            if (videoWallManager == null || !videoWallManager.SetMonitorConnectedState(hint.MonitorId, isConnected))
                return false;
            IsConnectedChanged?.Invoke(this, new MVSEventHandlerArgsBase(hint));
            return true;
        }

        /// <summary>
        /// While func runs, the changes it makes come from a monitor's state and are neither stored nor sent again.
        /// </summary>
        public bool FrozenUpdateExecute(Func<bool> func)
        {
            Interlocked.Increment(ref _frozenUpdates);
            try
            {
                return func();
            }
            finally
            {
                Interlocked.Decrement(ref _frozenUpdates);
            }
        }

        public bool Subscribe()
        {
            VideoWallManager videoWallManager = VideoWallManager;
            if (videoWallManager == null)
                return false;
            Unsubscribe();
            videoWallManager.MonitorPlaybackStateChanged += VideoWallManager_MonitorPlaybackStateChanged;
            _subscribedVideoWallManager = videoWallManager;
            return true;
        }

        public void Unsubscribe()
        {
            if (_subscribedVideoWallManager != null)
            {
                _subscribedVideoWallManager.MonitorPlaybackStateChanged -= VideoWallManager_MonitorPlaybackStateChanged;
                _subscribedVideoWallManager = null;
            }
        }

        public void Dispose()
        {
            Unsubscribe();
        }

        private MonitorPlaybackState CurrentPlaybackState(MonitorViewStateTarget hint)
        {
            var current = VideoWallManager?.GetMonitorById(hint.MonitorId)?.RuntimeState as MonitorPlaybackState;
            var state = new MonitorPlaybackState();
            if (current != null)
            {
                state.PlaybackMode = current.PlaybackMode;
                state.SeekTime = current.SeekTime;
                state.PlaySpeed = current.PlaySpeed;
            }
            else
            {
                state.PlaybackMode = MonitorPlaybackState.PlaybackModeType.Stop;
                state.SeekTime = hint.Source?.BrowseController.BrowseTime ?? DateTime.UtcNow;
                state.PlaySpeed = hint.Source?.BrowseController.PlaybackSpeed ?? 1.0;
            }
            return state;
        }

        /// <summary>
        /// Stores the state as the monitor's and sends it to the server; false when updates are frozen, the monitor is
        /// unknown or its state is already this one.
        /// </summary>
        private bool Store(MonitorViewStateTarget hint, MonitorState state)
        {
            VideoWallManager videoWallManager = VideoWallManager;
            if (_frozenUpdates > 0 || videoWallManager == null)
                return false;
            if (!videoWallManager.SetMonitorState(hint.VideoWallId, hint.MonitorId, state))
                return false;
            _ = _controllerManager.ServerCommandController.SetMonitorStateAsync(hint.VideoWallId, hint.MonitorId, state.Serialize(), CancellationToken.None);
            return true;
        }

        private void VideoWallManager_MonitorPlaybackStateChanged(object sender, VideoWallMonitorChangedEventArgs e)
        {
            System.Windows.Application.Current?.Dispatcher.BeginInvoke(new System.Action(() => RaiseMonitorStateChanged(e.Data)));
        }

        private void RaiseMonitorStateChanged(VideoWallMonitorChangedData data)
        {
            var monitor = VideoWallManager?.GetMonitorById(data.Id);
            // The events name a workroom; a change from elsewhere is reported through the selected one, marked as
            // not local so that every window applies it.
            var source = _controllerManager.ApplicationController.GlobalViewSelection.SelectedWorkroom;
            if (monitor == null || source == null || monitor.RuntimeState.SourceId == MonitorState.LocalId)
                return;

            var target = new MonitorViewStateTarget(source, data.ParentId, data.Id, false);
            if (monitor.RuntimeState is MonitorPlaybackState playbackState)
            {
                WorkspaceModeChanged?.Invoke(this, new MVSWorkspaceEventHandlerArgs(target, WorkSpaceMode.Playback));
                var args = new MVSPlaybackEventHandlerArgs(target, (PlaybackModeType)playbackState.PlaybackMode, playbackState.SeekTime, playbackState.PlaySpeed);
                PlaybackChanged?.Invoke(this, args);
                PlaybackPositionChanged?.Invoke(this, args);
            }
            else if (monitor.RuntimeState.Mode == MonitorMode.Live)
            {
                WorkspaceModeChanged?.Invoke(this, new MVSWorkspaceEventHandlerArgs(target, WorkSpaceMode.Live));
            }
        }
    }
}
