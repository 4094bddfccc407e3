/*
 * Wraps one string as an IMatch; it is set once at construction, and null is kept as given.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.SearchProviders.MetadataProvider.Matches
{
    [ExcludeFromCodeCoverage]
    internal class ExactMatch : IMatch
    {
        public string ExactValue { get; }

        public ExactMatch(string exactValue)
        {
            ExactValue = exactValue;
        }
    }
}
