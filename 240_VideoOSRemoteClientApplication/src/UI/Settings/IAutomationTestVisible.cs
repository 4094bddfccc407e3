namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="PlatformSettingsPanel"/>.
    /// </summary>
    public interface IAutomationTestVisible
    {
    }
}
