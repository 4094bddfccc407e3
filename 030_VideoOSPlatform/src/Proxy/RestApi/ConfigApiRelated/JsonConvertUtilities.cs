/*
 * Rewrites the first bracketed item path inside a text into the REST form <resource
 * plural>/<lowercase id>, keeping the text before and after it as it was.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.Proxy.RestApi.ConfigApiRelated
{
    internal static class JsonConvertUtilities
    {
        internal static INameConvert NameConvert { get; set; } = new NameConvert();

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Need to be lower")]
        public static string CheckConvertPath(string text)
        {
            if (text == null) return null;

            var posBracket = text.IndexOf('[');
            if (posBracket > 0)
            {
                var posBracket2 = text.IndexOf(']', posBracket + 1);
                // A distance of 37 means 36 characters between the brackets, the length of a
                // hyphenated GUID. Any other distance, a missing ']' or a '[' at position 0 leaves
                // the text unchanged.
                if (posBracket2 - posBracket == 37)
                {
                    posBracket--;
                    // Walks back over the letters before '[' to find where the item type starts,
                    // so in "x/Camera[...]" the path begins after '/'. If the walk reaches
                    // position 0, the path starts at 0.
                    while (posBracket > 0 && char.IsLetter(text[posBracket]))
                        posBracket--;
                    if (posBracket != 0)
                        posBracket++;
                    posBracket2++;
                    var cip = ConfigurationItemPath.CreatePath(text.Substring(posBracket, posBracket2 - posBracket));
                    var newPath = NameConvert.ItemTypeToResourcePlural(cip.ItemType) + "/" + cip.Id.ToLowerInvariant();
                    var before = text.Substring(0, posBracket);
                    var after = text.Substring(posBracket2);
                    text = before + newPath + after;
                }
            }

            return text;
        }
    }
}
