using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// This class implements the functionality needed for the ConfigurationAPISubController. It is meant to 
    /// be used as a way to split the Controllers into smaller classes, but keeping the functionallity the same.
    /// </summary>
    internal class ConfigurationApiSubController : ISubController
    {
        /// <summary>
        /// An entry defining the resource.
        /// </summary>
        public ResourceEntry ResourceEntry { get; set; }
        /// <summary>
        /// Static dictionary containing non restoring properties for given item type.
        /// </summary>
        private static readonly Dictionary<string, HashSet<string>> NoRestoreProperties = new Dictionary<string, HashSet<string>>
        {
            { "ViewGroup", new HashSet<string> { "ViewGroupDataXml" }},
        };
        /// <summary>
        /// Static HashSet containing child item types without root support.
        /// </summary>
        private static readonly HashSet<string> ChildItemTypesWithoutRootSupport = new HashSet<string>
        {
            "PtzPreset",
            "HardwareDriver",
        };
        /// <summary>
        /// Property containing default name conversion.
        /// </summary>
        internal INameConvert NameConvert { get; set; } = new NameConvert();

        /// <summary>
        /// DRARIVELItem properties that a PUT never strips. A settable DRARIVELItem property outside this set
        /// and not sent in the body is removed before update, instead of failing the request as it
        /// would for other item types.
        /// </summary>
        private readonly HashSet<string> _mustHaveDRARIVELItemProperties = new HashSet<string>
        {
            "Name",
            "Id",
            "GisPoint",
            "__Encrypt",
            "Enabled",
            "LastModified"
        };
        /// <summary>
        /// Property containing default configuration api.
        /// </summary>
        internal IConfigurationApiManager ConfigurationApiManager { get; set; } = new ConfigurationApiManager();
        /// <summary>
        /// Serializer factory property.
        /// </summary>
        public IRestSerializerFactory SerializerFactory { get; set; } = new RestSerializerFactory();
        /// <summary>
        /// Empty constructor.
        /// </summary>
        internal ConfigurationApiSubController()
        {
        }
        /// <summary>
        /// Constructor that sets resource.
        /// </summary>
        /// <param name="resource"></param>
        internal ConfigurationApiSubController(ResourceEntry resource)
        {
            ResourceEntry = resource;
        }
        /// <summary>
        /// Get array of child items.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="resourceNamePlural"></param>
        /// <param name="id"></param>
        /// <param name="childResourceNamePlural"></param>
        /// <returns></returns>
        public string GetArrayOfChildItems(IRestApiRequestContext context, string resourceNamePlural, string id, string childResourceNamePlural)
        {
            var childResource = NameConvert.GetResourcePlural(childResourceNamePlural);
            var resource = NameConvert.GetResourcePlural(resourceNamePlural);
            var itemTypeFolder = childResource.ItemTypeFolder;
            var items = ConfigurationApiManager.LookupChildArray(context, resource.ItemType, id, itemTypeFolder);
            // The raw child array is kept in the session so that GetChildItemsDefinitions can read
            // it later in the same request. The disabled filter below applies only to the JSON, so
            // the stored array still holds every item.
            context.RestApiRequestParameters.SessionData = items;

            StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture);

            using (JsonTextWriter jsonTextWriter = new JsonTextWriter(stringWriter))
            {
                jsonTextWriter.Formatting = Formatting.None;
                jsonTextWriter.WriteStartArray();

                for (int i = 0; i < items.Length; i++)
                {
                    // Items whose enable property is off are left out unless the request asks for
                    // disabled items. Items with no enable property are always listed.
                    if (items[i].EnableProperty == null || items[i].EnableProperty.Enabled || context.RestApiRequestParameters.Disabled)
                    {
                        var ser = new ConfigurationItemSerializer(items[i]);
                        ser.WriteTo(jsonTextWriter, context.RestApiRequestParameters);
                    }
                }
                jsonTextWriter.WriteEndArray();
                jsonTextWriter.Flush();
            }
            return stringWriter.ToString();
        }

        /// <summary>
        /// Get count of child items.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="resourceNamePlural"></param>
        /// <param name="id"></param>
        /// <param name="childResourceNamePlural"></param>
        /// <returns></returns>
        public int GetCountOfChildItems(IRestApiRequestContext context, string resourceNamePlural, string id, string childResourceNamePlural)
        {
            var childResource = NameConvert.GetResourcePlural(childResourceNamePlural);
            var resource = NameConvert.GetResourcePlural(resourceNamePlural);
            var itemTypeFolder = childResource.ItemTypeFolder;
            var items = ConfigurationApiManager.LookupChildArray(context, resource.ItemType, id, itemTypeFolder);
            // The count includes disabled children, while GetArrayOfChildItems hides them by
            // default, so the two can differ.
            return items.Length;
        }

        /// <summary>
        /// Gets array of items.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <returns></returns>
        public string GetArrayOfItems(IRestApiRequestContext context)
        {
            var itemType = ResourceEntry.ItemType;
            // Types without a root folder can only be listed under a parent path. The error
            // message suggests the parent prefix to use.
            if (!NameConvert.SupportRootFolder(itemType))
            {
                throw new PathInvalidException(string.Format(CultureInfo.InvariantCulture, "Incorrect use of listing objects, please use specific {0} path as prefix like: {0}/specific-id/{1}", NameConvert.SupportRootFolderSuggest(itemType), ResourceEntry.ResourceNamePlural));
            }
            var items = ConfigurationApiManager.LookupArray(context, itemType);

            StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture);

            using (JsonTextWriter jsonTextWriter = new JsonTextWriter(stringWriter))
            {
                jsonTextWriter.Formatting = Formatting.None;
                jsonTextWriter.WriteStartArray();


                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].EnableProperty == null || items[i].EnableProperty.Enabled || context.RestApiRequestParameters.Disabled)
                    {
                        var ser = new ConfigurationItemSerializer(items[i]);
                        ser.WriteTo(jsonTextWriter, context.RestApiRequestParameters);
                    }
                }

                jsonTextWriter.WriteEndArray();
                jsonTextWriter.Flush();
            }

            return stringWriter.ToString();
        }

        /// <summary>
        /// Gets count of items.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <returns></returns>
        public int GetCountOfItems(IRestApiRequestContext context)
        {
            var itemType = ResourceEntry.ItemType;
            if (!NameConvert.SupportRootFolder(itemType))
            {
                throw new PathInvalidException(string.Format(CultureInfo.InvariantCulture, "Incorrect use of listing objects, please use specific {0} path as prefix like: {0}/specific-id/{1}", NameConvert.SupportRootFolderSuggest(itemType), ResourceEntry.ResourceNamePlural));
            }
            // This count comes straight from the manager and applies no enabled filter, unlike
            // GetArrayOfItems.
            return ConfigurationApiManager.LookupItemCount(context, itemType);
        }
        /// <summary>
        /// Gets child resources.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <returns></returns>
        public string GetChildResources(IRestApiRequestContext context)
        {
            // This depends on LoadSpecificItem or LoadSpecificChildItem having stored a
            // ConfigurationItemSerializer in the session first.
            var ser = context.RestApiRequestParameters.SessionData as ConfigurationItemSerializer;

            try
            {
                var childItemTypes = ConfigurationApiManager.LookupChildItemTypes(context, ser.Path);
                return ser.Resources(context, childItemTypes);
            }
            catch (NotSupportedException)
            {
                // A type that does not support child lookup is reported with an empty child
                // resource list instead of an error.
                return ser.Resources(context, new ConfigurationItem[0]);
            }
        }
        /// <summary>
        /// Gets defintions.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <returns></returns>
        public string GetDefinitions(IRestApiRequestContext context)
        {
            return (context.RestApiRequestParameters.SessionData as ConfigurationItemSerializer).Definitions(context, null);
        }
        /// <summary>
        /// Gets child items definitions.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <returns></returns>
        public string GetChildItemsDefinitions(IRestApiRequestContext context)
        {
            var def = "";

            var jsonBuilder = new JsonBuilder(true);
            // This depends on GetArrayOfChildItems having stored the child array in the session.
            // Definitions are built for every child, disabled ones included.
            var items = (context.RestApiRequestParameters.SessionData as ConfigurationItem[]);
            for (int i = 0; i < items.Length; i++)
            {
                IConfigurationItemSerializer serializer = SerializerFactory.GetRestSerializer(items[i]);
                jsonBuilder.AppendElement(serializer.Definitions(context, null));
            }
            def = jsonBuilder.ToJson();

            return def;
        }

        /// <summary>
        /// Deletes item.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="pathId"></param>
        /// <returns></returns>
        public string Delete(IRestApiRequestContext context, string pathId)
        {
            var itemType = NameConvert.ResourcePluralToItemType(ResourceEntry.ResourceNamePlural);
            var path = string.IsNullOrEmpty(itemType) ? ConfigurationItemPath.CreateSystemPath() : ConfigurationItemPath.CreateItemPath(itemType, pathId);
            var item = this.ConfigurationApiManager.GetItem(context, path);

            ConfigurationItem resultItem;
            // An item that exposes its own remove method is deleted directly. Otherwise the delete
            // is issued on its parent, which needs a non-empty ParentPath.
            if (NameConvert.GetRemoveMethodId(item.MethodIds, path.ItemType) != null)
            {
                // Can Remove on self 
                resultItem = this.ConfigurationApiManager.Delete(context, item, path);
            }
            else
            {
                // Need Parent
                var parentPath = string.IsNullOrEmpty(item.ParentPath) ? null : ConfigurationItemPath.CreatePath(item.ParentPath);
                var parentItem = this.ConfigurationApiManager.GetItem(context, parentPath);
                resultItem = this.ConfigurationApiManager.Delete(context, parentItem, path);
            }

            var ser = SerializerFactory.GetRestSerializer(resultItem);
            // Getting an InvokeInfo back means the delete wants more input instead of completing.
            // It is always reported as an invalid property, never as success.
            if (resultItem.ItemType == "InvokeInfo")
            {
                if (resultItem.Properties.Any(p => p.Key == "UserAccept"))
                {
                    // We get the UserAccept parameter - mandatory one
                    // Just a bit nice to remove it from the output
                    resultItem.Properties = resultItem.Properties.Where(p => p.Key != "UserAccept").ToArray();
                    var serialize = ser.Serialize(context.RestApiRequestParameters);
                    throw new PropertyInvalidException(NameConvert.PropertyKeyToField(path.ItemType, "UserAccept") + " property must be provided in the query." + System.Environment.NewLine + serialize);
                }
                throw new PropertyInvalidException(ser.Serialize(context.RestApiRequestParameters));
            }

            return ser.Serialize(context.RestApiRequestParameters);
        }

        /// <summary>
        /// Deletes child item.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="parentResourceNamePlural"></param>
        /// <param name="id"></param>
        /// <param name="childId"></param>
        /// <returns></returns>
        public virtual string Delete(IRestApiRequestContext context, string parentResourceNamePlural, string id, string childId)
        {
            var path = ConfigurationItemPath.CreateFolderPath(NameConvert.GetResourcePlural(parentResourceNamePlural).ItemType, id, ResourceEntry.ItemTypeFolder);
            var item = this.ConfigurationApiManager.GetItem(context, path);

            if (item == null)
            {
                // A missing parent folder is reported as an invalid path before any delete is
                // attempted.
                throw new PathInvalidException();
            }

            // Try delete specific item
            var childPath = ConfigurationItemPath.CreateItemPath(ResourceEntry.ItemType, childId);
            var removedItem = this.ConfigurationApiManager.Delete(context, item, childPath);
            return SerializerFactory.GetRestSerializer(removedItem).Serialize(context.RestApiRequestParameters);
        }

        /// <summary>
        /// Method which handles the patch request.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="elementList">Input data received by the HttpRequest.</param>
        /// <param name="jb">Output data which is to be sent as part of the HttpResponse in case of error.</param>
        /// <param name="id">id of item to modify.</param>
        /// <returns>Result for the Http-request.</returns>
        public HttpStatusCode Patch(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id)
        {
            var itemType = this.NameConvert.ResourcePluralToItemType(ResourceEntry.ResourceNamePlural);
            var path = string.IsNullOrEmpty(itemType) ? ConfigurationItemPath.CreateSystemPath() : ConfigurationItemPath.CreateItemPath(itemType, id);
            var item = this.ConfigurationApiManager.GetItem(context, path);
            // The listed properties are removed from the loaded item before the body is applied,
            // so their current values are not sent back on update. For ViewGroup, ViewGroupDataXml
            // is left out unless the body supplies it.
            if (NoRestoreProperties.TryGetValue(item.ItemType, out var noRestoreProperties))
            {
                // Exclude special no restore properties
                item.Properties = item.Properties.Where(p => !noRestoreProperties.Contains(p.Key)).ToArray();
            }
            PropertyHelper.UpdateProperties(item, elementList);
            return JsonUtilities.ConvertValidateResult(this.ConfigurationApiManager.Update(context, item), itemType, jb, context.RestApiRequestParameters);
        }

        /// <summary>
        /// Method which handles the patch request for child item.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="elementList">Input data received by the HttpRequest.</param>
        /// <param name="jb">Output data which is to be sent as part of the HttpResponse in case of error.</param>
        /// <param name="parentResourceNamePlural">parent resource name.</param>
        /// <param name="id">id of item to modify.</param>
        /// <param name="childId">id of child item to modify.</param>
        /// <returns>Result for the Http-request.</returns>
        public virtual HttpStatusCode Patch(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string parentResourceNamePlural, string id, string childId)
        {
            var parentResource = NameConvert.GetResourcePlural(parentResourceNamePlural);
            var itemTypeFolder = ResourceEntry.ItemTypeFolder;
            var childItems = this.ConfigurationApiManager.LookupChildArray(context, parentResource.ItemType, id, itemTypeFolder);
            ConfigurationItem specificItem = null;
            foreach (var childItem in childItems)
            {
                // Child ids match case-insensitively, and the first match wins.
                if (string.Equals(ConfigurationItemPath.CreatePath(childItem.Path).Id, childId, StringComparison.OrdinalIgnoreCase))
                {
                    specificItem = childItem;
                    break;
                }
            }
            if (specificItem == null)
            {
                // An unknown child id is reported as path-not-found with an empty path text.
                throw new ConfigurationFaultException.PathNotFoundException(string.Empty);
            }
            if (NoRestoreProperties.TryGetValue(specificItem.ItemType, out var noRestoreProperties))
            {
                // Exclude special no restore properties
                specificItem.Properties = specificItem.Properties.Where(p => !noRestoreProperties.Contains(p.Key)).ToArray();
            }
            PropertyHelper.UpdateProperties(specificItem, elementList);
            return JsonUtilities.ConvertValidateResult(this.ConfigurationApiManager.Update(context, specificItem), ResourceEntry.ItemType, jb, context.RestApiRequestParameters);
        }

        /// <summary>
        /// Method which handles the put request for child item.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="elementList">Input data received by the HttpRequest.</param>
        /// <param name="jb">Output data which is to be sent as part of the HttpResponse in case of error.</param>
        /// <param name="parentResourceNamePlural">parent resource name.</param>
        /// <param name="id">id of item to modify.</param>
        /// <param name="childId">id of child item to modify.</param>
        /// <returns>Result for the Http-request.</returns>
        public virtual HttpStatusCode Put(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string parentResourceNamePlural, string id, string childId)
        {
            var parentResource = NameConvert.GetResourcePlural(parentResourceNamePlural);
            var itemTypeFolder = ResourceEntry.ItemTypeFolder;
            var childItems = this.ConfigurationApiManager.LookupChildArray(context, parentResource.ItemType, id, itemTypeFolder);
            ConfigurationItem updatedItem = null;
            foreach (var childItem in childItems)
            {
                if (string.Equals(ConfigurationItemPath.CreatePath(childItem.Path).Id, childId, StringComparison.OrdinalIgnoreCase))
                {
                    updatedItem = childItem;
                    break;
                }
            }
            if (updatedItem == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(string.Empty);
            }
            Collection<string> updated = PropertyHelper.UpdateProperties(updatedItem, elementList);
            // PUT replaces the whole item: every settable property must appear in the body, and
            // the first missing one fails the request before any update.
            foreach (var property in updatedItem.Properties)
            {
                if (property.IsSettable && !updated.Contains(property.Key))
                {

                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "All fields need to be filled, missing: {0}", NameConvert.PropertyKeyToField(updatedItem.ItemType, property.Key)));
                }
            }
            return JsonUtilities.ConvertValidateResult(this.ConfigurationApiManager.Update(context, updatedItem), ResourceEntry.ItemType, jb, context.RestApiRequestParameters);
        }

        /// <summary>
        /// Method which handles the put request.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="elementList">Input data received by the HttpRequest.</param>
        /// <param name="jb">Output data which is to be sent as part of the HttpResponse in case of error.</param>
        /// <param name="id">id of item to modify.</param>
        /// <returns>Result for the Http-request.</returns>
        public HttpStatusCode Put(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id)
        {
            var path = string.IsNullOrEmpty(ResourceEntry.ItemType) ? ConfigurationItemPath.CreateSystemPath() : ConfigurationItemPath.CreateItemPath(ResourceEntry.ItemType, id);
            var item = this.ConfigurationApiManager.GetItem(context, path);
            var updated = PropertyHelper.UpdateProperties(item, elementList);
            Collection<string> needToRemove = new Collection<string>();
            foreach (var property in item.Properties)
            {
                if (property.IsSettable && !updated.Contains(property.Key))
                {
                    // For a DRARIVELItem, optional properties not sent are queued for removal instead
                    // of being required. Keys starting with FQID are kept even when not sent.
                    if (item.ItemType == "DRARIVELItem" && !_mustHaveDRARIVELItemProperties.Contains(property.Key))
                    {
                        // In PUT for DRARIVELItem add not mandated properties that is not set to 
                        // be removed to have a "clean" DRARIVELItem.
                        if (!property.Key.StartsWith("FQID", StringComparison.Ordinal))
                        {
                            needToRemove.Add(property.Key);
                        }
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "All fields need to be filled, missing: {0}", NameConvert.PropertyKeyToField(item.ItemType, property.Key)));
                    }
                }
            }
            // Removal happens after the scan, because the scan loop walks item.Properties, which
            // RemoveProperty replaces.
            foreach (var keyToRemove in needToRemove)
            {
                RemoveProperty(item, keyToRemove);
            }

            return JsonUtilities.ConvertValidateResult(this.ConfigurationApiManager.Update(context, item), item.ItemType, jb, context.RestApiRequestParameters);
        }
        /// <summary>
        /// Method which handles the post request.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="elementList">Input data received by the HttpRequest.</param>
        /// <param name="jb">Output data which is to be sent as part of the HttpResponse in case of error.</param>
        /// <returns>Result for the Http-request.</returns>
        public HttpStatusCode Post(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb)
        {
            var itemTypeFolder = ResourceEntry.ItemTypeFolder;
            var itemType = ResourceEntry.ItemType;
            
            // Root is always supported
            var path = string.IsNullOrEmpty(itemTypeFolder) ? ConfigurationItemPath.CreateSystemPath() : ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), itemTypeFolder);

            // Temp work around for add hardware
            if (itemType == "Hardware")
            {
                // Hardware is added through its recording server, so the body must carry
                // recordingServerPath with type "recordingServers" and an id. Any other shape is
                // rejected.
                if (!(elementList.Element("recordingServerPath") is ElementList recordingServerPath))
                {
                    throw new ArgumentException("Parameter: recordingServerPath not formatted correctly");
                }
                var type = recordingServerPath.Element("type") as StringElement;
                var id = recordingServerPath.Element("id") as StringElement;
                // Check if correct
                if (type == null || id == null || type.Value != "recordingServers")
                {
                    throw new ArgumentException("Parameter: recordingServerPath not formatted correctly");
                }
                // Now we route the add Hardware request to the parent...
                path = ConfigurationItemPath.CreateItemPath("RecordingServer", id.Value);
            }
            var item = this.ConfigurationApiManager.LookupFolder(context, path);
            if (item == null)
            {
                throw new ResourceNotFoundException("resource not found");
            }

            // If we have a task specified use it as the method to execute, else use the Folder methodId
            bool adding = string.IsNullOrEmpty(context.RestApiRequestParameters.Task);
            // Without a task this is an add using the folder's add method. A given task is mapped
            // through TaskToMethodId here, but the other Post overloads use the raw task text.
            string taskToCall = adding ? this.NameConvert.GetAddMethodId(item.MethodIds, itemType) : this.NameConvert.TaskToMethodId(context.RestApiRequestParameters.Task);

            if (!string.IsNullOrEmpty(taskToCall) && item.MethodIds != null)
            {
                foreach (var m in item.MethodIds)
                {
                    // The method must be one the item advertises, compared case-insensitively;
                    // otherwise it is not supported.
                    if (string.Equals(m, taskToCall, StringComparison.OrdinalIgnoreCase))
                    {
                        // When we specify task the method id is the same. I third parameter is the task flag.
                        return this.ExecuteFolderMethod(context, item, taskToCall, elementList, jb, adding);
                    }
                }
            }
            throw new NotSupportedException("Method not found");
        }

        /// <summary>
        /// Method which handles the post request.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="elementList">Input data received by the HttpRequest.</param>
        /// <param name="jb">Output data which is to be sent as part of the HttpResponse in case of error.</param>
        /// <param name="id">id of item to modify.</param>
        /// <returns>Result for the Http-request.</returns>
        public HttpStatusCode Post(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id)
        {
            var itemType = ResourceEntry.ItemType;

            var path = string.IsNullOrEmpty(itemType) ? ConfigurationItemPath.CreateSystemPath() : ConfigurationItemPath.CreateItemPath(itemType, id);
            var item = this.ConfigurationApiManager.GetItem(context, path);

            // If we have a task specified use it as the method to execute, else use the Folder methodId
            bool adding = string.IsNullOrEmpty(context.RestApiRequestParameters.Task);
            string taskToCall = adding ? this.NameConvert.GetAddMethodId(item.MethodIds, itemType) : context.RestApiRequestParameters.Task;

            if (!string.IsNullOrEmpty(taskToCall) && item.MethodIds != null)
            {
                foreach (var m in item.MethodIds)
                {
                    if (string.Equals(m, taskToCall, StringComparison.OrdinalIgnoreCase))
                    {
                        // When we specify task the method id is the same. I third parameter is the task flag.
                        return this.ExecuteFolderMethod(context, item, taskToCall, elementList, jb, adding);
                    }
                }
            }
            throw new NotSupportedException("Task not found");
        }

        /// <summary>
        /// Method for executing folder method. Used in POST.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="folderItem">Item to be used for invoke info.</param>
        /// <param name="taskToCall">Task for specific POST.</param>
        /// <param name="elementList">Input data received by the HttpRequest.</param>
        /// <param name="jb">Output data which is to be sent as part of the HttpResponse in case of error.</param>
        /// <param name="anAddTask">boolean true if add task.</param>
        /// <returns>Result for the Http-request.</returns>
        private HttpStatusCode ExecuteFolderMethod(IRestApiRequestContext context, ConfigurationItem folderItem, string taskToCall, ElementList elementList, JsonBuilder jb, bool anAddTask)
        {
            var result = HttpStatusCode.OK;
            // First invoke - from the specific folder type we get to use one of the methods mentioned in MethodId
            var invokeInfo = this.ConfigurationApiManager.InvokeMethod(context, folderItem, taskToCall);
            // From the invokeInfo result either use the result (if we could directly complete) or create a new invoke state
            // Add DRARIVELItem can also initiate with InvokeResult
            if (invokeInfo.ItemType == "InvokeResult" || invokeInfo.ItemType == "Task")
            {
                var ser = SerializerFactory.GetRestSerializer(invokeInfo);
                //  Filter is not supported here.
                bool isError;
                jb.AppendElement("result", ser.SerializeInvokeResultWithFilter(context.RestApiRequestParameters, taskToCall, true, false, out isError));
                if (isError)
                {
                    result = HttpStatusCode.BadRequest;
                }
            }
            else
            {
                // If validation fails, it can be caused when an optional parameter is not provided aka only go on if validation fails
                var parameterCount = PropertyHelper.CountRequiredSettableProperties(invokeInfo);

                // We work in a loop to be able to handle adding multiple optional parameters in one single POST request
                try
                {
                    var retry = true;
                    var previousAdded = 0;
                    while (retry)
                    {
                        retry = false;
                        // Don't validate DRARIVELItem - potentially too many parameters.
                        bool validateMandated = (invokeInfo.MethodIds == null || invokeInfo.MethodIds.Length == 0 || invokeInfo.MethodIds[0] != "AddDRARIVELItem") && invokeInfo.ItemType != "DRARIVELItem";
                        // Some InvokeInfo's with AddDRARIVELItem can complete with a single invoke with DRARIVELItem as parameters
                        bool addingDRARIVELItem = invokeInfo.ItemType == "InvokeInfo" && taskToCall == "AddDRARIVELItem";

                        // Returns the keys actually applied from the body. If nothing was applied
                        // while required settable properties exist, the request is refused below.
                        var updated = PropertyHelper.UpdateProperties(invokeInfo, elementList, false, validateMandated, addingDRARIVELItem);
                        if (updated.Count == 0)
                        {
                            if (parameterCount > 0)
                            {
                                throw new ArgumentException("parameters missing");
                            }
                        }
                        if (invokeInfo.MethodIds == null || invokeInfo.MethodIds.Length < 1)
                        {
                            throw new NotSupportedException("Method flow missing next MethodId");
                        }
                        var methodId = invokeInfo.MethodIds[0];
                        var resultCode = this.ConfigurationApiManager.InvokeMethodAndSerialize(context, jb, invokeInfo, methodId, out var result_item);
                        // Retry only when the invoke failed with BadRequest, did not end as an
                        // InvokeResult, and this pass applied more body elements than the last one
                        // but not all of them. Because previousAdded must strictly grow, the loop
                        // ends once a pass adds nothing new. For example, with 5 body elements,
                        // passes that apply 2, then 4, then 4 stop on the third pass.
                        if (resultCode == HttpStatusCode.BadRequest && result_item.ItemType != "InvokeResult" && updated.Count < elementList.Elements.Count && updated.Count > previousAdded)
                        {
                            // if the serialize failed with a validation error and we have just added more optional parameters - try again with the updated invoke state.
                            jb.Clear();
                            // The next pass fills the invoke state returned by the failed call, so
                            // parameters that only appear after a partial invoke can still be
                            // matched from the same body.
                            invokeInfo = result_item;
                            previousAdded = updated.Count;
                            retry = true;
                        }
                        else
                        {
                            // The non-short-circuit & is used here, so both sides are evaluated.
                            // Only an add (no task given) that ends in OK turns into 201 Created;
                            // a task that ends in OK still returns 200.
                            if (resultCode == HttpStatusCode.OK & anAddTask)
                            {
                                // An add POST sets success as created.
                                return HttpStatusCode.Created;
                            }
                            return resultCode;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception inside the loop, including the missing-parameter and
                    // missing-MethodId checks, becomes an error body with the current invoke
                    // parameters and optional definitions. The status code comes from the error
                    // model.
                    return this.ExecuteExceptionHandling(context, ex, jb, invokeInfo, taskToCall);
                }
            }
            return result;
        }

        /// <summary>
        /// Method for handling different kind of exceptions. Used in POST.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="ex">Exception to handle.</param>
        /// <param name="jb">Output data which is to be sent as part of the HttpResponse in case of error.</param>
        /// <param name="invokeInfo">invokeInfo.</param>
        /// <param name="methodId">methodId.</param>
        /// <returns>Result for the Http-request.</returns>
        private HttpStatusCode ExecuteExceptionHandling(IRestApiRequestContext context, Exception ex, JsonBuilder jb, ConfigurationItem invokeInfo, string methodId)
        {
            var detailModel = ExceptionHandling.ConvertToErrorModel(ex);
            // Add the details to the response stream
            JsonUtilities.ConvertErrorModel(detailModel, jb);
            var isr = SerializerFactory.GetRestSerializer(invokeInfo);
            // Add parameters to the response stream
            jb.AppendElement("params", isr.SerializeParameters());
            if (context.RestApiRequestParameters.Definition)
            {
                // Add definition to the response stream
                jb.AppendElement("definitions", isr.Definitions(context, methodId));
            }
            return detailModel.HttpCode;
        }

        /// <summary>
        /// Method which handles the post request for child item.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="elementList">Input data received by the HttpRequest.</param>
        /// <param name="jb">Output data which is to be sent as part of the HttpResponse in case of error.</param>
        /// <param name="id">id of item to modify.</param>
        /// <param name="childResourceName">Resourcename il plural of the child item.</param>
        /// <returns>Result for the Http-request.</returns>
        public HttpStatusCode Post(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id, string childResourceName)
        {
            var itemType = ResourceEntry.ItemType;
            var folderType = NameConvert.ResourcePluralToFolderItemType(childResourceName);
            var childItemType = NameConvert.ResourcePluralToItemType(childResourceName);

            var path = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateItemPath(itemType, id), folderType);
            var item = this.ConfigurationApiManager.GetItem(context, path);

            // If we have a task specified use it as the method to execute, else use the Folder methodId
            bool adding = string.IsNullOrEmpty(context.RestApiRequestParameters.Task);
            string taskToCall = adding ? this.NameConvert.GetAddMethodId(item.MethodIds, childItemType) : context.RestApiRequestParameters.Task;

            if (!string.IsNullOrEmpty(taskToCall) && item.MethodIds != null)
            {
                foreach (var m in item.MethodIds)
                {
                    if (string.Equals(m, taskToCall, StringComparison.OrdinalIgnoreCase))
                    {
                        // When we specify task the method id is the same. I third parameter is the task flag.
                        return this.ExecuteFolderMethod(context, item, taskToCall, elementList, jb, adding);
                    }
                }
            }
            throw new NotSupportedException("Task not found");
        }
        /// <summary>
        /// Method converting the task params and adding it in jb.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="pathId">id.</param>
        /// <param name="jb">Output data which is to be sent as part of the HttpResponse in case of error.</param>
        /// <returns>Result for the Http-request.</returns>
        public HttpStatusCode TaskParams(IRestApiRequestContext context, string pathId, JsonBuilder jb)
        {
            var ser = context.RestApiRequestParameters.SessionData as ConfigurationItemSerializer;
            
            return this.ConfigurationApiManager.InvokeMethodAndSerialize(context, jb, ser.Item, this.NameConvert.TaskToMethodId(context.RestApiRequestParameters.Task), out var from_info);
        }
        /// <summary>
        /// Loads specific item.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="pathId"></param>
        public void LoadSpecificItem(IRestApiRequestContext context, string pathId)
        {
            var itemType = ResourceEntry.ItemType;
            
            var path = string.IsNullOrEmpty(itemType) ? ConfigurationItemPath.CreateSystemPath() : ConfigurationItemPath.CreateItemPath(itemType, pathId);
            // Children are loaded only when the request carries a filter.
            var item = context.RestApiRequestParameters.FilterHandler.None() ? this.ConfigurationApiManager.GetItem(context, path) : this.ConfigurationApiManager.GetItemWithChildren(context, path);
            // The system path has no id of its own, so the requested id must equal the system
            // item's Id property, compared case-insensitively.
            if (string.IsNullOrEmpty(itemType) && !string.Equals(pathId, item.Properties.FirstOrDefault(p => p.Key == "Id").Value, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Id not found", "pathId");
            }

            context.RestApiRequestParameters.SessionData = SerializerFactory.GetRestSerializer(item);
        }

        /// <summary>
        /// Loads specific child item.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="parentResourceNamePlural"></param>
        /// <param name="id"></param>
        /// <param name="childId"></param>
        public virtual void LoadSpecificChildItem(IRestApiRequestContext context, string parentResourceNamePlural, string id, string childId)
        {
            // Child types that have their own root path are loaded directly by child id, and the
            // parent id is ignored. Only the listed types are searched inside the parent's child
            // folder.
            if (!ChildItemTypesWithoutRootSupport.Contains(ResourceEntry.ItemType))
            {
                LoadSpecificItem(context, childId);
                if ((context.RestApiRequestParameters.SessionData as ConfigurationItemSerializer)?.Item == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(string.Empty);
                }
                return;
            }

            var parentResource = NameConvert.GetResourcePlural(parentResourceNamePlural);
            var itemTypeFolder = ResourceEntry.ItemTypeFolder;
            var childItems = this.ConfigurationApiManager.LookupChildArray(context, parentResource.ItemType, id, itemTypeFolder);
            foreach (var childItem in childItems)
            {
                if(string.Equals(ConfigurationItemPath.CreatePath(childItem.Path).Id, childId, StringComparison.OrdinalIgnoreCase))
                {
                    context.RestApiRequestParameters.SessionData = SerializerFactory.GetRestSerializer(childItem);
                    return;
                }
            }
            throw new ConfigurationFaultException.PathNotFoundException(string.Empty);
        }
        /// <summary>
        /// Serializes loaded items.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <returns></returns>
        public string SerializeLoadedItem(IRestApiRequestContext context)
        {
            return (context.RestApiRequestParameters.SessionData as ConfigurationItemSerializer).Serialize(context.RestApiRequestParameters);
        }
        /// <summary>
        /// Gets task list in json.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <returns></returns>
        public string GetTaskListInJson(IRestApiRequestContext context)
        {
            var loadedSpecific = context.RestApiRequestParameters.SessionData as ConfigurationItemSerializer;
            if (loadedSpecific != null)
            {
                return loadedSpecific.TaskListInJson();
            }
            // Types that take the query-based method route, and the root, return an empty task
            // list here.
            if (SpecialCases.UseQueryForMethodSupportedForArray(ResourceEntry.ItemType))
            {
                return " [ ]";
            }
            if (string.IsNullOrEmpty(ResourceEntry.ItemTypeFolder))
            {
                // Root does hav no folder type to guide for method to be used task list cannot be used
                return " [ ]";
            }
            var resourceNamePlural = ResourceEntry.ResourceNamePlural;
            var itemTypeFolder = this.NameConvert.ResourcePluralToFolderItemType(resourceNamePlural);
            var path = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), itemTypeFolder);
            var item = this.ConfigurationApiManager.LookupFolder(context, path);
            return SerializerFactory.GetRestSerializer(item).TaskListInJson();
        }


        /// <summary>
        /// Gets task list in json.
        /// </summary>
        /// <param name="context">Context containing HttpContext and RestApiRequestParameters.</param>
        /// <param name="parentResource">Parent resource.</param>
        /// <param name="parentId">Id of parent item.</param>
        /// <returns></returns>
        public string GetTaskListInJson(IRestApiRequestContext context, ResourceEntry parentResource, string parentId)
        {
            var itemTypeFolder = ResourceEntry.ItemTypeFolder;
            var parentItemType = parentResource.ItemType;
            var parentPathId = parentId;

            // A parent with no item type means the system root, which takes an empty id.
            if (string.IsNullOrEmpty(parentItemType))
            {
                parentItemType = "System";
                parentPathId = string.Empty;
            }


            var path = ConfigurationItemPath.CreateFolderPath(parentItemType, parentPathId, itemTypeFolder);
            var item = this.ConfigurationApiManager.LookupFolder(context, path);
            return SerializerFactory.GetRestSerializer(item).TaskListInJson();
        }

        /// <summary>
        /// Removes property in item.
        /// </summary>
        /// <param name="item">Item to remove it from.</param>
        /// <param name="keyToRemove">Key of property to remove.</param>
        private static void RemoveProperty(ConfigurationItem item, string keyToRemove)
        {
            // Removes every property with this key, using ordinal comparison, and replaces the
            // array instead of changing it in place.
            List<Property> newProperties = new List<Property>();
            foreach (var p in item.Properties)
            {
                if (p.Key != keyToRemove)
                {
                    newProperties.Add(p);
                }
            }
            item.Properties = newProperties.ToArray();
        }
    }
}
