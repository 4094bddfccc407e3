using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    /// <summary>
    /// Splits a search text into its words as the search session (178's SearchSession) splits the text that it
    /// matches: at white space and quotation marks.
    /// </summary>
    internal static class SearchTextTokenizer
    {
        private static readonly char[] Separators = { ' ', '\t', '"' };

        public static IEnumerable<string> Tokenize(string text)
        {
            return (text ?? string.Empty).Split(Separators, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
