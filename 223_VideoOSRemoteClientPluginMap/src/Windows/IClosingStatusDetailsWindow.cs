namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// An open status details window that the map keeps: reattached to the element with its ID when the map reloads, and
    /// closed when the map shuts down.
    /// </summary>
    internal interface IClosingStatusDetailsWindow
    {
        void CloseWindow();

        string ID();

        FloatingStatusDetailsWindowController StatusDetailsController();
    }
}
