/*
 * Serves the ConfigurationAPI for monitor presets: a folder path under a Monitor lists that
 * monitor's presets, and an item path whose id is a GUID reads, validates or updates one preset.
 * Every read and write goes through MonitorPreset query methods with the request context, and each
 * preset is turned into a ConfigurationItem carrying Id, Name, LastModified and DefinitionXml.
 * SetItem and ValidateItem both run ValidateItemInternal, which pulls the DefinitionXml property
 * and requires it non-empty. SetItem then stores the new XML while keeping the preset's existing
 * custom properties. Method calls and folder updates throw NotSupportedException.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using Properties = VideoOS.Management.Server.Properties;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [EntityName("ConfigAPIMonitorPreset")]
    [EntityName("ConfigAPIMonitorPresetFolder")]
    internal class MonitorPresetConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Gets the child items under a specified parent path.
        /// </summary>
        /// <param name="requestContext">Provides general information about the request.</param>
        /// <param name="path">Defines the path to the parent item.</param>
        /// <returns> Collection of child ConfigurationItems.</returns>
        public VideoOS.ConfigurationAPI.ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // Both checks run before any query, so a folder path whose parent type is not Monitor,
            // or an item id that is not a GUID, fails with PathInvalidException.
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            // For a folder path, ThrowIfPathInvalid has already required a Monitor parent, so
            // path.Id is the monitor id.
            if (path.IsFolder)
            {
                // The lookup takes two steps: first the preset ids for that monitor, then the
                // presets for those ids. A monitor with no presets yields an empty array.
                string[] ids = MonitorPreset.QueryMonitorPresetIdsByMonitorId(requestContext, path.Id);
                var presets = MonitorPreset.QueryMonitorPresetsByIds(requestContext, ids);

                var childItems = new List<ConfigurationItem>();
                foreach (var preset in presets)
                {
                    childItems.Add(ConvertToMonitorPresetConfigurationItem(path, preset));
                }

                return childItems.ToArray();
            }
            // An item path has no children, which matches ChildrenFilled being set to true on each
            // converted preset.
            return new ConfigurationItem[0];
        }


        /// <summary>
        /// <see cref="IConfigurationApiSupport.GetItem"/>
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public VideoOS.ConfigurationAPI.ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);
            if (path.IsFolder)
            {
                // The folder item points back to its Monitor through an item path built from the
                // same id.
                return GroupConfigurationItemFactory.CreateFolderItem("MonitorPresetFolder", ConfigurationItemPath.CreateItemPath("Monitor", path.Id));
            }

            try
            {
                // A missing preset and a MonitorNotFoundException both become
                // PathNotFoundException carrying the requested path text.
                var preset = MonitorPreset.QueryMonitorPreset(requestContext, path.Id);
                if (preset == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                // The item path holds only the preset id, so the parent folder path is rebuilt
                // from preset.MonitorId.
                return ConvertToMonitorPresetConfigurationItem(ConfigurationItemPath.CreateFolderPath("Monitor", preset.MonitorId, "MonitorPresetFolder"), preset);
            }
            catch (MonitorNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// We (MonitorPreset) don't support calling methods on items, throw new System.NotSupportedException
        /// if someone calls.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item"></param>
        /// <param name="path"></param>
        /// <param name="parentPath"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        public VideoOS.ConfigurationAPI.ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// <see cref="IConfigurationApiSupport.SetItem"/>
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item"></param>
        /// <param name="path"></param>
        /// <param name="parentPath"></param>
        /// <returns></returns>
        public VideoOS.ConfigurationAPI.ValidateResult SetItem(IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Unlike the read methods, this checks all four arguments for null and validates
            // parentPath as well, so parentPath must be either a Monitor folder or a GUID item
            // path.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            string definitionXml;
            // Validation runs before any query, so an empty DefinitionXml is returned as a failed
            // result without touching stored presets.
            var validateResult = ValidateItemInternal(item, path, out definitionXml);

            if (!validateResult.ValidatedOk)
            {
                return validateResult;
            }

            try
            {
                // The existing preset is read first both to confirm it exists and to get its
                // CustomProperties, which are passed back so the update replaces only the XML.
                var preset = MonitorPreset.QueryMonitorPreset(requestContext, path.Id);
                if (preset == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }
                preset = MonitorPreset.UpdateMonitorPreset(requestContext, path.Id, definitionXml, preset.CustomProperties);
                // The result uses the preset returned by the update and the caller's parentPath as
                // given, not a path rebuilt from MonitorId.
                var configurationItem = ConvertToMonitorPresetConfigurationItem(parentPath, preset);

                return new ValidateResult
                {
                    ValidatedOk = true,
                    ResultItem = configurationItem
                };
            }
            catch (DeviceUpdateException)
            {
                // A failed update is reported to the client as the path not being found.
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// <see cref="IConfigurationApiSupport.ValidateItem"/>
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item"></param>
        /// <param name="path"></param>
        /// <param name="parentPath"></param>
        /// <returns></returns>
        public VideoOS.ConfigurationAPI.ValidateResult ValidateItem(IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            // For an item path, this checks that the preset exists and then applies the same rules
            // as SetItem, but writes nothing.
            if (!path.IsFolder)
            {
                if (MonitorPreset.QueryMonitorPreset(requestContext, path.Id) == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                string definitionXml;
                return ValidateItemInternal(item, path, out definitionXml);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Validates that the item carries a non-empty definition XML and returns it.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="path"></param>
        /// <param name="definitionXml"></param>
        /// <returns></returns>
        private static VideoOS.ConfigurationAPI.ValidateResult ValidateItemInternal(VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, out string definitionXml)
        {
            // Setting the out value first gives it a definite value even when an exception leaves
            // the method.
            definitionXml = null;

            try
            {
                if (path.IsFolder)
                {
                    // NotSupportedException is not an ArgumentException, so it escapes the catch
                    // below and reaches the caller.
                    throw new NotSupportedException();
                }

                if (item.Properties != null)
                {
                    // When item.Properties is null, definitionXml stays null and the check below
                    // rejects it.
                    item.Properties.TryGetPropertyValue("DefinitionXml", out definitionXml);
                }

                if (string.IsNullOrEmpty(definitionXml))
                {
                    // ArgumentNullException derives from ArgumentException, so the catch below
                    // turns it into a failed ValidateResult tied to the "DefinitionXml" property.
                    throw new ArgumentNullException("DefinitionXml", Properties.VmoResources.VMO62002);
                }

                return new ValidateResult
                {
                    ValidatedOk = true,
                    ResultItem = item
                };
            }
            catch (ArgumentException exception)
            {
                // If ErrorHelper cannot build a result for this exception, the original exception
                // is rethrown with its stack intact.
                var result = ErrorHelper.CreateValidateResult(exception, item.Properties);
                if (result != null)
                {
                    return result;
                }

                throw;
            }
        }

        /// <summary>
        /// Validate input path.
        /// </summary>
        /// <param name="path"></param>
        /// <exception cref="PathInvalidException"></exception>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            // A folder path must have the exact parent type "Monitor" (ordinal, so "monitor" is
            // rejected), and its id is not checked here. An item path must have a GUID id.
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "Monitor", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }

                return;
            }

            // Item path validation
            if (!path.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }

        /// <summary>
        /// Converts a monitor preset to a MonitorPreset ConfigurationItem.
        /// </summary>
        /// <param name="parentPath"></param>
        /// <param name="preset"></param>
        /// <returns></returns>
        internal static ConfigurationItem ConvertToMonitorPresetConfigurationItem(ConfigurationItemPath parentPath, MonitorPreset preset)
        {
            // ParentPath comes from the caller, so GetChildItems, GetItem and SetItem each decide
            // which folder the item reports.
            var monitorItem = new ConfigurationItem
            {
                ItemType = "MonitorPreset",
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = preset.Name,
                ParentPath = parentPath.Text,
            };

            // The item's own path is rebuilt from its item type and the preset id, which gives the
            // GUID item path that ThrowIfPathInvalid accepts.
            monitorItem.Path = ConfigurationItemPath.CreateItemPath(monitorItem.ItemType, preset.Id).Text;

            // properties
            var properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(preset.Id));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(preset.Name, false));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(preset.LastModified));
            // DefinitionXml is the only settable property here, and it is the one SetItem reads
            // back through ValidateItemInternal.
            properties.Add(MonitorPresetPropertyDefinition.MonitorPresetDefinitionXmlProperty(preset.DefinitionXml));

            monitorItem.Properties = properties.ToArray();

            // methods
            var methods = new List<string>();
            // The method list is empty, in line with InvokeMethod throwing NotSupportedException.
            monitorItem.MethodIds = methods.ToArray();

            // A preset item has no children, which matches GetChildItems returning an empty array
            // for item paths.
            monitorItem.ChildrenFilled = true;

            return monitorItem;
        }
    }
}
