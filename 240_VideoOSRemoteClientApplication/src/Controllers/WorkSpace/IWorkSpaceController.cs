using System;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
	/// <summary>
	/// Per-workroom workspace state; the Changing events fire before the new mode or state applies,
	/// the Changed events after.
	/// </summary>
	public interface IWorkSpaceController : ILifetimeControl
	{
		/// <summary>
		/// Occurs when the WorkSpaceItem changed.
		/// </summary>
		event EventHandler<WorkSpaceItemEventArgs> WorkSpaceItemChangedEvent;

		/// <summary>
		/// Occurs when the WorkSpaceState to be used is changing.
		/// </summary>
		event EventHandler<WorkSpaceStateChangingEventArgs> WorkspaceStateChanging;

		/// <summary>
		/// Occurs when the WorkSpaceState changed.
		/// </summary>
		event EventHandler<WorkSpaceStateEventArgs> WorkSpaceStateChangedEvent;

		/// <summary>
		/// Occurs when the IsSidePaneVisible changed.
		/// </summary>
		event EventHandler IsSidePaneVisibleChangedEvent;

		/// <summary>
		/// Occurs when the WorkspaceEnabled changed.
		/// </summary>
		event EventHandler WorkspaceEnabledChanged;

		/// <summary>
		/// Occurs when the WorkSpaceMode is going to change..
		/// </summary>
		event EventHandler<WorkSpaceModeChangeEventArgs> WorkSpaceModeChanging;

		/// <summary>
		/// Occurs when the WorkSpaceMode has changed.
		/// </summary>
		event EventHandler<WorkSpaceModeChangeEventArgs> WorkSpaceModeChanged;

		/// <summary>
		/// Gets or sets the state of the work space.
		/// </summary>
		/// <value>
		/// The state of the work space.
		/// </value>
		WorkSpaceState WorkSpaceState { get; set; }

		/// <summary>
		/// Gets the work space item.
		/// </summary>
		/// <value>
		/// The work space item.
		/// </value>
		[CanBeNull]
		IWorkSpaceItem WorkSpaceItem { get; }

		/// <summary>
		/// Gets the workroom this controller is responsible for.
		/// </summary>
		/// <value>
		/// The workroom.
		/// </value>
		[NotNull]
		IWorkroom Workroom { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is live or playback.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is live or playback; otherwise, <c>false</c>.
        /// </value>
        bool IsLiveOrPlayback { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is playback.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is playback; otherwise, <c>false</c>.
		/// </value>
		bool IsPlayback { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is live.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is live; otherwise, <c>false</c>.
        /// </value>
        bool IsLive { get; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is side pane visible.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is side pane visible; otherwise, <c>false</c>.
		/// </value>
		bool IsSidePaneVisible { get; set; }

        /// <summary>
        /// Determines whether is view item attached within this IWorkroom (Workroom and not windows)
        /// </summary>
        /// <param name="viewItemId">The view item id.</param>
        /// <returns>
        ///   <c>true</c> if view item is attached within this workroom; otherwise, <c>false</c>.
        /// </returns>
        bool IsViewItemAttached(Guid viewItemId);

        /// <summary>
        /// Opens the in floating window (a float watermark).
        /// </summary>
        /// <param name="param">The param.</param>
        void OpenInFloatingWindow(object param);

		/// <summary>
		/// Updates the state of the workspace.
		/// </summary>
		void UpdateWorkspaceState();

		/// <summary>
		/// Shows the view workspace in live or playback mode (the older layout's separate live and
		/// playback workspaces).
		/// </summary>
		/// <param name="workSpaceMode">Live or playback.</param>
		/// <returns>The controller of the workroom that shows it; null when no view workspace can be shown.</returns>
		[CanBeNull]
		IWorkSpaceController SetViewWorkSpaceMode(WorkSpaceMode workSpaceMode);
    }
}
