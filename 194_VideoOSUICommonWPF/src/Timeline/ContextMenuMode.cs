namespace VideoOS.UI.Common.WPF.Timeline;
/// <summary>
/// This enum defines which mode the context menu is to be in.  Depending on where the context
/// menu is invoked, its state and content will vary
/// </summary>
public enum ContextMenuMode
{
	/// <summary>
	/// The context menu will be displayed in Timeline mode, with only those items that are
	/// specific to Timeline functionality
	/// </summary>
	TimelineNormal,
	/// <summary>
	/// The context menu will be displayed in Outside Selection mode, when a selection is active
	/// and the mouse right-clicked outside already-selected time-area
	/// </summary>
	TimelineOutsideSelection,
	/// <summary>
	/// The context menu will be displayed in Inside Selection mode, when a selection is active
	/// and the mouse right-clicked within already-selected time-area
	/// </summary>
	TimelineInsideSelection,
	/// <summary>
	/// The context menu will be displayed in Center Marker mode
	/// </summary>
	TimelineCenterMarker,
	/// <summary>
	/// The context menu will be displayed in Selection from Marker mode
	/// </summary>
	TimelineSelectionFromMarker,
	/// <summary>
	/// The context menu will be displayed in Selection Center Marker mode
	/// </summary>
	TimelineSelectionCenterMarker,
	/// <summary>
	/// The context menu will be displayed in Selection to Marker mode
	/// </summary>
	TimelineSelectionToMarker,
	/// <summary>
	/// The context menu will be displayed in All mode, with only those items that are
	/// in every other context menu mode
	/// </summary>
	TimelineAll
}
