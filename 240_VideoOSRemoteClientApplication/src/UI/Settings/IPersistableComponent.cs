namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="SettingsDialogViewModel"/>.
    /// </summary>
    public interface IPersistableComponent
    {
    }
}
