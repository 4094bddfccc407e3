using System.Drawing;
using System;
using VideoOS.Platform;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    /// <summary>
    /// Helper class to parse colors from string represented colors.
    /// </summary>
    internal class CalbeviaColorParser
    {
        public bool TryParseColor(string s, out Color result)
        {
            //Early-exit if the string is empty or a placeholder value starting with '<'
            if (string.IsNullOrEmpty(s) || s.StartsWith("<"))
            {
                result = default;
                return false;
            }

            try
            {
                // Accepts HTML forms such as "#RRGGBB" or a known color name; anything it rejects
                // throws and is handled below.
                result = ColorTranslator.FromHtml(s);
                return true;
            }

            catch (Exception)
            {
                result = default;
            }

            return false;
        }
    }
}
