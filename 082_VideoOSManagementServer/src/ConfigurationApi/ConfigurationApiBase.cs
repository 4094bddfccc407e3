using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The base of the Configuration API item types: argument checks, item filters, and the
    /// query and typed child lookups of IConfigurationApiSupport, done over GetChildItems where
    /// an item type does not do them itself.
    /// </summary>
    internal abstract class ConfigurationApiBase
    {
        /// <summary>
        /// Whether GetChildItems with item types and filters is supported.
        /// </summary>
        public virtual bool SupportGetChildItemsWithItemTypes => false;

        public virtual ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path, string[] itemTypes, ItemFilter[] filters,
            int maxResult, int startIndex, string[] childItemTypes, ItemFilter[] childFilters)
        {
            throw new NotSupportedException("GetChildItems with item types is not supported on " + path?.Text);
        }

        /// <summary>
        /// The children of the folder that match the filter, from startIndex, at most maxResults.
        /// </summary>
        public virtual ConfigurationItem[] QueryItems(IGeminiRequestContext requestContext, ConfigurationItemPath folderPath, ItemFilter itemFilter,
            int maxResults, int startIndex, List<ItemFilter> childItemFilters)
        {
            ThrowIfArgumentsInvalid(requestContext, folderPath);
            return MatchingChildItems(requestContext, folderPath, itemFilter).Skip(startIndex).Take(maxResults).ToArray();
        }

        public virtual int QueryItemCount(IGeminiRequestContext requestContext, ConfigurationItemPath folderPath, ItemFilter itemFilter)
        {
            ThrowIfArgumentsInvalid(requestContext, folderPath);
            return MatchingChildItems(requestContext, folderPath, itemFilter).Count();
        }

        private IEnumerable<ConfigurationItem> MatchingChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath folderPath, ItemFilter itemFilter)
        {
            var api = (IConfigurationApiSupport)this;
            return (api.GetChildItems(requestContext, folderPath) ?? new ConfigurationItem[0]).Where(item => Match(item, itemFilter));
        }

        /// <summary>
        /// Whether the item is of the filter's item type (if it names one), in its enabled state,
        /// and has every property that the filter names with a value that passes its operator.
        /// Items without an enable property count as enabled.
        /// </summary>
        internal static bool Match(ConfigurationItem item, ItemFilter itemFilter)
        {
            if (itemFilter == null)
                return true;
            if (!string.IsNullOrEmpty(itemFilter.ItemType) && !string.Equals(itemFilter.ItemType, item.ItemType, StringComparison.Ordinal))
                return false;
            bool enabled = item.EnableProperty == null || item.EnableProperty.Enabled;
            if ((itemFilter.EnableFilter == EnableFilter.Enabled && !enabled) ||
                (itemFilter.EnableFilter == EnableFilter.Disabled && (item.EnableProperty == null || enabled)))
                return false;
            foreach (PropertyFilter propertyFilter in itemFilter.PropertyFilters ?? new PropertyFilter[0])
            {
                Property property = item.Properties?.FirstOrDefault(p => string.Equals(p.Key, propertyFilter.Key, StringComparison.OrdinalIgnoreCase));
                if (property == null || !Match(property.Value ?? string.Empty, propertyFilter.Operator, propertyFilter.Value ?? string.Empty))
                    return false;
            }
            return true;
        }

        private static bool Match(string value, Operator op, string filterValue)
        {
            switch (op)
            {
                case Operator.Equals:
                    return string.Equals(value, filterValue, StringComparison.OrdinalIgnoreCase);
                case Operator.NotEquals:
                    return !string.Equals(value, filterValue, StringComparison.OrdinalIgnoreCase);
                case Operator.Contains:
                    return value.IndexOf(filterValue, StringComparison.OrdinalIgnoreCase) >= 0;
                case Operator.BeginsWith:
                    return value.StartsWith(filterValue, StringComparison.OrdinalIgnoreCase);
                case Operator.LessThan:
                    return Compare(value, filterValue) < 0;
                case Operator.GreaterThan:
                    return Compare(value, filterValue) > 0;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Compares as numbers or dates where both values are, else as text.
        /// </summary>
        private static int Compare(string value, string filterValue)
        {
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) &&
                double.TryParse(filterValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double filterNumber))
                return number.CompareTo(filterNumber);
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime date) &&
                DateTime.TryParse(filterValue, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime filterDate))
                return date.CompareTo(filterDate);
            return string.Compare(value, filterValue, StringComparison.OrdinalIgnoreCase);
        }

        internal static void ThrowIfArgumentsInvalid(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException(nameof(requestContext));
            if (path == null)
                throw new ArgumentNullException(nameof(path));
        }

        internal static void ThrowIfArgumentsInvalid(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            if (item == null)
                throw new ArgumentNullException(nameof(item));
        }

        internal static void ThrowIfArgumentsInvalid(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            if (parentPath == null)
                throw new ArgumentNullException(nameof(parentPath));
        }

        internal static void ThrowIfAnyParameterNull(params object[] parameters)
        {
            if (parameters.Any(parameter => parameter == null))
                throw new ArgumentNullException(nameof(parameters));
        }

        /// <summary>
        /// The id of the path as a Guid.
        /// </summary>
        protected static Guid ThrowIfPathGuidInvalid(ConfigurationItemPath path)
        {
            if (!Guid.TryParse(path.Id, out Guid id))
                throw new PathInvalidException("Invalid path: " + path.Text);
            return id;
        }
    }
}
