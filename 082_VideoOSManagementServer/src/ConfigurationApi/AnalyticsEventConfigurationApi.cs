/*
 * Exposes analytics event definitions, stored as items of one kind through DRARIVELItem, to the
 * configuration API as a folder under the system path with one child item per event. Reads go
 * through GetItem and GetChildItems, which convert stored items into ConfigurationItems with id,
 * name, last-modified, description and a fixed source list. SetItem and ValidateItem share one
 * validation routine that reads the name and description and rejects a name already used by
 * another event. InvokeMethod runs a two-step add and remove flow: a call on an ordinary item
 * returns an InvokeInfo form, and a second call with the filled InvokeInfo performs the change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Platform;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// ConfigurationApi class for AnalytcisEvents
    /// </summary>
    [EntityName("ConfigAPIAnalyticsEvent")]
    [EntityName("ConfigAPIAnalyticsEventFolder")]
    internal class AnalyticsEventConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// ServerItemMappingPluginId
        /// </summary>
        public static Guid AnalyticsPluginId = new Guid("9F6E7E9D-3FD2-49B2-9CA0-F7E7F8F8C3A7");

        /// <summary>
        /// Item Kind for StringsHandler
        /// </summary>
        public static Guid AnalyticsKind = new Guid("2E319F3E-0350-4DF1-90C6-633EAD31C117");

        /// <summary>
        /// Fixed source types reported in the source array property of every converted analytics
        /// event.
        /// </summary>
        private static string[] AnalyticsSources = new[] { "Camera", "CameraGroup" };
        /// <summary>
        /// Caches the management server id per instance once it has been parsed; while it is
        /// Guid.Empty the lookup is repeated on each call.
        /// </summary>
        private Guid _serverId = Guid.Empty;
        /// <summary>
        /// Returns the cached server id, or parses it from the server information. Guid.TryParse
        /// writes Guid.Empty to the field on failure, so a failed parse leaves the cache empty and
        /// the next call tries again rather than keeping a bad value.
        /// </summary>
        private Guid ManagementServerId(IGeminiRequestContext requestContext)
        {
            if (_serverId == Guid.Empty && !Guid.TryParse(ServerInformation.GetServerInformation(requestContext).Id, out _serverId))
            {
                Trace.WriteLine("AnalyticsEventConfiguration: No Mgt Server Id ?");
            }
            return _serverId;
        }

        /// <summary>
        /// Handler method corresponding to executing the SDK method ConfigurationApiClient.SetItem
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Both paths are checked before any id is parsed, because ThrowIfPathInvalid
            // guarantees that a non-folder path id is a GUID and new Guid(path.Id) below depends
            // on that.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder)
                throw new NotSupportedException();

            // The item is null-checked here, as in ValidateItem, so an unknown id yields a
            // path-not-found fault.
            var analyticsItem = DRARIVELItem.GetItem(requestContext, new Guid(path.Id));
            if (analyticsItem == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            string name, description;

            // Validation runs before any field is changed, so a rejected name leaves the stored
            // item untouched and the failed result goes back to the caller instead of an
            // exception.
            var validateResult = ValidateItemInternal(requestContext, item, path, out name, out description);
            if (!validateResult.ValidatedOk)
                return validateResult;

            // A null name or description means the property was not supplied, so that stored value
            // is kept; only supplied values overwrite.
            if (name != null)
                analyticsItem.Name = name;

            if (description != null)
                analyticsItem.Properties["Description"] = description;

            DRARIVELItem.SaveItem(requestContext, analyticsItem);
            // The result is rebuilt from the saved item under the caller's parent path, so it
            // shows the stored state rather than the submitted one.
            var createdAnalyticsItem = ConvertToAnalyticsEventConfigurationItem(parentPath, analyticsItem);
            return new ValidateResult { ValidatedOk = true, ResultItem = createdAnalyticsItem };
        }

        /// <summary>
        /// Handler method corresponding to executing the SDK method ConfigurationApiClient.ValidateItem
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder)
                throw new NotSupportedException();
            
            var analyticsItem = DRARIVELItem.GetItem(requestContext, new Guid(path.Id));
            if (analyticsItem == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            string name, description;
            // Runs the same checks as SetItem without saving; the out values are discarded.
            return ValidateItemInternal(requestContext, item, path, out name, out description);
        }
        /// <summary>
        /// Reads Name and Description from the submitted properties and checks the name against all
        /// other events. An ArgumentException from the name or duplicate checks is turned by
        /// ErrorHelper into a failed ValidateResult tied to the item's properties; if ErrorHelper
        /// returns null, the original exception is rethrown.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, out string name, out string description)
        {
            name = null;
            description = null;
            try
            {
                if (path.IsFolder)
                    throw new NotSupportedException();

                if (item.Properties != null)
                {
                    item.Properties.TryGetPropertyValue("Name", out name);
                    item.Properties.TryGetPropertyValue("Description", out description);
                }
                // The item's own id is excluded from the duplicate search, so saving an event
                // under its current name, or only changing its case, is accepted.
                ThrowIfDuplicateName(requestContext, name, new Guid(path.Id));

                return new ValidateResult { ValidatedOk = true, ResultItem = item };
            }
            catch (ArgumentException e)
            {
                var res = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (res != null)
                    return res;
                throw;
            }
        }

        /// <summary>
        /// Handler method corresponding to executing the SDK method ConfigurationApiClient.GetChildItems
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            // Only the folder has children: every stored item of AnalyticsKind is converted under
            // the folder path, and an item path gets an empty array.
            if (path.IsFolder)
            {
                var analyticsItems = DRARIVELItem.GetItems(requestContext, AnalyticsKind);
                var list = new List<ConfigurationItem>();
                foreach (var analyticsItem in analyticsItems)
                {
                    list.Add(ConvertToAnalyticsEventConfigurationItem(path, analyticsItem));
                }

                return list.ToArray();
            }

            return new ConfigurationItem[] { };
        }

        /// <summary>
        /// Handler method corresponding to executing the SDK method ConfigurationApiClient.GetItem
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            // The folder itself is synthesized directly under the system path and is not stored.
            if (path.IsFolder)
                return GroupConfigurationItemFactory.CreateFolderItem(ConfigurationItemTypes.AnalyticsEventFolder, ConfigurationItemPath.CreateSystemPath());

            var analyticsItem = DRARIVELItem.GetItem(requestContext, new Guid(path.Id));
            if (analyticsItem == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            // The parent path is rebuilt as the analytics event folder under the system path,
            // since GetItem receives no parent path of its own.
            var parentPathBuilder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), ConfigurationItemTypes.AnalyticsEventFolder);
            return ConvertToAnalyticsEventConfigurationItem(parentPathBuilder.CreatePath(), analyticsItem);
        }

        /// <summary>
        /// Handler method corresponding to executing the SDK method ConfigurationApiClient.InvokeMethod
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            // The method must be one the item advertises. Converted analytics event items
            // advertise none, so only items carrying the add or remove method ids pass this check.
            if (!item.MethodIds.Contains(method))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", method, item.ItemType), "method");
            }

            // The item type decides which step of the two-step flow runs. Any other type gets the
            // input form, and an InvokeInfo item carries the user's answers and triggers the
            // actual change.
            var isInvokeInfo = string.Equals(item.ItemType, ConfigurationItemTypes.InvokeInfo, StringComparison.Ordinal);
            switch (method)
            {
                case InvokeMethodIds.AddAnalyticsEvent:
                    return isInvokeInfo ? AddAnalyticsEvent(requestContext, item, path) : CreateInvokeInfoAddAnalyticsEvent(item, method);
                case InvokeMethodIds.RemoveAnalyticsEvent:
                    // For removal, the selectable members are the children of the given path, so
                    // the path is expected to be the folder.
                    return isInvokeInfo ? RemoveAnalyticsEvent(requestContext, item, path) : CreateInvokeInfoRemoveAnalyticsEvent(item, GetChildItems(requestContext, path), method);
                default:
                    throw  new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
            }
        }

        /// <summary>
        /// Builds the add form, an InvokeInfo with empty Name and Description properties that keeps
        /// the original item's path and parent path and carries only the requested method id.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddAnalyticsEvent(ConfigurationItem item, string methodId)
        {
            var invokeInfo = new ConfigurationItem();
            invokeInfo.ItemType = ConfigurationItemTypes.InvokeInfo;
            invokeInfo.UIHint = VideoOS.ConfigurationAPI.UIHints.DirectionVertical;
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardAddAnalyticsEvent;

            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new[] { methodId };
            invokeInfo.Properties = new[] {
                GeneralPropertyDefinitions.GetNameProperty(""),
                GeneralPropertyDefinitions.GetDescriptionProperty("")
            };

            return invokeInfo;
        }
        private static ConfigurationItem CreateInvokeInfoRemoveAnalyticsEvent(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveAnalyticsEvent, "PropertyRemoveAnalyticsEvent", ConfigurationApiResources.PropertyRemoveAnalyticsEvent, item, members);
        }

        /// <summary>
        /// Creates a new analytics event from the filled add form. The path's parent must be the
        /// system path, which matches the folder location checked in ThrowIfPathInvalid.
        /// </summary>
        private ConfigurationItem AddAnalyticsEvent(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!string.Equals(path.ParentItemType, ConfigurationItemTypes.System, StringComparison.Ordinal))
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);

            string name = "New Analytics Event";
            string description = "";
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue("Name", out name);
                item.Properties.TryGetPropertyValue("Description", out description);
            }

            try
            {
                // Guid.Empty is passed as the id to exclude because the new event has no id yet.
                // The ArgumentException is rethrown as PropertyInvalidException so the caller sees
                // a property error.
                ThrowIfDuplicateName(requestContext, name, Guid.Empty);
            }
            catch (ArgumentException e)
            {
                throw new PropertyInvalidException(e.Message);
            }
            try
            {
                // The new item gets a fresh object id from Guid.NewGuid and the analytics kind, so
                // later GetItems calls for AnalyticsKind include it. The server part uses the
                // cached management server id.
                var fqid = new FQID(new ServerId("XPCO", "localhost", 80, ManagementServerId(requestContext)), Guid.Empty, Guid.NewGuid(), FolderType.No, AnalyticsKind);
                var analyticsItem = new Item(fqid, name);
                analyticsItem.Properties["Description"] = description;

                DRARIVELItem.SaveItem(requestContext, analyticsItem);

                var invokeInfo = ConvertToAnalyticsEventConfigurationItem(path, analyticsItem);
                return MethodTypesHelper.CreateInvokeResult(invokeInfo, invokeInfo.Path, "Result", "Success", true, Array.Empty<Property>());
            }
            catch (System.UnauthorizedAccessException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new PropertyInvalidException(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the event chosen in the remove form. The chosen item's path comes from the
        /// member selection, not from the folder path passed in.
        /// </summary>
        private static ConfigurationItem RemoveAnalyticsEvent(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            if (!string.Equals(path.ParentItemType, ConfigurationItemTypes.System, StringComparison.Ordinal))
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            
            var itemPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            var analyticsItem = DRARIVELItem.GetItem(requestContext, new Guid(itemPath.Id));
            if (analyticsItem == null)
                throw new ConfigurationFaultException.PathNotFoundException();

            try
            {
                DRARIVELItem.Delete(requestContext, analyticsItem);
            }
            catch (RemoveNonExistingDRARIVELItemException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(itemPath.Text);
            }
            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }
        
        /// <summary>
        /// Folder paths must sit directly under the system path. Item paths must carry a GUID id,
        /// which later new Guid(path.Id) calls rely on to avoid a format error.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, ConfigurationItemTypes.System, StringComparison.Ordinal))
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }
            else
            {
                if (!path.Id.IsGuid())
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }

        /// <summary>
        /// Checks the name with Validation.CheckName and then compares it case-insensitively with
        /// every other stored event. For example, "Door" clashes with an existing "door" unless
        /// that one has objectId itself.
        /// </summary>
        private static void ThrowIfDuplicateName(IGeminiRequestContext requestContext, string name, Guid objectId)
        {
            Validation.CheckName(name, "Name", false);
            
            var analyticsItems = DRARIVELItem.GetItems(requestContext, AnalyticsKind);
            var duplicate = analyticsItems.Where(id => id.FQID.ObjectId != objectId && string.Equals(id.Name, name, StringComparison.OrdinalIgnoreCase));
            if (duplicate.Any())
            {
                throw new ArgumentException("Duplicate name");
            }
        }
        
        /// <summary>
        /// Maps a stored item to the item shape the API returns. The path is built from the item
        /// type and object id, and the id and name properties are added first.
        /// </summary>
        private static ConfigurationItem ConvertToAnalyticsEventConfigurationItem(ConfigurationItemPath parentPath, Item analyticsItem)
        {
            var analyticsEventItem = new ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.AnalyticsEvent,
                UIHint = VideoOS.ConfigurationAPI.UIHints.DirectionHorizontal,
                ItemCategory = ItemCategories.Item,
                DisplayName = analyticsItem.Name,
                ParentPath = parentPath.Text
            };

            analyticsEventItem.Path = ConfigurationItemPath.CreateItemPath(analyticsEventItem.ItemType, analyticsItem.FQID.ObjectId.ToString()).Text;

            var propertyList = new List<Property>();
            propertyList.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(analyticsItem.FQID.ObjectId.ToString()));
            propertyList.Add(GeneralPropertyDefinitions.GetNameProperty(analyticsItem.Name, true));

            string lastModifiedStr = "";
            // Defaults to the current UTC time when the stored item has no LastModified value. A
            // stored value is parsed as invariant-culture UTC, and a value that cannot be parsed
            // is only traced.
            DateTime lastModified = DateTime.UtcNow;
            if (analyticsItem.Properties.TryGetValue("LastModified", out lastModifiedStr) && !DateTime.TryParse(lastModifiedStr, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out lastModified))
            {
                Trace.WriteLine("AnalyticsEventConfigurationApi: Unable to parse LastModified:" + lastModifiedStr);
            }
            propertyList.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(lastModified));
            
            string description = "";
            // Description defaults to an empty string before the lookup when the stored item has
            // none.
            analyticsItem.Properties.TryGetValue("Description", out description);
            propertyList.Add(GeneralPropertyDefinitions.GetDescriptionProperty(description, true));
            propertyList.Add(EventTypeProperties.GetSourceArrayProperty(AnalyticsSources));
            
            analyticsEventItem.Properties = propertyList.ToArray();

            // The list stays empty, so converted events offer no invoke methods. Adding and
            // removing are done through the folder's methods instead.
            var methodList = new List<string>();
            analyticsEventItem.MethodIds = methodList.ToArray();

            return analyticsEventItem;
        }
    }
}
