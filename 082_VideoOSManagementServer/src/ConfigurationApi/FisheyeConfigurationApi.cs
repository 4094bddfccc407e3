/*
 * Exposes a camera's fisheye lens settings through the configuration API as a single FisheyeLens
 * item that sits in a FisheyeLensFolder beneath a Camera. GetItem and GetChildItems resolve the
 * camera id and refuse cameras with PTZ enabled. They then load the stored plugin settings and the
 * merged lens profile list, and build the item from the four property definitions in
 * FisheyePropertyDefinition. SetItem first applies the same checks as ValidateItem, then copies
 * the request's values onto the stored settings, saves them and returns the rebuilt item. Lens
 * profiles are loaded once per call and shared by validation and item building.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using static VideoOS.Common.Integration.Settings;
using LensProfile = VideoOS.Common.Integration.LensProfile;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// One class serves both the lens item type and its folder type; each method tells them apart
    /// by path.IsFolder.
    /// </summary>
    [EntityName("ConfigAPIFisheyeLens")]
    [EntityName("ConfigAPIFisheyeLensFolder")]
    internal class FisheyeConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Runs the shared validation, then writes the request onto the camera's stored fisheye
        /// settings and returns the item rebuilt from the settings object that was saved. Bad input
        /// normally surfaces as exceptions from ValidateItemInternal; only ArgumentExceptions
        /// raised while applying and storing may be turned into a returned result.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new System.ArgumentNullException(nameof(requestContext));
            }
            if (item == null)
            {
                throw new System.ArgumentNullException(nameof(item));
            }
            if (path == null)
            {
                throw new System.ArgumentNullException(nameof(path));
            }
            if (parentPath == null)
            {
                throw new System.ArgumentNullException(nameof(parentPath));
            }

            // Checked before the lens profiles are loaded, so a path whose item id is not a GUID
            // fails before any plugin data is read.
            ThrowIfPathInvalid(path);

            // Use cached lens profiles once for both validation and conversion
            IReadOnlyCollection<LensProfile> lensProfiles = QueryLensProfiles(requestContext);

            // Must come before the parsing below. On success it has ensured that Orientation is
            // exactly one of three enum names and FisheyeFieldOfView is an integer from 80 to 360,
            // so the Parse calls get well-formed text.
            ValidateResult validateResult = ValidateItemInternal(requestContext, item, path, parentPath, lensProfiles);
            if (!validateResult.ValidatedOk)
            {
                return validateResult;
            }

            // The request's enabled flag goes both onto the settings object and, separately, into
            // the store call.
            var active = item.EnableProperty.Enabled;
            item.Properties.TryGetPropertyValue("RegisteredPanomorphLens", out string registeredPanomorphLens);
            item.Properties.TryGetPropertyValue("Orientation", out string orientation);
            item.Properties.TryGetPropertyValue("RegisteredPanomorphLensNumber", out string registeredPanomorphLensNumber);
            item.Properties.TryGetPropertyValue("FisheyeFieldOfView", out string fieldOfView);
            
            // A DeviceNotFoundException raised while loading or storing is reported as a missing
            // path rather than passed on.
            try
            {
                // Get existing settings and update
                ImmerVisionSettings currentSettings = QueryFisheyeSettings(requestContext, path.Id);
                
                // Update settings from request
                currentSettings.Enabled = active;
                // Invariant culture matches the formatting in FieldOfViewProperty, so "180" parses
                // to 180.0 whatever the server locale.
                currentSettings.FieldOfView = double.Parse(fieldOfView, System.Globalization.CultureInfo.InvariantCulture);
                currentSettings.RegisteredPanomorphLensNumber = registeredPanomorphLensNumber;
                // Enum.Parse is case-sensitive here, which agrees with the exact string comparison
                // in validation: "Wall" parses to DevicePosition.Wall.
                currentSettings.Position = (DevicePosition) System.Enum.Parse(typeof(DevicePosition), orientation);
                
                StoreFisheyeSettings(requestContext, path.Id, currentSettings, active);
                
                validateResult = new ValidateResult();
                validateResult.ValidatedOk = true;
                // The rebuilt item carries the caller's parentPath, whereas GetItem computes the
                // folder path itself.
                validateResult.ResultItem = ConvertToFisheyeConfigurationItem(parentPath, currentSettings, path.Id, lensProfiles);
                return validateResult;
            }
            catch (DeviceNotFoundException)
            {
                // The fault names parentPath, not the item path.
                throw new ConfigurationFaultException.PathNotFoundException(parentPath.Text);
            }
            catch (System.ArgumentException e)
            {
                // The helper may map the exception to a per-property result; when it returns null,
                // the bare throw rethrows the original exception with its stack trace intact.
                validateResult = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (validateResult != null)
                {
                    return validateResult;
                }
                throw;
            }
        }

        /// <summary>
        /// Loads the lens profiles itself because callers of ValidateItem have none; SetItem passes
        /// its own list instead, to avoid a second query.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            var lensProfiles = QueryLensProfiles(requestContext);
            return ValidateItemInternal(requestContext, item, path, parentPath, lensProfiles);
        }

        /// <summary>
        /// Holds the rules that both ValidateItem and SetItem depend on. It either throws or
        /// returns an OK result wrapping the unchanged input item, so callers never see ValidatedOk
        /// false from here.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, IEnumerable<LensProfile> lensProfiles)
        {
            if (requestContext == null)
            {
                throw new System.ArgumentNullException(nameof(requestContext));
            }
            if (item == null)
            {
                throw new System.ArgumentNullException(nameof(item));
            }
            if (path == null)
            {
                throw new System.ArgumentNullException(nameof(path));
            }
            if (parentPath == null)
            {
                throw new System.ArgumentNullException(nameof(parentPath));
            }

            ThrowIfPathInvalid(path);
            // parentPath is checked here as well, so SetItem also gets the parent check through
            // this call.
            ThrowIfPathInvalid(parentPath);

            // Folders carry no settings and cannot be validated or set.
            if (path.IsFolder)
            {
                throw new System.NotSupportedException();
            }

            item.Properties.TryGetPropertyValue("RegisteredPanomorphLens", out string _);
            item.Properties.TryGetPropertyValue("Orientation", out string orientation);
            item.Properties.TryGetPropertyValue("RegisteredPanomorphLensNumber", out string registeredPanomorphLensNumber);
            item.Properties.TryGetPropertyValue("FisheyeFieldOfView", out string fieldOfView);
            
            // The comparison is ordinal. "Ceiling" passes, while "ceiling" or a missing property
            // (null) throws, because all three comparisons are unequal.
            if (orientation != DevicePosition.Ceiling.ToString() && orientation != DevicePosition.Wall.ToString() && orientation != DevicePosition.Ground.ToString())
            {
                throw new PropertyInvalidException("Invalid value", "Orientation");
            }

            // The lens number is checked only when a non-empty profile list is supplied; with a
            // null or empty list any value, including null, is accepted.
            if (lensProfiles != null && lensProfiles.Any() == true)
            {
                var found = lensProfiles.FirstOrDefault(p => p.RegisteredPanomorphLensNumber == registeredPanomorphLensNumber);
                if (found == null)
                {
                    throw new PropertyInvalidException("Invalid lens number", "RegisteredPanomorphLensNumber");
                }
            }

            // Only whole numbers in range pass: "80" and "360" are accepted, while "79", "361",
            // "abc" or a missing value are rejected.
            if (!int.TryParse(fieldOfView, out var value) || value < 80 || value > 360)
            {
                throw new PropertyInvalidException("Invalid value", "FisheyeFieldOfView");
            }

            return new ValidateResult {ValidatedOk = true, ResultItem = item};
        }

        /// <summary>
        /// Only a folder path has children. The camera must exist, be a camera, be named with
        /// parent type "Camera" and have PTZ disabled.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new System.ArgumentNullException(nameof(requestContext));
            }
            if (path == null)
            {
                throw new System.ArgumentNullException(nameof(path));
            }

            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                Device device = Device.QueryDeviceById(requestContext, path.Id);
                if (device == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }
                
                if (device.DeviceType != DeviceType.Camera)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }
                // A wrong parent type or a PTZ camera yields NotSupportedException, whereas an
                // unknown or non-camera device yields PathNotFoundException.
                if (path.ParentItemType != "Camera" || !HasFisheyeSupport(device))
                {
                    throw new System.NotSupportedException();
                }

                // The single child is the FisheyeLens item with the same id as the folder, fetched
                // through GetItem, so it repeats the device checks.
                var items = new List<ConfigurationItem>
                {
                    GetItem(requestContext, ConfigurationItemPath.CreateItemPath("FisheyeLens", path.Id))
                };

                return items.ToArray();
            }
            
            // An item path has no children, so an empty array is returned rather than null.
            return new ConfigurationItem[0];
        }

        /// <summary>
        /// Returns either the folder item or the lens item for a camera id, after checking that the
        /// device exists, is a camera and has PTZ disabled.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new System.ArgumentNullException(nameof(requestContext));
            }
            if (path == null)
            {
                throw new System.ArgumentNullException(nameof(path));
            }

            ThrowIfPathInvalid(path);

            Device device = Device.QueryDeviceById(requestContext, path.Id);
            if (device == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            
            if (device.DeviceType != DeviceType.Camera)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // Check fisheye support - cameras with PTZ enabled should not support fisheye
            if (!HasFisheyeSupport(device))
            {
                throw new System.NotSupportedException("Camera does not support fisheye");
            }
            // Both the folder and the lens item hang under this Camera path built from the same
            // id.
            var parentPath = ConfigurationItemPath.CreateItemPath("Camera", path.Id);
           
            // The folder item is returned without loading settings or lens profiles.
            if (path.IsFolder)
            {
                return GroupConfigurationItemFactory.CreateFolderItem("FisheyeLensFolder", parentPath);
            }

            var fisheyeFolderPath = ConfigurationItemPath.CreateFolderPath(parentPath, "FisheyeLensFolder");
            
            // When no plugin record is found for the camera, default settings are used, so the
            // item is still built.
            ImmerVisionSettings settings = QueryFisheyeSettings(requestContext, path.Id);
            
            // Use cached lens profiles once instead of querying separately
            var lensProfiles = QueryLensProfiles(requestContext);
            
            return ConvertToFisheyeConfigurationItem(fisheyeFolderPath, settings, path.Id, lensProfiles);
        }

        /// <summary>
        /// No methods are defined (MethodIds is set empty), so every method name throws an
        /// ArgumentException that quotes the name.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            throw new System.ArgumentException("Unknown methodId:" + method);
        }

        /// <summary>
        /// Reads the plugin settings for the camera from XML and pulls the stored field of view
        /// into range. A stored -5 becomes 80 and 400 becomes 360, while 120 is left unchanged.
        /// </summary>
        private static ImmerVisionSettings QueryFisheyeSettings(IGeminiRequestContext requestContext, string cameraId)
        {
            DeviceRecorderPlugin plugin = DeviceRecorderPlugin.QueryEnabledPluginsByTypeAndId(
                requestContext, GlobalIDs.ImmerVisionPlugInGuid, new System.Guid(cameraId));
            
            if (plugin != null)
            {
                var settings = ImmerVisionSettings.FromXml(plugin.Settings);
                // Validate and clamp field of view to valid range
                if (settings.FieldOfView < 0)
                {
                    settings.FieldOfView = 80; // Default min value
                }
                else if (settings.FieldOfView > 360)
                {
                    settings.FieldOfView = 360; // Max value
                }
                return settings;
            }
            return new ImmerVisionSettings();
        }

        /// <summary>
        /// The settings are saved as XML together with the enabled flag; errors from the store call
        /// reach SetItem's handlers.
        /// </summary>
        private static void StoreFisheyeSettings(IGeminiRequestContext requestContext, string cameraId, ImmerVisionSettings settings, bool enabled)
        {
            DeviceRecorderPlugin.UpdateDeviceFisheyeSettings(
                requestContext, new System.Guid(cameraId), settings.ToXml(), enabled);
        }

        /// <summary>
        /// Returns the built-in lens descriptions merged with any lens profiles loaded from the
        /// plugin data. Without that data, the built-in list is merged with an empty collection, so
        /// the result has the same shape in both cases.
        /// </summary>
        private static IReadOnlyCollection<LensProfile> QueryLensProfiles(IGeminiRequestContext requestContext)
        {
            // Always start with default lens descriptions
            IReadOnlyList<ImmerVisionLensDescription> defaultProfiles = ImmerVisionLenses.Lenses;
            
            // Try to get external plugin data
            ExternalPluginsData extPlugin = ExternalPluginsData.QueryExternalSmartClientPlugin(
                requestContext, GlobalIDs.ImmerVisionPlugInGuid);
            
            if (extPlugin != null)
            {
                var vision = new ImmerVisionWrapper(extPlugin.Data);
                return ImmerVisionLenses.MergeProfiles(defaultProfiles, vision.LoadLensProfiles());
            }
            
            // If no external plugin, merge default lens descriptions with an empty profile collection
            return ImmerVisionLenses.MergeProfiles(defaultProfiles, new ReadOnlyCollection<LensProfile>(new List<LensProfile>()));
        }

        /// <summary>
        /// Fisheye support is simply the inverse of the camera's PTZ setting.
        /// </summary>
        internal static bool HasFisheyeSupport(Device cameraDevice)
        {
            return !cameraDevice.SettingUtilities.IsPtzEnabled;
        }

        /// <summary>
        /// The checks differ by kind: a folder path must have parent type "Camera" (ordinal, so
        /// case-sensitive), and an item path must have a GUID id. That GUID check is what lets
        /// later new Guid(cameraId) calls succeed.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "Camera", System.StringComparison.Ordinal))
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
        /// Builds the item from the settings and the given profile list without further queries. A
        /// null lens number is shown as "Generic", and the item path is always the FisheyeLens path
        /// for cameraId.
        /// </summary>
        private static ConfigurationItem ConvertToFisheyeConfigurationItem(ConfigurationItemPath parentPath, ImmerVisionSettings settings, string cameraId, IReadOnlyCollection<LensProfile> lensProfiles)
        {
            var item = new ConfigurationItem();
            item.ItemType = "FisheyeLens";
            item.UIHint = "DirectionVertical";
            item.ItemCategory = ItemCategories.Item;
            item.DisplayName = ConfigurationApiResources.FisheyeName;
            item.EnableProperty = new EnablePropertyInfo
            {
                DisplayName = ConfigurationApiResources.PropertyGeneralEnabled,
                Enabled = settings.Enabled,
                TranslationId = "PropertyGeneralEnabled",
                UIToFollowEnabled = true
            };
            item.ParentPath = parentPath.Text;
            item.Path = ConfigurationItemPath.CreateItemPath("FisheyeLens", cameraId).Text;
            // Use pre-loaded lens profiles instead of querying again
            item.Properties = new[]
            {
                FisheyePropertyDefinition.LensTypeProperty(),
                FisheyePropertyDefinition.CameraOrientationProperty(settings.Position),
                FisheyePropertyDefinition.RegisteredPanomorphLensNumberProperty(settings.RegisteredPanomorphLensNumber ?? "Generic", lensProfiles),
                FisheyePropertyDefinition.FieldOfViewProperty(settings.FieldOfView)
            };
            // Kept empty in line with InvokeMethod, which accepts no method.
            item.MethodIds = new string[0];
            
            return item;
        }
    }
    /// <summary>
    /// Builds the four properties of the lens item. Their allowed values and bounds match what
    /// ValidateItemInternal accepts.
    /// </summary>
    internal static class FisheyePropertyDefinition
    {
        /// <summary>
        /// Offers a single lens type option with value "0", and the property always defaults to
        /// "0".
        /// </summary>
        public static Property LensTypeProperty()
        {
            var valueTypes = new List<ValueTypeInfo>();
            
            // For now, only support ImmerVision panomorph
            var valueType = new ValueTypeInfo
            {
                Name = ConfigurationApiResources.PropertyFisheyeImmervisionPanomorph,
                Value = "0"
            };
            valueTypes.Add(valueType);

            var property = new Property("RegisteredPanomorphLens", "0")
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyFisheyeLensType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyFisheyeLensType",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = valueTypes.ToArray()
            };
            
            return property;
        }

        /// <summary>
        /// Lists the three orientations by their enum names, the same strings that validation
        /// compares against and SetItem parses, with the stored position as the current value.
        /// </summary>
        public static Property CameraOrientationProperty(DevicePosition orientation)
        {
            var valueTypes = new List<ValueTypeInfo>();
            var valueType1 = new ValueTypeInfo
            {
                Name = ConfigurationApiResources.FisheyePositionCeiling,
                Value = DevicePosition.Ceiling.ToString()
            };
            valueTypes.Add(valueType1);
            var valueType2 = new ValueTypeInfo
            {
                Name = ConfigurationApiResources.FisheyePositionWall,
                Value = DevicePosition.Wall.ToString()
            };
            valueTypes.Add(valueType2);
            var valueType3 = new ValueTypeInfo
            {
                Name = ConfigurationApiResources.FisheyePositionGround,
                Value = DevicePosition.Ground.ToString()
            };
            valueTypes.Add(valueType3);
            
            var property = new Property("Orientation", orientation.ToString())
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyFisheyeOrientation,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyFisheyeOrientation",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = valueTypes.ToArray()
            };
            
            return property;
        }

        /// <summary>
        /// Each profile becomes one enum option, with its lens number used as both display name and
        /// value; the current value is passed in unchanged.
        /// </summary>
        public static Property RegisteredPanomorphLensNumberProperty(string registeredPanomorphLensNumber, IReadOnlyCollection<LensProfile> lensProfiles)
        {
            var valueTypes = new List<ValueTypeInfo>();
            foreach (var profile in lensProfiles)
            {
                var valueType = new ValueTypeInfo
                {
                    Name = profile.RegisteredPanomorphLensNumber,
                    Value = profile.RegisteredPanomorphLensNumber
                };
                valueTypes.Add(valueType);
            }
            
            var property = new Property("RegisteredPanomorphLensNumber", registeredPanomorphLensNumber)
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyFisheyeRegisteredPanomorphLens,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyFisheyeRegisteredPanomorphLens",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = valueTypes.ToArray()
            };
            
            return property;
        }

        /// <summary>
        /// Exposes the bounds 80 and 360 as MinValue and MaxValue, the same range that validation
        /// enforces.
        /// </summary>
        public static Property FieldOfViewProperty(double fieldOfView)
        {
            var valueTypes = new List<ValueTypeInfo>();
            var valueType1 = new ValueTypeInfo
            {
                Name = "MinValue",
                Value = "80"
            };
            valueTypes.Add(valueType1);
            var valueType2 = new ValueTypeInfo
            {
                Name = "MaxValue",
                Value = "360"
            };
            valueTypes.Add(valueType2);
            
            // Formatted with invariant culture, so 180 becomes "180" and SetItem can parse it back
            // the same way.
            var property = new Property("FisheyeFieldOfView", fieldOfView.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "Double",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyFisheyeFieldOfView,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyFisheyeFieldOfView",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = valueTypes.ToArray()
            };
            
            return property;
        }
    }
}
