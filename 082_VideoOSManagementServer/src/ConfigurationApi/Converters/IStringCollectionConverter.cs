/*
 * Converts in both directions between a single string and flat string arrays or jagged two-level
 * string arrays.
 */
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi.Converters
{
    public interface IStringCollectionConverter
    {
        string EnumerableToString(IEnumerable<IEnumerable<string>> enumerable);
        string EnumerableToString(IEnumerable<string> enumerable);
        string[][] StringTo2DimensionalArray(string input);
        string[] StringToArray(string input);
    }
}
