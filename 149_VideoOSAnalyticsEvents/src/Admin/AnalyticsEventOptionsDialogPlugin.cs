using VideoOS.Analytics.Events.Resources;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace VideoOS.Analytics.Events.Admin
{
    // Every part declares a VideoOS.Configuration namespace, which would hide this class here.
    using Configuration = VideoOS.Platform.Configuration;

    internal class AnalyticsEventOptionsDialogPluginConstants
    {
        /// <summary>
        /// Posted after settings are saved so receivers can reload the service settings.
        /// </summary>
        internal static readonly string PropertiesUpdatedMessage = "AnalyticsEventOptionsDialogPlugin.PropertiesUpdated";
    }

    /// <summary>
    /// Provides an options dialog for configuring the analytic events feature using the <see cref="VideoOS.Platform.Admin.ToolsOptionsDialogPlugin"/> API.
    /// </summary>
    public class AnalyticsEventOptionsDialogPlugin : ToolsOptionsDialogPlugin
    {
        internal static readonly Guid AnalyticsEventOptionsDialogPluginId = new Guid("0BB46907-C50F-46FF-8FD3-2AC454BE9BAF");
        internal static Guid ItemKind = new Guid("4DE695A0-B30A-4F0F-B25E-EE353528DC02");

        private AnalyticsEventOptionsDialogUserControl _userControl;
        private GeneralSettingsItem _settingsItem;

        //Guids used to identify sections of the configuration report
        private Guid AnalyticsEventsGuid = Guid.NewGuid();
        /// <summary>
        /// These ids are created anew for each plugin instance, so sections and properties only
        /// match within one instance.
        /// </summary>
        private Guid SecurityGuid = Guid.NewGuid();

        /// <inheritdoc/>
        public override void Close()
        {
            _settingsItem = null;
            _userControl = null;
        }

        /// <summary>
        /// Create instances of the <see cref="VideoOS.Platform.Admin.ToolsOptionsDialogUserControl"/> as you need it, do not cache them.
        /// </summary>
        /// <returns></returns>
        public override ToolsOptionsDialogUserControl GenerateUserControl()
        {
            _userControl = new AnalyticsEventOptionsDialogUserControl();

            //retrieve initial settings and populate dialog
            var settingsItem = Configuration.Instance.GetItemConfiguration(AnaltyicsEventsDefinition.PluginId, ItemKind, ItemKind);
            if (settingsItem != null)
            {
                _settingsItem = new GeneralSettingsItem(settingsItem);
            }
            else
            {
                // With no stored settings the dialog starts from defaults: service off, port 9090,
                // security off, no hosts.
                var fqid = new FQID(EnvironmentManager.Instance.CurrentSite.ServerId, Guid.Empty, ItemKind, FolderType.No, ItemKind);
                _settingsItem = new GeneralSettingsItem(fqid)
                {
                    ServiceEnabled = false,
                    Port = 9090,
                    SecurityEnabled = false,
                    AllowedHosts = null
                };
            }

            _userControl.ServiceEnabled = _settingsItem.ServiceEnabled;
            _userControl.Port = _settingsItem.Port;
            _userControl.SecurityEnabled = _settingsItem.SecurityEnabled;
            _userControl.AllowedHosts = _settingsItem.AllowedHosts;
            return _userControl;
        }

        /// <inheritdoc/>
        public override Guid Id { get { return AnalyticsEventOptionsDialogPluginId; } }

        /// <inheritdoc/>
        public override void Init()
        {
        }

        /// <inheritdoc/>
        public override string Name { get { return StringResources.AnalyticsEvents; } }

        /// <summary>
        /// Called when the dialog is closed and changes are to be saved.
        /// </summary>
        /// <returns>Whether changes were saved true or false.</returns>
        public override bool SaveChanges()
        {
            // Nothing is written unless a value differs from the loaded settings.
            if (_userControl != null && SettingsChanged())
            {
                if (HasAdminEditRights() == false)
                {
                    SecurityAccess.DifferentiatedAdministrationRights.ShowNotAllowedDialog();
                    // Returns true after showing the denial, so the dialog still closes without
                    // saving.
                    return true;
                }

                // Only ports 1024 to 65535 are accepted; 80 or 70000 keep the dialog open.
                if (_userControl.Port < 1024 || _userControl.Port > 65535)
                {
                    _userControl.ShowInvalidPortDialog();
                    return false;
                }

                _settingsItem.ServiceEnabled = _userControl.ServiceEnabled;
                _settingsItem.Port = _userControl.Port;
                _settingsItem.SecurityEnabled = _userControl.SecurityEnabled;
                _settingsItem.AllowedHosts = _userControl.AllowedHosts;

                // The message is posted only after the save, so receivers read the new values.
                Configuration.Instance.SaveItemConfiguration(AnaltyicsEventsDefinition.PluginId, _settingsItem);
                EnvironmentManager.Instance.PostMessage(new Message(AnalyticsEventOptionsDialogPluginConstants.PropertiesUpdatedMessage));

                return true;
            }
            return true;
        }

        private bool SettingsChanged()
        {
            return _settingsItem.ServiceEnabled != _userControl.ServiceEnabled ||
                _settingsItem.Port != _userControl.Port ||
                (_settingsItem.SecurityEnabled != _userControl.SecurityEnabled) ||
                HostsChanged();
        }

        private bool HostsChanged()
        {
            if (_settingsItem.AllowedHosts == null && _userControl.AllowedHosts == null) // no change
                return false;

            // One side null and the other not counts as a change, even when the other side is an
            // empty array.
            if (_settingsItem.AllowedHosts == null || _userControl.AllowedHosts == null) // already handles item1=null OR item2 = null or different lengths.
                return true;

            // Comparison is by set, so a different order or duplicated hosts are not a change.
            return _settingsItem.AllowedHosts.Except(_userControl.AllowedHosts).Any() ||
                   _userControl.AllowedHosts.Except(_settingsItem.AllowedHosts).Any();
        }

        private static bool HasAdminEditRights()
        {
            // Only on a site of server type "XPCO" are rights checked, against the event node;
            // elsewhere editing is always allowed.
            if (EnvironmentManager.Instance.CurrentSite is not null &&
                EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO")
            {
                // In federated and interconnected setups, this option dialog
                // only deal with settings on the local site.
                // So when connect to remote MC the user may have been assigned viewing rights to this site only.
                var analyticsEventsNode = PluginManager.GetItemNode(AnalyticsEventItemManager.ItemKind);
                if (analyticsEventsNode is not null)
                {
                    return SecurityAccess.DifferentiatedAdministrationRights.IsEditAllowed(analyticsEventsNode);
                }
                else
                {
                    // No Analytics Event node at all
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Creates a collection of sections to be used when generating a configuration report. Each section may have 0 or more properties.
        /// If 0 properties, then return null.
        /// </summary>
        /// <returns>Dictionary where key is section id. Value is the title to show in the shown report.</returns>
        public override Dictionary<Guid, string> GetConfigurationReportSections()
        {
            var rm = new ResourceManager("VideoOS.Analytics.Events.Admin.AnalyticsEventOptionsDialogUserControl", Assembly.GetAssembly(typeof(AnalyticsEventOptionsDialogPlugin)));

            Dictionary<Guid, string> dictionary = new Dictionary<Guid, string>();
            var analyticsEventsKey = rm.GetString("_analyticsEventsGroupBox.Text", CultureInfo.CurrentUICulture);
            dictionary.Add(AnalyticsEventsGuid, analyticsEventsKey);

            var securitySubHeaderKey = rm.GetString("_analyticsEventsSecurityGroupBox.Text", CultureInfo.CurrentUICulture);
            dictionary.Add(SecurityGuid, securitySubHeaderKey);

            return dictionary;
        }

        /// <summary>
        /// Returns a list of name/value pairs of properties to include in the configuration report when a given section is selected.
        /// </summary>
        /// <param name="sectionId">Identifier for the selected section.</param>
        /// /// <returns>Dictionary where the keys and values are strings to be displayed in the generated report.</returns>
        public override Dictionary<string, string> GetConfigurationReportProperties(Guid sectionId)
        {
            var settingsItem = Configuration.Instance.GetItemConfiguration(AnaltyicsEventsDefinition.PluginId, ItemKind, ItemKind);
            // With no settings saved yet the report has no properties for either section.
            if (settingsItem != null)
            {
                var setting = new GeneralSettingsItem(settingsItem);
                var rm = new ResourceManager("VideoOS.Analytics.Events.Admin.AnalyticsEventOptionsDialogUserControl", Assembly.GetAssembly(typeof(AnalyticsEventOptionsDialogPlugin)));

                Dictionary<string, string> dictionary = new Dictionary<string, string>();

                if (sectionId.Equals(AnalyticsEventsGuid))
                {
                    var key = rm.GetString("_cbServiceEnabled.Text", CultureInfo.CurrentUICulture);
                    var value = setting.ServiceEnabled ? StringResources.ReportingTrue : StringResources.ReportingFalse;
                    dictionary.Add(key, value);

                    var portKey = rm.GetString("_portLabel.Text", CultureInfo.CurrentUICulture).TrimEnd(':');
                    var portValue = setting.Port.ToString();
                    dictionary.Add(portKey, portValue);
                }
                else if (sectionId.Equals(SecurityGuid))
                {
                    var allowedHostsKeyString = rm.GetString("_eventAllowedFromLabel.Text", CultureInfo.CurrentUICulture).TrimEnd(':');
                    var allowedHostValueString = "";
                    // With security on the hosts are listed one per line, and with none the value
                    // is empty; with security off the disabled option's text is shown.
                    if (setting.SecurityEnabled)
                    {
                        if (setting.AllowedHosts != null)
                        {
                            foreach (var host in setting.AllowedHosts)
                            {
                                if (!string.IsNullOrEmpty(allowedHostValueString))
                                {
                                    allowedHostValueString += Environment.NewLine;
                                }
                                allowedHostValueString += host;
                            }
                        }
                    }
                    else
                    {
                        allowedHostValueString = rm.GetString("_rbSecurityDisabled.Text", CultureInfo.CurrentUICulture);
                    }
                    dictionary.Add(allowedHostsKeyString, allowedHostValueString);
                }
                return dictionary;
            }
            return null;
        }
    }
}
