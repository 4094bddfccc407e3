namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    /// <summary>
    /// The mode that the system panel shows its tree in.
    /// </summary>
    public enum SystemPanelState
    {
        None,
        SetupOffline,
        SetupOnline,
        Live,
        Browse
    }
}
