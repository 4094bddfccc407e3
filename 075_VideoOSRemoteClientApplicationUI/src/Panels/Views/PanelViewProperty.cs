namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    /// <summary>
    /// The panel properties of a view that <see cref="PanelViewPropertiesBinding"/> binds to (see <see cref="PanelViewProperties"/>).
    /// </summary>
    public enum PanelViewProperty
    {
        Title,
        ImageSource,
        IsResizable,
        ImageFlowDirection
    }
}
