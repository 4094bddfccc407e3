/*
 * Translates path-and-item style configuration calls into REST resource requests, and turns the
 * JSON replies back into ConfigurationItem, invoke and ValidateResult objects. Each operation
 * parses its path with ConfigurationItemPath, maps item types to resource names through
 * RestApiConvert, and sends the request through CallWithRetry. CallWithRetry creates the single
 * shared IRestApiClient on first use and, on a communication or disposal failure, reconnects and
 * tries once more. Folder items are built locally from item types or from the server's resource
 * list rather than fetched. The client reference, the login settings and one lock are shared by
 * all calls, and ApiCounters tallies requests by kind.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.Proxy.RestApi
{
    /// <summary>
    /// Implementation of IConfigurationClientDecorator based on RestApiClient. Allows for same ConfigAPI commands as command pattern, but will be translated into REST API.
    /// </summary>
    class RestApiClientDecorator : IConfigurationClientDecorator, IDisposable
    {
        /// <summary>
        /// Internal, mutable factory that Connect calls whenever a new client is needed. Replacing
        /// the delegate changes which IRestApiClient implementation every later connection uses.
        /// </summary>
        internal static Func<IRestApiClient> ConstructRestApiClient = () => new RestApiClient();
        /// <summary>
        /// Passed to every new client in Connect. UpdateLoginSettingsIfNoToken can replace it, but
        /// only while the current settings have no identity token cache.
        /// </summary>
        private LoginSettings _loginSettings;
        /// <summary>
        /// Shared connection, created lazily by Connect and cleared by CloseConnection or Dispose.
        /// While it is null, the next CallWithRetry reconnects.
        /// </summary>
        private IRestApiClient _client;
        /// <summary>
        /// Serializes creating, closing and replacing _client. Monitor locks are re-entrant, so the
        /// retry paths can call Connect and CloseConnection while already holding it.
        /// </summary>
        private readonly object _lockOpenCall = new object();
        /// <summary>
        /// Passed to each client's Initialize, and also turns on the extra path logging in
        /// InvokeMethod.
        /// </summary>
        private bool _debugLog;

        //RestApiClient'ish elements
        private const string DataEntry = "data";
        /// <summary>
        /// Top-level keys read from REST replies. Error details are read from the first entry of
        /// its "details" array.
        /// </summary>
        private const string ErrorEntry = "error";
        /// <summary>
        /// Present in invoke replies that describe the parameters still needed, which InvokeMethod
        /// turns into an InvokeInfo item.
        /// </summary>
        private const string ParamsEntry = "params";
        /// <summary>
        /// Present in invoke replies that carry an outcome. When it is present, InvokeMethod uses
        /// it and ignores params and error.
        /// </summary>
        private const string ResultEntry = "result";
        /// <summary>
        /// Child list returned for a single resource. GetChildItems turns each entry into a folder
        /// item.
        /// </summary>
        private const string ResourcesEntry = "resources";
        /// <summary>
        /// Task descriptions passed to RestApiConvert, which derives MethodIds from them.
        /// </summary>
        private const string TasksEntry = "tasks";
        /// <summary>
        /// List of items in collection replies, such as folder contents and translations.
        /// </summary>
        private const string ArrayEntry = "array";
        /// <summary>
        /// Per-item definitions. In folder listings they line up by position with the entries in
        /// the array entry.
        /// </summary>
        private const string DefinitionsEntry = "definitions";

        //ConfigApiClient'ish elements
        private const string ItemTypeInvokeResult = "InvokeResult";
        /// <summary>
        /// Item type of a reply that asks the caller for parameters before a method can run.
        /// </summary>
        private const string ItemTypeInvokeInfo = "InvokeInfo";

        /// <summary>
        /// Resource names that GetChildItems requests directly, without a parent resource and id,
        /// even when the folder's parent is not System.
        /// </summary>
        private static List<string> _folderOnRootElement = new List<string>
        {
            "userDefinedEvents",
            "analyticsEvents",
            "genericEvents"
        };

        /// <summary>
        /// Per-instance counts of reads, posts, patches and deletes, each incremented as the
        /// matching call is issued.
        /// </summary>
        internal ApiCounters ApiCounters = new ApiCounters();

        /// <summary>
        /// Constructor - Used by Factory.
        /// </summary>
        /// <param name="loginSettings"></param>
        /// <param name="debugLog"></param>
        internal RestApiClientDecorator(LoginSettings loginSettings, bool debugLog)
        {
            // A missing identity token cache is not rejected. It is only logged, with a stack
            // trace as an error entry, so the creating call site can be found.
            _loginSettings = loginSettings ?? throw new ArgumentNullException("loginSettings");
            _debugLog = debugLog;
            if (_loginSettings.IdentityTokenCache == null)
            {
                EnvironmentManager.Instance?.Log(true, "RestApiClientDecorator.ctor", "IdentityCache is null" + Environment.NewLine + Environment.StackTrace);
            }
            else
            {
                EnvironmentManager.Instance?.Log(false, "RestApiClientDecorator.ctor", "IdentityCache has value");
            }
        }

        #region Implementation of IConfigurationClientDecorator

        /// <summary>
        /// Deletes the item of the specified path.
        /// Throws Exception if not successful.
        /// </summary>
        /// <param name="path"></param>
        public void DeleteItem(string path)
        {
            throw new NotImplementedException("Method not implemented as it is not used or implemented server side");
        }

        /// <summary>
        /// Gets the child items of the specified path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public ConfigurationItem[] GetChildItems(string path)
        {
            // A non-folder FindSaveSearches path is swapped for its SaveSearchesFolder form first,
            // so it is listed like a folder.
            ConfigurationItemPath configPath = CheckSpecificPath(new ConfigurationItemPath(path));

            if (configPath.IsFolder)
            {
                // Folder paths carry the owning item's type and id. resourceName names the owner,
                // and resourceNameSkipFolder names the child collection.
                string resourceName = RestApiConvert.ConvertItemTypeToResource(configPath.ParentItemType);
                string resourceNameSkipFolder = RestApiConvert.ConvertItemTypeToResourceSkipFolder(configPath.ItemType);
                // The child item type drops the six-character "Folder" suffix, for example
                // "CameraFolder" gives "Camera". The folder type must therefore end with that
                // suffix.
                string itemType = configPath.ItemType.Substring(0, configPath.ItemType.Length - 6); // skip 'Folder' on end
                
                ApiCounters.GetItems++;
                JsonObject result;
                // Folders under System, and the event kinds in _folderOnRootElement, are listed as
                // top-level collections. Every other folder is listed beneath its owner's resource
                // and id.
                if (configPath.ParentItemType == "System" || FolderOnRootElement(resourceNameSkipFolder))
                {
                    result = CallWithRetry((client) => client.GetResources(resourceNameSkipFolder));
                }
                else
                {
                    result = CallWithRetry((client) => client.GetResources(resourceName, configPath.Id, resourceNameSkipFolder));
                }
                List<ConfigurationItem> outputItems = new List<ConfigurationItem>();
                JsonObject eArray = result.GetChild(ArrayEntry);
                if (eArray != null)
                {
                    JsonObject tasks = result.GetChild(TasksEntry);
                    JsonObject definitions = result.GetChild(DefinitionsEntry);
                    int index = 0;
                    // index walks in step with the array, so the nth item gets the nth definition.
                    // When the reply has no definitions, each item gets null.
                    foreach (JsonObject frame in eArray.GetChildren())
                    {
                        JsonObject definition = definitions?.GetChildAt(index++);
                        outputItems.Add(RestApiConvert.ConvertToConfigurationItem(frame, itemType, tasks, definition, false));
                    }
                }
                return outputItems.ToArray();
            }
            else
            {
                // A non-folder path is expected to name only an item type and id. One that also
                // has a parent type is rejected.
                if (!string.IsNullOrEmpty(configPath.ParentItemType))
                {
                    throw new NotImplementedException("RestAPI to ConfigAPI: 4 parameters should not happen");
                }

                string resourceName = RestApiConvert.ConvertItemTypeToResource(configPath.ItemType);
                // The sites resource is always addressed by the login's Guid, whatever id the path
                // holds.
                string id = resourceName == "sites" ? _loginSettings.Guid.ToString() : configPath.Id;
                JsonObject result = CallWithRetry((client) => client.GetSpecificResource(resourceName, id, true));
                ApiCounters.GetItem++;

                JsonObject resources = result.GetChild(ResourcesEntry);
                JsonObject tasks = result.GetChild(TasksEntry);
                List<ConfigurationItem> outputItems = new List<ConfigurationItem>();
                if (resources != null)
                {
                    // Each child resource becomes a folder item under the requested path, named by
                    // its displayName. All folders share the reply's tasks for their MethodIds.
                    foreach (JsonObject resource in resources.GetChildren())
                    {
                        string type = resource.GetString("type");
                        string name = resource.GetString("displayName");

                        try
                        {
                            outputItems.Add(ConstructFolder(configPath, RestApiConvert.ConvertResourceToItemType(type), name, tasks));
                        }
                        catch (ConfigApiRelated.ResourceNotFoundException)
                        {
                            // A resource type that RestApiConvert cannot map is logged and
                            // skipped, so one unknown type does not fail the whole listing.
                            EnvironmentManager.Instance?.Log(false, "RestAPIClientDecorator", "Resource type coming from server is not recognized: " + type);
                        }
                    }
                }
                return outputItems.ToArray();
            }
        }

        /// <summary>
        /// Gets an array of related and selected by filter child items.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="itemTypes"></param>
        /// <param name="filters"></param>
        /// <returns></returns>
        public ConfigurationItem[] GetChildItemsHierarchy(string path, string[] itemTypes, ItemFilter[] filters)
        {
            throw new NotImplementedException("Should be implemented via GraphQL support server side."); 
        }

        /// <summary>
        /// Gets an item from the configuration (including its properties).
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public ConfigurationItem GetItem(string path)
        {
            // When communication tracing is on, the request path is logged before the call and the
            // converted item after it.
            if (Factory.TraceCommunication)
            {
                Factory.LogBefore("GetItem", path);
            }

            ConfigurationItemPath configPath = new ConfigurationItemPath(path);

            JsonObject result = null;
            // A folder is built locally with no server call. Its display name comes from
            // GetFolderName, and it has no tasks, so it gets whatever MethodIds RestApiConvert
            // derives from null.
            if (configPath.IsFolder)
            {
                ConfigurationItemPath parentPath = new ConfigurationItemPath(path); // the configPath is on folder level
                string parentParentPath;
                if (parentPath.ParentItemType == "System")
                {
                    // A folder directly under System hangs from the root path "/". Any other
                    // folder's parent is rebuilt from the owner's item type and id.
                    parentParentPath = "/";
                }
                else
                {
                    parentParentPath = new ConfigurationItemPath(parentPath.ParentItemType, parentPath.Id).Path;
                }

                return ConstructFolder(new ConfigurationItemPath(parentParentPath), parentPath.ItemType, GetFolderName(parentPath.ItemType), null);
            }
            else
            {
                if (!string.IsNullOrEmpty(configPath.ParentItemType))
                {
                    // A non-folder path with a parent type cannot be mapped to a resource, so it
                    // is reported as not found.
                    throw new PathNotFoundDRARIVELException(configPath.Text);
                }
                string resourceName = RestApiConvert.ConvertItemTypeToResource(configPath.ItemType);
                string id = configPath.Id;
                // Unlike GetChildItems, the login Guid is used for sites only when the path has no
                // id of its own.
                if (string.IsNullOrEmpty(configPath.Id) && resourceName == "sites")
                {
                    id = _loginSettings.Guid.ToString();
                }
                result = CallWithRetry((client) => client.GetSpecificResource(resourceName, id, false));
            }
            ApiCounters.GetItem++;
            // Only the non-folder branch reaches this point, so result is set. The data entry is
            // converted together with the reply's tasks and definitions.
            var cfgResult = RestApiConvert.ConvertToConfigurationItem(result.GetChild(DataEntry), configPath.ItemType, result.GetChild(TasksEntry), result.GetChild(DefinitionsEntry), false);
            if (Factory.TraceCommunication)
            {
                Factory.LogAfter("GetItem", cfgResult);
            }
            return cfgResult;
        }

        /// <summary>
        /// Gets all child items below folder with the specified item type.
        /// Does not include properties.
        /// </summary>
        /// <param name="itemType"></param>
        /// <returns></returns>
        public ConfigurationItem[] GetItems(string itemType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the argument and result information for the specified method.
        /// </summary>
        /// <param name="methodId"></param>
        /// <returns></returns>
        public MethodInfo GetMethodInfo(string methodId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets all method ids.
        /// </summary>
        /// <returns></returns>
        public MethodInfo[] GetMethodInfos()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Get translations, if supported by platform.
        /// </summary>
        /// <param name="languageId"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetTranslations(string languageId)
        {
            // The language id is appended to the query as given, without encoding.
            string url = "translations?language=" + languageId;
            JsonObject result = CallWithRetry((client) => client.GetResourcesUrl(url));
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            JsonObject eArray = result.GetChild(ArrayEntry);
            if (eArray != null)
            {
                foreach (JsonObject frame in eArray.GetChildren())
                {
                    string tId = frame.GetString("id");
                    string tText = frame.GetString("text");
                    // Dictionary.Add throws if the reply repeats an id. An entry without an id
                    // fails with a null key.
                    dictionary.Add(tId, tText);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Returns true if the specified item has any child items.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool HasChildItems(string path)
        {
            throw new NotImplementedException("Not implemented server side");
        }

        /// <summary>
        /// Invokes a method (execute a command).
        /// </summary>
        /// <param name="item"></param>
        /// <param name="methodId"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public ConfigurationItem InvokeMethod(ConfigurationItem item, string methodId)
        {
            // True for a remove method called without an ItemSelection property. Such calls skip
            // the delete branch and are posted like any other method.
            var identicalCheckAndExtraction = RestApiConvert.IsRemoveMethod(methodId) && item.Properties?.FirstOrDefault(p => p.Key == "ItemSelection") == null;
            bool removeNominated = identicalCheckAndExtraction;
            ConfigurationItemPath path = new ConfigurationItemPath(item.Path);
            // Delete branch: a remove method on a non-folder item whose ItemSelection names the
            // path of the item to delete.
            if (RestApiConvert.IsRemoveMethod(methodId) && !removeNominated && !path.IsFolder)
            {
                string resourceName;
                string id;
                var modifierProperty = item.Properties?.FirstOrDefault(p => p.Key == "ItemSelection");
                if (modifierProperty == null)
                {
                    return ConstructRemoveItemSelection(item, methodId);
                }
                else
                {
                    var itemSelectionPath = modifierProperty.Value;
                    if (string.IsNullOrEmpty(itemSelectionPath))
                    {
                        throw new ArgumentException($"ItemSelection is not filled - unable to remove item for ItemType:{item.ItemType}");
                    }
                    // The resource name and id are taken from the selected path, not from the
                    // item's own path.
                    ConvertPathToResource(itemSelectionPath, out resourceName, out id);
                }
                ApiCounters.Delete++;
                JsonObject response = CallWithRetry((client) => client.Delete(resourceName, id));

                // An error entry in the delete reply becomes a not-found exception. A State entry
                // is passed through into the result, and no reply at all counts as Success.
                if (response != null)
                {
                    JsonObject error = response.GetChild(ErrorEntry);
                    JsonObject state = response.GetChild("State");
                    if (error != null)
                    {
                        throw new PathNotFoundDRARIVELException();
                    }
                    else if (state != null)
                    {
                        return CreateInvokeResult(item.Path, item.ParentPath, displayName: "Result", invokeInfoState: state.Value);
                    }
                }
                return CreateInvokeResult(item.Path, item.ParentPath, displayName: "Result");
            }
            else
            {
                // The folder suffix is removed before IsAddMethod decides whether this is an add
                // call. For add calls the method id is sent as an empty string instead of
                // methodId.
                string trimedFolderType = RestApiConvert.TrimFolder(path.ItemType);
                bool provideMethodId = !RestApiConvert.IsAddMethod(trimedFolderType, methodId);
                ApiCounters.Post++;

                // For dummy calls to InvokeMethod with ItemCategory = 'Invoke' - just pass item along without server call and return it, - this is how the Configuration API deals with Invokes.
                if (item.ItemType == ItemTypeInvokeResult)
                {
                    return item;
                }
                // DRARIVELItem items, and InvokeInfo items for AddDRARIVELItem, are serialized with
                // skipNVagument set to true.
                bool skipNVagument = item.ItemType == "DRARIVELItem" || (item.ItemType == ItemTypeInvokeInfo && methodId == "AddDRARIVELItem");
                // Invoke-info items are serialized with the third flag set. Regular items are
                // serialized without it.
                string json = RestApiConvert.ConvertConfigurationItemToJson(item, false, item.ItemType == ItemTypeInvokeInfo, skipNVagument);

                string resourceName;
                string idInUrl;
                ConvertPathToResource(item.Path, out resourceName, out idInUrl);

                int httpStatus = 0;

                if (_debugLog)
                {
                    EnvironmentManager.Instance?.Log(false, "RestAPI:InvokeMethod", "ParentPath:" + item.ParentPath + ", Path:" + item.Path);
                }
                JsonObject rawAnswer;
                // Inside a non-System owner, a folder-level call is posted beneath the owner's
                // resource and id. Everything else, including folders under System, is posted
                // directly to the resource from the item's path.
                if (path.ParentItemType != "System" && path.IsFolder)
                {
                    string parentResourceName = RestApiConvert.ConvertItemTypeToResource(path.ParentItemType);
                    // The out parameter cannot be assigned inside a lambda, so httpStatus is
                    // captured as a local and written by whichever Post call succeeds. It stays 0
                    // if Post never sets it.
                    rawAnswer = CallWithRetry((client) => client.Post(parentResourceName, path.Id, resourceName, null, provideMethodId ? methodId : "", json, out httpStatus));
                }
                else
                {
                    rawAnswer = CallWithRetry((client) => client.Post(resourceName, idInUrl, provideMethodId ? methodId : "", json, out httpStatus));
                }

                JsonObject parametersEntry = rawAnswer.GetChild(ParamsEntry);
                JsonObject resultEntry = rawAnswer.GetChild(ResultEntry);
                JsonObject errorEntry = rawAnswer.GetChild(ErrorEntry);
                JsonObject definitionsEntry = rawAnswer.GetChild(DefinitionsEntry);

                ConfigurationItem invokeResult = null;

                List<Property> errorProperties = new List<Property>();
                // Only the first error detail is used. When it names a property, the message is
                // prefixed with it, for example "Name: is required".
                if (errorEntry != null)
                {
                    JsonObject detailsEntry = errorEntry.GetChild("details");
                    JsonObject firstDetailEntry = detailsEntry.GetChildAt(0);
                    string errorText = firstDetailEntry.GetString("errorText");
                    string errorTextId = firstDetailEntry.GetString("errorTextId");
                    string errorProperty = firstDetailEntry.GetString("property");
                    string errorMessage = string.IsNullOrEmpty(errorProperty) ? errorText : $"{errorProperty}: {errorText}";

                    errorProperties.Add(new Property { Key = "State", Value = "Error" });
                    errorProperties.Add(new Property { Key = "ErrorText", Value = errorMessage });
                    if (errorTextId != null)
                    {
                        errorProperties.Add(new Property { Key = "ErrorCode", Value = errorTextId });
                    }

                    // A 403 status turns the error into a NotAuthorized exception. Any other error
                    // status is returned as data in the State, ErrorText and ErrorCode properties.
                    if (httpStatus == 403)
                    {
                        throw new NotAuthorizedDRARIVELException(errorText);
                    }

                }
                
                if (resultEntry != null) // if result we take that - and ignore any error and params
                {
                    invokeResult = RestApiConvert.ConvertToConfigurationItem(resultEntry, item.ItemType, null, definitionsEntry, true);
                    // The server may report the path of a created item in a "Path" property.
                    // Without one, the result keeps the invoked item's path.
                    Property lookForPath = invokeResult.Properties.FirstOrDefault(p => p.Key == "Path");
                    invokeResult.Path = lookForPath?.Value ?? item.Path;
                    invokeResult.ParentPath = item.ParentPath;
                    // LprMatchList results are typed as InvokeInfo, so the caller is asked for
                    // input again. All other results are final InvokeResult items.
                    invokeResult.ItemType = IsLprMatchList(item.ItemType) ? ItemTypeInvokeInfo : ItemTypeInvokeResult;
                    return invokeResult;
                }
                else if (parametersEntry != null) // if params then that is the information about the invokeInfo
                {
                    invokeResult = RestApiConvert.ConvertToConfigurationItem(parametersEntry, item.ItemType, null, definitionsEntry, true);
                    invokeResult.Path = item.Path;
                    invokeResult.ParentPath = item.ParentPath;
                    invokeResult.ItemType = ItemTypeInvokeInfo;

                    // Any error properties collected above are appended, so a rejected attempt
                    // comes back as the same parameter form with State and ErrorText added. The
                    // form offers only the method just called.
                    List<Property> lpo = new List<Property>(invokeResult.Properties);
                    lpo.AddRange(errorProperties);
                    invokeResult.Properties = lpo.ToArray();
                    invokeResult.MethodIds = new[] { methodId };
                }
                if (invokeResult == null)
                {
                    // Reached when the reply has neither result nor params. It reports an Error
                    // state and carries the collected error properties, if any.
                    invokeResult = CreateInvokeResult(item.Path, item.ParentPath, displayName: "Result", invokeInfoState: "Error", resultProperties: errorProperties.ToArray());
                }
                return invokeResult;
            }
        }

        /// <summary>
        /// Searches for items using the specified filter.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="maxResults">Max number of items to return.</param>
        /// <returns></returns>
        public ConfigurationItem[] QueryItems(ItemFilter filter, int maxResults)
        {
            throw new NotImplementedException("Should be implemented with GraphQL server side");
        }

        /// <summary>
        /// Updates the specified item.
        /// Throws PathNotFoundException if the path has been deleted
        /// </summary>
        /// <param name="item"></param>
        /// <returns>validateResult - if any updates has occured on the server</returns>
        public ValidateResult SetItem(ConfigurationItem item)
        {
            // Checked with an ordinal comparison of the type name. No request is made for folders.
            if (item.ItemType.EndsWith("Folder", StringComparison.Ordinal))
            {
                throw new ArgumentException("Folders cannot be updated", "item");
            }
            string json = RestApiConvert.ConvertConfigurationItemToJson(item, false, true, false);
            ConfigurationItemPath parentConfigApiPath = new ConfigurationItemPath(item.ParentPath);
            string resourceName;
            string id;
            // The item overload prefers an "Id" property over the id in the path.
            ConvertPathToResource(item, out resourceName, out id);

            ApiCounters.Patch++;
            JsonObject result;
            // DRARIVELItem items are replaced as a whole with Put. All other items are partially
            // updated with Patch.
            if (item.ItemType == "DRARIVELItem")
            {
                result = CallWithRetry((client) => client.Put(resourceName, id, json));
            }
            else
            {
                // most Patch calls need parent information added
                if (RequireParentPath(resourceName))
                {
                    string parentResourceName = RestApiConvert.ConvertItemTypeToResource(parentConfigApiPath.ParentItemType);
                    result = CallWithRetry((client) => client.Patch(parentResourceName, parentConfigApiPath.Id, resourceName, id, json));
                }
                else
                {
                    result = CallWithRetry((client) => client.Patch(resourceName, id, json));
                }
            }

            if (result != null)
            {
                // A reply without an error entry counts as valid. The data entry, when present,
                // becomes the updated item in the result, and only the first error detail is
                // reported.
                JsonObject data = result.GetChild(DataEntry);
                JsonObject errorDetails = result.GetChild(ErrorEntry);

                ConfigurationItem newItem = data != null ? RestApiConvert.ConvertToConfigurationItem(data, item.ItemType, null, null, false) : null;
                return CreateValidateResult(errorDetails == null, newItem, errorDetails?.GetChild("details"));
            }
            // Reached only when the client returns no reply object at all.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Validates the specified item. The Item returned may be a new Item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public ValidateResult ValidateItem(ConfigurationItem item)
        {
            // Makes no server call. The same item is always reported as valid and returned
            // unchanged.
            return CreateValidateResult(true, item);
        }
        #endregion

        /// <summary>
        /// Wraps the outcome as a ValidateResult. At most one ErrorResult is produced, taken from
        /// index 0 of the details array, and none when that array is missing or empty.
        /// </summary>
        private static ValidateResult CreateValidateResult(bool isOk, ConfigurationItem item = null, JsonObject detailArray = null)
        {
            List<ErrorResult> eal = new List<ErrorResult>();
            if (detailArray != null)
            {
                JsonObject detail = detailArray.GetChildAt(0);
                if (detail != null)
                {
                    eal.Add(new ErrorResult { ErrorText = detail.GetString("errorText"), ErrorProperty = detail.GetString("property"), ErrorTextId = detail.GetString("errorTextId") });
                }
            }
            return new ValidateResult
            {
                ValidatedOk = isOk,
                ResultItem = item,
                ErrorResults = eal.ToArray()
            };
        }

        /// <summary>
        /// An item with an "Id" property uses that value as the id, otherwise the id from its path.
        /// An empty item type falls back to "System" before mapping to a resource name. Properties
        /// must not be null.
        /// </summary>
        private static void ConvertPathToResource(ConfigurationItem item, out string resourceName, out string id)
        {
            ConfigurationItemPath path = new ConfigurationItemPath(item.Path);
            id = item.Properties.FirstOrDefault(p => p.Key == "Id")?.Value;
            if (id == null)
            {
                id = path.Id;
            }
            string itemType = !string.IsNullOrEmpty(path.ItemType) ? path.ItemType : "System";
            resourceName = RestApiConvert.ConvertItemTypeToResource(itemType);
        }

        /// <summary>
        /// Same mapping using only the path. An empty item type is treated as "System".
        /// </summary>
        private static void ConvertPathToResource(string path, out string resourceName, out string id)
        {
            ConfigurationItemPath configPath = new ConfigurationItemPath(path);
            id = configPath.Id;
            string itemType = !string.IsNullOrEmpty(configPath.ItemType) ? configPath.ItemType : "System";
            resourceName = RestApiConvert.ConvertItemTypeToResource(itemType);
        }

        private static ConfigurationItemPath CheckSpecificPath(ConfigurationItemPath path)
        {
            // Only a non-folder FindSaveSearches path is redirected. It is rebuilt under the same
            // path as a SaveSearchesFolder, and every other path is returned as is.
            if (!path.IsFolder && path.ItemType == "FindSaveSearches")
            {
                return new ConfigurationItemPath(path, "SaveSearchesFolder");
            }
            else
            {
                return path;
            }
        }

        /// <summary>
        /// Runs one client call with at most one retry. FaultException is caught first because it
        /// derives from CommunicationException and must not trigger a reconnect.
        /// </summary>
        private TResult CallWithRetry<TResult>(Func<IRestApiClient, TResult> call)
        {
            TResult result;
            try
            {
                // This unlocked check is only a shortcut. Connect checks again under the lock, so
                // concurrent first calls still create one client.
                if (_client == null)
                {
                    Connect();
                }
                result = call(_client);
            }
            catch (FaultException)
            {
                throw; // pass on
            }
            catch (CommunicationException ex)
            {
                lock (_lockOpenCall)
                {
                    // An HTTP 401 is not retried, because reconnecting with the same login
                    // settings would fail the same way. The connection is closed and the exception
                    // rethrown.
                    if (IsUnauthorizedLogin(ex))
                    {
                        CloseConnection();
                        throw;
                    }
                    else
                    {
                        // Any other communication failure closes and reopens the client, then
                        // repeats the call once inside the lock. A second failure propagates to
                        // the caller.
                        CloseConnection();
                        Connect();
                        result = call(_client);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // The client was disposed under this call, for instance by CloseConnection, so a
                // fresh one is created and the call is repeated once.
                lock (_lockOpenCall)
                {
                    CloseConnection();
                    Connect();
                    result = call(_client);
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the login settings and creates a new rest api client if this RestApiClientDecorator does not have an IdentityToken
        /// - but this one has.
        /// </summary>
        /// <param name="loginSettings"></param>
        public void UpdateLoginSettingsIfNoToken(LoginSettings loginSettings)
        {
            // Only a decorator without a token cache takes new settings, and only when given a
            // different settings object. Settings that already carry a cache are never replaced.
            if (_loginSettings.IdentityTokenCache == null && _loginSettings != loginSettings)
            {
                EnvironmentManager.Instance?.Log(false, "UpdateLoginSettingsIfNoToken", "Updating LoginSettings with new version");
                if (loginSettings.IdentityTokenCache == null)
                {
                    EnvironmentManager.Instance?.Log(true, "UpdateLoginSettingsIfNoToken", "LoginSettings.IdentityCache is null" + Environment.NewLine + Environment.StackTrace);
                }
                _loginSettings = loginSettings;
                // An existing client is re-initialized in place. If there is no client yet, the
                // next Connect picks up the new settings.
                _client?.Initialize(_loginSettings, _debugLog);
            }
        }

        private void Connect()
        {
            lock (_lockOpenCall)
            {
                if (_client == null)
                {
                    // The new client is fully initialized before it is stored in _client, so code
                    // reading _client outside the lock never sees a half-set client.
                    IRestApiClient newClient = ConstructRestApiClient();
                    newClient.Initialize(_loginSettings, _debugLog);
                    _client = newClient;
                }
            }
        }

        public void CloseConnection()
        {
            lock (_lockOpenCall)
            {
                if (_client != null)
                {
                    // _client is set to null after disposal so that the next CallWithRetry
                    // reconnects instead of using the disposed client.
                    _client.Dispose();
                    _client = null;
                }
            }
        }

        #region IDisposable member

        /// <summary>
        /// Call to release resource.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (disposing && _client != null)
            {
                // Unlike CloseConnection this runs without the lock. Setting _client to null means
                // a second Dispose does nothing.
                _client.Dispose();
                _client = null;
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Builds an InvokeInfo form with a single empty ItemSelection property of type Path. It
        /// offers only the given method, so the caller can pick the item to remove and invoke
        /// again.
        /// </summary>
        private static ConfigurationItem ConstructRemoveItemSelection(ConfigurationItem resourceOwner, string methodId)
        {
            List<Property> lpoa = new List<Property>();
            lpoa.Add(new Property
            {
                Key = "ItemSelection",
                Value = "",
                ValueType = "Path",
                ValueTypeInfos = Array.Empty<ValueTypeInfo>()
            });
            ConfigurationItem response = new ConfigurationItem
            {
                ItemType = ItemTypeInvokeInfo,
                DisplayName = "Remove ",
                SortKey = 1,
                UIHint = "None",
                ChildrenFilled = true,
                EnableProperty = null,
                ItemCategory = "Item",
                MethodIds = new[] { methodId },
                Path = resourceOwner.Path,
                ParentPath = resourceOwner.ParentPath,
                Properties = lpoa.ToArray()
            };
            return response;
        }

        private static bool IsUnauthorizedLogin(CommunicationException ex)
        {
            // The HTTP status is looked for two InnerException levels down. Any other exception
            // shape counts as not unauthorized.
            if (ex?.InnerException?.InnerException is WebException web)
            {
                HttpWebResponse response = web.Response as HttpWebResponse;
                return response?.StatusCode == System.Net.HttpStatusCode.Unauthorized;
            }
            return false;
        }

        private static ConfigurationItem ConstructFolder(ConfigurationItemPath parentPath, string itemType, string name, JsonObject tasks)
        {
            // The ItemType always ends in "Folder", for example "Camera" gives "CameraFolder". The
            // path is built from the type exactly as passed in.
            string itemTypeInQuestion = itemType.EndsWith("Folder", StringComparison.Ordinal) ? itemType : itemType + "Folder";
            string[] methodIds = RestApiConvert.TasksToMethodIds(tasks);
            ConfigurationItem folderItem = new ConfigurationItem
            {
                Path = new ConfigurationItemPath(parentPath, itemType).Path,
                ParentPath = parentPath.Path,
                ItemType = itemTypeInQuestion,
                DisplayName = name,
                ChildrenFilled = false,
                EnableProperty = null,
                ItemCategory = "Group",
                Properties = new Property[0],
                MethodIds = methodIds
            };
            return folderItem;
        }

        private static bool RequireParentPath(string resourceName)
        {
            // Resource names whose Patch must include the owning resource and id. "ptzPresets" is
            // the only entry.
            List<String> needParentPath = new List<string>
            {
                "ptzPresets"
            };
            return needParentPath.Contains(resourceName);
        }

        private static bool FolderOnRootElement(string resourceName)
        {
            return _folderOnRootElement.Contains(resourceName);
        }

        private static bool IsLprMatchList(string itemType)
        {
            return itemType == "LprMatchList";
        }

        private static string GetFolderName(string itemType)
        {
            // "Hardware" is returned unchanged. Other types are split at capitals and pluralized,
            // for example "CameraGroup" becomes "Camera group" and then "Camera groups", while
            // "Address" stays as it is because it already ends in "s". The trimmed type must not
            // be empty, because its first character is read directly.
            string trimmedFolderType = RestApiConvert.TrimFolder(itemType);
            if (trimmedFolderType == "Hardware")
            {
                return trimmedFolderType;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(trimmedFolderType[0]);
            for (int i = 1; i < trimmedFolderType.Length; i++)
            {
                char c = trimmedFolderType[i];
                if (c >= 'A' && c <= 'Z')
                {
                    sb.Append(" ");
                    sb.Append(char.ToLowerInvariant(c));
                }
                else
                {
                    sb.Append(c);
                }
            }

            string displayName = sb.ToString();
            if (!displayName.EndsWith("s", StringComparison.Ordinal))
            {
                displayName = displayName + "s";
            }
            return displayName;
        }

        /// <summary>
        /// Builds a result item with no methods. The given properties come first, then the State
        /// property, then a Path property when resultPath is set.
        /// </summary>
        private static ConfigurationItem CreateInvokeResult(string path, string parentPath, string resultPath = null, string displayName = "Result", string invokeInfoState = "Success", params Property[] resultProperties)
        {
            ConfigurationItem result = new ConfigurationItem
            {
                ItemType = ItemTypeInvokeResult,
                DisplayName = displayName,
                UIHint = "None",
                ItemCategory = "Item",
                ParentPath = parentPath,
                Path = path,
                MethodIds = Array.Empty<string>()
            };
            var properties = new List<Property>();
            if (resultProperties != null)
            {
                properties.AddRange(resultProperties);
            }
            properties.Add(new Property { Key = "State", Value = invokeInfoState });
            if (resultPath != null)
            {
                properties.Add(new Property { Key = "Path", Value = resultPath });
            }
            result.Properties = properties.ToArray();
            return result;
        }
        #endregion
    }
}
