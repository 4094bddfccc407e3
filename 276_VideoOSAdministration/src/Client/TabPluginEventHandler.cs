namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Handles events raised by a tab plugin.
    /// </summary>
    public delegate void TabPluginEventHandler(object sender, TabPluginInEventArgs e);
}
