namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// The smart search interval option.
    /// </summary>
    public enum SmartSearchIntervalOption
    {
        All
    }
}
