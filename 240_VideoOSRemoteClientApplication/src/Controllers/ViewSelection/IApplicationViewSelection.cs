using System;

using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
	/// <summary>
	/// Application-wide selection that follows whichever window is currently selected.
	/// </summary>
	public interface IApplicationViewSelection : IWindowViewSelection
	{
		/// <summary>
		/// Occurs when the selected window changed.
		/// </summary>
		event EventHandler<SelectedWindowChangedEventArgs> SelectedWindowChanged;

		/// <summary>
		/// Gets the selected window manager.
		/// </summary>
		/// <value>
		/// The selected window manager.
		/// </value>
		[CanBeNull]
		IWindowManager SelectedWindowManager { get; }
	}
}
