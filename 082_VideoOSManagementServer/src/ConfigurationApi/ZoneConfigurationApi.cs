/*
 * Serves the Configuration API for zones and for the single folder that lists them, translating
 * between ConfigurationItem objects and the Zone data layer. A folder path under System lists
 * every zone from Zone.QueryZones. A zone path carries the zone's GUID and resolves through
 * Zone.QueryZone. Editing goes through ValidateItemInternal, which only lets Location and
 * CustomData change and rejects a different Name. SetItem then writes any supplied values with
 * Zone.UpdateZone. Adding and removing run as two-step methods: a first InvokeMethod call returns
 * an "InvokeInfo" form, and a second call carrying that filled-in form performs the change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [EntityName("ConfigAPIZone")]
    [EntityName("ConfigAPIZoneFolder")]
    internal class ZoneConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Tells callers of the interface that this class does not offer child listing filtered by
        /// item type.
        /// </summary>
        bool IConfigurationApiSupport.SupportGetChildItemsWithItemTypes => false;

        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            // The id is taken from the path before the folder check. The editing calls below rely
            // on it to look up the zone.
            Guid id = ThrowIfPathGuidInvalid(path);

            // Only individual zones can be set; a folder path is rejected with
            // NotSupportedException.
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            ValidateResult result;
            string location, customData;
            result = ValidateItemInternal(requestContext, item, id, out location, out customData);
            if (!result.ValidatedOk)
                return result;

            // No update call is made when neither Location nor CustomData was supplied. When only
            // one was supplied, the other is passed to Zone.UpdateZone as null. The returned
            // result holds the incoming item, not a re-read of the zone.
            if (location != null || customData != null)
            {
                Zone.UpdateZone(requestContext, id, location, customData);
            }
            return result;
        }

        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            Guid id = ThrowIfPathGuidInvalid(path);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            // If we need to validate any special properties we start by finding the item on the identified path
            string location, customData;
            // The same checks SetItem runs, but the extracted values are discarded and nothing is
            // written.
            return ValidateItemInternal(requestContext, item, id, out location, out customData);
        }

        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            // For a folder, every zone becomes a child whose ParentPath is the requested folder
            // path. A null or empty query result gives an empty array. A zone path has no
            // children, so it also returns an empty array.
            if (path.IsFolder)
            {
                Zone[] zones = Zone.QueryZones(requestContext);

                List<ConfigurationItem> result = new List<ConfigurationItem>();
                if ((zones != null) && (zones.Length > 0))
                {
                    foreach (Zone zone in zones)
                    {
                        result.Add(ConvertToZoneConfigurationItem(path, zone));
                    }
                }
                return result.ToArray();
            }
            return Array.Empty<ConfigurationItem>();
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // The folder item is always built under the System path, whatever parent the
                // request named.
                return GroupConfigurationItemFactory.CreateFolderItem("ZoneFolder", ConfigurationItemPath.CreateSystemPath());
            }
            
            
            // The GUID conversion cannot fail here because ThrowIfPathInvalid already checked that
            // the id is a GUID.
            Zone zone = Zone.QueryZone(requestContext, new Guid(path.Id));
            
            if (zone == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // The zone's parent path is rebuilt as the ZoneFolder under System, so a single zone
            // reports the same ParentPath as the zones listed from the folder.
            ConfigurationItemPathBuilder cb = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), "ZoneFolder");

            return ConvertToZoneConfigurationItem(cb.CreatePath(), zone);
        }

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            // The ordinal comparison is case-sensitive, so only the exact type "InvokeInfo" counts
            // as a submitted form.
            bool isInvokeInfo = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);

            switch (method)
            {
                case "AddZone":
                    // First call: return the empty Name/Location/CustomData form. The client fills
                    // it in and calls again with the InvokeInfo item.
                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoAddZone(item, method);
                    }
                    return AddZone(requestContext, item, path);
                case "RemoveZone":
                    if (!isInvokeInfo)
                    {
                        // The removal form offers the children of the given path as choices.
                        // Called on the folder, these are all zones; on a zone path, the list is
                        // empty.
                        return CreateInvokeInfoRemoveZone(item, GetChildItems(requestContext, path), method);
                    }
                    return RemoveZone(requestContext, item, path);
                default:
                    // The unknown method name is both interpolated into the message and passed as
                    // the parameter name.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
            }
        }

        // This method validates all properties defined to be validated at the server.
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, Guid id, out string location, out string customData)
        {
            // The outputs are set to null first, so a caller sees null for any property the item
            // does not carry, including when Properties itself is null.
            location = null;
            customData = null;
            Zone zone = Zone.QueryZone(requestContext, id);

            // A missing zone fails validation by exception, not by a ValidateResult with
            // ValidatedOk false.
            if (zone == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException();
            }

            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue("Location", out location);
                item.Properties.TryGetPropertyValue("CustomData", out customData);

                string name;
                // Name may be sent only unchanged. The comparison is exact, so for a zone named
                // "Lobby" a Name of "lobby" is rejected.
                if (item.Properties.TryGetPropertyValue("Name", out name) && (zone.Name != name))
                {
                    throw new PropertyInvalidException("Cannot modify the name", "Name");
                }
            }

            return new ValidateResult
            {
                ValidatedOk = true, 
                ResultItem = item
            };
        }

        private static ConfigurationItem CreateInvokeInfoAddZone(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfo = new ConfigurationItem();
            invokeInfo.ItemType = "InvokeInfo";
            // MethodIds holds just this method, so submitting the form routes back to the
            // "AddZone" branch with an InvokeInfo item. The form reuses the caller's Path and
            // ParentPath, which AddZone then checks for a System parent.
            invokeInfo.UIHint = "DirectionVertical";
            invokeInfo.ItemCategory = ItemCategories.Item;
            invokeInfo.DisplayName = ConfigurationApiResources.WizardAddZone;
            invokeInfo.ParentPath = item.ParentPath;
            invokeInfo.Path = item.Path;
            invokeInfo.MethodIds = new string[] { methodId };

            invokeInfo.Properties = new Property[]
            {
                GeneralPropertyDefinitions.GetNameProperty("", true),
                GeneralPropertyDefinitions.GetStringProperty("Location", "", "Location", null, true),
                GeneralPropertyDefinitions.GetStringProperty("CustomData", "", "CustomData", null, true)
            };

            return invokeInfo;
        }
        private static ConfigurationItem CreateInvokeInfoRemoveZone(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveZone, "WizardRemoveZone",
                ConfigurationApiResources.WizardRemoveZone, item, members);
        }
        private static ConfigurationItem AddZone(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // validate the parent
            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // retrieve the form data placed in item properties
            string name = null, location = null, customData = null;
            // A fresh GUID is the default. It is replaced only when the form supplies an Id that
            // parses, and an Id that does not parse, such as "abc", throws instead of falling back
            // to the new GUID.
            Guid guid = Guid.NewGuid();
            if (item.Properties != null)
            {
                string id;
                if (item.Properties.TryGetPropertyValue("Id", out id) && (!Guid.TryParse(id, out guid)))
                {
                    throw new PropertyInvalidException("Invalid id", "Id");
                }

                item.Properties.TryGetPropertyValue("Name", out name);
                item.Properties.TryGetPropertyValue("Location", out location);
                item.Properties.TryGetPropertyValue("CustomData", out customData);
            }

            // Creation errors are turned into property errors for the client. An ArgumentException
            // keeps its message, and MonitorRenameException is reported as a duplicate name. The
            // new zone's ParentPath is the path the method was invoked on.
            try
            {
                Zone zone = Zone.CreateZone(requestContext, guid, name, location, customData);
                ConfigurationItem child = ConvertToZoneConfigurationItem(path, zone);
                return MethodTypesHelper.CreateInvokeResult(child, child.Path, "Result", "Success", true);
            }
            catch (ArgumentException e)
            {
                throw new PropertyInvalidException(e.Message);
            }
            catch (MonitorRenameException)
            {
                throw new PropertyInvalidException(ConfigurationApiResources.DuplicateName);
            }
        }
        private static ConfigurationItem RemoveZone(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // validate the parent
            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // validates item selection.
            ConfigurationItemPath sel = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            try
            {
                {
                    // Checking existence first reports a missing zone as PathNotFound with the
                    // selection's path text before any delete is tried.
                    Zone zone = Zone.QueryZone(requestContext, new Guid(sel.Id));
                    if (zone == null)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(sel.Text);
                    }
                }
                

                Zone.DeleteZone(requestContext, new Guid(sel.Id));
            }
            catch (RemoveNonExistingUserDefinedEventException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(sel.Text);
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        private static ConfigurationItem ConvertToZoneConfigurationItem(ConfigurationItemPath parentPath, Zone zone)
        {
            ConfigurationItem item = new ConfigurationItem
            {
                ItemType = "Zone",
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = zone.Name,
                ParentPath = parentPath.Text
            };
            // The item path is built from type "Zone" and the zone's GUID. This is the form
            // GetItem and the editing methods parse back with the Guid constructor.
            item.Path = ConfigurationItemPath.CreateItemPath(item.ItemType, zone.ZoneId.ToString()).Text;

            List<Property> properties = new List<Property>();

            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(zone.ZoneId));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(zone.Name, false));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(zone.LastModified));
            properties.Add(GeneralPropertyDefinitions.GetStringProperty("Location", zone.Location, "Location", null, true));
            properties.Add(GeneralPropertyDefinitions.GetStringProperty("CustomData", zone.CustomData, "CustomData", null, true));

            item.Properties = properties.ToArray();
            
            // Zones expose no methods of their own; adding and removing are invoked on the folder.
            item.MethodIds = Array.Empty<string>();

            return item;
        }

        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            // A folder must sit directly under System. A zone path must carry a GUID id; its
            // parent is not checked.
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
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

    }
}
