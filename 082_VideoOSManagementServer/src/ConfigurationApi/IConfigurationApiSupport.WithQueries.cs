/*
 * Defines what a resource offers the Configuration API: validate and set an item, read one item or
 * its children, invoke a named method on an item, and run paged, filtered queries with a matching
 * count. Items are addressed by a path, and writes and method calls also take the parent path.
 * Both child listings exist side by side, and SupportGetChildItemsWithItemTypes tells callers
 * whether the filtered overload may be used.
 */
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Configuration API support that needs to implemented by any resource supporting configuration via an ItemManager.
    /// </summary>
    internal interface IConfigurationApiSupport
    {
        ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath);

        ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath);

        ConfigurationItem[] GetChildItems(
            IGeminiRequestContext requestContext,
            ConfigurationItemPath path
        );

        /// <summary>
        /// Adds item types, filters, a result cap and a start index, plus separate child types and
        /// child filters, to the plain listing above.
        /// </summary>
        ConfigurationItem[] GetChildItems(
            IGeminiRequestContext requestContext,
            ConfigurationItemPath path,
            string[] itemTypes,
            ItemFilter[] filters,
            int maxResult,
            int startIndex,
            string[] childItemTypes,
            ItemFilter[] childFilters);

        bool SupportGetChildItemsWithItemTypes { get; }

        ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath, string method);

        ConfigurationItem[] QueryItems(IGeminiRequestContext requestContext,
            ConfigurationItemPath folderPath, ItemFilter itemFilter, int maxResults, int startResult,
            System.Collections.Generic.List<ItemFilter> childItemFilters);

        /// <summary>
        /// Takes the same folder path and filter as QueryItems, without paging.
        /// </summary>
        int QueryItemCount(IGeminiRequestContext requestContext,
            ConfigurationItemPath folderPath, ItemFilter itemFilter);
    }
}
