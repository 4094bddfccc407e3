using System.Collections.Generic;
using System.Drawing;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    /// <summary>
    /// Implementations return false on any unparseable input rather than throwing, so callers can
    /// probe several candidate strings cheaply.
    /// </summary>
    internal interface IOnvifColorParser
    {
        /// <summary>
        /// Parses given ONVIF formatted color XML <paramref name="s"/> with optional <paramref name="colorspaceValues"/>, populating <paramref name="result"/> with the result.
        /// </summary>
        /// <param name="s">ONVIF formatted color with tags. Note that only a single color cluster should be present in the XML.</param>
        /// <param name="colorspaceValues">Optional colorspace values, may be supplied with a color string rather than included with the color string.</param>
        /// <param name="result">If the color string was parsed successfully, it will be stored in this parameter.</param>
        /// <returns><c>True</c> if the <paramref name="s"/> was parsed successfully, otherwise <c>false</c>.</returns>
        bool TryParseColor(string s, IEnumerable<string> colorspaceValues, out Color result);
    }
}
