using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// Sequence helpers that .NET Framework's LINQ lacks.
    /// </summary>
    internal static class EnumerableExtensions
    {
        /// <summary>
        /// The last <paramref name="count"/> elements of the sequence, in their order.
        /// </summary>
        internal static IEnumerable<T> TakeLast<T>(this IEnumerable<T> source, int count)
        {
            var list = source.ToList();
            return list.Skip(System.Math.Max(0, list.Count - count));
        }
    }
}
