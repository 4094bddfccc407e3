using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace;

/// <summary>
/// A workspace tab shown by the client; its mode is read here and changed only through SwitchMode,
/// and listeners see the changing event before the changed event.
/// </summary>
public interface IWorkSpaceItem : INotifyPropertyChanged
{
    event EventHandler<WorkSpaceModeChangeEventArgs> WorkSpaceModeChangingEvent;

    event EventHandler<WorkSpaceModeChangeEventArgs> WorkSpaceModeChangedEvent;

    event EventHandler<AttachedViewChangedEventArgs> AttachedViewChangedEvent;

    string Title { get; set; }

    Guid Id { get; set; }

    /// <summary>
    /// May be null when no view is attached; check before use.
    /// </summary>
    [CanBeNull]
    View AttachedView { get; set; }

    bool IsLiveWorkspace { get; }

    bool IsPlaybackWorkspace { get; }

    bool IsDrarivelWorkspace { get; set;}

    bool IsSetupSupported { get; set; }

    bool IsViewSelectorSupported { get; set; }

    bool IsDragOutSupported { get; set; }

    bool IsDragToSmartWallSupported { get; set; }

    bool IsOpenInFloatingWindowSupported { get; set; }

    bool IsTimelineSupported { get; set; }

    bool IsLivePlaybackSelectorSupported { get; set; }

    ICommand OpenInFloatingWindow { get; set; }

    ReadOnlyCollection<IPanelDescriptor> PanelsSupportedInLive { get; }

    ReadOnlyCollection<IPanelDescriptor> PanelsSupportedInPlayback { get; }

    ReadOnlyCollection<IPanelDescriptor> PanelsSupportedInSetup { get; }
        
    /// <summary>
    /// Unspecificed is the default enum value, so an item whose mode was never set reads as that
    /// value rather than Live or Playback.
    /// </summary>
    WorkSpaceMode WorkSpaceMode { get; }

    bool KeepInMemory { get; set; }

    object Tag { get; set; }

    int NotificationCount { get; set; }

    int NotificationSeverity { get; set; }

    string NotificationText { get; set; }

    bool UseSharedView { get; }
        
    bool Enabled { get; set; }

    bool IsSidePaneVisible { get; set; }
    object SidePaneState { get; }
    bool Closable { get; set; }

    /// <summary>
    /// The returned bool tells whether the switch was made. isFromLocalSource defaults to true, so
    /// callers relaying a mode change from elsewhere must pass false.
    /// </summary>
    bool SwitchMode(WorkSpaceMode workSpaceMode, bool isFromLocalSource = true);

    void Close();
}

public enum WorkSpaceMode
{
    Unspecificed,

    Live,

    Playback
}

public enum WorkSpaceState
{
    Normal,

    Setup,

    // Another version's selection state, which the remembered workspace mode (Data/States/WorkspaceModeState) skips
    Selection,

    // Another version's video wall view state, in which the video wall plug-in (100) offers no presets; nothing enters
    // it in this version
    WallView,

    // Another version's states that the map plug-in (223) compares with: connected (the map title then leaves out the map
    // status) and a slave workspace initializing; nothing enters them in this version
    Connected,
    SlaveInitializing,

    // Another version's states that the Smart Map plug-in (093) compares with (a workspace shown, closed, restarting, or
    // in edit mode); nothing enters them in this version
    Visible,
    Closed,
    Restarting,
    Editing
}
