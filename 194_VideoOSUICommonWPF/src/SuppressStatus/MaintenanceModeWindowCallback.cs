namespace VideoOS.UI.Common.WPF.SuppressStatus;

/// <summary>
/// Callback (delegate) for the MaintenanceModeWindow to send device maintenance message to one or more servers.
/// </summary>
public delegate bool SuppressStatusWindowCallback(SuppressStatusListItem suppressStatusListItem, object serverId, bool isModifying);
