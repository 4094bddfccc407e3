/*
 * Describes a request for configurable entities of one category, with optional lists of ids to
 * filter by, keyed by filter category. Filters build up through the constructor or AddFilter.
 * GetFilterList then merges the ids of every filter whose category flags are all contained in
 * Category.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    public class ConfigurableEntityRequest
    {
        public ConfigurableEntityCategory Category;
        public Dictionary<ConfigurableEntityCategory, IEnumerable<string>> FilteredItemsIds;

        public ConfigurableEntityRequest(ConfigurableEntityCategory category)
        {
            Category = category;
        }

        public ConfigurableEntityRequest(ConfigurableEntityCategory category, ConfigurableEntityCategory filterCategory, IEnumerable<string> filterIds)
            : this(category)
        {
            // The chained constructor never sets the dictionary, so this always creates it; the
            // ids are stored as given, without copying.
            if (FilteredItemsIds == null)
                FilteredItemsIds = new Dictionary<ConfigurableEntityCategory, IEnumerable<string>>();
            FilteredItemsIds[filterCategory] = filterIds;
        }

        /// <summary>
        /// Appends to any ids already held for the category rather than replacing them, so
        /// duplicates are kept; the merged result is stored as a new list.
        /// </summary>
        public void AddFilter(ConfigurableEntityCategory filterCategory, IEnumerable<string> filterIds)
        {
            if (FilteredItemsIds == null)
                FilteredItemsIds = new Dictionary<ConfigurableEntityCategory, IEnumerable<string>>();
            if (!FilteredItemsIds.ContainsKey(filterCategory))
            {
                FilteredItemsIds[filterCategory] = new List<string>();
            }

            // Copies the stored ids before appending, so the enumerable passed in earlier is never
            // changed.
            var result = FilteredItemsIds[filterCategory].ToList();
            result.AddRange(filterIds);
            FilteredItemsIds[filterCategory] = result;
        }

        /// <summary>
        /// Adds one id to the category's filter.
        /// </summary>
        public void AddFilter(ConfigurableEntityCategory filterCategory, string filterId)
        {
            AddFilter(filterCategory, new[] { filterId });
        }

        /// <summary>
        /// Returns null when no filter was ever added, or when a matching filter's ids are null;
        /// returns an empty list when no filter category matches.
        /// </summary>
        public IEnumerable<string> GetFilterList()
        {
            if (FilteredItemsIds == null)
                return null;

            List<string> result = new List<string>();
            foreach (var currentValue in FilteredItemsIds)
            {
                // Categories are treated as flags: with Category A|B, a key A matches because
                // (A|B)&A equals A, while a key A|C does not.
                if ((Category & currentValue.Key) == currentValue.Key)
                {
                    if (currentValue.Value == null)
                        return null;
                    result.AddRange(currentValue.Value);
                }
            }

            return result;
        }
    }
}
