using System;

using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.AudioController;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.PtzSessionController;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.TimelineState;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.ControllerManager;

/// <summary>
/// Owns the shared controllers of one client session; every getter marked NotNull must return a
/// live instance until disposal.
/// </summary>
public interface IControllerManager : IDisposable
{
    /// <summary>
    /// Callers that may run during shutdown should check this before touching the controllers,
    /// since the manager is IDisposable.
    /// </summary>
    bool IsDisposed { get; }

    /// <summary>
    /// Exposed as the concrete type rather than an interface, so callers bind to its implementation
    /// directly.
    /// </summary>
    [NotNull]
    ThemeController ThemeController { get; }

    [NotNull]
    IMultiWindowController MultiWindowController { get; }

    [NotNull]
    IPtzSessionController PtzSessionController { get; }

    [NotNull]
    ServerCommandController ServerCommandController { get; }

    [NotNull]
    ServiceChannelController ServiceChannelController { get; }

    [NotNull]
    IClientMessageController ClientMessageController { get; }

    [NotNull]
    IApplicationController ApplicationController { get; }

    [NotNull]
    IViewAutomation ViewAutomation { get; }

    [NotNull]
    IAudioController AudioController { get; }

    [NotNull]
    IViewsToWorkSpaceItemResolver ViewsToWorkSpaceItemResolver { get; }

    [NotNull]
    IMonitorViewState MonitorViewState { get; }

    [NotNull]
    IGlobalDigitalZoomController GlobalDigitalZoomController { get; }

    /// <summary>
    /// The browse, workspace and smart search controllers of the workroom that the global view selection has
    /// selected (each workroom has its own; the older layout held one of each here). Null while none is selected.
    /// </summary>
    BrowseController.IBrowseController BrowseController { get; }

    IWorkSpaceController WorkSpaceController { get; }

    SmartSearchController.ISmartSearchController SmartSearchController { get; }

    /// <summary>
    /// One controller manager serves the main window and the detached windows (the older layout had one a window):
    /// it is the main window's, never a detached window's nor one of a single-workspace window.
    /// </summary>
    bool IsMainControllerManager { get; }

    bool IsDetachedControllerManager { get; }

    bool IsSingleWorkspaceController { get; }
}
