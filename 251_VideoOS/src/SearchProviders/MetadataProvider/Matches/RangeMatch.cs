/*
 * Holds a pair of strings as an IMatch, both read-only after construction.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.SearchProviders.MetadataProvider.Matches
{
    [ExcludeFromCodeCoverage]
    internal class RangeMatch : IMatch
    {
        public string FromValue { get; }

        public string ToValue { get; }

        /// <summary>
        /// Neither value is checked for null, and the two are not checked for order.
        /// </summary>
        public RangeMatch(string fromValue, string toValue)
        {
            FromValue = fromValue;
            ToValue = toValue;
        }
    }
}
