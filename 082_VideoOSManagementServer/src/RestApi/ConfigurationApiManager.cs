/*
 * Turns REST requests for configuration resources into calls on per-item-type configuration API
 * objects, which the shared static ConfigurationApi wrapper looks up by item type name. List and
 * count lookups build an ItemFilter from the query parameters (ConstructItemFilter,
 * ConvertParamToFilter) and apply paging either on the server side (QueryItems with limit and
 * offset) or in memory (Pagination). Tasks are a special case: they are not read from a folder but
 * from the children returned by invoking "LoadTasks", and they are filtered locally. Delete and
 * method calls follow an invoke flow: a first call returns an "InvokeInfo" item with parameters to
 * fill, and a second call with the filled item performs the action. GetTranslations merges two
 * resource sets into one key/value map and substitutes placeholders in the first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Resources;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.Properties;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.RestApi;
using VideoOS.Common;
using VideoOS.Common.Integration;
using ServerException = VideoOS.Common.Integration.ServerException;

namespace VideoOS.Management.Server.RestApi
{
    internal class ConfigurationApiManager : IConfigurationApiManager
    {
        /// <summary>
        /// Static and settable, so every instance shares one wrapper and replacing it changes
        /// lookups for all instances.
        /// </summary>
        internal static IConfigurationApiWrapper ConfigurationApi { get; set; } = new ConfigurationApiWrapper();
        private static IRestSerializerFactory RestSerializerFactory { get; } = new RestSerializerFactory();
        public INameConvert NameConvert { get; set; } = new NameConvert();

        /// <summary>
        /// Read once when the type is initialised; later changes to the setting are not seen until
        /// the process restarts.
        /// </summary>
        private static string maxResultsString = Config.Instance.GetAppSetting("RestAPI.MaxReturnedItems", "9999");

        /// <summary>
        /// Parsed on every access; a non-numeric setting such as "abc" yields 9999, the same as the
        /// default.
        /// </summary>
        private static int maxResults
        {
            get
            {
                if (!int.TryParse(maxResultsString, out int maxReturned))
                    maxReturned = 9999;

                return maxReturned;
            }
        }

        /// <summary>
        /// Picks the API object by the item type in the path and returns the single item, without
        /// children.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath pathInstance)
        {
            var api = ConfigurationApi.GetObject(pathInstance.ItemType);
            var item = api.GetItem(requestContext, pathInstance);
            return item;
        }

        /// <summary>
        /// Returns the item with its children of the requested resource types appended. Each type
        /// gets one filter with no property conditions, covering all items when Disabled is
        /// requested and only enabled ones otherwise.
        /// </summary>
        public ConfigurationItem GetItemWithChildren(IRestApiRequestContext requestContext, ConfigurationItemPath pathInstance)
        {
            var api = ConfigurationApi.GetObject(pathInstance.ItemType);
            var item = api.GetItem(requestContext, pathInstance);
            var itemFilters = new List<ItemFilter>();
            foreach (var d in requestContext.RestApiRequestParameters.FilterHandler.ResourceNames)
            {
                var type = NameConvert.ResourcePluralToItemType(d);
                itemFilters.Add(new ItemFilter(type, new VideoOS.ConfigurationAPI.PropertyFilter[0],
                    requestContext.RestApiRequestParameters.Disabled ? EnableFilter.All : EnableFilter.Enabled));
            }
            AddChildren(requestContext, api, item, pathInstance, itemFilters);

            return item;
        }

        /// <summary>
        /// Resolves the resource names to item types again, in the same order as the filters that
        /// GetItemWithChildren built. It fetches the children with the fixed values 100 and 0,
        /// appends them to any children the item already has, and sets ChildrenFilled.
        /// </summary>
        private void AddChildren(IRestApiRequestContext requestContext, IConfigurationApiSupport obj, ConfigurationItem item, ConfigurationItemPath pathInstance, List<ItemFilter> itemFilters)
        {
            var itemTypes = new List<string>();

            foreach (var d in requestContext.RestApiRequestParameters.FilterHandler.ResourceNames)
            {
                itemTypes.Add(NameConvert.ResourcePluralToItemType(d));
            }
            // The type and filter arrays are passed twice, once for each of the two parameter
            // pairs that GetChildItems takes.
            var children = obj.GetChildItems(requestContext, pathInstance, itemTypes.ToArray(), itemFilters.ToArray(), 100, 0, itemTypes.ToArray(), itemFilters.ToArray());
            if (item.Children == null)
            {
                item.Children = children;
            }
            else
            {
                var children1 = new List<ConfigurationItem>(item.Children);
                children1.AddRange(children);
                item.Children = children1.ToArray();
            }

            item.ChildrenFilled = true;
        }

        /// <summary>
        /// Returns one page of top-level items of a type. An empty type yields just the system
        /// item; "Task" yields filtered task results from LoadTasks. Two failover folder types
        /// return all of their children unfiltered, and every other type is queried in its system
        /// folder or in a special-case path.
        /// </summary>
        public ConfigurationItem[] LookupArray(IRestApiRequestContext context, string itemType)
        {
            // PageSize 0 means no paging: the limit falls back to maxResults and the offset
            // becomes 0. With PageSize 25 and PageStart 2, the limit is 25 and the offset 50.
            var returnLimit = context.RestApiRequestParameters.PageSize != 0 ? context.RestApiRequestParameters.PageSize : maxResults;
            var offset = context.RestApiRequestParameters.PageStart * context.RestApiRequestParameters.PageSize;
            // Built before the empty-type check, so an invalid filter parameter throws even when
            // only the system item would be returned.
            var folderFilter = ConstructItemFilter(context, itemType);

            if (string.IsNullOrEmpty(itemType))
            {
                var systemItem = ConfigurationApi.GetObject("System").GetItem(context, ConfigurationItemPath.CreateSystemPath());
                return new[] { systemItem };
            }

            if (itemType == "Task")
            {
                var api = ConfigurationApi.GetObject("System");
                var systemItem = api.GetItem(context, ConfigurationItemPath.CreateSystemPath());
                var systemPath = ConfigurationItemPath.CreateSystemPath();
                // The first LoadTasks call may return an "InvokeInfo" item that asks for
                // parameters rather than the tasks themselves.
                var systemInvokeInfo = api.InvokeMethod(context, systemItem, systemPath, null, "LoadTasks");
                if (systemInvokeInfo.ItemType == "InvokeInfo")
                {
                    // Drops any IncludeRecordingServerTasks property (matched ignoring case) and
                    // appends one set to true, so recording server tasks are included when
                    // LoadTasks runs again with these parameters.
                    systemInvokeInfo.Properties = new List<VideoOS.ConfigurationAPI.Property>(systemInvokeInfo.Properties.Where(p => !string.Equals(p.Key, "IncludeRecordingServerTasks", StringComparison.OrdinalIgnoreCase))) { ManagementServerPropertyDefinition.IncludeRecordingServerTasksProperty(true) }.ToArray();
                    systemInvokeInfo = api.InvokeMethod(context, systemInvokeInfo, systemPath, null, "LoadTasks");
                }

                // Task children are filtered here in memory, because they do not come from a
                // folder query.
                return FilterItems(context, systemInvokeInfo.Children, itemType);
            }

            ConfigurationItemPath path;
            if (SpecialCases.UseQueryForMethodSupportedForArray(itemType))
            {
                path = SpecialCases.GetConfigurationItemPath(itemType);
            }
            else
            {
                // From here on itemType holds the folder name, for example "Camera" becomes
                // "CameraFolder". Both the path and the API object lookup below use that folder
                // name.
                itemType += "Folder";
                path = ConfigurationItemPath.CreateSystemFolderPath(itemType);
            }
            var extraFolderFilters = new List<ItemFilter>();
            // Each requested sub-resource receives a copy of the request's property filters and
            // enable filter.
            if (context.RestApiRequestParameters.FilterHandler != null && context.RestApiRequestParameters.FilterHandler.Any())
            {
                foreach (var d in context.RestApiRequestParameters.FilterHandler.ResourceNames)
                {
                    extraFolderFilters.Add(new ItemFilter(NameConvert.ResourcePluralToItemType(d),
                        folderFilter.PropertyFilters, folderFilter.EnableFilter));
                }
            }
            var obj = ConfigurationApi.GetObject(itemType);
            if (itemType == "FailoverGroupFolder" ||
                itemType == "FailoverRecorderFolder")
            {
                // These two folder types skip QueryItems, so no filter and no paging is applied to
                // them.
                return obj.GetChildItems(context, path);
            }

            return obj.QueryItems(context, path, folderFilter, returnLimit, offset, extraFolderFilters);
        }

        /// <summary>
        /// Mirrors the branches of LookupArray but returns a count. An empty type counts as the
        /// single system item, and folder types are counted through QueryItemCount with the same
        /// filter.
        /// </summary>
        public int LookupItemCount(IRestApiRequestContext context, string itemType)
        {
            var folderFilter = ConstructItemFilter(context, itemType);

            if (string.IsNullOrEmpty(itemType))
            {
                return 1;
            }

            if (itemType == "Task")
            {
                var api = ConfigurationApi.GetObject("System");
                var systemItem = api.GetItem(context, ConfigurationItemPath.CreateSystemPath());
                var systemPath = ConfigurationItemPath.CreateSystemPath();
                // Same two-step LoadTasks invoke as in LookupArray.
                var systemInvokeInfo = api.InvokeMethod(context, systemItem, systemPath, null, "LoadTasks");
                if (systemInvokeInfo.ItemType == "InvokeInfo")
                {
                    systemInvokeInfo.Properties = new List<VideoOS.ConfigurationAPI.Property>(systemInvokeInfo.Properties.Where(p => !string.Equals(p.Key, "IncludeRecordingServerTasks", StringComparison.OrdinalIgnoreCase))) { ManagementServerPropertyDefinition.IncludeRecordingServerTasksProperty(true) }.ToArray();
                    systemInvokeInfo = api.InvokeMethod(context, systemInvokeInfo, systemPath, null, "LoadTasks");
                }
                // Counts every task child directly, without the FilterItems pass that LookupArray
                // applies to the same children.
                return systemInvokeInfo.Children.Length;
            }
            ConfigurationItemPath path;
            if (SpecialCases.UseQueryForMethodSupportedForArray(itemType))
            {
                path = SpecialCases.GetConfigurationItemPath(itemType);
            }
            else
            {
                itemType += "Folder";
                path = ConfigurationItemPath.CreateSystemFolderPath(itemType);
            }
            var obj = ConfigurationApi.GetObject(itemType);
            return obj.QueryItemCount(context, path, folderFilter);
        }

        /// <summary>
        /// Fetches a folder or item by path, using the API object for the path's own item type.
        /// </summary>
        public ConfigurationItem LookupFolder(IRestApiRequestContext context, ConfigurationItemPath path)
        {
            var configApiObj = ConfigurationApi.GetObject(path.ItemType);
            return configApiObj.GetItem(context, path);
        }

        /// <summary>
        /// Returns the children of the item at the given path, unfiltered and unpaged.
        /// </summary>
        public ConfigurationItem[] LookupChildItemTypes(IRestApiRequestContext context, ConfigurationItemPath path)
        {
            var configApiObj = ConfigurationApi.GetObject(path.ItemType);
            return configApiObj.GetChildItems(context, path);
        }

        /// <summary>
        /// Lists the children of one type under an item, or under the system when itemType is
        /// empty. TaskFolder requests on a recording server or on the system go through LoadTasks.
        /// Everything else uses either an unfiltered fetch with in-memory paging, or a filtered
        /// query with paging done by the server.
        /// </summary>
        public ConfigurationItem[] LookupChildArray(IRestApiRequestContext context, string itemType, string id, string childItemType)
        {
            if (childItemType == "TaskFolder")
            {
                if (itemType == "RecordingServer")
                {
                    // special case for TaskFolder on a RecordingServer
                    var rsApiObj = ConfigurationApi.GetObject(itemType);
                    var rsPath = ConfigurationItemPath.CreateItemPath(itemType, id);
                    var rsItem = rsApiObj.GetItem(context, rsPath);
                    var systemPath = ConfigurationItemPath.CreatePath(rsItem.ParentPath);
                    // The first call returns the parameter form of LoadTasks. The second call
                    // passes that form back and yields the server's tasks as children.
                    var invokeInfoSystem = rsApiObj.InvokeMethod(context, rsItem, rsPath, systemPath, "LoadTasks");
                    var serverTasks = rsApiObj.InvokeMethod(context, invokeInfoSystem, rsPath, systemPath, "LoadTasks");
                    return FilterItems(context, serverTasks.Children, childItemType);
                }
                else if (string.IsNullOrEmpty(itemType))
                {
                    var systemApiObj = ConfigurationApi.GetObject("System");
                    var systemItem = systemApiObj.GetItem(context, ConfigurationItemPath.CreateSystemPath());
                    var itemPath = ConfigurationItemPath.CreateSystemPath();
                    // Appends IncludeRecordingServerTasks=true to the system item's own properties
                    // before a single LoadTasks call. It does not remove an existing property of
                    // the same key.
                    systemItem.Properties = new List<VideoOS.ConfigurationAPI.Property>(systemItem.Properties) { ManagementServerPropertyDefinition.IncludeRecordingServerTasksProperty(true) }.ToArray();
                    var managementServerTasks = systemApiObj.InvokeMethod(context, systemItem, itemPath, null, "LoadTasks");
                    return FilterItems(context, managementServerTasks.Children, childItemType);
                }
            }

            var returnLimit = context.RestApiRequestParameters.PageSize != 0 ? context.RestApiRequestParameters.PageSize : maxResults;
            var returnOffset = context.RestApiRequestParameters.PageStart * context.RestApiRequestParameters.PageSize;

            // Strips a trailing "Folder" (6 characters), so "CameraFolder" gives "Camera" as the
            // type the filter applies to.
            var subType = childItemType.EndsWith("Folder", StringComparison.Ordinal) ? childItemType.Substring(0, childItemType.Length - 6) : childItemType;

            var folderFilter = ConstructItemFilter(context, subType);

            // With no parent type, the folder sits directly under the system; otherwise it sits
            // under the item identified by itemType and id.
            ConfigurationItemPath path = string.IsNullOrEmpty(itemType) ? ConfigurationItemPath.CreateSystemFolderPath(childItemType) : ConfigurationItemPath.CreateFolderPath(itemType, id.ToString(), childItemType);
            var extraFolderFilters = new List<ItemFilter>();
            if (context.RestApiRequestParameters.FilterHandler != null && context.RestApiRequestParameters.FilterHandler.Any())
            {
                foreach (var d in context.RestApiRequestParameters.FilterHandler.ResourceNames)
                {
                    // Unlike LookupArray, these sub-resource filters carry no property conditions
                    // and always select only enabled items.
                    extraFolderFilters.Add(new ItemFilter(NameConvert.ResourcePluralToItemType(d),
                        new VideoOS.ConfigurationAPI.PropertyFilter[0], EnableFilter.Enabled));
                }
            }
            var obj = ConfigurationApi.GetObject(childItemType);
            // With no query parameters there is nothing to filter on, so all children are fetched
            // and paged in memory. Any parameter switches the request to a server-side QueryItems
            // call.
            if (!context.RestApiRequestParameters.Parameters.Any())
            {
                ConfigurationItem[] items1 = obj.GetChildItems(context, path);
                return Pagination(context, items1);
            }

            return obj.QueryItems(context, path, folderFilter, returnLimit, returnOffset, extraFolderFilters);
        }

        /// <summary>
        /// Keeps the items that ConfigurationApiBase.Match accepts against a filter built from the
        /// request parameters, preserving their order.
        /// </summary>
        private ConfigurationItem[] FilterItems(IRestApiRequestContext context, ConfigurationItem[] items, string itemType)
        {
            var itemFilter = ConstructItemFilter(context, itemType);
            var itemsList = new List<ConfigurationItem>();
            foreach (var item in items)
            {
                if (ConfigurationApiBase.Match(item, itemFilter))
                    itemsList.Add(item);
            }

            return itemsList.ToArray();
        }

        /// <summary>
        /// Writes the item back through the API object for its ItemType. An empty ParentPath is
        /// passed on as a null parent path, and the validation result is returned unchanged.
        /// </summary>
        public ValidateResult Update(IRestApiRequestContext context, ConfigurationItem item)
        {
            var configApiObj = ConfigurationApi.GetObject(item.ItemType);
            var path = ConfigurationItemPath.CreatePath(item.Path);
            var parentPath = string.IsNullOrEmpty(item.ParentPath) ? null : ConfigurationItemPath.CreatePath(item.ParentPath);
            var result = configApiObj.SetItem(context, item, path, parentPath);
            return result;
        }

        /// <summary>
        /// Deletes a child of parent by running the parent's remove method for the child's type. It
        /// fetches the parent again, invokes the remove method to get its parameter form, and fills
        /// the id or selection from the path and other values from the query parameters. It then
        /// invokes the single method that the form offers.
        /// </summary>
        public ConfigurationItem Delete(IRestApiRequestContext context, ConfigurationItem parent, ConfigurationItemPath path)
        {
            // An empty method id means the parent offers no remove method for this child type.
            var method = NameConvert.GetRemoveMethodId(parent.MethodIds, path.ItemType);
            if (string.IsNullOrEmpty(method))
                throw new NotSupportedException("cannot use HTTP DELETE for this resource: " + path.ItemType);

            // get the item again
            var apiObj = ConfigurationApi.GetObject(parent.ItemType);
            var parentPath = ConfigurationItemPath.CreatePath(parent.Path);
            var parentItem = apiObj.GetItem(context, parentPath);
            var grandParentPath = ConfigurationItemPath.CreatePath(parentItem.ParentPath);
            // This first invoke is expected to return the parameter form ("InvokeInfo"), not the
            // result; any other item type is rejected.
            var parentFull = apiObj.InvokeMethod(context, parentItem, parentPath, grandParentPath, method);
            if (parentFull.ItemType != "InvokeInfo")
                throw new ServerException("Unexpected Invoke flow to server", null);

            var usedParameters = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var idFound = false;

            foreach (var property in parentFull.Properties)
            {
                // For methods named "Remove" plus the item type, for example "RemoveUser" for type
                // "User", the Id property takes the path's id.
                if (method == "Remove" + path.ItemType && property.Key == "Id")
                {
                    property.Value = path.Id;
                    idFound = true;
                }
                else
                {
                    // these remove methods take the id in an "Id" property
                    if (method == "MethodIdRemoveLprMatchList" || method == "RemoveSaveSearch")
                    {
                        if (property.Key == "Id")
                        {
                            property.Value = path.Id;
                            idFound = true;
                            continue;
                        }
                    }

                    // A selection-style property takes the path's text rather than the id;
                    // RemoveRulePath is treated this way only for RemoveRule.
                    if (property.Key == "ItemSelection" || (method == "RemoveRule" && property.Key == "RemoveRulePath"))
                    {
                        property.Value = path.Text;
                        idFound = true;
                    }
                    else
                    {
                        // Matches the property key against request parameters ignoring case.
                        // Default(KeyValuePair) has a null key, so it stands for "no match", and
                        // matched keys are recorded so they are not added a second time below.
                        var p = context.RestApiRequestParameters.Parameters.FirstOrDefault(kv =>
                            property.Key.Equals(kv.Key, StringComparison.OrdinalIgnoreCase));

                        if (!p.Equals(default(KeyValuePair<string, string>)))
                        {
                            property.Value = p.Value;
                            usedParameters.Add(p.Key);
                        }
                    }
                }
            }

            // add the request parameters that did not match an existing property
            var newProperties = context.RestApiRequestParameters.Parameters.Where(p => !usedParameters.Contains(p.Key))
                .Select(p => new VideoOS.ConfigurationAPI.Property(
                    NameConvert.PropertyFieldToKey(path.ItemType, p.Key, false), p.Value));
            // Unmatched parameters are appended with keys converted through PropertyFieldToKey, so
            // extra values still reach the server.
            parentFull.Properties = parentFull.Properties.Concat(newProperties).ToArray();

            // without an id and a single method to call, delete cannot be used this way
            if (!idFound || parentFull.MethodIds == null || parentFull.MethodIds.Length != 1)
                throw new NotSupportedException("Cannot use HTTP DELETE for this resource, ItemSelection property missing");

            // Only reached when an id or selection was set and exactly one method id remains, so
            // that method is invoked with the filled form.
            return InvokeMethod(context, parentFull, parentFull.MethodIds[0]);
        }

        /// <summary>
        /// Invokes a method named in the item's MethodIds, matching the name ignoring case, and
        /// writes the response into jb. It returns 400 when the server still asks for parameters or
        /// when serialisation reports an error, and 200 otherwise. The raw invoke result is
        /// returned through invokeInfo.
        /// </summary>
        public HttpStatusCode InvokeMethodAndSerialize(IRestApiRequestContext context, JsonBuilder jb, ConfigurationItem item, string methodToCall, out ConfigurationItem invokeInfo)
        {
            var method = item.MethodIds.FirstOrDefault(m => String.Compare(m, methodToCall, StringComparison.OrdinalIgnoreCase) == 0);

            if (method == null)
                throw new NotSupportedException("Task not found");

            var resultResponse = HttpStatusCode.OK;
            invokeInfo = InvokeMethod(context, item, method);
            var serializer = RestSerializerFactory.GetRestSerializer(invokeInfo);
            // An "InvokeInfo" result means the call needs more input, so the parameter description
            // is returned with BadRequest instead of a result.
            if (invokeInfo.ItemType == "InvokeInfo")
            {
                jb.AppendElement("params", serializer.SerializeParameters());
                resultResponse = HttpStatusCode.BadRequest;
            }
            else
            {
                jb.AppendElement("result", serializer.SerializeInvokeResultWithFilter(context.RestApiRequestParameters, method, true, false, out var error1));
                if (error1)
                    resultResponse = HttpStatusCode.BadRequest;
            }

            // Definitions are added for both outcomes when the request asks for them.
            if (context.RestApiRequestParameters.Definition)
                jb.AppendElement("definitions", serializer.Definitions(context, methodToCall));

            return resultResponse;
        }

        /// <summary>
        /// Chooses the API object by the type in item.Path, not by item.ItemType. An empty
        /// ParentPath becomes a null parent path.
        /// </summary>
        public ConfigurationItem InvokeMethod(IRestApiRequestContext context, ConfigurationItem item, string methodId)
        {
            var path = ConfigurationItemPath.CreatePath(item.Path);
            var configApiObj = ConfigurationApi.GetObject(path.ItemType);
            var parentPath = string.IsNullOrEmpty(item.ParentPath)
                ? null
                : ConfigurationItemPath.CreatePath(item.ParentPath);
            return configApiObj.InvokeMethod(context, item, path, parentPath, methodId);
        }

        public VideoOS.ConfigurationAPI.MethodInfo[] GetMethodDefinitions()
        {
            return MethodRepository.GetAllMethods();
        }

         /// <summary>
         /// Builds a key/value map of UI strings for a culture name. A null, empty or unknown name
         /// raises an argument exception, which the inner catches convert via HandleException. Any
         /// failure outside the inner block is converted by the outer catches.
         /// </summary>
         public Dictionary<string, string> GetTranslations(string languageId)
         {
            try
            {
                CultureInfo culture = null;
                try
                {
                    if (languageId == null)
                    {
                        throw new ArgumentNullException(nameof(languageId));
                    }

                    if (string.IsNullOrEmpty(languageId))
                    {
                        throw new ArgumentException("The parameter: 'languageId' can't contain an empty string", nameof(languageId));
                    }

                    // An unrecognised culture name throws CultureNotFoundException, which derives
                    // from ArgumentException and is caught just below.
                    culture = new CultureInfo(languageId);
                }
                catch (ArgumentNullException argNullEx)
                {
                    throw ConfigurationApiExceptionUtilities.HandleException(argNullEx);
                }
                catch (ArgumentException argEx)
                {
                    throw ConfigurationApiExceptionUtilities.HandleException(argEx);
                }

                var keysAndValues = new Dictionary<string, string>();
                // Passing true for both flags loads the set if needed and falls back to parent
                // cultures, so "de-AT" can yield entries from "de" or the neutral resources.
                var resourceSet = ConfigurationApiResources.ResourceManager.GetResourceSet(culture, true, true);
                if (resourceSet != null)
                {
                    // Only entries whose key and value are both strings are taken; placeholders
                    // are substituted in these values only.
                    foreach (DictionaryEntry entry in resourceSet.Cast<DictionaryEntry>().Where(f => f.Value is string value && f.Key is string))
                    {
                        var key = (string)entry.Key;
                        var value = (string)entry.Value;
                        value = InsertOemNames(value);
                        keysAndValues.Add(key, value);
                    }
                }

                var resourceSetDriver = VideoOS.Common.DriverResources.DriverResourcesLookup.getResourceManager().GetResourceSet(culture, true, true);

                if (resourceSetDriver != null)
                {
                    foreach (DictionaryEntry entry in resourceSetDriver.Cast<DictionaryEntry>().Where(f => f.Value is string value && f.Key is string))
                    {
                        var key = (string)entry.Key;
                        var value = (string)entry.Value;
                        // Add throws on a key already taken from the first set; that
                        // ArgumentException reaches the outer catch and becomes a server
                        // exception.
                        keysAndValues.Add(key, value);
                    }
                }

                return keysAndValues;
            }
            catch (ArgumentException ex)
            {
                throw ConfigurationApiExceptionUtilities.CreateServerException(ex);
            }
            catch (System.Exception ex)
            {
                throw ConfigurationApiExceptionUtilities.HandleException(ex);
            }
        }

        /// <summary>
        /// Replaces fixed placeholders such as "{OemClientName}" with names from OemResources, one
        /// replacement after another. A null value is returned as null.
        /// </summary>
        public string InsertOemNames(string value)
        {
            string result = value;

            if (value != null)
            {
                value = value.Replace("{OemClientName}", OemResources.Instance.SmartClient.ClientName);
                value = value.Replace("{MatrixApplicationName}", OemResources.Instance.Manager.MatrixApplicationName);
                value = value.Replace("{SmartWall}", OemResources.Instance.VideoWall.ApplicationNameShort);
                value = value.Replace("{MobileClientNameShort}", OemResources.Instance.MobileServer.MobileClientNameShort);
                value = value.Replace("{WebClientNameShort}", OemResources.Instance.MobileServer.WebClientNameShort);
                result = value;
            }

            return result;
        }

        /// <summary>
        /// Maps query value prefixes to filter operators. The keys are compared case-sensitively,
        /// so "startswith:" is not recognised, and a value without a prefix means Equals.
        /// </summary>
        public static Dictionary<string, VideoOS.ConfigurationAPI.Operator> _opreratorToFilter =
            new Dictionary<string, Operator>
            {
                { "lt", Operator.LessThan },
                { "gt", Operator.GreaterThan },
                { "contains", Operator.Contains},
                { "startsWith", Operator.BeginsWith},
                { "notEquals", Operator.NotEquals}
            };
        /// <summary>
        /// Turns one query parameter into a property filter. For "name" = "startsWith:'Cam'", the
        /// prefix before the first colon selects BeginsWith, the quotes are removed to give "Cam",
        /// and the key becomes "Name".
        /// </summary>
        public VideoOS.ConfigurationAPI.PropertyFilter ConvertParamToFilter(KeyValuePair<string, string> parameter)
        {
            var op = Operator.Equals;
            var value = parameter.Value;
            // Only the first colon is examined, so any value that contains a colon must start with
            // a known prefix. An unquoted "10:30" fails because "10" is not a prefix, while
            // "lt:'10:30'" is accepted.
            var i = parameter.Value.IndexOf(":", StringComparison.Ordinal);
            if (i > -1)
            {
                var prefix = parameter.Value.Substring(0, i);
                value = parameter.Value.Substring(i + 1);
                if (_opreratorToFilter.ContainsKey(prefix))
                {
                    op = _opreratorToFilter[prefix];
                }
                else
                    throw new ArgumentException($"Unknown filter prefix");
            }

            if (value.Length < 1)
                throw new ArgumentException("Invalid filter value");

            // A quoted value needs at least one character between the quotes: "'a'" gives "a",
            // while "''" and "'abc" are rejected.
            if (value[0] == '\'')
            {
                // quotes not valid because must have content - "''"
                if (value.Length < 3)
                    throw new ArgumentException("Invalid filter value");

                // verify last character is quote as well 
                if (value[value.Length - 1] != '\'')
                    throw new ArgumentException("Invalid filter value");

                value = value.Substring(1, value.Length - 2);
            }

            // "displayName" maps to "Name"; any other key has its first letter upper-cased, so
            // "enabled" would become "Enabled".
            var camelCased = parameter.Key == "displayName" ? "Name" : $"{parameter.Key[0].ToString().ToUpper(CultureInfo.InvariantCulture)}{parameter.Key.Substring(1)}";
            return new VideoOS.ConfigurationAPI.PropertyFilter(camelCased, op, value);
        }

        /// <summary>
        /// In-memory paging: PageSize 0 returns every item. With PageSize 10, PageStart 1 and 15
        /// items, indexes 10 to 19 are tried and items 10 to 14 are returned.
        /// </summary>
        public ConfigurationItem[] Pagination(IRestApiRequestContext context, ConfigurationItem[] items)
        {
            if (context.RestApiRequestParameters.PageSize == 0)
            {
                return items;
            }

            var finalItems = new List<ConfigurationItem>();
            for (var i = context.RestApiRequestParameters.PageStart * context.RestApiRequestParameters.PageSize;
                 i <
                 (context.RestApiRequestParameters.PageStart + 1) * context.RestApiRequestParameters.PageSize;
                 i++)
            {
                if (i < items.Length)
                {
                    finalItems.Add(items[i]);
                }
            }

            return finalItems.ToArray();
        }

        /// <summary>
        /// Combines all query parameters except "enabled" into property filters for itemType. It
        /// also picks the enable filter: all items when Disabled is requested, otherwise only
        /// enabled ones, unless "enabled" overrides it.
        /// </summary>
        public ItemFilter ConstructItemFilter(IRestApiRequestContext context, string itemType)
        {
            var foundParams = new List<VideoOS.ConfigurationAPI.PropertyFilter>();
            var enableFilter = context.RestApiRequestParameters.Disabled ? EnableFilter.All : EnableFilter.Enabled;
            foreach (var p in context.RestApiRequestParameters.Parameters)
            {
                if (p.Key.Equals("enabled", StringComparison.OrdinalIgnoreCase))
                {
                    // The value must be quoted. "'false'" selects only disabled items and also
                    // sets Disabled on the request, so later readers of the request parameters see
                    // that flag.
                    if (p.Value.Equals("'false'", StringComparison.OrdinalIgnoreCase))
                    {
                        enableFilter = EnableFilter.Disabled;
                        context.RestApiRequestParameters.Disabled = true;
                    }
                    else if (!p.Value.Equals("'true'", StringComparison.OrdinalIgnoreCase))
                        throw new ArgumentException($"Invalid value for parameter: enabled");

                    continue;
                }

                foundParams.Add(ConvertParamToFilter(p));
            }

            return new ItemFilter(itemType, foundParams.ToArray(), enableFilter);
        }
    }
}
