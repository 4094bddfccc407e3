namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// The smart search sensitivity option.
    /// </summary>
    public enum SmartSearchSensitivityOption
    {
        Medium
    }
}
