/*
 * Converts a plugin's stored items to and from an XML document shaped as PlatformConfiguration
 * with a Configurations child, for the custom setting calls of the server command service. The get
 * path reads each ITEM kind registered for the plugin, writes its items into the document and
 * reports the highest data version and latest change time. The set path goes the other way,
 * deserializing each child of Configurations and saving it. Both paths share the Enabled marker:
 * set tags items whose Enabled text parses as a boolean, and get removes the tag and rewrites
 * Enabled from the item's flag. Requests for the fixed service id are diverted: get returns an
 * index of every kind, and set reports success without storing anything.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.WebService.Common.ServerCommandService;
using VideoOS.Management.Server.ConfigurationApi;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Contains the DRARIVEL Items functionality in the ServerCommandService.
    /// </summary>
    internal static class DRARIVELMigrationHandling
    {
        #region Private members

        /// <summary>
        /// Plugin id that switches both public methods away from item handling: GetDRARIVELItems
        /// answers with BuildIndex, and SetDRARIVELItems returns at once.
        /// </summary>
        private static Guid _configServiceId = new Guid("7BA35BDA-87DA-4D9B-9403-A1EDAE42DAA8");
        /// <summary>
        /// Kind given to every index item that BuildIndex creates.
        /// </summary>
        private static Guid _configServiceKind = new Guid("E05DDF5B-EB39-41F3-A0EF-420277AB6C39");
        /// <summary>
        /// This marker is saved with an item whose Enabled property held a boolean string.
        /// SetDRARIVELItems adds it, and GetDRARIVELItems removes it and rebuilds Enabled from the item's own
        /// flag.
        /// </summary>
        private const string EnabledPropertySpecialFormat = "EnabledPropertySpecialFormat";
        /// <summary>
        /// Value stored under EnabledPropertySpecialFormat; get rewrites Enabled only when the
        /// marker holds exactly this text.
        /// </summary>
        private const string BooleanProperty = "Boolean";

        #endregion

        #region MobileServer REST API

        /// <summary>
        /// Gets DRARIVEL Items and converts to CustomSetting.
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="pluginId">The Id of the plugin.</param>
        /// <returns>Returns <see cref="CustomSettingInternal"/> with setting data and setting info specified by pluginId.</returns>
        internal static CustomSettingInternal GetDRARIVELItems(IGeminiRequestContext requestContext, Guid pluginId)
        {
            if (pluginId == _configServiceId)
            {
                return BuildIndex(requestContext);
            }

            var kinds = DRARIVELKind.GetKinds(requestContext, pluginId);
            if (kinds == null || kinds.Any() == false)
            {
                return null;
            }
            // Only confirms that at least one kind is an ITEM kind; the loop below filters again
            // and does not use this variable.
            DRARIVELKind rootKind = kinds.FirstOrDefault(m => m.KindType == "ITEM");
            if (rootKind == null)
                return null;

            XmlDocument configXmlDocument = new XmlDocument();
            configXmlDocument.LoadXml(CreateInitialXml(pluginId));
            // Selects the root element that CreateInitialXml just built, so items are added
            // beneath it.
            XmlNode root = configXmlDocument.SelectSingleNode("/PlatformConfiguration");

            // Start values for the maxima below: if every ITEM kind has DataVersion 0 or less, the
            // result reports 0, and LastModifiedTime stays at DateTime.MinValue only if no kind is
            // later.
            int maxDataVersion = 0;
            DateTime maxLastModified = DateTime.MinValue;
            string modifiedUser = "";

            foreach (DRARIVELKind kind in kinds)
            {
                if (kind.KindType != "ITEM")
                    continue;

                if (kind.DataVersion > maxDataVersion)
                    maxDataVersion = kind.DataVersion;

                if (kind.LastModified > maxLastModified)
                    maxLastModified = kind.LastModified;

                foreach (Item item in DRARIVELItem.GetItems(requestContext, kind.Id))
                {
                    Item adjustedItem = item;
                    // Items saved by SetDRARIVELItems with a boolean Enabled carry the marker.
                    // Example: a stored "true" comes back as adjustedItem.Enabled formatted
                    // invariantly, such as "True", and the marker is removed so it never reaches
                    // the caller.
                    if (adjustedItem.Properties.ContainsKey(EnabledPropertySpecialFormat) && adjustedItem.Properties[EnabledPropertySpecialFormat] == BooleanProperty)
                    {
                        //it did exist in DB with this special format
                        adjustedItem.Properties["Enabled"] = adjustedItem.Enabled.ToString(CultureInfo.InvariantCulture);
                        adjustedItem.Properties.Remove(EnabledPropertySpecialFormat);

                    }
                    // License kind items with the licenses or registrations object id get the
                    // matching property passed through EncryptNonFipsProperty. They are then
                    // re-keyed to the legacy object id, keeping server, parent, folder type and
                    // kind.
                    if (kind.Id == DRARIVELItemConfigurationApi.LicenseKindId)
                    {
                        if (adjustedItem.FQID.ObjectId == DRARIVELItemConfigurationApi.LicensesObjectId)
                        {
                            adjustedItem = DRARIVELItemConfigurationApi.EncryptNonFipsProperty(adjustedItem,
                                DRARIVELItemConfigurationProperties.Licenses);
                            adjustedItem.FQID = new FQID(adjustedItem.FQID.ServerId, adjustedItem.FQID.ParentId,
                                DRARIVELItemConfigurationApi.LegacyLicensesObjectId, adjustedItem.FQID.FolderType,
                                adjustedItem.FQID.Kind);
                        }
                        else if (adjustedItem.FQID.ObjectId == DRARIVELItemConfigurationApi.RegistrationsObjectId)
                        {
                            adjustedItem = DRARIVELItemConfigurationApi.EncryptNonFipsProperty(adjustedItem,
                                DRARIVELItemConfigurationProperties.Registrations);
                            adjustedItem.FQID = new FQID(adjustedItem.FQID.ServerId, adjustedItem.FQID.ParentId,
                                DRARIVELItemConfigurationApi.LegacyRegistrationsObjectId, adjustedItem.FQID.FolderType,
                                adjustedItem.FQID.Kind);
                        }
                    }
                    // Each adjusted item is serialized into the output document under the
                    // Configurations root built above.
                    ConfigurationUtil.SaveItemConfiguration(root, null, adjustedItem);
                }

                // After the loop this holds the user of the last ITEM kind visited, not
                // necessarily the kind with the latest LastModified.
                modifiedUser = kind.ModifiedUser;
            }

            return new CustomSettingInternal
            {
                CustomSettingData = new CustomSettingInternalData()
                {
                    CustomSettingDataXml = root.OuterXml,
                    DataVersion = maxDataVersion
                },
                CustomSettingInfo = new CustomSettingInfo
                {
                    Id = pluginId,
                    LastModifiedTime = maxLastModified,
                    LastModifiedUser = modifiedUser
                }
            };
        }

        /// <summary>
        /// Sets setting specified by pluginId to customSettingInternalData.
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="pluginId">The Id of the plugin.</param>
        /// <param name="customSettingInternalData">The <see cref="customSettingInternalData"/>.</param>
        /// <param name="result">The <see cref="result"/>.</param>
        /// <returns>Returns true if succeeded.</returns>
        internal static bool SetDRARIVELItems(IGeminiRequestContext requestContext, Guid pluginId, CustomSettingInternalData customSettingInternalData, out SetCustomSettingResultType result)
        {
            // The index document produced by BuildIndex is read-only: this reports success and
            // true without parsing or saving the data.
            if (pluginId == _configServiceId)
            {
                result = SetCustomSettingResultType.Success;
                return true;
            }

            var kinds = DRARIVELKind.GetKinds(requestContext, pluginId);
            if (kinds != null && kinds.Any())
            {
                DRARIVELKind rootKind = kinds.FirstOrDefault(m => m.KindType == "ITEM");
                if (rootKind != null)
                {
                    XmlDocument configXmlDocument = new XmlDocument();
                    // Parsing sits outside the per-item try, so malformed XML throws to the caller
                    // instead of being skipped.
                    configXmlDocument.LoadXml(customSettingInternalData.CustomSettingDataXml);
                    // A path relative to the document node, so this is null unless the document
                    // element is named PlatformConfiguration.
                    XmlNode root = configXmlDocument.SelectSingleNode("PlatformConfiguration");

                    // A wrong root element yields false, yet the result is still Success.
                    if (root == null)
                    {
                        result = SetCustomSettingResultType.Success;
                        return false;
                    }
                    foreach (XmlNode node in root.SelectNodes("Configurations"))
                    {
                        foreach (XmlNode item in node.ChildNodes)
                        {
                            // Each item is isolated: a failure to deserialize or save one item is
                            // traced and skipped, and the call still ends with Success and true.
                            try
                            {
                                Item deserializeItem = ConfigurationUtil.DeserializeItem(item);
                                bool isEnabled;
                                // bool.TryParse accepts only true or false, ignoring case and
                                // surrounding white space. "False" is tagged, while "1" is saved
                                // untagged and so comes back from get unchanged.
                                if (deserializeItem.Properties.ContainsKey("Enabled") &&
                                    bool.TryParse(deserializeItem.Properties["Enabled"], out isEnabled))
                                {
                                    deserializeItem.Properties[EnabledPropertySpecialFormat] = BooleanProperty;
                                }
                                DRARIVELItem.SaveItem(requestContext, deserializeItem);
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine("SetDRARIVELItems ignoring one item:" + ex.Message);
                            }
                        }

                    }

                    result = SetCustomSettingResultType.Success;
                    return true;
                }
            }

            // Reached when the plugin has no kinds or no ITEM kind, so it returns false alongside
            // Success.
            result = SetCustomSettingResultType.Success;
            return false;
        }

        /// <summary>
        /// Build the index for Configuration
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <returns>Return a <see cref="CustomSettingInternal"/>.</returns>
        private static CustomSettingInternal BuildIndex(IGeminiRequestContext requestContext)
        {
            // Unlike GetDRARIVELItems, every kind is indexed, not only ITEM kinds.
            var kinds = DRARIVELKind.GetKinds(requestContext);
            // No kinds at all gives null rather than an empty index.
            if (kinds == null || kinds.Count == 0)
            {
                return null;
            }
            XmlDocument configXmlDocument = new XmlDocument();
            configXmlDocument.LoadXml(CreateInitialXml(_configServiceId));
            XmlNode root = configXmlDocument.SelectSingleNode("/PlatformConfiguration");
            foreach (DRARIVELKind kind in kinds)
            {
                // One index item per kind: its object id is the kind id, with a placeholder server
                // id under the service id and the fixed index kind.
                Item kindIdItem = new Item(new ServerId("N/A", "N/A", 0, _configServiceId), Guid.Empty, kind.Id, "Update", FolderType.No, _configServiceKind);
                // DataVersion uses the invariant culture so the stored number does not depend on
                // the server locale.
                kindIdItem.Properties["DataVersion"] = kind.DataVersion.ToString(CultureInfo.InvariantCulture);
                kindIdItem.Properties["PluginId"] = kind.PluginId.ToString() ?? "";
                kindIdItem.Properties["PluginName"] = kind.PluginName ?? "";
                ConfigurationUtil.SaveItemConfiguration(root, null, kindIdItem);
            }
            // The index always reports DataVersion 1 and the current UTC time, and it sets no
            // LastModifiedUser.
            return new CustomSettingInternal
            {
                CustomSettingData = new CustomSettingInternalData() { CustomSettingDataXml = root.OuterXml, DataVersion = 1 },
                CustomSettingInfo = new CustomSettingInfo { Id = _configServiceId, LastModifiedTime = DateTime.UtcNow }
            };
        }

        /// <summary>
        /// Creates intiail xml document from pluginId.
        /// </summary>
        /// <param name="platformDefinitionId">The Id of the platform definition.</param>
        /// <returns>Returns xml as string.</returns>
        static string CreateInitialXml(Guid platformDefinitionId)
        {
            // The Guid is concatenated in its default hyphenated form, and the empty
            // Configurations element is where items are added.
            return "<PlatformConfiguration ID=\"" + platformDefinitionId + "\"><Configurations /></PlatformConfiguration>";
        }

        #endregion
    }
}
