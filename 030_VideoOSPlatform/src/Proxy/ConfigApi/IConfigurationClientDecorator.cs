/*
 * Declares configuration API operations addressed by path, item type or filter: reading, querying,
 * validating, saving and deleting items, and listing and invoking methods. It also fetches
 * translations for a language and closes the connection.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Proxy.ConfigApi
{
    internal interface IConfigurationClientDecorator
    {
        /// <summary>
        /// This is the only member that takes login settings; the item operations below take none.
        /// </summary>
        void UpdateLoginSettingsIfNoToken(LoginSettings loginSettings);
        ConfigurationItem GetItem(string path);
        ConfigurationItem[] GetItems(string itemType);
        ValidateResult SetItem(ConfigurationItem item);
        bool HasChildItems(string path);
        ConfigurationItem[] GetChildItems(string path);
        ConfigurationItem[] GetChildItemsHierarchy(string path, string[] itemTypes, ItemFilter[] filters);
        ConfigurationItem[] QueryItems(ItemFilter filter, int maxResults);
        ValidateResult ValidateItem(ConfigurationItem item);
        void DeleteItem(string path);
        MethodInfo[] GetMethodInfos();
        MethodInfo GetMethodInfo(string methodId);
        ConfigurationItem InvokeMethod(ConfigurationItem item, string method);
        Dictionary<string, string> GetTranslations(string languageId);
        void CloseConnection();
    }
}
