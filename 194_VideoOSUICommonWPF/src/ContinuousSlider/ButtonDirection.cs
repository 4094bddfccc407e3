namespace VideoOS.UI.Common.WPF.ContinuousSlider;

/// <summary>
/// Defines the direction of a repeat button. Used in ScrollButtonClickedEventArgs to indicate which button was clicked.
/// </summary>
public enum ButtonDirection
{
	/// <summary>
	/// Define as up
	/// </summary>
	Up,
	/// <summary>
	/// Define as down
	/// </summary>
	Down,
	/// <summary>
	/// Define as left
	/// </summary>
	Left,
	/// <summary>
	/// Define as right
	/// </summary>
	Right
}
