namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// The settings navigation saves the shown page and selects another through it; implemented by <see cref="SettingsDialogViewModel"/>.
    /// </summary>
    public interface IPersistableComponent
    {
        bool TrySaveChanges(out string errorMessage);

        void SetSelectedComponent(System.Guid componentId);
    }
}
