namespace VideoOS.LPR.Plugin.Client.LPRViewItem
{
    /// <summary>
    /// The names under which the LPR view item keeps its properties in the view's configuration.
    /// </summary>
    internal static class ViewItemPropertyKeys
    {
        /// <summary>
        /// The view item's serialized configuration.
        /// </summary>
        internal const string Configuration = "Configuration";
    }
}
