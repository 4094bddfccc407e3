namespace VideoOS.RemoteClient.Application.Data.ToolbarItem;

/// <summary>
/// The state of a toolbar item's button: hidden, shown and enabled, or shown and disabled.
/// </summary>
public enum State
{
    Hidden,
    Enabled,
    Disabled
}
