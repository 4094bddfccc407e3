namespace VideoOS.RemoteClient.Plugin.HtmlViewItem
{
    /// <summary>
    /// The engine that renders an HTML view item's page: the Internet Explorer control
    /// (compatibility, the only one with the script bridge and printing) or the Edge web view
    /// (standard). The number is what the view item stores in its renderingEngine property.
    /// </summary>
    public enum BrowserRenderingEngine
    {
        InternetExplorer = 0,
        IEEdge = 1
    }
}
