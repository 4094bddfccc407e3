using System;
using System.Collections.Generic;

using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
	/// <summary>
	/// Interface for changing the selected view and selected view item.
	/// </summary>
	public interface IViewSelector : IViewSelection
	{
		/// <summary>
		/// Occurs when [selected view item change request event].
		/// </summary>
		event EventHandler<SelectedViewItemChangedEventArgs> SelectedViewItemChangeRequest;

		/// <summary>
		/// Raised by SignalIncludeViewItemToggled so listeners can refresh which view items are
		/// included.
		/// </summary>
		event EventHandler IncludeViewItemToggledEvent;

		/// <summary>
		/// Sets the selected view.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="force">if set to <c>true</c> [force].</param>
		/// <param name="selectionSetterLevel"></param>
		/// <returns>false, if the view does not exist in the database (the view has been deleted presumably).</returns>
		bool SetSelectedView([CanBeNull] View view, bool force = false, SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window);

		/// <summary>
		/// Sets the selected view.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="force">if set to <c>true</c> [force].</param>
		/// <param name="revertToDefaultViewItems">if set to <c>true</c> [revert to default camera in view items].</param>
		/// <param name="viewItemStates">
		/// A list of strings that will be applied to the view items after <c>revertToDefaultViewItems</c> was set.
		///             List items will be applied to all view item, or just the first ones when number of view items are greater than the number of items in the list.
		///             Items can be port numbers (integer) applying the port number to a view item,
		///             or a coded string containing camera ids and properties more
		///             than the number of cameras contained within the current view.
		/// </param>
		/// <param name="selectionSetterLevel"></param>
		/// <returns>false if the view does not exist in the database (the view has been deleted presumably), true if changed successfully.</returns>
		bool SetSelectedView([CanBeNull] View view, bool force, bool revertToDefaultViewItems, [CanBeNull] IList<string> viewItemStates,
			SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window);

		/// <summary>
		/// Gets or sets the selected group.
		/// </summary>
		/// <value>
		/// The selected group.
		/// </value>
		Group SelectedGroup { get; set; }

		/// <summary>
		/// Signals the include view item toggled.
		/// </summary>
		void SignalIncludeViewItemToggled();

		/// <summary>
		/// Requests the view item selection change.
		/// Allowing the view selector to change the selected camera that is shown in hotspot instead.
		/// </summary>
		/// <param name="viewItem"></param>
		/// <param name="forceSelection">Always select, don't police hotspot rules</param>
		/// <param name="forceGlobalSelection">Always select, police hotspot rules</param>
		/// <param name="updateHotspot">Should hotspot handling be activated</param>
		/// <returns>true if hotspot was NOT used; otherwise false</returns>
		bool RequestViewItemSelectionChange(ViewItemBase viewItem, bool forceSelection = false, bool forceGlobalSelection = false, bool updateHotspot = true);
	}
}
