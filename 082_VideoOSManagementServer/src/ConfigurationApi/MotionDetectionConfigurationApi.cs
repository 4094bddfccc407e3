/*
 * Exposes each camera's motion detection settings through the Configuration API as a folder under
 * the camera that holds a single MotionDetection item. Reads go through
 * DeviceMotionDetection.QueryMotionDetectionById and ConvertToMotionDetectionConfigurationItem,
 * which turns the stored settings into an item whose property names are the constants declared
 * here. Writes run ValidateItemInternal first, which pulls those same names back out of the
 * incoming item and has DeviceMotionDetection check them. Only then do writes call
 * UpdateMotionDetection and rebuild the item from its result. Every public entry except
 * InvokeMethod checks paths first, and InvokeMethod always throws.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VideoOS.ConfigurationAPI;
    using VideoOS.Management.Common;
    using static VideoOS.Management.Common.DetectionMethod;
    using static VideoOS.Management.Common.GridSize;
    using static VideoOS.Management.Common.HardwareAccelerationMode;
    using static VideoOS.Management.Common.ProcessTime;
    using VideoOS.Management.Server.ConfigurationApi.Protected;
    using VideoOS.Management.Server.Properties;

    [EntityName("ConfigAPIMotionDetection")]
    [EntityName("ConfigAPIMotionDetectionFolder")]
    internal class MotionDetectionConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Property names shared with MotionDetectionPropertyDefinition, which writes them, and
        /// ValidateItemInternal, which reads them back. Renaming one changes the external API name
        /// in both directions.
        /// </summary>
        public const string DetectionEnabled = "DetectionEnabled";
        public const string ManualSensitivityEnabled = "ManualSensitivityEnabled";
        public const string KeyframesOnly = "KeyframesOnly";
        public const string GenerateMotionMetadata = "GenerateMotionMetadata";
        public const string ManualSensitivity = "ManualSensitivity";
        public const string Threshold = "Threshold";
        public const string ProcessTime = "ProcessTime";
        public const string DetectionMethod = "DetectionMethod";
        public const string UseExcludeRegions = "UseExcludeRegions";
        public const string GridSize = "GridSize";
        public const string ExcludeRegions = "ExcludeRegions";
        public const string HardwareAccelerationMode = "HardwareAccelerationMode";

        /// <summary>
        /// Looks up the motion detection before checking the item type. A request for a missing
        /// camera therefore fails with PathNotFound even when the item type is unsupported. Item
        /// types are compared case-insensitively here, while SetItem and ValidateItem compare them
        /// ordinally.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            ThrowIfPathInvalid(path);

            var itemType = path.ItemType;
            var cameraId = path.Id;
            var motionDetection = DeviceMotionDetection.QueryMotionDetectionById(requestContext, cameraId);
            if (motionDetection == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            if (string.Equals(itemType, "MotionDetectionFolder", StringComparison.OrdinalIgnoreCase))
            {
                // The folder's only child is the MotionDetection item, and the incoming folder
                // path becomes that item's parent path.
                return new[] { ConvertToMotionDetectionConfigurationItem(path, motionDetection) };
            }

            if (string.Equals(itemType, "MotionDetection", StringComparison.OrdinalIgnoreCase))
            {
                // The MotionDetection item has no children, but the lookup above must still
                // succeed before this empty array comes back.
                return new ConfigurationItem[0];
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Folder requests are answered without reading stored data. The folder item is rebuilt
        /// from the parent type and id of the requested path, so it is returned for any path that
        /// passes ThrowIfPathInvalid.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            ThrowIfPathInvalid(path);

            if (string.Equals(path.ItemType, "MotionDetectionFolder", StringComparison.OrdinalIgnoreCase))
            {
                var pathRequested = ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id);
                return GroupConfigurationItemFactory.CreateFolderItem("MotionDetectionFolder", pathRequested);
            }

            var cameraId = path.Id;
            var motionDetection = DeviceMotionDetection.QueryMotionDetectionById(requestContext, cameraId);
            if (motionDetection == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // The parent is rebuilt as the camera's motion detection folder, with
            // motionDetection.Id used as the camera id. The code treats the motion detection and
            // its camera as sharing one GUID, the same id used for the lookup above.
            var parentPath = ConfigurationItemPath.CreateFolderPath("Camera", motionDetection.Id, "MotionDetectionFolder");
            return ConvertToMotionDetectionConfigurationItem(parentPath, motionDetection);
        }

        /// <summary>
        /// No methods are offered, and ConvertToMotionDetectionConfigurationItem publishes an empty
        /// MethodIds list to match.
        /// </summary>
        public ConfigurationItem InvokeMethod(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path, 
            ConfigurationItemPath parentPath, 
            string method)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Both path and parentPath must pass the path checks. Only the MotionDetection item type,
        /// matched case-sensitively, can be written; a folder path raises NotSupportedException.
        /// </summary>
        public ValidateResult SetItem(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path, 
            ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);

            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (!string.Equals(path.ItemType, "MotionDetection", StringComparison.Ordinal))
            {
                throw new NotSupportedException();
            }

            bool? manualSensitivityEnabled;
            bool? keyFramesOnly;
            bool? generateMotionMetadata;
            int? manualSensitivity;
            int? threshold;
            ProcessTimeType? processTime;
            DetectionMethodType? detectionMethod;
            bool? useExcludeRegions;
            GridSizeType? gridSize;
            string excludeRegions;
            HardwareAccelerationModeType? hardwareAccelerationMode;
            bool? detectionEnabled;
            // A failed validation is returned to the caller unchanged and nothing is written. The
            // out values are used only when validation passes.
            var validateResult = ValidateItemInternal(requestContext, item, path, out detectionEnabled, out manualSensitivityEnabled, out keyFramesOnly, out generateMotionMetadata, out manualSensitivity, out threshold, out processTime, out detectionMethod, out hardwareAccelerationMode, out useExcludeRegions, out gridSize, out excludeRegions);
            if (!validateResult.ValidatedOk)
            {
                return validateResult;
            }

            try
            {
                // Unlike ValidateItem, no existence lookup is done first; a missing device
                // surfaces as DeviceNotFoundException from the update and becomes PathNotFound
                // below. All twelve values are passed, including the five Boolean switches that
                // the validation call does not receive.
                var updatedMotionDetection = DeviceMotionDetection.UpdateMotionDetection(
                    requestContext,
                    path.Id,
                    detectionEnabled,
                    manualSensitivityEnabled,
                    manualSensitivity,
                    threshold,
                    keyFramesOnly,
                    processTime,
                    detectionMethod,
                    hardwareAccelerationMode,
                    generateMotionMetadata,
                    useExcludeRegions,
                    gridSize,
                    excludeRegions);

                // The result item is rebuilt from what the update returned rather than from the
                // request, so the caller sees the stored values.
                var updatedItem = ConvertToMotionDetectionConfigurationItem(parentPath, updatedMotionDetection);

                validateResult = new ValidateResult();
                validateResult.ValidatedOk = true;
                validateResult.ResultItem = updatedItem;
                return validateResult;
            }
            catch (DeviceNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// Runs the same checks as SetItem and also confirms the motion detection exists. It then
        /// discards the parsed values and returns only the validation outcome.
        /// </summary>
        public ValidateResult ValidateItem(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path, 
            ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);

            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (!string.Equals(path.ItemType, "MotionDetection", StringComparison.Ordinal))
            {
                throw new NotSupportedException();
            }
            
            var motionDetection = DeviceMotionDetection.QueryMotionDetectionById(requestContext, path.Id);
            if (motionDetection == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            bool? manualSensitivityEnabled;
            bool? keyFramesOnly;
            bool? generateMotionMetadata;
            int? manualSensitivity;
            int? threshold;
            ProcessTimeType? processTime;
            DetectionMethodType? detectionMethod;
            bool? useExcludeRegions;
            GridSizeType? gridSize;
            string excludeRegions;  
            HardwareAccelerationModeType? hardwareAccelerationMode;
            bool? detectionEnabled;
            return ValidateItemInternal(requestContext, item, path, out detectionEnabled, out manualSensitivityEnabled, out keyFramesOnly, out generateMotionMetadata, out manualSensitivity, out threshold, out processTime, out detectionMethod, out hardwareAccelerationMode, out useExcludeRegions, out gridSize, out excludeRegions);
        }

        /// <summary>
        /// Shared parsing and validation for SetItem and ValidateItem. When ErrorHelper can map an
        /// argument error to the item's properties, it returns a failed ValidateResult; otherwise
        /// it rethrows. On success the ResultItem is the incoming item unchanged.
        /// </summary>
        private static ValidateResult ValidateItemInternal(
            IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path,
            out bool? detectionEnabled,
            out bool? manualSensitivityEnabled,
            out bool? keyFramesOnly,
            out bool? generateMotionMetadata,
            out int? manualSensitivity,
            out int? threshold,
            out ProcessTimeType? processTime,
            out DetectionMethodType? detectionMethod,
            out HardwareAccelerationModeType? hardwareAccelerationMode,
            out bool? useExcludeRegions,
            out GridSizeType? gridSize,
            out string excludeRegions)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            ThrowIfPathInvalid(path);

            if (string.Equals(path.ItemType, "MotionDetection", StringComparison.Ordinal))
            {
                // Detection on or off comes from the item's EnableProperty, not the Properties
                // list, mirroring how ConvertToMotionDetectionConfigurationItem publishes it.
                // Without an EnableProperty the value is null.
                detectionEnabled = item.EnableProperty == null ? null : (bool?)item.EnableProperty.Enabled;
                // Every out value is set before the try so each one is definitely assigned on
                // every exit. That includes the case where Properties is null and the early
                // returns from the catch blocks.
                manualSensitivityEnabled = null;
                keyFramesOnly = null;
                generateMotionMetadata = null;
                manualSensitivity = null;
                threshold = null;
                processTime = null;
                detectionMethod = null;
                useExcludeRegions = null;
                gridSize = null;
                excludeRegions = null;
                hardwareAccelerationMode = null;
                try
                {
                    if (item.Properties != null)
                    {
                        item.Properties.TryGetPropertyValue(ManualSensitivityEnabled, out manualSensitivityEnabled);
                        item.Properties.TryGetPropertyValue(KeyframesOnly, out keyFramesOnly);
                        item.Properties.TryGetPropertyValue(GenerateMotionMetadata, out generateMotionMetadata);
                        item.Properties.TryGetPropertyValue(ManualSensitivity, out manualSensitivity);
                        item.Properties.TryGetPropertyValue(Threshold, out threshold);
                        item.Properties.TryGetPropertyValue(ProcessTime, out processTime);
                        item.Properties.TryGetPropertyValue(DetectionMethod, out detectionMethod);
                        item.Properties.TryGetPropertyValue(UseExcludeRegions, out useExcludeRegions);
                        item.Properties.TryGetPropertyValue(GridSize, out gridSize);
                        item.Properties.TryGetPropertyValue(ExcludeRegions, out excludeRegions);
                        item.Properties.TryGetPropertyValue(HardwareAccelerationMode, out hardwareAccelerationMode);
                    }

                    // An empty ExcludeRegions string is turned into null, so "" and a missing
                    // property reach validation and the update as the same value.
                    if (string.IsNullOrEmpty(excludeRegions))
                    {
                        excludeRegions = null;
                    }
                }
                catch (ArgumentException ex)
                {
                    // An ArgumentException here comes from reading a property value. If
                    // ErrorHelper cannot build a result tied to the item's properties it returns
                    // null, and the original exception is rethrown with its stack.
                    var result = ErrorHelper.CreateValidateResult(ex, item.Properties);
                    if (result != null)
                    {
                        return result;
                    }

                    throw;
                }

                try
                {
                    // Only the seven numeric, enum and string values are checked here; the Boolean
                    // switches are not passed. Reaching the return means the check raised nothing.
                    DeviceMotionDetection.UpdateMotionDetectionValidation(requestContext, path.Id, manualSensitivity, threshold, processTime, detectionMethod, hardwareAccelerationMode, gridSize, excludeRegions);
                    return new ValidateResult { ValidatedOk = true, ResultItem = item };
                }
                catch (ArgumentNullException ex)
                {
                    var result = ErrorHelper.CreateValidateResult(ex, item.Properties);
                    if (result != null)
                    {
                        return result;
                    }

                    throw;
                }
                catch (ArgumentException ex)
                {
                    var result = ErrorHelper.CreateValidateResult(ex, item.Properties);
                    if (result != null)
                    {
                        return result;
                    }

                    throw;
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a MotionDetection item from stored settings, with its path set to the item path
        /// for motionDetection.Id under the given parent. ManualSensitivity is filled from
        /// MotionPixThreshold and Threshold from MotionPixCountThreshold. The on/off state goes
        /// into EnableProperty rather than the property list.
        /// </summary>
        private static ConfigurationItem ConvertToMotionDetectionConfigurationItem(
            ConfigurationItemPath parentPath,
            DeviceMotionDetection motionDetection)
        {
            var resultItem = new ConfigurationItem();
            resultItem.ItemType = "MotionDetection";
            resultItem.UIHint = "DirectionHorizontal";
            resultItem.ItemCategory = ItemCategories.Item;
            resultItem.DisplayName = ConfigurationApiResources.ItemTypeMotionDetectionFolder;
            resultItem.ParentPath = parentPath.Text;
            resultItem.Path = ConfigurationItemPath.CreateItemPath(resultItem.ItemType, motionDetection.Id).Text;
            resultItem.EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(motionDetection.MotionDetectionEnabled, true);
            var properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(motionDetection.Id));
            properties.Add(MotionDetectionPropertyDefinition.ManualSensitivityEnabled(motionDetection.ManualSensitivityEnabled));
            properties.Add(MotionDetectionPropertyDefinition.ManualSensitivity(motionDetection.MotionPixThreshold));
            properties.Add(MotionDetectionPropertyDefinition.Threshold(motionDetection.MotionPixCountThreshold));
            properties.Add(MotionDetectionPropertyDefinition.KeyframesOnly(motionDetection.KeyFramesOnly));
            properties.Add(MotionDetectionPropertyDefinition.ProcessTime(motionDetection.ProcessTime));
            properties.Add(MotionDetectionPropertyDefinition.DetectionMethod(motionDetection.DetectionMethod));
            properties.Add(MotionDetectionPropertyDefinition.GenerateMotionMetadata(motionDetection.GenerateMotionMetadata));
            properties.Add(MotionDetectionPropertyDefinition.UseExcludeRegions(motionDetection.UseExcludeRegions));
            properties.Add(MotionDetectionPropertyDefinition.GridSize(motionDetection.GridSize));
            properties.Add(MotionDetectionPropertyDefinition.ExcludeRegions(motionDetection.MotionDetectionExcludeRegions));
            properties.Add(MotionDetectionPropertyDefinition.HardwareAccelerationMode(motionDetection.HardwareAccelerationMode));
            resultItem.Properties = properties.ToArray();
            resultItem.MethodIds = new string[0];
            return resultItem;
        }

        /// <summary>
        /// Folder paths need a parent type of exactly "Camera" and a GUID id; item paths need only
        /// a GUID id, whatever their parent. For example, a folder path whose parent type is
        /// "camera" fails with "Invalid parent" because the comparison is ordinal.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "Camera", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }

                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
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
