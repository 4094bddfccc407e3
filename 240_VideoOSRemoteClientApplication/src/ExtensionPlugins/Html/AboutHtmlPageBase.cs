using System;
using System.Globalization;

namespace VideoOS.RemoteClient.Application.ExtensionPlugins.Html
{
    /// <summary>
    /// About page implementation
    /// </summary>
    public abstract class AboutHtmlPageBase : IAboutHtmlPage
    {
        /// <summary>
        /// Name of the about page
        /// </summary>
        /// <remarks>Example: if the page is 'about:MyPage' then the name is 'MyPage'</remarks>
        public abstract string Name
        {
            // Name is the part after "about:", and IsScript matches URLs against it.
            get;
        }
        /// <summary>
        /// Include the standard script in the page automatically
        /// </summary>
        public abstract bool AddScript
        {
            // Settable, so a host or subclass can switch the standard script on or off after
            // creation.
            get; set;
        }
        /// <summary>
        /// Create/fill the about page
        /// </summary>
        /// <param name="doc">HtmHttpElement document</param>
        public abstract void WritePage(Object doc);

        /// <summary>
        /// Is this a script about page
        /// </summary>
        /// <param name="url">url defining the about page</param>
        /// <returns>True if this is a script page to invoke</returns>
        public bool IsScript(string url)
        {
            // Matching ignores case under the invariant culture, so "ABOUT:mypage" matches a Name
            // of "MyPage". A null url never matches, since "about:" + Name is never null.
            return string.Compare(url, "about:" + Name, true, CultureInfo.InvariantCulture) == 0;
        }

        /// <summary>
        /// Reset events and calls to start fresh when the page is being recreated
        /// </summary>
        public virtual void Reset()
        {
        }

    }
}
