using System;
using System.Collections.Generic;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
	/// <summary>
	/// Read side of view selection; changes go through IViewSelector, and the events report them
	/// after the fact.
	/// </summary>
	public interface IViewSelection : IDisposable
	{
		/// <summary>
		/// Occurs when [selected workroom changed event].
		/// </summary>
		event EventHandler<SelectedWorkroomChangedEventArgs> SelectedWorkroomChanged;

		/// <summary>
		/// Occurs when [selected view changed event].
		/// </summary>
		event EventHandler<SelectedViewChangedEventArgs> SelectedViewChanged;

		/// <summary>
		/// Occurs when the SelectedViewItem has changed.
		/// </summary>
		event EventHandler<SelectedViewItemChangedEventArgs> SelectedViewItemChanged;

		/// <summary>
		/// Occurs when [selected group changed event].
		/// </summary>
		event EventHandler<SelectedGroupChangedEventArgs> SelectedGroupChanged;

		/// <summary>
		/// Gets the selected workroom.
		/// </summary>
		/// <value>
		/// The selected workroom.
		/// </value>
		[CanBeNull]
		IWorkroom SelectedWorkroom { get; }

		/// <summary>
		/// Gets the selected view.
		/// </summary>
		/// <value>
		/// The selected view.
		/// </value>
		[CanBeNull]
		View SelectedView { get; }

		/// <summary>
		/// Get the items in the selected view.
		/// </summary>
		[NotNull]
		IEnumerable<ViewItemBase> ViewItemsInSelectedView { get; }

		/// <summary>
		/// Gets the selected view item.
		/// </summary>
		/// <value>
		/// The selected view item.
		/// </value>
		[CanBeNull]
		ViewItemBase SelectedViewItem { get; }

		/// <summary>
		/// Gets the selected group.
		/// </summary>
		/// <value>
		/// The selected group.
		/// </value>
		[CanBeNull]
		Group SelectedGroup { get; }

		/// <summary>
		/// Gets the selected camera.
		/// </summary>
		/// <value>
		/// The selected camera.
		/// </value>
		[CanBeNull]
		VideoOS.Shared.ServerAPI.Camera SelectedCamera { get; }

		/// <summary>
		/// Gets or sets a value indicating whether [enable view update].
		/// </summary>
		/// <value>
		/// <c>true</c> if [enable view update]; otherwise, <c>false</c>.
		/// </value>
		bool EnableViewUpdate { get; set; }
	}
}
