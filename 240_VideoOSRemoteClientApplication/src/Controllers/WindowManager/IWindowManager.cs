using System;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
	/// <summary>
	/// Efficient type identification of the regular type
	/// </summary>
	/// <remarks>
	/// Regular windows are either sub windows of the main ui window (embedded types) or main ui window or an external window that is visible outside the main ui window.
	/// </remarks>
	public interface IWindowManager : ILifetimeControl
	{
		/// <summary>
		/// Gets the workroom controller.
		/// </summary>
		/// <value>
		/// The workroom controller.
		/// </value>
		[NotNull]
		IWorkroomController WorkroomController { get; }

		/// <summary>
		/// Gets the window view le selection controller.
		/// </summary>
		/// <value>
		/// The view le selection controller.
		/// </value>
		[NotNull]
		IWindowViewSelection WindowViewSelection { get; }

		/// <summary>
		/// Gets the controller manager.
		/// </summary>
		/// <value>
		/// The controller manager.
		/// </value>
		[NotNull]
		IControllerManager ControllerManager { get; }

		/// <summary>
		/// Gets the assigned index starting at 1. IE this is the first workroom, second etc.
		/// Assigned Window Numbers will be reused when a Window Manager is closed.
		/// </summary>
		/// <value>
		/// The assigned index.
		/// </value>
		int WindowNumber { get; }

		/// <summary>
		/// Uniquely identifies the IWindowManager
		/// </summary>
		/// <value></value>
		Guid WindowId { get; }
		
		/// <summary>
		/// Occurs when [window state changed event].
		/// </summary>
		event EventHandler WindowStateChangedEvent;

		/// <summary>
		/// Occurs when [bring to front event].
		/// </summary>
		event EventHandler BringToFrontEvent;
			
		/// <summary>
		/// Minimizes the window.
		/// </summary>
		/// <returns><code>true</code> if the window was not previously minimized, <code>false</code> otherwise.</returns>
		bool Minimize();

		/// <summary>
		/// Restores the minified window.
		/// </summary>
		/// <returns><code>true</code> if the window was not previously restored, <code>false</code> otherwise.</returns>
		bool Restore();

		/// <summary>
		/// Brings to front.
		/// </summary>
		void BringToFront();
			
		/// <summary>
		/// Maximizes the window.
		/// </summary>
		/// <returns><code>true</code> if the window was not previously state, <code>false</code> otherwise.</returns>
		bool Maximize();

        /// <summary>
        /// Enter full screen. 
		/// </summary>
		/// <returns><code>true</code> if the window was not previously state, <code>false</code> otherwise.</returns>
        bool EnterFullScreen();

		/// <summary>
		/// Exits the full screen.
		/// </summary>
		/// <returns><code>true</code> if the window was not previously state, <code>false</code> otherwise.</returns>
        bool ExitFullScreen();
			
		/// <summary>
		/// Gets the state of the window.
		/// </summary>
		/// <value>
		/// The state of the window.
		/// </value>
		WindowStates WindowState { get; }

		/// <summary>
		/// Gets or sets the state of the persist window.
		/// </summary>
		/// <value>
		/// The state of the persist window.
		/// </value>
		[CanBeNull]
		PersistWindowState PersistWindowState { get; set; }

		/// <summary>
		/// Gets the root window in the visual hierarchy, the window without Window Manager is null
		/// </summary>
		/// <value>
		/// The root window.
		/// </value>
		[CanBeNull]
		IWindowManager GetRootWindowManager { get; }
	}

	/// <summary>
	/// Efficient type identification of the generic type
	/// </summary>
	/// <remarks>
	/// Generic windows will contain one of the regular types <see cref="VideoOS.RemoteClient.Application.Controllers.WindowManager.IRegularWindowManager"/>.
	///  </remarks>
	/// <seealso cref="VideoOS.RemoteClient.Application.Controllers.WindowManager.IRegularWindowManager"/>
	public interface IWindowManager<out T> : IWindowManager where T: IWorkroomController
	{
		/// <summary>
		/// Gets the workroom controller
		/// </summary>
		/// <value>
		/// The workroom controller.
		/// </value>
		new T WorkroomController { get; }
	}
}
