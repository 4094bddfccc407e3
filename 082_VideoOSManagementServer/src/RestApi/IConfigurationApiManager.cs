using VideoOS.ConfigurationAPI;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.RestApi;
using System.Collections.Generic;
using System.Net;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Manager sits between the API controllers and the ConfigurationApi service 
    /// handling the creation and usage of ConfigurationApi connections, client security, and other things that
    /// are sensitive to change and dont belong in the controllers.
    /// </summary>
    interface IConfigurationApiManager
    {
        INameConvert NameConvert { get; set; }
        /// <summary>
        /// GetItem takes the general IGeminiRequestContext, while most other members require the
        /// REST context.
        /// </summary>
        ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationApi.ConfigurationItemPath pathInstance);
        ConfigurationItem GetItemWithChildren(IRestApiRequestContext requestContext, ConfigurationApi.ConfigurationItemPath pathInstance);
 
        /// <summary>
        /// The Lookup methods take IRestApiRequestContext, which carries the request parameters.
        /// </summary>
        ConfigurationItem[] LookupArray(IRestApiRequestContext context, string itemType);
        int LookupItemCount(IRestApiRequestContext context, string itemType);
        ConfigurationItem LookupFolder(IRestApiRequestContext context, ConfigurationApi.ConfigurationItemPath path);
        ConfigurationItem[] LookupChildItemTypes(IRestApiRequestContext context, ConfigurationApi.ConfigurationItemPath path);
        ConfigurationItem[] LookupChildArray(IRestApiRequestContext context, string itemType, string id, string childItemType);

        ValidateResult Update(IRestApiRequestContext context, ConfigurationItem item);

        ConfigurationItem Delete(IRestApiRequestContext context, ConfigurationItem parent, ConfigurationApi.ConfigurationItemPath path);

        /// <summary>
        /// Returns the HTTP status for the call. The JSON is written into jb, and the method's
        /// result comes back through invokeInfo.
        /// </summary>
        HttpStatusCode InvokeMethodAndSerialize(IRestApiRequestContext context, JsonBuilder jb, ConfigurationItem item,
            string methodToCall, out ConfigurationItem invokeInfo);
        ConfigurationItem InvokeMethod(IRestApiRequestContext context, ConfigurationItem item, string methodId);
        MethodInfo[] GetMethodDefinitions();
        Dictionary<string, string> GetTranslations(string languageId);
        string InsertOemNames(string value);

        /// <summary>
        /// Turns one query parameter, a name and value pair, into a PropertyFilter.
        /// </summary>
        PropertyFilter ConvertParamToFilter(KeyValuePair<string, string> parameter);

        /// <summary>
        /// Pagination, using skip and picking a certain amount of items given at the PageStart and adding the rest from PageStart.
        /// </summary>
        /// <param name="items">the original amount of ConfigurationItems</param>
        /// <returns>Paginated result, or items if pagination is not used or is not valid.</returns>
        ConfigurationItem[] Pagination(IRestApiRequestContext context, ConfigurationItem[] items);
        /// <summary>
        /// Builds an ItemFilter for itemType using the filters carried in the context.
        /// </summary>
        ItemFilter ConstructItemFilter(IRestApiRequestContext context, string itemType);
    }
}
