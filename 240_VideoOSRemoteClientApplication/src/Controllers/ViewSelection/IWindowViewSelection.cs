using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
	/// <summary>
	/// Selection scoped to a single window; SelectedViewSelector is null when that window shows a
	/// watermark.
	/// </summary>
	public interface IWindowViewSelection : IViewSelection
	{
		/// <summary>
		/// Gets the selected tab workroom controller.
		/// When the SelectedWorkroom is a Watermark window, this returns null, because no controller was selected.
		/// </summary>
		/// <remarks>
		/// If the SelectedWindowController is a MainUIWindowManager, this will return the MainUIWindowManager.MainTabWorkroomController.
		/// If the SelectedWindowController is a EmbeddedWindowManager, this will return the embedded TabWorkroomController.
		/// If the SelectedWindowController is a DetachedWindowManager, this will return the DetachedWindowManager.DetachedTabWorkroomController.
		/// </remarks>
		/// <value>
		/// The selected view selector.
		/// </value>
		IWorkroomViewSelector SelectedViewSelector { get; }

		/// <summary>
		/// Gets the last shared view, the one used to set by View.Select
		/// This view might not be the current Selected View since UI shared view selection might have selected another view
		/// </summary>
		/// <value>
		/// The last shared view.
		/// </value>
		[CanBeNull]
		View LastSharedView { get; }
	}
}
