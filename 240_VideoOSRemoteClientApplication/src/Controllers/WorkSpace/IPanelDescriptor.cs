using System;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
	/// <summary>
	/// Workspace panel description
	/// </summary>
	public interface IPanelDescriptor
    {
		/// <summary>
		/// The globally unique id for the pane, this field is used to identify panes that does not use PaneStateKey
		/// </summary>
		Guid Guid { get; set; }

		/// <summary>
		/// The logical name for the Pane state, this field is used when a specific set of built in panes has been opened by the user
		/// </summary>
		string PaneStateKey { get; set; }

		/// <summary>
		/// If no PaneStateKey has been assigned, this field is non-null and is used to access user customized panes
		/// </summary>
		OptionId OptionId { get; set; }

		/// <summary>
		/// Sets a value indicating whether this instance has a value populated for OptionId.
		/// </summary>
		/// <value>
		/// <c>true</c> if OptionId is set; otherwise, <c>false</c>.
		/// </value>
		bool OptionIdSet { get; }

		/// <summary>
		/// Gets or sets a value indicating the initial docking of this pane
		/// </summary>
		bool MinimumVisible { get; set; }

		/// <summary>
		/// Gets or sets definition setting to use for built in panels.
		/// Value is ignored when this panel is joined with “User” panels(optionId is used for this joining)
		/// </summary>
		BuiltInPaneStateKey BuiltInPaneStateKey { get; set; }
    }
}
