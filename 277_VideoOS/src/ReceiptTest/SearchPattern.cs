using System;
using System.Text.RegularExpressions;

namespace ReceiptTest
{
    /// <summary>
    /// Defines a search pattern for receipt text.
    /// </summary>
    public class SearchPattern
    {
        private String _name;
        private Regex _regexPattern;
        private int _type;
        private String _searchPattern;
        private String _sqlSearchPattern;
        private SearchTypes _searchType;
        private bool _caseSensetive;
        /// <summary>
        /// How the pattern text is interpreted.
        /// </summary>
        public enum SearchTypes { Simple, Exact, Wildcards };

        /// <summary>
        /// The kind of a saved pattern (its Type, the index of the setup dialog's type names), which gives the colour of
        /// the marker beside a matching receipt line.
        /// </summary>
        public enum PatternType { User, Error, Review, OK };

        /// <summary>
        /// Used for the simple search. It is added implicitly.
        /// </summary>
        public SearchPattern(String searchPattern, SearchTypes searchType, bool caseSensetive)
            : this("SimpleSearch", 4, searchPattern, searchType, caseSensetive)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">User-oriented name of the pattern.</param>
        /// <param name="type">Type of the search.</param>
        /// <param name="searchPattern">The actual pattern for search. Depending on search type it will have different meaning. For instance if search type is Exact sear for exact occurence of the pattern.</param>
        /// <param name="searchType">The type of the search. It implies interpretation of the pattern.</param>
        /// <param name="caseSensetive">Case sensetive or case insensetive search.</param>
        public SearchPattern(String name, int type, String searchPattern, SearchTypes searchType, bool caseSensetive)
        {
            _name = name;
            _type = type;
            _searchPattern = searchPattern;
            _searchType = searchType;
            _caseSensetive = caseSensetive;
            _regexPattern = null;
            // With empty text there is no regex and SQLPattern stays null, so Match always returns
            // false.
            if (_searchPattern.Length > 0)
            {
                // Build Regex pattern
                RegexOptions options = RegexOptions.None;
                if (CaseSensetive == false)
                {
                    options |= RegexOptions.IgnoreCase;
                }
                String pattern = "";
                switch (_searchType)
                {
                    case SearchTypes.Simple:
                        // Simple search matches any line that contains the text. The text is
                        // escaped, so regex metacharacters in it are taken literally; for example
                        // "1.5" matches only a literal dot.
                        pattern = "^.*" + Regex.Escape(_searchPattern) + ".*$";
                        break;
                    case SearchTypes.Exact:
                        pattern = "^" + Regex.Escape(_searchPattern) + "$";
                        break;
                    case SearchTypes.Wildcards:
                        // Escaping runs first, so "*", "?" and "#" become "\*", "\?" and "\#".
                        // Those escaped forms are then turned back into wildcards: "A*#" becomes
                        // "^A.*\d$", which matches "AB7" but not "AB".
                        pattern = "^" + Regex.Escape(_searchPattern).Replace("\\*", ".*").Replace("\\?", ".").Replace("\\#", "\\d") + "$";
                        break;
                }
                // If the regex cannot be built, the pattern stays null and Match returns false for
                // every line.
                try
                {
                    _regexPattern = new Regex(pattern, RegexOptions.Compiled | options);
                }
                catch
                {
                    // Leave the pattern null; Match will then return false.
                }

                // Build SQL pattern
                String sqlPattern = _searchPattern;
                // Backslash must be doubled before "%" and "_" are escaped. If this ran later, the
                // backslashes added for "%" and "_" would be doubled as well and would no longer
                // act as escapes.
                sqlPattern = sqlPattern.Replace("\\", "\\\\");
                sqlPattern = sqlPattern.Replace("%", "\\%");
                sqlPattern = sqlPattern.Replace("_", "\\_");
                // A single quote is doubled because the pattern is placed inside a quoted SQL
                // literal.
                sqlPattern = sqlPattern.Replace("'", "''");
                switch (_searchType)
                {
                    // Exact search gets no case here, so the text is compared as a whole LIKE
                    // value with no wrapping.
                    case SearchTypes.Simple:
                        sqlPattern = "%" + sqlPattern + "%";
                        break;
                    case SearchTypes.Wildcards:
                        // These replacements run after escaping and use unescaped "%" and "_", so
                        // they act as wildcards. A literal "%" or "_" typed by the user stays
                        // escaped.
                        sqlPattern = sqlPattern.Replace("*", "%");
                        sqlPattern = sqlPattern.Replace("?", "_");
                        sqlPattern = sqlPattern.Replace("#", "[0123456789]");
                        break;
                }
                // The ESCAPE clause makes backslash the escape character that the earlier
                // replacements rely on. Case sensitivity is not applied here; it depends on the
                // database collation.
                _sqlSearchPattern = "LIKE '" + sqlPattern + "' ESCAPE '\\'";
            }
        }
        /// <summary>
        /// User friendly name.
        /// </summary>
        public String Name
        {
            get { return _name; }
        }
        /// <summary>
        /// The type.
        /// </summary>
        public int Type
        {
            get { return _type; }
        }
        /// <summary>
        /// The type of the search (simple, exact or wildcards)
        /// </summary>
        public SearchTypes SearchType
        {
            get { return _searchType; }
        }
        /// <summary>
        /// Case sensetive?
        /// </summary>
        public bool CaseSensetive
        {
            get { return _caseSensetive; }
        }
        /// <summary>
        /// The pattern.
        /// </summary>
        public String Pattern
        {
            get { return _searchPattern; }
        }
        /// <summary>
        /// The pattern adopted for SQL search (if user actually wants to search in the DB).
        /// </summary>
        public String SQLPattern
        {
            get { return _sqlSearchPattern; }
        }

        /// <summary>
        /// Returns true only when the whole line text matches the regex, because every pattern is
        /// anchored with ^ and $.
        /// </summary>
        public bool Match(VideoOS.RemoteClient.Plugin.Transact.Cache.TransactionLine line)
        {
            if (_regexPattern == null)
            {
                return false;
            }
            Match match = _regexPattern.Match(line.Text);
            return match.Success;
        }
    }
}
