/*
 * Reads, validates and writes the driver settings of a hardware entry through the configuration
 * API. Each public entry point first checks its arguments and calls ThrowIfPathInvalid. A folder
 * path stands for the settings folder under a hardware entry; an item path stands for the settings
 * item itself. Reads and writes both start from the driver definition and stored settings that
 * DriverSettingsBusiness.QueryHardwareSettings returns for the path's id. Writes convert the
 * incoming item against that definition, then validate or update it, and return failures as
 * ErrorResult entries inside a ValidateResult rather than throwing them.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VideoOS.ConfigurationAPI;
    using VideoOS.Management.Common;
    using VideoOS.Management.Server.Properties;

    using ConfigurationItem = VideoOS.ConfigurationAPI.ConfigurationItem;

    /// <summary>
    /// The two EntityName attributes register this one class under two entity names;
    /// ThrowIfPathInvalid likewise accepts both a folder item type and settings item types.
    /// </summary>
    [EntityName("ConfigAPIHardwareDriverSettings")]
    [EntityName("ConfigAPIHardwareDriverSettingsFolder")]
    internal class HardwareSettingsConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Runs the guard steps in a fixed order: null checks, path format, folder rejection,
        /// hardware existence, then the save. If the save fails, the result keeps the caller's item
        /// as ResultItem. If it succeeds, the item is read back through GetItem, so the caller sees
        /// the stored settings rather than what it sent.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            if (parentPath == null)
            {
                throw new ArgumentNullException(nameof(parentPath));
            }

            // parentPath must pass the same format rules as path, although nothing after this
            // point reads it.
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            // A folder path is valid for ThrowIfPathInvalid but cannot be written, so it is
            // rejected here before any lookup.
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            // A well-formed id that matches no hardware is reported as PathNotFoundException
            // carrying the path text, before any settings are queried.
            if (!Hardware.HardwareExists(requestContext, path.Id))
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            var returnResult = SaveItemInternal(requestContext, item, path);
            if (!returnResult.ValidatedOk)
            {
                return returnResult;
            }

            // A fresh result replaces the one from SaveItemInternal so that ResultItem holds the
            // re-read state and not the submitted item.
            returnResult = new ValidateResult { ValidatedOk = true };
            returnResult.ResultItem = GetItem(requestContext, path);
            return returnResult;
        }

        /// <summary>
        /// Same guards as SetItem, but only runs conversion and business validation; nothing is
        /// stored.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            if (parentPath == null)
            {
                throw new ArgumentNullException(nameof(parentPath));
            }

            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            if (!Hardware.HardwareExists(requestContext, path.Id))
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            return ValidateItemInternal(requestContext, item, path);
        }

        /// <summary>
        /// Builds DriverSettings from the item's properties and asks the business layer to check
        /// them. ValidatedOk is false whenever either step reports errors.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            try
            {
                if (path.IsFolder)
                {
                    throw new NotSupportedException();
                }

                // The result starts as success and carries the submitted item; failure branches
                // only set ErrorResults and clear ValidatedOk.
                var result = new ValidateResult { ValidatedOk = true, ResultItem = item };

                VideoOS.Common.Integration.DriverSettings newDriverSettings = new VideoOS.Common.Integration.DriverSettings();
                VideoOS.Common.Integration.Definition.MainDefinition driverDefinition;
                VideoOS.Common.Integration.DriverSettings existingDriverSettings;
                // The driver definition returned here decides how the item's properties are
                // converted into DriverSettings in the next step.
                DriverSettingsBusiness.QueryHardwareSettings(requestContext, path.Id, out driverDefinition, out existingDriverSettings);
                var errors = SettingsUtil.ConvertToDriverSettings(item, driverDefinition, out newDriverSettings);
                if (errors.Count > 0)
                {
                    result.ErrorResults = errors.ToArray();
                    result.ValidatedOk = false;
                }

                errors = ValidateUpdatedSettings(requestContext, path.Id, newDriverSettings);
                if (errors.Count > 0)
                {
                    result.ErrorResults = errors.ToArray();
                    result.ValidatedOk = false;
                    return result;
                }

                return result;
            }
            catch (ArgumentNullException e)
            {
                // ArgumentNullException is caught ahead of ArgumentException, its base class, as
                // C# requires when both are listed. Each handler turns the exception into a
                // per-property ValidateResult when ErrorHelper can build one. Otherwise it
                // rethrows with a bare throw, which keeps the original stack trace.
                var fault = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (fault != null)
                {
                    return fault;
                }

                throw;
            }
            catch (ArgumentException e)
            {
                var fault = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (fault != null)
                {
                    return fault;
                }

                throw;
            }
        }

        /// <summary>
        /// Same conversion as ValidateItemInternal, but conversion errors return at once, so
        /// nothing is written when any property fails to convert.
        /// </summary>
        private static ValidateResult SaveItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            try
            {
                if (path.IsFolder)
                {
                    throw new NotSupportedException();
                }

                var result = new ValidateResult { ValidatedOk = true, ResultItem = item };

                VideoOS.Common.Integration.DriverSettings newDriverSettings = new VideoOS.Common.Integration.DriverSettings();
                VideoOS.Common.Integration.Definition.MainDefinition driverDefinition;
                VideoOS.Common.Integration.DriverSettings existingDriverSettings;
                DriverSettingsBusiness.QueryHardwareSettings(requestContext, path.Id, out driverDefinition, out existingDriverSettings);
                var errors = SettingsUtil.ConvertToDriverSettings(item, driverDefinition, out newDriverSettings);
                if (errors.Count > 0)
                {
                    result.ErrorResults = errors.ToArray();
                    result.ValidatedOk = false;
                    return result;
                }

                // Only reached with a clean conversion; this is the step that persists the new
                // settings for the hardware id.
                errors = SaveUpdatedSettings(requestContext, path.Id, newDriverSettings);
                if (errors.Count > 0)
                {
                    result.ErrorResults = errors.ToArray();
                    result.ValidatedOk = false;
                    return result;
                }

                return result;
            }
            catch (ArgumentNullException e)
            {
                var fault = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (fault != null)
                {
                    return fault;
                }

                throw;
            }
            catch (ArgumentException e)
            {
                // Same mapping as the catch above; any other exception type passes straight to the
                // caller.
                var fault = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (fault != null)
                {
                    return fault;
                }

                throw;
            }
        }

        /// <summary>
        /// An empty list means the business layer accepted the settings. Only
        /// UpdateDriverSettingsException and InvalidDefinitionException become ErrorResult entries;
        /// any other exception propagates.
        /// </summary>
        private static List<ErrorResult> ValidateUpdatedSettings(IGeminiRequestContext requestContext, string id, VideoOS.Common.Integration.DriverSettings updatedDriverSettings)
        {
            var result = new List<ErrorResult>();

            try
            {
                DriverSettingsBusiness.ValidateHardwareSettings(requestContext, id, updatedDriverSettings);
            }
            catch (UpdateDriverSettingsException ex)
            {
                result.Add(SettingsUtil.ConvertException(ex));
            }
            catch (VideoOS.Common.Integration.Definition.InvalidDefinitionException)
            {
                // An invalid definition is reported with a fixed resource message and its resource
                // key, not with details from the exception.
                result.Add(SettingsUtil.ConstructErrorResult(ConfigurationApiResources.ErrorPropertyInvalidDefinition, "ErrorPropertyInvalidDefinition"));
            }

            return result;
        }

        /// <summary>
        /// Mirrors ValidateUpdatedSettings but calls UpdateHardwareSettings, so an empty list means
        /// the settings were stored.
        /// </summary>
        private static List<ErrorResult> SaveUpdatedSettings(IGeminiRequestContext requestContext, string hardwareId, VideoOS.Common.Integration.DriverSettings updatedDriverSettings)
        {
            var result = new List<ErrorResult>();

            try
            {
                DriverSettingsBusiness.UpdateHardwareSettings(requestContext, hardwareId, updatedDriverSettings);
            }
            catch (UpdateDriverSettingsException ex)
            {
                result.Add(SettingsUtil.ConvertException(ex));
            }
            catch (VideoOS.Common.Integration.Definition.InvalidDefinitionException)
            {
                result.Add(SettingsUtil.ConstructErrorResult(ConfigurationApiResources.ErrorPropertyInvalidDefinition, "ErrorPropertyInvalidDefinition"));
            }

            return result;
        }

        /// <summary>
        /// A folder path yields exactly one child, the settings item, built with the folder path as
        /// its parent. An item path has no children and yields an empty array.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                VideoOS.Common.Integration.Definition.MainDefinition driverDefinition;
                VideoOS.Common.Integration.Definition.HardwareHwid driverHwid = new VideoOS.Common.Integration.Definition.HardwareHwid("hardware");
                VideoOS.Common.Integration.DriverSettings driverSettings;
                DriverSettingsBusiness.QueryHardwareSettings(requestContext, path.Id, out driverDefinition, out driverSettings);
                var configurationSettings = SettingsUtil.ConstructDriverSettingsItemAndChildren(requestContext, driverDefinition, driverHwid, "HardwareDriverSettings", driverSettings, path);

                return new[] {configurationSettings};
            }

            return new ConfigurationItem[0];
        }

        /// <summary>
        /// Handles both path kinds. A folder path returns a folder item whose parent is the
        /// Hardware item path with the same id. An item path returns the settings item, built the
        /// same way GetChildItems builds it.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                var hardwareId = path.Id;
                // The return value is discarded; the call is made only for what it does with the
                // hardware id.
                Hardware.QueryHardwareById(requestContext, hardwareId);

                var parentPath = ConfigurationItemPath.CreateItemPath("Hardware", hardwareId);
                return GroupConfigurationItemFactory.CreateFolderItem(path.ItemType, parentPath);
            }

            // For an item path with id G, this builds the folder path
            // Hardware/G/HardwareDriverSettingsFolder. The settings item then gets the same parent
            // here as it does when listed through GetChildItems.
            ConfigurationItemPath folderPath = ConfigurationItemPath.CreateFolderPath(
                "Hardware", 
                path.Id, 
                "HardwareDriverSettingsFolder");

            VideoOS.Common.Integration.Definition.MainDefinition driverDefinition;
            VideoOS.Common.Integration.Definition.HardwareHwid driverHwid = new VideoOS.Common.Integration.Definition.HardwareHwid("hardware");
            VideoOS.Common.Integration.DriverSettings driverSettings;
            DriverSettingsBusiness.QueryHardwareSettings(requestContext, path.Id, out driverDefinition, out driverSettings);
            return SettingsUtil.ConstructDriverSettingsItemAndChildren(requestContext, driverDefinition, driverHwid, "HardwareDriverSettings", driverSettings, folderPath);
        }

        /// <summary>
        /// This entity exposes no invokable methods, so every methodId is rejected.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Item types are compared ordinally, so case must match exactly; for example an item path
        /// of type "hardware" is rejected as unsupported. Folder paths must be of type
        /// HardwareDriverSettingsFolder. Item paths may be HardwareDriverSettings or Hardware. Both
        /// kinds need an id that passes IsGuid, and the exception message includes the path text.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals("HardwareDriverSettingsFolder", path.ItemType, StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. " + path.Text);
                }

                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Id format invalid. " + path.Text);
                }
            }
            else
            {
                if (!string.Equals("HardwareDriverSettings", path.ItemType, StringComparison.Ordinal) && !string.Equals("Hardware", path.ItemType, StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Unsupported item type. " + path.Text);
                }

                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Id format invalid. " + path.Text);
                }
            }
        }
    }
}
