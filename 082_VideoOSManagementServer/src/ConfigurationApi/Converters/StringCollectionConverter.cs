using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Util;
using VideoOS.Utilities;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Converters
{
    /// <summary>
    /// Conversion from/to string and string[]
    /// The escape character is a semicolon (;)
    /// The element separator is a comma (,)
    /// </summary>
    public class StringCollectionConverter : IStringCollectionConverter
    {
        /// <summary>
        /// Index 0 (';') separates top-level elements and index 1 (',') the inner elements; both
        /// are escaped inside every value so a value containing either survives a round trip.
        /// </summary>
        private static readonly char[] _separators = { ';', ',' };
        private readonly IStringSplitter _splitter;
        /// <summary>
        /// Separators to use for nested 2 dimensional array
        /// </summary>
        public static IReadOnlyList<char> Separators
        {
            get
            {
                return _separators;
            }
        }

        /// <summary>
        /// Create an instance of the converter
        /// </summary>
        /// <param name="splitter">Class for splitting strings on chars</param>
        public StringCollectionConverter(IStringSplitter splitter)
        {
            _splitter = splitter;
        }

        /// <summary>
        /// Convert an enumerable of string to a string
        /// </summary>
        /// <param name="enumerable">Collection of strings</param>
        /// <returns></returns>
        public string EnumerableToString(IEnumerable<string> enumerable)
        {
            enumerable.NullCheck(nameof(enumerable), nameof(EnumerableToString));

            // Both separators are escaped even for a one-level list, so the same text can also be
            // read by StringTo2DimensionalArray.
            var result = enumerable.Select(topLevel => _splitter.Escape(topLevel, _separators)).ToArray();

            // Elements are joined with ';', e.g. {"a", "b,c"} gives "a;" followed by "b,c" with
            // its comma escaped.
            return _splitter.JoinString(result, new[] { Separators[0] });
        }

        /// <summary>
        /// Convert an enumerable of enumerable string to a string
        /// </summary>
        /// <param name="enumerable">Collection of collections of strings</param>
        /// <returns>A string with all content in a single dimension</returns>
        public string EnumerableToString(IEnumerable<IEnumerable<string>> enumerable)
        {
            enumerable.NullCheck(nameof(enumerable), nameof(EnumerableToString));

            // Each inner value is escaped before joining so separators inside values are not taken
            // as structure.
            var result = enumerable.Select(topLevel => topLevel.Select(innerLevel => _splitter.Escape(innerLevel, _separators)).ToArray()).ToArray();

            return _splitter.JoinString(result, _separators);
        }

        /// <summary>
        /// Convert a string to a string array (on index)
        /// </summary>
        /// <param name="input">The input string</param>
        /// <returns>The resulting array of strings</returns>
        public string[] StringToArray(string input)
        {
            input.NullCheck(nameof(input), nameof(StringToArray));

            // Splits on ';' only and unescapes each element, undoing EnumerableToString for a
            // single-level list.
            return _splitter.SplitString(input, new[] { Separators[0] }).Cast<string>().Select(s => _splitter.Unescape(s, _separators)).ToArray();
        }

        /// <summary>
        /// Convert a string to a two dimensional string array  (on index)
        /// </summary>
        /// <param name="input">The input string</param>
        /// <returns>The resulting 2 dimensional array of strings</returns>
        public string[][] StringTo2DimensionalArray(string input)
        {
            input.NullCheck(nameof(input), nameof(StringTo2DimensionalArray));

            // Splits on both levels at once; each part is an inner list that is unescaped element
            // by element.
            var raw = _splitter.SplitString(input, _separators);
            var result = new List<string[]>(raw.Count);
            foreach (System.Collections.IEnumerable part in raw)
            {
                result.Add(part.Cast<string>().Select(s => _splitter.Unescape(s, _separators)).ToArray());
            }
            return result.ToArray();
        }
    }
}
