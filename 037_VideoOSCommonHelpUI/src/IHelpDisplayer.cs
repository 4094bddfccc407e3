namespace VideoOS.Common.Help.UI
{
    using System;

    /// <summary>
    /// Displays the HTML help to the user.
    /// </summary>
    public interface IHelpDisplayer
    {
        /// <summary>
        /// Displays the specified uri in the system's default browser.
        /// </summary>
        /// <param name="isOnline">Specify true if uri is a online URL or false for an offline uri.</param>
        /// <param name="uri">The uri.</param>
        void DisplayHtmlHelp(bool isOnline, Uri uri);
    }
}
