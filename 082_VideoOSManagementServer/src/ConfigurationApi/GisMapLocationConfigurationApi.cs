/*
 * Exposes GIS map locations through the configuration API as a folder node under the system path,
 * whose children are location items kept in one fixed layer on the local server's map item
 * service. GetItem and GetChildItems fetch LocationMapItemData through the item client and turn
 * each one into a "GisMapLocation" configuration item with
 * ConvertToGisMapLocationConfigurationItem. SetItem, ValidateItem and AddGisMapLocation all parse
 * name, scale, color and position from the item's properties through the out-parameter
 * ValidateItemInternal before they touch stored data. Adding and removing are two-step invoke
 * methods: a first call returns an InvokeInfo form, and a second call with that filled-in form
 * makes the change. Adding creates the location layer on demand when the first insert fails with a
 * database error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.ServiceModel;

using VideoOS.ConfigurationAPI;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

using VideoOS.GisMapSharedData;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.Layer;

using VideoOS.GisMapCommunication;
using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.GisMapCommunication.Layer;
using VideoOS.GisMapCommunication.Item;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [EntityName("ConfigAPIGisMapLocationFolder")]
    [EntityName("ConfigAPIGisMapLocation")]
    internal class GisMapLocationConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Property keys used both to read incoming properties and as the names of outgoing ones;
        /// GisMapLocationProperties writes the same literal names, so a rename here must be matched
        /// there.
        /// </summary>
        public const string ScaleKey = "Scale";
        public const string PositionXKey = "PositionX";
        public const string PositionYKey = "PositionY";
        public const string ColorKey = "Color";

        /// <summary>
        /// Fallback color when none is sent, and the format template for ValidateColor: any color
        /// must have this string's length (9) and start with '#'.
        /// </summary>
        private const string DefaultColor = "#FFFF5611";

        /// <summary>
        /// Fixed layer id shared by listing, adding and on-demand layer creation, so every location
        /// created here lands in the layer that GetChildItems reads back.
        /// </summary>
        private static Guid _locationLayerId = new Guid("CEA7BCDA-09BA-4EEB-AE20-31198F3BCC54");
        /// <summary>
        /// Map id the location layer is attached to when CreateLocationLayer has to create it.
        /// </summary>
        private static Guid _mapId = new Guid("CEA7BCDA-59BA-4EEB-AE20-31198F3BCC54");

        /// <summary>
        /// Builds a fresh item client manager on each call, so callers fetch a new client for every
        /// operation instead of caching one.
        /// </summary>
        private static IItemClient GetClient(IGeminiRequestContext requestContext)
        {
            // DRARIVEL must be initialized for this request before a client manager is used. Both
            // clients target the local server's id.
            DRARIVELFactory.CheckAndInitialize(requestContext);

            var clientManager = new ItemClientManager();
            return clientManager.GetClient(VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId);
        }

        /// <summary>
        /// Same setup as GetClient, but for the layer service; only CreateLocationLayer uses it.
        /// </summary>
        private static ILayerClient GetLayerClient(IGeminiRequestContext requestContext)
        {
            DRARIVELFactory.CheckAndInitialize(requestContext);

            var clientManager = new LayerClientManager();
            return clientManager.GetClient(VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId);
        }

        /// <summary>
        /// Overwrites a stored location with the values parsed from item and returns the stored
        /// state read back after the update; folder paths are rejected.
        /// </summary>
        public VideoOS.ConfigurationAPI.ValidateResult SetItem(IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            // Placeholders only: ValidateItemInternal assigns every out value before it returns.
            string name = "";
            double scale = 1f;
            Position position = new Position();
            string color = DefaultColor;
            Guid iconId = Guid.Empty;

            VideoOS.ConfigurationAPI.ValidateResult result = ValidateItemInternal(item, out name, out scale, out position, out color, out iconId);

            //failed validation or not all prereqs were sent
            if (!result.ValidatedOk)
                return result;

            // path.Id has already been checked as a GUID by ThrowIfPathInvalid, so the Guid
            // constructor below does not fail on format.
            var client = GetClient(requestContext);
            var info = client.GetItem(new GetItemParams { Key = new Guid(path.Id) });

            if (info == null || info.Item == null)
            {
                throw new System.ArgumentException("Current GisMapLocation could not be found", "path");
            }

            // Every field is replaced with the parsed values, so a property missing from item
            // falls back to its default; for example, omitting Scale stores 1 even if the item had
            // 2.5. IconId is not read from properties and always arrives here as Guid.Empty.
            var itemData = info.Item as LocationMapItemData;

            //set all values - regardless
            itemData.Color = color;
            itemData.Scale = scale;
            itemData.Position = position;
            itemData.Name = name;
            itemData.IconId = iconId;

            // After the update the item is read again, so the returned configuration reflects what
            // the service actually stored rather than the local copy.
            client.UpdateItem(new UpdateItemParams { Key = itemData });

            //refetch
            info = client.GetItem(new GetItemParams { Key = new Guid(path.Id) });

            //return the configuration
            result = new VideoOS.ConfigurationAPI.ValidateResult();

            // The result item is placed under the caller's parentPath rather than a rebuilt folder
            // path.
            result.ResultItem = ConvertToGisMapLocationConfigurationItem(parentPath, info.Item as LocationMapItemData);
            result.ValidatedOk = true;
            return result;
        }

        /// <summary>
        /// Validates without storing anything; folder paths are rejected before the property checks
        /// run.
        /// </summary>
        public VideoOS.ConfigurationAPI.ValidateResult ValidateItem(IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder)
            {
                throw new System.NotSupportedException();
            }

            return ValidateItemInternal(item, path);
        }

        /// <summary>
        /// Wraps the out-parameter overload and discards the parsed values, keeping only the
        /// ValidateResult. An ArgumentException is turned into a failed result when ErrorHelper can
        /// map it onto item's properties, and is rethrown otherwise.
        /// </summary>
        private static VideoOS.ConfigurationAPI.ValidateResult ValidateItemInternal(VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path)
        {
            VideoOS.ConfigurationAPI.ValidateResult result;
            try
            {
                if (path.IsFolder)
                {
                    throw new NotSupportedException();
                }

                string name = "";
                double scale = 1f;
                Position position = new Position();
                string color = DefaultColor;
                Guid iconId = Guid.Empty;

                result = ValidateItemInternal(item, out name, out scale, out position, out color, out iconId);
                return result;
            }
            catch (ArgumentException e)
            {
                result = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (result != null)
                    return result;

                throw;
            }
        }

        /// <summary>
        /// Return list of GisMapLocation for the parentpath
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="path">Path to node, folder or specific location</param>
        /// <returns>Collection of GisMapLocation children</returns>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // Only the folder path has children; an item path yields an empty array rather than an
            // error.
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (!path.IsFolder)
                return new ConfigurationItem[0];

            GetItemsByLayerResp items = null;
            try
            {
                // When the map service is not registered or cannot be reached, items stays null
                // and the folder simply lists no locations instead of failing.
                items = GetClient(requestContext).GetItemsByLayer(new GetItemsByLayerParams { Key = new VideoOS.GisMapSharedData.DataContracts.Layer.MapLayerBrowseData { Id = _locationLayerId } });
            }
            catch (ServiceNotRegisteredException)
            {
                //no service to fetch from
            }
            catch (EndpointNotFoundException)
            {
                //no service to fetch from                
            }

            List<VideoOS.ConfigurationAPI.ConfigurationItem> list = new List<VideoOS.ConfigurationAPI.ConfigurationItem>();
            if (items != null)
            {
                // The layer may hold other map item kinds; only LocationMapItemData entries are
                // kept, and the rest are skipped.
                foreach (MapItemData data in items.Items)
                {
                    var location = data as LocationMapItemData;
                    if (location != null)
                    {
                        list.Add(ConvertToGisMapLocationConfigurationItem(path, location));
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Get GisMapLocation
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="path">Path to specific node to fetch</param>
        /// <returns>The configuration item for the Gis Map Location</returns>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // A folder path returns the folder node itself; an item path is parsed as a GUID and
            // looked up on the service.
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                return GroupConfigurationItemFactory.CreateFolderItem("GisMapLocationFolder", ConfigurationItemPath.CreateSystemPath());
            }

            Guid id;
            // A non-GUID id is an ArgumentException here, while a GUID that has no matching
            // location becomes a PathNotFoundException further down.
            if (!Guid.TryParse(path.Id, out id))
            {
                throw new ArgumentException("Path does not contains a valid GUID", "path");
            }
            var info = GetClient(requestContext).GetItem(new GetItemParams { Key = id });
            // Both a missing item and an item of another map data type count as not found for this
            // API.
            if (info == null || !(info.Item is LocationMapItemData))
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            // The parent is always rebuilt as the system-level "GisMapLocationFolder" path,
            // independent of how the caller reached the item.
            ConfigurationItemPathBuilder builder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), "GisMapLocationFolder");
            LocationMapItemData entry = (LocationMapItemData)info.Item;
            return ConvertToGisMapLocationConfigurationItem(builder.CreatePath(), entry);
        }

        /// <summary>
        /// Two-phase dispatch: a call whose item is not of type "InvokeInfo" returns a form
        /// describing the inputs, and a call that sends that form back performs the action.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            // method must be one of the ids the item advertises; location items built by
            // ConvertToGisMapLocationConfigurationItem advertise none, so these methods are
            // reached only through items that list them.
            if (!item.MethodIds.Contains(method))
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", method, item.ItemType), "method");

            switch (method)
            {
                case "AddGisMapLocation":
                    {
                        if (!string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal))
                            return CreateInvokeInfoAddGisMapLocation(item, method);
                        return AddGisMapLocation(requestContext, item, path);
                    }

                case "RemoveGisMapLocation":
                    {
                        if (!string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal))
                        {
                            // The remove form needs the current locations as its selectable
                            // members, so they are listed from the same path first.
                            var members = GetChildItems(requestContext, path);
                            return CreateInvokeInfoRemoveGisMapLocation(item, members, method);
                        }
                        return RemoveGisMapLocation(requestContext, item, path);
                    }

                default:
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
            }
        }

        /// <summary>
        /// Form for the add step, pre-filled with defaults: empty name, scale 1, DefaultColor and
        /// position 0,0. It keeps only methodId so that the follow-up call routes back to
        /// AddGisMapLocation.
        /// </summary>
        private static VideoOS.ConfigurationAPI.ConfigurationItem CreateInvokeInfoAddGisMapLocation(VideoOS.ConfigurationAPI.ConfigurationItem item, string methodId)
        {
            var cfgitm = new VideoOS.ConfigurationAPI.ConfigurationItem
            {
                ItemType = "InvokeInfo",
                UIHint = "DirectionVertical",
                ItemCategory = VideoOS.ConfigurationAPI.ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddGisMapLocation,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new string[] { methodId },
                Properties = new VideoOS.ConfigurationAPI.Property[]
                {
                    GeneralPropertyDefinitions.GetNameProperty("", true),
                    GisMapLocationProperties.ScaleProperty(1, true),
                    GisMapLocationProperties.ColorProperty(DefaultColor, true),
                    GisMapLocationProperties.PositionXProperty(0, true),
                    GisMapLocationProperties.PositionYProperty(0, true)
                }
            };
            return cfgitm;
        }

        private static VideoOS.ConfigurationAPI.ConfigurationItem CreateInvokeInfoRemoveGisMapLocation(VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            // The remove form is a member-selection form; RemoveGisMapLocation later reads the
            // chosen member back with GetInvokeMemberItemSelectionPath.
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId, ConfigurationApiResources.WizardRemoveGisMapLocation,
                                                                     "PropertyRemoveGisMapLocation", ConfigurationApiResources.PropertyRemoveGisMapLocation, item, members);
        }

        /// <summary>
        /// Creates a new location from a filled-in InvokeInfo form. The path's parent type must be
        /// "System", and any failure after validation is reported as a PropertyInvalidException.
        /// </summary>
        private static ConfigurationItem AddGisMapLocation(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string name = "";
            double scale = 1f;
            Position position = new Position();
            string color = DefaultColor;
            Guid iconId = Guid.Empty;

            // A failed validation becomes an exception here rather than a returned result,
            // carrying the first error text when there is one.
            VideoOS.ConfigurationAPI.ValidateResult result = ValidateItemInternal(item, out name, out scale, out position, out color, out iconId);

            //failed validation or not all prereqs were sent
            if (!result.ValidatedOk)
            {
                string msg = "Incorrect properties";

                if (result.ErrorResults != null && result.ErrorResults.Length > 0)
                {
                    msg = result.ErrorResults[0].ErrorText;
                }
                throw new PropertyInvalidException(msg, "item");
            }

            // The outer catch converts every exception from this block, including a retry failure
            // or a layer-creation failure, into a PropertyInvalidException that carries the
            // original message.
            try
            {
                // A new id is generated for each add, so submitting the same form twice creates
                // two locations.
                var entry = new LocationMapItemData
                {
                    Id = Guid.NewGuid(),
                    LayerId = _locationLayerId,
                    Name = name,
                    Position = position,
                    Scale = scale,
                    Color = color,
                    IconId = iconId
                };

                var client = GetClient(requestContext);
                var addParams = new AddItemParams { Key = entry };
                try
                {
                    client.AddItem(addParams);
                }
                catch (GisMapSharedData.CommandExceptions.MapCommandSqlDatabaseException)
                {
                    //fires first about an non existing GisMapLocation layer
                    System.Diagnostics.Trace.WriteLine("GisMapLocation: Creating default location layer");
                    // The layer is created and the add is retried exactly once; a second failure
                    // propagates to the outer catch.
                    CreateLocationLayer(requestContext);
                    client.AddItem(addParams);
                }

                // The result is built from the local entry, not from a read-back, so it shows the
                // values as sent.
                var entryItem = ConvertToGisMapLocationConfigurationItem(path, entry);
                return MethodTypesHelper.CreateInvokeResult(entryItem, entryItem.Path, "Result", "Success", true);
            }
            catch (Exception e)
            {
                //any exception so far means bad property data
                throw new PropertyInvalidException(e.Message);
            }
        }

        /// <summary>
        /// Adds the fixed location layer to the fixed map, named "Locations" and visible; only
        /// AddGisMapLocation calls it, after an add has failed.
        /// </summary>
        private static void CreateLocationLayer(IGeminiRequestContext requestContext)
        {
            var layer = new LocationItemsLayerData()
            {
                Id = _locationLayerId,
                MapId = _mapId,
                Name = "Locations",
                IsVisible = true
            };
            var layerClient = GetLayerClient(requestContext);
            var addLayer = new AddLayerParams { Key = layer };

            layerClient.AddLayer(addLayer);
        }

        /// <summary>
        /// Deletes the location picked in the remove form; the path's parent type must be "System",
        /// like for adding.
        /// </summary>
        private static ConfigurationItem RemoveGisMapLocation(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);

            if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // The target comes from the selection inside item, not from path, which points at the
            // folder the method was invoked on.
            ConfigurationItemPath toBeRemovedPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);

            Guid id;
            if (!Guid.TryParse(toBeRemovedPath.Id, out id))
            {
                throw new ArgumentException("Current GisMapLocation not found", "item");
            }

            // Any delete failure is reported as the selected path not being found, and the
            // original exception is discarded.
            try
            {
                var client = GetClient(requestContext);
                client.DeleteItem(new DeleteItemParams { Key = id });
            }
            catch (Exception)
            {
                throw new ConfigurationFaultException.PathNotFoundException(toBeRemovedPath.Text);
            }

            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// A folder path must sit directly under the system node; an item path must carry a GUID
        /// id. Other parts of the path are not checked here.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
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

        /// <summary>
        /// Parses and checks the properties, filling the out values that SetItem and
        /// AddGisMapLocation store. A PropertyInvalidException becomes a failed result when
        /// ErrorHelper can map it onto item's properties, and is rethrown otherwise; any other
        /// exception propagates.
        /// </summary>
        internal static VideoOS.ConfigurationAPI.ValidateResult ValidateItemInternal(VideoOS.ConfigurationAPI.ConfigurationItem item, out string name, out double scale, out Position position, out string color, out Guid iconId)
        {
            name = "";
            scale = 1f;
            position = new Position();
            color = DefaultColor;
            iconId = Guid.Empty;

            VideoOS.ConfigurationAPI.ValidateResult result;
            try
            {
                // Both stored items and add forms carry the same property set, so both types are
                // accepted; any other type throws NotSupportedException, which the catch below
                // does not handle.
                if (item.ItemType == "GisMapLocation" || item.ItemType == "InvokeInfo")
                {
                    // With no properties at all the item passes validation and all out values keep
                    // their defaults.
                    if (item.Properties != null)
                    {
                        item.Properties.TryGetPropertyValue("Name", out name);

                        string val = String.Empty;
                        // Parsing uses the invariant culture, so "0.5" is accepted and "0,5" is
                        // rejected regardless of server locale; no range is enforced on scale.
                        if (item.Properties.TryGetPropertyValue(ScaleKey, out val))
                        {
                            double d;
                            if (!double.TryParse(val, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                            {
                                throw new PropertyInvalidException("Scale not a valid double", ScaleKey);
                            }
                            scale = d;
                        }

                        item.Properties.TryGetPropertyValue(ColorKey, out color);
                        if (!ValidateColor(color))
                        {
                            throw new PropertyInvalidException("Color value is not valid", ColorKey);
                        }

                        // Both coordinates must parse as doubles within -180..180; for example, X
                        // "200" or Y "abc" are both rejected, each under its own key.
                        String xPos = "0";
                        String yPos = "0";
                        item.Properties.TryGetPropertyValue(PositionXKey, out xPos);
                        item.Properties.TryGetPropertyValue(PositionYKey, out yPos);

                        double x;
                        if (!double.TryParse(xPos, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out x) || x < -180 || x > 180)
                        {
                            throw new PropertyInvalidException("X is not a valid double", PositionXKey);
                        }
                        double y;
                        if (!double.TryParse(yPos, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out y) || y < -180 || y > 180)
                        {
                            throw new PropertyInvalidException("Y is not a valid double", PositionYKey);
                        }
                        position.X = x;
                        position.Y = y;
                        // Z is always 0 because no property supplies it.
                        position.Z = 0;
                    }
                    
                    result = new VideoOS.ConfigurationAPI.ValidateResult();
                    result.ValidatedOk = true;
                    result.ResultItem = item;
                    return result;
                }

                throw new NotSupportedException();
            }
            catch (PropertyInvalidException e)
            {
                result = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (result != null)
                    return result;

                throw;
            }
        }

        /// <summary>
        /// Accepts '#' followed by eight hex digits, in any letter case; for example "#ff5611aa" is
        /// upper-cased to "#FF5611AA" and passes, while "#FF5611" fails the length check and
        /// "#GG561100" fails at 'G'.
        /// </summary>
        private static bool ValidateColor(string color)
        {
            if (color == null || color.Length != DefaultColor.Length || color[0] != '#')
                return false;

            string check = color.ToUpper(CultureInfo.InvariantCulture);
            for (int i = 1; i < DefaultColor.Length; i++)
            {
                char c = check[i];
                if ((c < '0' || c > '9') && (c < 'A' || c > 'F'))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Maps a stored location to a configuration item with Id, Name, Scale, Color, PositionX
        /// and PositionY; IconId and Z are not exposed.
        /// </summary>
        private static ConfigurationItem ConvertToGisMapLocationConfigurationItem(ConfigurationItemPath parentPath, LocationMapItemData location)
        {
            var configurationItem = new VideoOS.ConfigurationAPI.ConfigurationItem()
            {
                ItemType = "GisMapLocation",
                UIHint = "DirectionHorizontal",
                ItemCategory = VideoOS.ConfigurationAPI.ItemCategories.Item,
                DisplayName = location.Name,
                ParentPath = parentPath.Text
            };

            // The item path is built from the "GisMapLocation" type and the location id, which is
            // the form ThrowIfPathInvalid and GetItem later accept.
            configurationItem.Path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType, location.Id.ToString()).Text;

            var properties = new List<VideoOS.ConfigurationAPI.Property>();

            // Only Id is created without the settable flag; the other five properties are marked
            // settable so they can be changed through SetItem.
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(location.Id.ToString()));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(location.Name, true));

            properties.Add(GisMapLocationProperties.ScaleProperty(location.Scale, true));
            properties.Add(GisMapLocationProperties.ColorProperty(location.Color, true));
            properties.Add(GisMapLocationProperties.PositionXProperty(location.Position.X, true));
            properties.Add(GisMapLocationProperties.PositionYProperty(location.Position.Y, true));

            configurationItem.Properties = properties.ToArray();

            // The method list is always empty, so a location item offers no invoke methods of its
            // own.
            var methods = new List<string>();
            configurationItem.MethodIds = methods.ToArray();
            return configurationItem;
        }
    }
}
