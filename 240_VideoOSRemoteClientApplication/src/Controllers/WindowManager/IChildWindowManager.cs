using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
	/// <summary>
	/// Efficient type identification of a child type
	/// </summary>
	/// <remarks>
	/// Child windows are windows that are bound to a parent window, the window is not visible outside the parent window.
	/// </remarks>
	/// <seealso cref="VideoOS.RemoteClient.Application.Controllers.WindowManager.IRegularWindowManager"/>
	public interface IChildWindowManager : IWindowManager
	{
		/// <summary>
		/// Gets the parent window manager or null when at the root window manager
		/// </summary>
		[CanBeNull]
		IWindowManager Parent { get; }
	}
}
