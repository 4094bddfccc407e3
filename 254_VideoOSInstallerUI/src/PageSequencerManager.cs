using System.Collections.Generic;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// Remembers, per track, the pages that asked to be skipped, so that the flow passes them
    /// without asking them again and Back never returns to them.
    /// </summary>
    public class PageSequencerManager
    {
        private readonly Dictionary<string, HashSet<string>> _skippedPages = new Dictionary<string, HashSet<string>>();

        /// <summary>
        /// False for a page that was skipped on the track.
        /// </summary>
        public bool IsPageShown(string treckKey, string pageName)
        {
            HashSet<string> skipped;
            return !(_skippedPages.TryGetValue(treckKey, out skipped) && skipped.Contains(pageName));
        }

        /// <summary>
        /// Whether the page may be activated on the track: a skipped page may not.
        /// </summary>
        public bool CheckBeforeActivate(string treckKey, string pageName)
        {
            return IsPageShown(treckKey, pageName);
        }

        public void AddSkipPage(string treckKey, string pageName)
        {
            HashSet<string> skipped;
            if (!_skippedPages.TryGetValue(treckKey, out skipped))
            {
                skipped = new HashSet<string>();
                _skippedPages[treckKey] = skipped;
            }
            skipped.Add(pageName);
        }
    }
}
