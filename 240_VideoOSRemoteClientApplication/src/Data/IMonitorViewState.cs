/*
 * Disposable monitor view state. It has setters for workspace mode, playback mode, playback
 * position with speed, and connected state, and each setter takes a MonitorViewStateTarget hint
 * and returns a bool. Matching events report workspace-mode, playback, position and connection
 * changes.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;

namespace VideoOS.RemoteClient.Application.Data;

public interface IMonitorViewState: IDisposable
{
    bool SetWorkSpaceMode(MonitorViewStateTarget hint, WorkSpaceMode workSpaceMode);

    bool SetPlaybackMode(MonitorViewStateTarget hint, PlaybackModeType playbackModeType);

    bool PlaybackNavigate(MonitorViewStateTarget hint, DateTime browseTime, double playSpeed);

    bool SetConnectedState(MonitorViewStateTarget hint, bool isConnected);

    /// <summary>
    /// Runs the given function and returns a bool.
    /// </summary>
    bool FrozenUpdateExecute(Func<bool> func);

    /// <summary>
    /// Subscribe reports success as a bool and is paired with Unsubscribe.
    /// </summary>
    bool Subscribe();

    void Unsubscribe();

    event EventHandler<MVSWorkspaceEventHandlerArgs> WorkspaceModeChanged;

    event EventHandler<MVSPlaybackEventHandlerArgs> PlaybackChanged;

    /// <summary>
    /// Uses the same argument type as PlaybackChanged.
    /// </summary>
    event EventHandler<MVSPlaybackEventHandlerArgs> PlaybackPositionChanged;

    event EventHandler<MVSEventHandlerArgsBase> IsConnectedChanged;
}
