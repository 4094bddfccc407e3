namespace VideoOS.UI.Common.WPF.Frontpage;

/// <summary>
/// Defines when to show generate a server restart warning message
/// </summary>
public enum ShowRestartWarningMode
{
	/// <summary>
	/// Don´t show a warning for server restart
	/// </summary>
	NoWarning,
	/// <summary>
	/// Warn about an expected restart on next login because of user inactivity during recording server update
	/// </summary>
	RestartedAfterUserInactivity,
	/// <summary>
	/// Warns about an expected restart o next login because of configured time profile during recoring server update
	/// </summary>
	RestartedByTimeProfile
}

/// <summary>
/// Defines the kind of message when send status message
/// </summary>
public enum StatusMessageType
{
	/// <summary>
	/// The message has no icon
	/// </summary>
	None,
	/// <summary>
	/// The message has a warning icon
	/// </summary>
	Warning,
	/// <summary>
	/// The message has an error icon
	/// </summary>
	Error
}
