using System;

namespace VideoOS.Utilities.Help
{
    /// <summary>
    /// Interface for a HTML help displayer.
    /// </summary>
    public interface IHelpDisplayer
    {
        /// <summary>
        /// Display the HTML help based on the URI given
        /// </summary>
        /// <param name="uri">HTML content to be displayed</param>
        /// <param name="isOnline">The uri is an online help topic if true, else an offline help topic</param>
        void DisplayHtmlHelp(bool isOnline, Uri uri);
    }
}
