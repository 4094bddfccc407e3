/*
 * Compares DRARIVELKind values by Kind and by their SubFilters taken as sets, so order is ignored.
 * Null kinds and null SubFilters are equal only to null. ActionUpdateHelper uses it to decide
 * whether a server action's kind list needs rewriting.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.XPCORuleSystem.ActionUpdate
{
    /// <summary>
    /// See https://docs.microsoft.com/dotnet/api/system.collections.generic.equalitycomparer-1.equals.
    /// See IEqualityComparer docs: https://docs.microsoft.com/dotnet/api/system.collections.generic.iequalitycomparer-1.
    /// </summary>
    internal class DRARIVELKindComparer : IEqualityComparer<DRARIVELKind>
    {
        public bool Equals(DRARIVELKind x, DRARIVELKind y)
        {
            if (x is null)
            {
                if (y is null)
                {
                    return true;
                }
                return false;
            }
            if (y is null)
            {
                return false;
            }

            // Two kinds with null SubFilters are equal when their Kind matches.
            if (x.SubFilters is null)
            {
                // A null SubFilters matches only another null, never an empty array.
                if (y.SubFilters is null)
                {
                    return x.Kind == y.Kind;
                }
                return false;
            }

            if (y.SubFilters is null)
            {
                return false;
            }

            // Except is a set difference. With equal lengths, x must contain nothing that y lacks.
            // Example: {a, a, b} and {a, b, b} have length 3 each, and the difference is empty, so
            // they are equal.
            return x.Kind == y.Kind && x.SubFilters.Length == y.SubFilters.Length &&
                   !(x.SubFilters.Except(y.SubFilters).Any());
        }

        public int GetHashCode(DRARIVELKind obj)
        {
            if (obj != null)
            {
                var hashKind = obj.Kind.GetHashCode();
                if (obj.SubFilters != null && obj.SubFilters.Length != 0)
                {
                    // XOR makes the result independent of sub-filter order. The empty-array check
                    // above is needed because Aggregate without a seed throws on an empty
                    // sequence.
                    return hashKind ^ obj.SubFilters
                               .Select(s => s.GetHashCode())
                               .Aggregate((runningHashCode, nextFilter) => runningHashCode ^ nextFilter.GetHashCode());
                }
                return hashKind;
            }
            // A null kind hashes to 0.
            return 0;
        }
    }
}
