/*
 * Adapts the mobile server plugin to a generic item-manager contract. It creates the server
 * settings control, builds configuration-report and audit-log entries by running every registered
 * property schema over a settings dictionary, and exposes the plugin's identity values and display
 * strings. The class returns itself as its own IPluginDefinition.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Administrator.Admin.Mobile;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Admin.Mobile.DrarivelSettings;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Administrator.Common.Utilities;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Mappings;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using VideoOS.Mobile.Utilities;
using static VideoOS.Platform.Configuration;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    public class ServerItemManagerHelepr : IItemManagerHelepr<ServerUserControl>, IPluginDefinition
    {
        public IPluginDefinition ServerDefinitions => this;
        /// <summary>
        /// A new control is created on each call with the given mode and list of registered
        /// servers.
        /// </summary>
        public ServerUserControl Create(Mode mode, List<ServiceURIInfo> servers)
        {
            return new ServerUserControl(mode, servers);
        }

        /// <summary>
        /// A null properties dictionary yields an empty report instead of an error.
        /// </summary>
        public Dictionary<string, string> GetConfigurationReportProperties(Dictionary<string, string> properties, string name, bool excludePersonalData)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (properties == null)
                return result;

            foreach (IPropertiesSchema schema in PropertiesSchema.Instance.PropertySchemas)
            {
                // The report entries from each schema are merged into one result in schema order.
                result.AddRange(ConfigurationReport.GetConfigurationReport(properties, schema, excludePersonalData), true);
            }

            return result;
        }

        /// <summary>
        /// Each schema compares the old and new settings separately under the same item name.
        /// </summary>
        public void AuditLog(Dictionary<string, string> oldSettings, Dictionary<string, string> newSettings, string name)
        {
            foreach (IPropertiesSchema schema in PropertiesSchema.Instance.PropertySchemas)
            {
                AuditLogSettings.AuditLog(name, schema, oldSettings, newSettings);
            }
        }

        public Guid PluginId => Management.Definitions.MobilePluginId;
        public Guid Kind => Management.Definitions.MobileKind;
        public Guid ServiceType => Constants.MobileServiceType;

        public string ServerNameKey => "MobileName";

        public string ServerDefaultName
        {
            get
            {
                // A new ResourceLoader is filled on every read, so the default name follows the
                // resource lookup each time it is requested.
                var resourceLoader = new ResourceLoader();
                resourceLoader.FillResources(typeof(Resources), nameof(Resources.MobileUserControl_InitDefaultValues_Mobile_Server));
                // Only the first loaded entry is used, so the resource must produce at least one
                // string.
                return resourceLoader.ResourList[0];
            }
        }

        public string ItemAlreadyExistsErrorMessage => Resources.MobileItemManager_GenerateAddUserControl_SettingsAlreadyAdded;
    }

}
