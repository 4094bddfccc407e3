/*
 * Serves layout folders and the view layouts inside them through the configuration API, mapping
 * each request onto ViewLayout queries and updates. Every public entry checks its arguments and
 * path shape before it touches storage. Reads go through ConvertToLayoutConfigurationItem, which
 * makes built-in layouts read-only. SetItem and ValidateItem share ValidateItemInternal. Adding
 * and removing a layout each take two InvokeMethod calls: the first returns an "InvokeInfo" form,
 * and the second, made with that filled-in form, performs the change. ViewLayout exceptions become
 * path-not-found, invalid-path or invalid-property faults, or failed ValidateResults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using ConfigurationItem = VideoOS.ConfigurationAPI.ConfigurationItem;
using ConfigurationItemPath = VideoOS.Management.Server.ConfigurationApi.ConfigurationItemPath;
using ConfigurationFaultException = VideoOS.ConfigurationAPI.ConfigurationFaultException;
using Property = VideoOS.ConfigurationAPI.Property;
using ValidateResult = VideoOS.ConfigurationAPI.ValidateResult;
using ErrorResult = VideoOS.ConfigurationAPI.ErrorResult;
using ItemCategories = VideoOS.ConfigurationAPI.ItemCategories;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [EntityName("ConfigAPILayout")]
    [EntityName("ConfigAPILayoutFolder")]
    internal class ViewLayoutConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Used as the starting value for all three fields of the add-layout form (name,
        /// description and definition XML), not only for DefinitionXml.
        /// </summary>
        private const string DefaultDefinitionXml = "";
        private const string DefaultLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutCustom, VideoOS.RemoteClient.Application";

        /// <summary>Get child items based on the path</summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="path">The path, always ending with '/'</param>
        /// <returns>All child items for the specified item</returns>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // The argument checks run before ThrowIfPathInvalid, because that method reads path
            // members.
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            // A folder path's Id is the layout group id, so the folder's children are every layout
            // stored under that group.
            if (path.IsFolder)
            {
                string[] ids = ViewLayout.QueryViewLayoutIdsByViewGroupId(requestContext, path.Id);
                ViewLayout[] viewLayouts = ViewLayout.QueryViewLayoutByIds(requestContext, ids);
                var layoutItems = new List<ConfigurationItem>();
                foreach (var viewLayout in viewLayouts)
                {
                    // Built-in layouts are still listed, but with isSettable false, so their name,
                    // description and definition XML come back read-only.
                    layoutItems.Add(ConvertToLayoutConfigurationItem(path, viewLayout, !ViewLayout.IsBuiltinLayout(viewLayout.Id)));
                }

                return layoutItems.ToArray();
            }

            return new ConfigurationItem[0]; // ViewLayout don't have any child items
        }

        /// <summary>
        /// Gets the item identified by the path.
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="path">The path, ending with '/'. Formatted as 'LayoutGroup/LayoutFolder[/*id*]/Layout[/*id*]/'</param>
        /// <returns>The <see cref="ConfigurationItem"/> identified by the specified <see cref="ConfigurationItemPath"/>.</returns>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // The folder item gets "LayoutGroup/<id>" as its parent, reusing the folder path's
                // own Id as the group id.
                return GroupConfigurationItemFactory.CreateFolderItem("LayoutFolder", ConfigurationItemPath.CreateItemPath("LayoutGroup", path.Id));
            }

            ViewLayout viewlayout = null;
            try
            {
                // A null result and a ViewLayoutNotFoundException both end as
                // PathNotFoundException carrying the requested path text.
                viewlayout = ViewLayout.QueryViewLayoutById(requestContext, path.Id);
                if (viewlayout == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }
            }
            catch (ViewLayoutNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // The parent path is rebuilt from the stored layout's own group id, not from the
            // request. The item therefore always points at the folder that actually holds it.
            return ConvertToLayoutConfigurationItem(ConfigurationItemPath.CreateFolderPath("LayoutGroup", viewlayout.ViewLayoutGroupId, "LayoutFolder"), viewlayout, !ViewLayout.IsBuiltinLayout(path.Id));
        }

        /// <summary>
        /// Called when a method should be invoked. If the item isn't an info-type item, it returns an appropriate InvokeInfo item.
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="item">The item which should receive the method invokation</param>
        /// <param name="path">The path leading to the specified item</param>
        /// <param name="parentPath">The parent path of the specified item. Should never be '/' even if the item has no parent.</param>
        /// <param name="method">Method name, as returned by the info item</param>
        /// <returns>Resulting item</returns>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // An item of type "InvokeInfo" means the client is sending back a completed form, so
            // the action runs. Any other item type asks for the form. The comparison is ordinal
            // and case-sensitive.
            bool isInfo = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);
            switch (method)
            {
                case "AddLayout":
                    return isInfo ? AddLayout(requestContext, item, path, parentPath) : CreateInvokeInfoAddLayout(item, method);

                case "RemoveLayout":
                    // Only custom layouts are offered as removal choices, so a built-in layout
                    // cannot be picked in the form.
                    return isInfo ? RemoveLayout(requestContext, item, path) : CreateInvokeInfoRemoveLayout(item, CustomChildItems(requestContext, path), method);
                default:
                    // Any method name other than "AddLayout" or "RemoveLayout" fails. The message
                    // is formatted with the invariant culture.
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Unknown method: {0}", method));
            }
        }

        /// <summary>
        /// Updating modifiable properties.
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="item">All properties on the item must have the IsSettable property set to true. They all apply to configuration, a phyusical change may be delayed until the 'Save' button is pressed.</param>
        /// <param name="path">The path, ending with '/'</param>
        /// <param name="parentPath">The parent path. Should never be '/' even if item has no parent.</param>
        /// <returns>Resulting item</returns>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Both paths are checked. A folder path must sit under "LayoutGroup", and an item path
            // must carry a Guid id.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            // Folders have no settable properties, so only layout paths get past this point.
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            string name;
            string description;
            string definitionXml;
            // isFolder is false here, so ValidateItemInternal first confirms the layout exists. It
            // then checks the name against the group given by parentPath.Id, with path.Id as the
            // layout's own id.
            var validateResult = ValidateItemInternal(requestContext, item, path, parentPath, false, parentPath.Id, path.Id, out name, out description, out definitionXml);

            if (!validateResult.ValidatedOk)
            {
                // A failed validation is returned as data, not thrown, so the client can show the
                // errors next to the properties.
                return validateResult;
            }

            try
            {
                // After the update, the layout is read back, so the returned item reflects what
                // was stored, including any description or XML that validation adjusted.
                ViewLayout.UpdateViewLayout(requestContext, path.Id, name, description, definitionXml);
                ViewLayout viewLayout = ViewLayout.QueryViewLayoutById(requestContext, path.Id);
                // isSettable is passed as true without a built-in check. A built-in layout is
                // instead caught below as BuiltInViewLayoutCannotBeChangedException.
                ConfigurationItem configurationItem = ConvertToLayoutConfigurationItem(parentPath, viewLayout, true);

                validateResult = new ValidateResult()
                {
                    ValidatedOk = true,
                    ResultItem = configurationItem
                };

                return validateResult;
            }
            catch (DuplicateNameException)
            {
                validateResult = new ValidateResult()
                {
                    ValidatedOk = false,
                    ErrorResults = new[]
                    {
                        new ErrorResult()
                        {
                            ErrorText = "Duplicate name", ErrorProperty = "Name"
                        }
                    }
                };

                return validateResult;
            }
            catch (ViewLayoutNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            catch (BuiltInViewLayoutCannotBeChangedException ex)
            {
                // An attempt to change a built-in layout becomes an ArgumentException naming the
                // path parameter.
                throw new ArgumentException(ex.Message, nameof(path));
            }
        }

        /// <summary>
        /// Validates the properties from the <see cref="ConfigurationItem"/> against the identified <see cref="ConfigurationItem"/>.
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="item">All properties on the item must have the IsSettable property set to true.</param>
        /// <param name="path">The path, may be a mock path used for new items only.</param>
        /// <param name="parentPath">The parent path. Should never be '/' even if item has no parent.</param>
        /// <returns>Validation result</returns>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            try
            {
                // Unlike SetItem, a built-in layout is reported here as a validation error on
                // "Path" rather than thrown.
                ViewLayout.CheckLayoutIdForChange(path.Id);
            }
            catch (BuiltInViewLayoutCannotBeChangedException ex)
            {
                var validateResult = new ValidateResult()
                {
                    ValidatedOk = false,
                    ErrorResults = new[]
                    {
                        new ErrorResult()
                        {
                            ErrorText = ex.Message, ErrorProperty = "Path"
                        }
                    }
                };
                return validateResult;
            }

            // These starting values are overwritten, because ValidateItemInternal assigns its out
            // parameters itself.
            string name = "";
            string description = "";
            string definitionXml = "";

            // This is the same check SetItem runs, but nothing is stored.
            return ValidateItemInternal(requestContext, item, path, parentPath, false, parentPath.Id, path.Id, out name, out description, out definitionXml); //Always Validate
        }

        /// <summary>
        /// isFolder must equal path.IsFolder. With false, path is an existing layout and is checked
        /// to exist first. With true (AddLayout), path is the target folder and id is the new
        /// layout's Guid. The three out values carry what UpdateLayoutValidate may have changed
        /// through its ref parameters.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, bool isFolder, string viewGroupId, string id, out string name, out string description, out string definitionXml)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);

            // The out values are set before any return, so an early error result still meets the
            // out contract.
            name = "";
            description = "";
            definitionXml = "";

            if (path.IsFolder == isFolder)
            {
                if (!isFolder)
                {
                    try
                    {
                        if (ViewLayout.QueryViewLayoutById(requestContext, path.Id) == null)
                        {
                            throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                        }
                    }
                    catch (ViewLayoutNotFoundException)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }
                }

                // With no properties at all, name, description and definitionXml stay empty and
                // are passed to UpdateLayoutValidate that way.
                if (item.Properties != null)
                {
                    item.Properties.TryGetPropertyValue("Name", out name);
                    item.Properties.TryGetPropertyValue("Description", out description);
                    item.Properties.TryGetPropertyValue("DefinitionXml", out definitionXml);
                }

                try
                {
                    ViewLayout.UpdateLayoutValidate(name, ref description, ref definitionXml, viewGroupId, id);
                }
                catch (DuplicateNameException ex)
                {
                    // When ErrorHelper can map the exception onto one of the item's properties,
                    // the result is returned. Otherwise the original exception is rethrown
                    // unchanged.
                    var exResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                    if (exResult != null)
                    {
                        return exResult;
                    }

                    throw;
                }
                catch (ArgumentNullException ex)
                {
                    var exResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                    if (exResult != null)
                    {
                        return exResult;
                    }

                    throw;
                }
                catch (ArgumentException ex)
                {
                    var exResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                    if (exResult != null)
                    {
                        return exResult;
                    }

                    throw;
                }

                return new ValidateResult()
                {
                    ValidatedOk = true,
                    ResultItem = item
                };
            }

            // This is reached only when the path's folder flag does not match isFolder.
            throw new NotSupportedException();  // Not currently used
        }

        /// <summary>
        /// Builds the add-layout form. It copies Path and ParentPath from the invoked folder item
        /// and lists only this method id, so the client sends the completed form back to the same
        /// method.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddLayout(ConfigurationItem item, string methodId)
        {
            var infoItem = new ConfigurationItem
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddLayout,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[]
                {
                    GeneralPropertyDefinitions.GetNameProperty(DefaultDefinitionXml),
                    GeneralPropertyDefinitions.GetDescriptionProperty(DefaultDefinitionXml),
                    ViewLayoutPropertyDefinition.DefinitionXmlProperty(DefaultDefinitionXml, true)
                }
            };

            return infoItem;
        }

        private static ConfigurationItem AddLayout(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // New layouts can be added only from a layout folder, so any other item type is
            // rejected as an invalid path.
            if (!string.Equals(path.ItemType, "LayoutFolder", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid Path: " + path.Text);
            }

            string name;
            string description;
            string definitionXml;
            // The Guid is made before validation, so the duplicate-name check can use the id the
            // new layout will get.
            string newId = Guid.NewGuid().ToString();
            var validateResult = ValidateItemInternal(requestContext, item, path, parentPath, true, path.Id, newId, out name, out description, out definitionXml);

            if (!validateResult.ValidatedOk)
            {
                // Only the first error's text is raised. Any further validation errors are
                // dropped.
                throw new PropertyInvalidException(validateResult.ErrorResults.First().ErrorText);
            }

            try
            {
                ViewLayout.CreateViewLayout(requestContext, newId, parentPath.Id, name, description, definitionXml);
            }
            catch (DuplicateNameException)
            {
                // A name clash found at creation is raised as an invalid "Name" property instead
                // of a failed result, because InvokeMethod returns an item, not a ValidateResult.
                throw new PropertyInvalidException("Duplicate name not allowed", "Name");
            }
            catch (ServerGroupNotFoundException)
            {
                throw new PathInvalidException("Built-in group not found");
            }

            // The new layout is read back by its Guid, and its item is wrapped in an invoke result
            // that points at the layout's own path.
            ViewLayout viewLayout = ViewLayout.QueryViewLayoutById(requestContext, newId);
            ConfigurationItem configurationItem = ConvertToLayoutConfigurationItem(path, viewLayout, true);
            return MethodTypesHelper.CreateInvokeResult(configurationItem, configurationItem.Path, "Result", "Success", true);
        }

        private static ConfigurationItem CreateInvokeInfoRemoveLayout(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveLayout, "PropertyRemoveLayout", ConfigurationApiResources.PropertyRemoveLayout, item, members);
        }

        private static ConfigurationItem RemoveLayout(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // Check that the container item the method was invoked on is the container item that the layout is in.
            if (!string.Equals(path.ItemType, "LayoutFolder", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid Path: " + path.Text);
            }

            // The layout to delete comes from the member chosen on the info form, not from path,
            // which names the folder.
            ConfigurationItemPath itempathToRemove = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);

            try
            {
                if (ViewLayout.QueryViewLayoutById(requestContext, itempathToRemove.Id) == null)
                {
                    // This PathNotFoundException carries no path text, unlike the one raised in
                    // the catch below.
                    throw new ConfigurationFaultException.PathNotFoundException();
                }

                ViewLayout.DeleteViewLayout(requestContext, itempathToRemove.Id);
            }
            catch (ViewLayoutNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(itempathToRemove.Text);
            }

            // The result refers to the folder path the method was invoked on, because the removed
            // layout no longer exists.
            return MethodTypesHelper.CreateInvokeResult(item, path.Text, "Result", "Success", false);
        }

        /// <summary>
        /// Gives back the custom child items only.
        /// Built-in layouts are left out, as they cannot be modified or removed.
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="path">The path, always ending with '/'</param>
        /// <returns>Only child items that aren't built-in layouts.</returns>
        private static ConfigurationItem[] CustomChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            string[] ids = ViewLayout.QueryViewLayoutIdsByViewGroupId(requestContext, path.Id);
            ViewLayout[] viewLayouts = ViewLayout.QueryViewLayoutByIds(requestContext, ids);
            var layoutItems = new List<ConfigurationItem>();
            foreach (var viewLayout in viewLayouts)
            {
                if (!ViewLayout.IsBuiltinLayout(viewLayout.Id))
                {
                    // Every listed layout is custom, so each is built as settable.
                    layoutItems.Add(ConvertToLayoutConfigurationItem(path, viewLayout, true));
                }
            }

            return layoutItems.ToArray();
        }

        /// <summary>
        /// Folder paths must have "LayoutGroup" as their parent type, as in
        /// "LayoutGroup/&lt;id&gt;/LayoutFolder". Item paths must have an id that parses as a Guid.
        /// Any other shape throws PathInvalidException.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "LayoutGroup", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else
            {
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }
            }
        }

        /// <summary>
        /// The item's Path is always "Layout" plus the layout id. parentPath only fills ParentPath.
        /// Id, last-modified and created dates are always read-only. Name, description and
        /// definition XML follow isSettable.
        /// </summary>
        private static ConfigurationItem ConvertToLayoutConfigurationItem(ConfigurationItemPath parentPath, ViewLayout viewLayout, bool isSettable)
        {
            ConfigurationItem item = new ConfigurationItem
            {
                ItemType = "Layout",
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = viewLayout.Name,
                ParentPath = parentPath.Text,
            };
            item.Path = ConfigurationItemPath.CreateItemPath(item.ItemType, viewLayout.Id).Text;

            var properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(viewLayout.Id));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(viewLayout.Name, isSettable));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(viewLayout.Description, isSettable));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(viewLayout.LastModified));
            properties.Add(GeneralPropertyDefinitions.GetCreatedDateProperty(viewLayout.CreatedDate));
            properties.Add(ViewLayoutPropertyDefinition.DefinitionXmlProperty(viewLayout.DefinitionXml, isSettable));
            item.Properties = properties.ToArray();

            // The list is empty, so a single layout item offers no methods; adding and removing
            // are reached through the folder.
            var methodIds = new List<string> { };
            item.MethodIds = methodIds.ToArray();

            return item;
        }
    }
}
