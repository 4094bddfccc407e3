using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;

using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Controllers.MultiWindowController
{
	/// <summary>
	/// Multi window interface controller.
	/// </summary>
	public interface IMultiWindowController : IDisposable
	{
		/// <summary>
		/// Occurs when [selected window changed event].
		/// </summary>
		event EventHandler<SelectedWindowChangedEventArgs> SelectedWindowChangedEvent;

		/// <summary>
		/// Occurs when the MainUIWindowManager is created.
		/// </summary>
		event EventHandler<MainUIWindowManagerCreatedEventArgs> MainUIWindowManagerCreatedEvent;

		/// <summary>
		/// Occurs when the MainUIWindowManager is destroyed.
		/// </summary>
		event EventHandler<MainUIWindowManagerDestroyedEventArgs> MainUIWindowManagerDestroyedEvent;

		/// <summary>
		/// Occurs when the number of detached windows changes
		/// </summary>
		event EventHandler<DetachedViewWindowChangedEventArgs> DetachedViewWindowChangedEvent;

		/// <summary>
		/// Occurs when the number of embedded windows changes
		/// </summary>
		event EventHandler<EmbeddedWindowChangedEventArgs> EmbeddedWindowChangedEvent;

		/// <summary>
		/// Holds the state of a drag in progress across windows; it is settable so any window can
		/// update it.
		/// </summary>
		DragOverInfo DragOverInfo { get; set; }

		/// <summary>
		/// Primary screens dimension information.
		/// </summary>
		MultiWindowController.ScreenInfo PrimaryScreen { get; }

		/// <summary>
		/// Secondary screens dimension information.
		/// </summary>
		MultiWindowController.ScreenInfo[] SecondaryScreens { get; }

		/// <summary>
		/// Gets the <see cref="IWindowManager"/> for the <see cref="MainUIWindow"/>.
		/// </summary>
		/// <returns></returns>
		[CanBeNull]
		IMainWindowManager MainUIWindowManager { get; }

		/// <summary>
		/// Creates this instance, ie creates the <see cref="MainUIWindowManager"/> (sets up <see cref="MainUIWindow"/>.
		/// Raises the <see cref="MainUIWindowManagerCreatedEvent"/> when completed.
		/// </summary>
		/// <returns></returns>
		IMainWindowManager CreateMainUIWindowManager();

		/// <summary>
		/// Create a new embedded window manager
		/// </summary>
		/// <returns>New embedded window manager.</returns>
		IEmbeddedWindowManager CreateEmbeddedWindowManager();

		/// <summary>
		/// Create a new embedded window manager
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <returns></returns>
		IEmbeddedWindowManager CreateEmbeddedWindowManager([NotNull] IWindowManager parent);

		/// <summary>
		/// Create a new embedded window manager for export windows
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <returns></returns>
		IExportEmbeddedWindowManager CreateExportEmbeddedWindowManager([NotNull] IWindowManager parent);

		/// <summary>
		/// Forces a reload of the views.
		/// </summary>
		void ReloadView();

		/// <summary>
		/// Closes the main UI window manager.
		/// </summary>
		void CloseMainUIWindowManager();

		/// <summary>
		/// Closes the embedded window manager.
		/// </summary>
		/// <param name="windowManager">The window manager.</param>
		void CloseEmbeddedWindowManager([NotNull] IEmbeddedWindowManager windowManager);

		/// <summary>
		/// Closes all floating windows.
		/// </summary>
		void CloseAllWindows();

		/// <summary>
		/// Closes the window.
		/// </summary>
		/// <param name="windowId">The window id.</param>
		void CloseWindow(Guid windowId);

		/// <summary>
		/// Gets all window managers.
		/// </summary>
		/// <returns></returns>
		IEnumerable<IRegularWindowManager> GetAllWindowManagers();

		/// <summary>
		/// Gets all window ids.
		/// </summary>
		/// <returns></returns>
		Guid[] GetAllWindowIds();

		/// <summary>
		/// Gets all currently open windows that are using linked views.
		/// </summary>
		System.Collections.ObjectModel.ReadOnlyCollection<DetachedViewWindow> LinkedWindows { get; }

		/// <summary>
		/// Gets the current window.
		/// </summary>
		/// <returns></returns>
		[NotNull]
		Window GetCurrentWindow();

		/// <summary>
		/// Gets the displayed view.
		/// </summary>
		/// <param name="windowId">The window id.</param>
		/// <returns>The displayed view.</returns>
		View GetDisplayedView(Guid windowId);

		/// <summary>
		/// Gets the floating window ids.
		/// </summary>
		/// <returns></returns>
		Guid[] GetFloatingWindowIds();

		/// <summary>
		/// Gets the full screen window ids.
		/// </summary>
		/// <returns></returns>
		Guid[] GetFullScreenWindowIds();

		/// <summary>
		/// Gets the global selected window manager.
		/// </summary>
		/// <returns></returns>
		[CanBeNull]
		IRegularWindowManager GetGlobalSelectedWindowManager();

		/// <summary>
		/// Gets the controller manager of the global selected window (the older actions reach the selected camera and PTZ through it).
		/// </summary>
		ControllerManager.IControllerManager GetGlobalSelectedWindowControllerManager();

		/// <summary>
		/// Gets the displayed view in the main application window.
		/// </summary>
		/// <returns></returns>
		[CanBeNull]
		View GetMainWindowDisplayedView();

		/// <summary>
		/// Gets the window.
		/// </summary>
		/// <param name="windowId">The window id.</param>
		/// <returns></returns>
		[CanBeNull]
		DetachedViewWindow GetWindow(Guid windowId);

		/// <summary>
		/// Gets the window even if it is a window that is being closed down.
		/// </summary>
		/// <param name="windowId"></param>
		/// <param name="lookupUnregisteredWindows"></param>
		/// <returns></returns>
		[CanBeNull]
		DetachedViewWindow GetWindowEx(Guid windowId, bool lookupUnregisteredWindows);

		/// <summary>
		/// Gets the window manager.
		/// </summary>
		/// <param name="windowNumber">The window number.</param>
		/// <returns></returns>
		[CanBeNull]
		IRegularWindowManager GetWindowManager(int windowNumber);

		/// <summary>
		/// Gets the window manager.
		/// </summary>
		/// <param name="windowId">The window id.</param>
		/// <returns></returns>
		[CanBeNull]
		IRegularWindowManager GetWindowManager(Guid windowId);

		/// <summary>
		/// Gets the window id.
		/// </summary>
		/// <param name="windowNumber">The window number.</param>
		/// <returns></returns>
		Guid GetWindowId(int windowNumber);

		/// <summary>
		/// Gets the window view.
		/// </summary>
		/// <param name="windowNumber">The window number.</param>
		/// <returns></returns>
		View GetWindowView(int windowNumber);

		/// <summary>
		/// Maximizes the floating window.
		/// </summary>
		/// <param name="windowId">The window id.</param>
		/// <returns><code>true</code> if this was a floating window, <code>false</code> otherwise.</returns>
		bool MaximizeFloatingWindow(Guid windowId);

		/// <summary>
		/// Minimizes the floating window.
		/// </summary>
		/// <param name="windowId">The window id.</param>
		/// <returns><code>true</code> if this was a floating window, <code>false</code> otherwise.</returns>
		bool MinimizeFloatingWindow(Guid windowId);

		/// <summary>
		/// Opens the floating window.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="workSpaceId">The work space id.</param>
		/// <param name="workSpaceMode">The work space mode.</param>
		/// <returns>The window id of the newly opened floating window.</returns>
		Guid OpenFloatingWindow(View view, Guid workSpaceId, WorkSpaceMode workSpaceMode);

		/// <summary>
		/// Opens the floating window.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="workSpaceId">The work space id.</param>
		/// <param name="workSpaceMode">The work space mode.</param>
		/// <param name="locationAndSize">The location and size.</param>
		/// <param name="openInPreviewMode">if set to <c>true</c> [open in preview mode].</param>
		/// <returns>
		/// The window id of the newly opened floating window.
		/// </returns>
		Guid OpenFloatingWindow(View view, Guid workSpaceId, WorkSpaceMode workSpaceMode, Rect locationAndSize, bool openInPreviewMode);

		/// <summary>
		/// Opens the floating window.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="workSpaceId">The work space id.</param>
		/// <param name="workSpaceMode">The work space mode.</param>
		/// <param name="locationAndSize">The location and size.</param>
		/// <param name="viewItemStates">The view item states, a list of strings, new items are port number strings or string containing properties, like a safe exported video file name. port number strings are applied to initial port numbers, when less port numbers than items in the view, item is assigned to an unused port number. View item states than can't be used (items caused by added cameras increasing no_items) are ignored</param>
		/// <param name="isTabNavigationDisabled">if set to <c>true</c> [is tab navigation disabled].</param>
		/// <param name="isLivePlaybackNavigationDisabled">if set to <c>true</c> [is live playback navigation disabled].</param>
		/// <param name="openInPreviewMode">if set to <c>true</c> [open in preview mode].</param>
		/// <returns>The window id of the newly opened floating window.</returns>
		Guid OpenFloatingWindow(
			View view,
			Guid workSpaceId,
			WorkSpaceMode workSpaceMode,
			Rect locationAndSize,
			IList<string> viewItemStates,
			bool isTabNavigationDisabled,
			bool isLivePlaybackNavigationDisabled,
			bool openInPreviewMode);

		/// <summary>
		/// Opens the floating window.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="workSpaceId">The work space id.</param>
		/// <param name="workSpaceMode">The work space mode.</param>
		/// <param name="locationAndSize">The location and size.</param>
		/// <param name="viewItemStates">The view item states, a list of strings, new items are port number strings or string containing properties, like a safe exported video file name. port number strings are applied to initial port numbers, when less port numbers than items in the view, item is assigned to an unused port number. View item states than can't be used (items caused by added cameras increasing no_items) are ignored</param>
		/// <param name="isTabNavigationDisabled">if set to <c>true</c> [is tab navigation disabled].</param>
		/// <param name="isLivePlaybackNavigationDisabled">if set to <c>true</c> [is live playback navigation disabled].</param>
		/// <param name="openInPreviewMode">if set to <c>true</c> [open in preview mode].</param>
		/// <param name="maximize">if set to <c>true</c> [maximize].</param>
		/// <returns>The window id of the newly opened floating window.</returns>
		Guid OpenFloatingWindow(
			View view,
			Guid workSpaceId,
			WorkSpaceMode workSpaceMode,
			Rect locationAndSize,
			IList<string> viewItemStates,
			bool isTabNavigationDisabled,
			bool isLivePlaybackNavigationDisabled,
			bool openInPreviewMode,
			bool maximize);

		/// <summary>
		/// Opens a new full screen window.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="screenInfo">The screen info. For the given screen on which to open full screen.</param>
		/// <returns>The window id of the newly opened full screen window.</returns>
		Guid OpenFullScreenWindow(View view, MultiWindowController.ScreenInfo screenInfo);

		/// <summary>
		/// Opens a new full screen window.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="workSpaceId">The work space id.</param>
		/// <param name="workSpaceMode">The work space mode.</param>
		/// <param name="screenInfo">The screen info. For the given screen on which to open full screen.</param>
		/// <param name="viewItemStates">The view item states, a list of strings, new items are port number strings or string containing properties, like a safe exported video file name. port number strings are applied to initial port numbers, when less port numbers than items in the view, item is assigned to an unused port number. View item states than can't be used (items caused by added cameras increasing no_items) are ignored</param>
		/// <param name="isTabNavigationDisabled">if set to <c>true</c> [is tab navigation disabled].</param>
		/// <param name="isLivePlaybackNavigationDisabled">if set to <c>true</c> [is live playback navigation disabled].</param>
		/// <returns>
		/// The window id of the newly opened full screen window.
		/// </returns>
		Guid OpenFullScreenWindow(
			View view,
			Guid workSpaceId,
			WorkSpaceMode workSpaceMode,
			MultiWindowController.ScreenInfo screenInfo,
			IList<string> viewItemStates,
			bool isTabNavigationDisabled,
			bool isLivePlaybackNavigationDisabled);

		/// <summary>
		/// Restores the floating window.
		/// </summary>
		/// <param name="windowId">The window id.</param>
		/// <returns><code>true</code> if this was a floating window, <code>false</code> otherwise.</returns>
		bool RestoreFloatingWindow(Guid windowId);

		/// <summary>
		/// Selects the next window.
		/// </summary>
		void SelectNextWindow();

		/// <summary>
		/// Selects the window.
		/// </summary>
		/// <param name="windowManager">The window manager.</param>
		/// <returns><code>true</code> if the window was not previously selected, <code>false</code> otherwise.</returns>
		bool SelectWindow([NotNull] IRegularWindowManager windowManager);

		/// <summary>
		/// Selects the window.
		/// </summary>
		/// <param name="windowId">The window id.</param>
		/// <returns><code>true</code> if the window was not previously selected, <code>false</code> otherwise.</returns>
		bool SelectWindow(Guid windowId);

		/// <summary>
		/// Selects the window.
		/// </summary>
		/// <param name="windowNumber">The window number.</param>
		/// <returns><code>true</code> if the window was not previously selected, <code>false</code> otherwise.</returns>
		bool SelectWindow(int windowNumber);

		/// <summary>
		/// Sets the displayed view.
		/// </summary>
		/// <param name="windowId">The window id.</param>
		/// <param name="view">The view.</param>
		/// <returns><code>true</code> if the view is visible in the window after calling this method, <code>false</code> otherwise.</returns>
		bool SetDisplayedView(Guid windowId, View view);

		/// <summary>
		/// Sets the displayed view.
		/// </summary>
		/// <param name="windowId">The window id.</param>
		/// <param name="view">The view.</param>
		/// <param name="revertToDefaultCameras"></param>
		/// <returns><code>true</code> if the view is visible in the window after calling this method, <code>false</code> otherwise.</returns>
		bool SetDisplayedView(Guid windowId, View view, bool revertToDefaultCameras);

		/// <summary>
		/// Sets the location of the floating window.
		/// </summary>
		/// <param name="windowId">The window id.</param>
		/// <param name="location">The location.</param>
		/// <returns><code>true</code> if this was a floating window, <code>false</code> otherwise.</returns>
		bool SetFloatingWindowLocation(Guid windowId, Point location);

		/// <summary>
		/// Sets the size of the floating window.
		/// </summary>
		/// <param name="windowId">The window id.</param>
		/// <param name="size">The size.</param>
		/// <returns><code>true</code> if this was a floating window, <code>false</code> otherwise.</returns>
		bool SetFloatingWindowSize(Guid windowId, Size size);

		/// <summary>
		/// Shows the cameras in floating window.
		/// </summary>
		/// <param name="cameraIds">The camera ids.</param>
		/// <param name="startupOptions">Optional startup options.</param>
		/// <returns> The window id of the newly opened floating window.</returns>
		/// <remarks>Camera Groups cannot be used.</remarks>
		Guid ShowCamerasInFloatingWindow(IEnumerable<Guid> cameraIds, DetachedWindowStartupOptions startupOptions = null);

		/// <summary>
		/// Shows the camera in floating window.
		/// </summary>
		/// <param name="cameraId">The camera id.</param>
		/// <param name="cameraViewItem">The camera view item.</param>
		/// <param name="workSpaceId">The work space id.</param>
		/// <param name="workSpaceMode">The work space mode.</param>
		/// <returns></returns>
		Guid ShowCameraInFloatingWindow(
			Guid cameraId,
			ViewItemBase cameraViewItem,
			Guid workSpaceId,
			WorkSpaceMode workSpaceMode);

		/// <summary>
		/// Creates the view.
		/// </summary>
		/// <param name="cameraIDs">The camera ids.</param>
		/// <param name="addToViewConfiguration">if set to <c>true</c> [add to view configuration].</param>
		/// <returns>A new View with a given list of cameras as ViewItems.</returns>
		View CreateView([NotNull] List<Guid> cameraIDs, bool addToViewConfiguration = true);

		/// <summary>
		/// Visible camera, that is part of current displayed main window view or part of any floating/full screen view.
		/// </summary>
		bool VisibleCamera(Guid cameraId);

		/// <summary>
		/// Shows the position of the device on the smart map.
		/// </summary>
		/// <param name="device">The device.</param>
		Guid ShowDevicePositionOnSmartMap(VideoOS.Shared.ServerAPI.Device device);

		/// <summary>
		/// Creates the custom view for internal usage.
		/// </summary>
		/// <param name="viewItems">The view items.</param>
		/// <param name="layout">The layout.</param>
		/// <param name="existingView">An existing view to update</param>
		/// <returns>
		/// A new View with a given list of view items and layout.
		/// </returns>
		View CreateCustomView([NotNull] List<ViewControlItem> viewItems, [NotNull] System.Drawing.Rectangle[] layout, [CanBeNull] View existingView);

		/// <summary>
		/// The size used for a new floating window when the caller does not pass a location and
		/// size.
		/// </summary>
		Size DefaultWindowSize { get; }

		/// <summary>
		/// Updates the primary and secondary screen information.
		/// </summary>
		void UpdatePrimaryAndSecondaryScreenInfo();

		(int WorkroomsCount, Guid _selectedWorkroomId) RestoreFromMainWindowStateInfo(XmlDocument stateInfoDocument, bool simulate);

		/// <summary>
		/// With simulate set to true, the state document is evaluated without opening windows; the
		/// returned count reflects what would be restored.
		/// </summary>
		int RestoreFromMultiWindowStateInfo(XmlDocument stateInfoDocument, bool simulate);

		/// <summary>
		/// Produces the document that RestoreFromMainWindowStateInfo reads back.
		/// </summary>
		XmlDocument GetMainWindowStateInfo();

		/// <summary>
		/// Produces the document that RestoreFromMultiWindowStateInfo reads back.
		/// </summary>
		XmlDocument GetMultiWindowStateInfo();
	}

	/// <summary>
	/// Matches the signature of SelectedWindowChangedEvent so handlers can be declared without the
	/// generic EventHandler.
	/// </summary>
	public delegate void SelectedWindowChangedEventHandler(object sender, SelectedWindowChangedEventArgs e);
}
