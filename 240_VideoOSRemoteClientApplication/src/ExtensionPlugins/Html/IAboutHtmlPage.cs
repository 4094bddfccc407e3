namespace VideoOS.RemoteClient.Application.ExtensionPlugins.Html
{
    /// <summary>
    /// An about: page that the HTML view item (118) writes into its document; implemented by <see cref="AboutHtmlPageBase"/>.
    /// </summary>
    public interface IAboutHtmlPage
    {
        /// <summary>
        /// Include the standard script in the page automatically
        /// </summary>
        bool AddScript { get; set; }

        /// <summary>
        /// Create/fill the about page
        /// </summary>
        void WritePage(object doc);

        /// <summary>
        /// Is this a script about page
        /// </summary>
        bool IsScript(string url);

        /// <summary>
        /// Reset events and calls to start fresh when the page is being recreated
        /// </summary>
        void Reset();
    }
}
