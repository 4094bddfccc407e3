/*
 * Stores opaque XML settings keyed by a Guid, either globally or per user, through the
 * configuration API. GetItem reads the setting chosen by the path's item type and returns an empty
 * version-0 placeholder when none exists. SetItem parses DataXml and DataVersion from the item and
 * writes the XML with the version raised by one. An out-of-sync report from the store becomes a
 * failed validation on DataVersion. ValidateItem runs the same parsing without writing, and child
 * listing and methods are refused.
 */
using System;
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.ServerPluginHelpers.UA;
using VideoOS.WebService.Common;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [EntityNameAttribute("ConfigAPICustomSettingGlobal")]
    [EntityNameAttribute("ConfigAPICustomSettingUser")]

    internal class CustomSettingConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        #region IConfigurationApiSupport Implementations

        #region entry point required for ConfigurationApiObjectTypeRegistrator
        /// <summary>
        /// The class holds no state, so this constructor has nothing to set up.
        /// </summary>
        public CustomSettingConfigurationApi()
        {
        }

        #endregion IConfigurationApiSupport

        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            // The id must be a Guid before anything else runs, and folders cannot be written.
            ThrowIfPathGuidInvalid(path);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            // A parse failure is returned as the result and nothing is written.
            ValidateResult validateResult = ValidateItemInternal(item, out string xml, out int version);
            if (!validateResult.ValidatedOk)
            {
                return validateResult;
            }
            // The stored version is the sent version plus one: a client that read version 3 sends
            // 3 and the setting is saved as 4.
            VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData cs = new VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData { CustomSettingDataXml = xml, DataVersion = version + 1 };
            try
            {
                // Any item type other than CustomSettingGlobal is written as a per-user setting;
                // force is passed as false, and CustomSettingOutOfSyncException from either call
                // is handled below.
                if (path.ItemType == "CustomSettingGlobal")
                {
                    CustomSetting.SetCustomSettingDataGlobal(requestContext, new Guid(path.Id), cs, false /* not force */);
                }
                else
                {
                    CustomSetting.SetCustomSettingDataUser(requestContext, new Guid(path.Id), cs, false /* not force */);
                }
            }
            catch (CustomSettingOutOfSyncException ex)
            {
                // The conflict is reported against the DataVersion property when ErrorHelper can
                // attach it to the item's properties; otherwise the original exception is
                // rethrown.
                validateResult = ErrorHelper.CreateValidateResult(new PropertyInvalidException(ex.Message, "DataVersion"), item.Properties);
                if (validateResult != null)
                {
                    return validateResult;
                }
                throw;
            }
            // On success the validation result is returned, whose item is the request item
            // carrying the version the client sent, not the stored one.
            return validateResult;
        }

        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathGuidInvalid(path);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            // The parsed values are discarded; only the result is returned.
            return ValidateItemInternal(item, out string xml, out int version);
        }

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

            //no children
            throw new NotSupportedException();
        }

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

            ThrowIfPathGuidInvalid(path);

            Guid id = new Guid(path.Id);

            CustomSetting customSetting;
            // Same rule as SetItem: only CustomSettingGlobal reads the global setting, and any
            // other type reads the user's.
            if (path.ItemType == "CustomSettingGlobal")
            {
                customSetting = CustomSetting.GetCustomSettingDataGlobal(requestContext, id);
            }
            else
            {
                customSetting = CustomSetting.GetCustomSettingDataUser(requestContext, id);
            }

            if (customSetting == null) // always returned empty settings even if not exist at server.
            {
                // A missing setting appears as empty XML at version 0, so a first save sending 0
                // is stored as version 1.
                customSetting = new CustomSetting { CustomSettingDataXml = "", DataVersion = 0, Id = id, LastModifiedTime = DateTime.UtcNow, LastModifiedUser = "" };
            }

            return ConvertToConfigurationItem(customSetting, path);
        }

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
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

            if (methodId == null)
            {
                throw new ArgumentNullException(nameof(methodId));
            }

            // no method support
            throw new NotSupportedException();
        }

        #endregion IConfigurationApiSupport Implementations

        #region Private Methods
        /// <summary>
        /// When Properties is null there is nothing to parse: xml stays null, version stays 0 and
        /// validation passes. Otherwise DataVersion must parse as an integer, and a missing or
        /// non-numeric value throws. An ArgumentException becomes a failed result when ErrorHelper
        /// produces one, and is rethrown otherwise.
        /// </summary>
        private static ValidateResult ValidateItemInternal(ConfigurationItem item, out string xml, out int version)
        {
            xml = null;
            version = 0;
            try
            {
                if (item.Properties != null)
                {
                    item.Properties.TryGetPropertyValue("DataXml", out xml);
                    item.Properties.TryGetPropertyValue("DataVersion", out string versionXml);
                    if (!int.TryParse(versionXml, out version))
                    {
                        throw new PropertyInvalidException("Integer expected", "DataVersion");
                    }
                }

                // Set result
                ValidateResult res = new ValidateResult();
                res.ValidatedOk = true;
                res.ResultItem = item;
                return res;
            }
            catch (ArgumentException ex)
            {
                ValidateResult validateResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (validateResult != null)
                {
                    return validateResult;
                }

                throw;
            }
        }

        protected static ConfigurationItem ConvertToConfigurationItem(CustomSetting customSetting, ConfigurationItemPath path)
        {
            // Settings hang directly under the system path, and the item type is copied from the
            // request path so global and user items keep their kind when sent back.
            ConfigurationItemPath parentPath = ConfigurationItemPath.CreateSystemPath();
            ConfigurationItem item = new ConfigurationItem
            {
                UIHint = "DirectionHorizontal",
                ItemType = path.ItemType,
                ItemCategory = ItemCategories.Item,
                DisplayName = "N/A",        // nothing used from plugins
                ParentPath = parentPath.Text,
                Path = path.Text,
                ChildrenFilled = true,
            };

            // SetItem reads DataVersion back from the client and stores it plus one, so this value
            // is the one a client sends with its next save.
            List<Property> propertyList = new List<Property> {
                GeneralPropertyDefinitions.GetIdPropertyGuid(customSetting.Id),
                GeneralPropertyDefinitions.GetNameProperty("N/A"),  // nothing used from plugins
                GeneralPropertyDefinitions.GetLastModifiedProperty(customSetting.LastModifiedTime),
                CustomSettingPropertyDefinition.GetCustomSettingDataXmlProperty(customSetting.CustomSettingDataXml),
                CustomSettingPropertyDefinition.GetDataVersionProperty(customSetting.DataVersion),
                CustomSettingPropertyDefinition.GetLastModifiedUserProperty(customSetting.LastModifiedUser),
            };

            item.Properties = propertyList.ToArray();

            return item;
        }

        #endregion Private Methods
    }
}
