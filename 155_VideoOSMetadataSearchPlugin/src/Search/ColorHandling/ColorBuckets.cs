using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    /// <summary>
    /// Container for color buckets.
    /// </summary>
    public static class ColorBuckets
    {
        /// <summary>
        /// Get the buckets of the specified colors.
        /// </summary>
        /// <param name="colors">Colors to get buckets from.</param>
        /// <returns>All the <see cref="Color"/></returns>
        public static IEnumerable<Color> GetColorBuckets(IDictionary<Guid, (string name, Color color)> colors)
        {
            // Null or empty input yields an empty list, which gives a resolver that always returns
            // the default Color.
            if (colors == null || colors.Count < 1)
            {
                return new List<Color>();
            }

            //Retrieve all the stored colors
            return colors.Values.Select(x => x.color);
        }
    }
}
