using System;

using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.MultiWindowController
{
	/// <summary>
	/// Common interface for detached window information
	/// </summary>
	public interface IDetachedWindowInfo
	{
		/// <summary>
		/// Gets the window associated with this window manager.
		/// </summary>
		[NotNull]
		DetachedViewWindow DetachedViewWindow { get; }

		/// <summary>
		/// Gets the window manager associated with this window.
		/// </summary>
		[NotNull]
		IDetachedWindowManager WindowManager { get; }

		/// <summary>
		/// Gets the window id.
		/// </summary>
		Guid WindowId { get; }

		/// <summary>
		/// The window number, unique anly for the local process.
		/// This is a stable identity that never changes
		/// </summary>
		int WindowNumber { get; }
	}
}
