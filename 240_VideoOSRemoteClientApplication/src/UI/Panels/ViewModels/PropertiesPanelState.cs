namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// What the properties panel shows for the selected view item.
    /// </summary>
    public enum PropertiesPanelState
    {
        NoPropertiesAvailable,
        ViewItemReadOnly,
        PropertiesAvailable
    }
}
