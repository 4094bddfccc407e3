using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.WorkroomController;

/// <summary>
/// Top-level controller that is aware of created workrooms of different types.
/// </summary>
public interface IWorkroomController : ILifetimeControl
{
    /// <summary>
    /// Event that is fired when <see cref="InitializeWorkrooms(System.Guid,System.Collections.Generic.IList{string},bool)"/> has finished. Client should then reference <see cref="SelectedWorkroom"/> and <see cref="Workrooms"/>.
    /// </summary>
    event EventHandler<WorkroomsCreatedEventArgs> WorkroomsCreated;

    /// <summary>
    /// Event that is fired when workroom is added.
    /// </summary>
    event EventHandler<WorkroomAddedEventArgs> WorkroomAdded;

    /// <summary>
    /// Event that is fired when workroom is removed.
    /// </summary>
    event EventHandler<WorkroomRemovedEventArgs> WorkroomRemoved;

    /// <summary>
    /// Event that is fired whenever selected workroom changes.
    /// </summary>
    event EventHandler<SelectedWorkroomChangedEventArgs> SelectedWorkroomChanged;

    /// <summary>
    /// Event that is fired just before a selected workroom changes.
    /// </summary>
    event EventHandler<SelectedWorkroomChangingEventArgs> SelectedWorkroomChanging;

    /// <summary>
    /// <see cref="IWindowManager"/> instance that is coordinating or has been notified of all dynamic content like windows or panels (part of the natural dockable area of the application).
    /// </summary>
    /// <remarks>
    /// Panels and windows that are only known to belong to a single workroom are being handled by workroom-owned <see cref="IWindowManager"/>, which makes them independent of the grand scheme.
    /// This simplifies dealing with summoning windows like selectors or HW search.
    /// </remarks>
    [NotNull] IWindowManager WindowManager { get; }

    /// <summary>
    /// Read this together with SelectedWorkroom only after WorkroomsCreated has been raised.
    /// </summary>
    [NotNull] IEnumerable<IWorkroom> Workrooms { get; }

    [NotNull] IWorkroom SelectedWorkroom { get; }

    /// <summary>
    /// Guid.Empty, the default, leaves the initial workspace unspecified. A null viewItemStates
    /// means there are no saved item states to restore.
    /// </summary>
    bool InitializeWorkrooms(Guid initialWorkspaceId = default(Guid), [CanBeNull] IList<string> viewItemStates = null, bool setSelectedView = true);
    /// <summary>
    /// Limits creation to the given workspace ids. The set may not be null.
    /// </summary>
    bool InitializeWorkrooms([NotNull] ISet<Guid> desiredWorkspaces, Guid initialWorkspaceId = default(Guid), [CanBeNull] IList<string> viewItemStates = null);
    /// <summary>
    /// Takes pairs of Guids instead of single ids. The set may not be null.
    /// </summary>
    bool InitializeWorkrooms([NotNull] ISet<(Guid WorkspaceId, Guid WorkroomId)> desiredWorkspaces, Guid initialWorkspaceId = default(Guid), [CanBeNull] IList<string> viewItemStates = null);

    /// <summary>
    /// Creates a workroom with a newly chosen id. The overload below takes an explicit id instead,
    /// for example one restored from saved state.
    /// </summary>
    [NotNull] IWorkroom CreateWorkroom([NotNull] IWorkSpaceItem workSpaceItem, [CanBeNull] IList<string> viewItemStates);

    [NotNull] IWorkroom CreateWorkroom([NotNull] IWorkSpaceItem workSpaceItem, Guid workroomId, [CanBeNull] IList<string> viewItemStates);

    /// <summary>
    /// A single workspace item may have several workrooms, so this returns a sequence; it is never
    /// null and may be empty.
    /// </summary>
    [NotNull] IEnumerable<IWorkroom> GetWorkrooms(Guid workSpaceItemId);

    /// <summary>
    /// Returns null when the switch does not happen.
    /// </summary>
    [CanBeNull] IWorkroom SwitchWorkroom([NotNull] IWorkroom workroom);

    /// <summary>
    /// The bool reports whether the workroom was found and removed.
    /// </summary>
    bool RemoveWorkroom([NotNull] IWorkroom workroom);
}
/// <summary>
/// Simplified and/or specialized version of <see cref="IWorkroomController"/> for a particular <see cref="IWorkroom"/> type.
/// </summary>
public interface IWorkroomController<out T> : IWorkroomController where T : IWorkroom
{
    /// <summary>
    /// Typed as T by using new, which hides the base member; calls through the base interface still
    /// return IWorkroom.
    /// </summary>
    [NotNull] new IEnumerable<T> Workrooms { get; }

    [NotNull] new T SelectedWorkroom { get; }

    [NotNull] new T CreateWorkroom([NotNull] IWorkSpaceItem workSpaceItem, [CanBeNull] IList<string> viewItemStates = null);

    [NotNull] new T CreateWorkroom([NotNull] IWorkSpaceItem workSpaceItem, Guid workroomId, [CanBeNull] IList<string> viewItemStates = null);

    [NotNull] new IEnumerable<T> GetWorkrooms(Guid workSpaceItemId);

    [CanBeNull] new T SwitchWorkroom([NotNull] IWorkroom workroom);
}
