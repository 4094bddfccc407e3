using System;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Controllers.HotspotController;
using VideoOS.RemoteClient.Application.Controllers.LiveController;
using VideoOS.RemoteClient.Application.Controllers.SmartSearchController;
using VideoOS.RemoteClient.Application.Controllers.TimelineState;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Managers.PtzManagers;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom;

/// <summary>
/// Represents a handle to a group <see cref="IWorkroom"/>, providing access to discrete components that facilitate interaction with a WorkSpace such as <see cref="WindowManager"/>.
/// </summary>
public interface IWorkroom : ILinkedWorkroom, ILifetimeControl
{
    /// <summary>
    /// An event designed to notify the controller when the associated view gets selected/deselected.
    /// </summary>
    event EventHandler<WorkroomSelectionChangedEventArgs> SelectionChanged;

    /// <summary>
    /// A unique identifier of this workroom.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// True if the workroom has been marked selected
    /// </summary>
    bool IsSelected { get; }

    /// <summary>
    /// Every component below is marked NotNull, so callers need no null checks while the workroom
    /// is alive.
    /// </summary>
    [NotNull] IWindowManager WindowManager { get; }

    [NotNull] IWorkSpaceController WorkSpaceController { get; }

    [NotNull] IWorkroomViewSelector ViewSelector { get; }

    [NotNull] IBrowseController BrowseController { get; }

    /// <summary>
    /// Distinct from Id; identifies the view state used by this workroom.
    /// </summary>
    Guid ViewStateUID { get; }

    [NotNull] ILiveController LiveController { get; }

    [NotNull] ISmartSearchController SmartSearchController { get; }

    [NotNull] IDigitalZoomController DigitalZoomController { get; }

    [NotNull] IPtzManager PtzManager { get; }

    [NotNull] IWorkroomHotspotController HotspotController { get; }

    /// <summary>
    /// Timeline state kept per workroom, not shared across workrooms.
    /// </summary>
    [NotNull] ITimelineState TimelineState { get; }

    /// <summary>
    /// Workspace item that <see cref="IWorkroom"/> is controlling.
    /// </summary>
    IWorkSpaceItem WorkSpaceItem { get; }

    /// <summary>
    /// Reload view configuration for the workspace, from the storage, re-creating view items as necessary.
    /// </summary>
    void ReloadView();
}
