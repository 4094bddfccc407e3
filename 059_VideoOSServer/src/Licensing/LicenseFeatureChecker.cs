/*
 * Rejects security and configuration data sets that use features the license does not cover, by
 * throwing ServerServiceException with the not-licensed message. CheckSecurityDataSet and
 * CheckConfigurationDataSet are the entry points. The configuration check reads every feature flag
 * once and passes the flags to private checks for rules, AAC, streams and multicast, failover, and
 * VPS, which run in that order and stop at the first violation. Rows marked Deleted are skipped,
 * so removing an unlicensed item passes. The SNMP and bookmark rule action names are looked up
 * lazily from factory attributes and cached on the instance.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.Licensing
{
    internal sealed class LicenseFeatureChecker
    {
        /// <summary>
        /// Both public checks cast this to ILicenseFeatureProvider, so the manager passed in must
        /// also implement that interface or the cast throws InvalidCastException.
        /// </summary>
        readonly ILicenseManager _licenseManager;
        string _snmpRuleActionName;
        private string SnmpRuleActionName
        {
            get
            {
                // Null means not yet looked up. LookupRuleActionName returns String.Empty rather
                // than null when the factory has no attribute, so even that result is cached and
                // the lookup is not repeated.
                if (_snmpRuleActionName == null)
                    _snmpRuleActionName = LookupRuleActionName(typeof(RuleActions.SendSNMPTrapRuleActionFactory));
                return _snmpRuleActionName;
            }
        }

        string _bookmarkRuleActionName;
        private string BookmarkRuleActionName
        {
            get
            {
                if (_bookmarkRuleActionName == null)
                    _bookmarkRuleActionName = LookupRuleActionName(typeof(RuleActions.SetBookmarkRuleActionFactory));
                return _bookmarkRuleActionName;
            }
        }

        public LicenseFeatureChecker(ILicenseManager licenseManager)
        {
            _licenseManager = licenseManager;
        }

        public void CheckSecurityDataSet(SecurityDataSet securityDataSet)
        {
            // Time-profile rows are checked only when TimeControlledAccessRights is unlicensed;
            // with the license, nothing in the security data set is checked.
            if (!((ILicenseFeatureProvider)_licenseManager).IsFeatureLicensed("TimeControlledAccessRights"))
            {
                // Count > 0 only skips the scan of empty tables. A table whose rows are all
                // Deleted still passes because the Any filter ignores them.
                if (securityDataSet.TimeProfileDefaultRoleRelation.Count > 0 && securityDataSet.TimeProfileDefaultRoleRelation.Rows.OfType<SecurityDataSet.TimeProfileDefaultRoleRelationRow>().Any(row => !row.RowState.HasFlag(DataRowState.Deleted)))
                    throw new ServerServiceException(Properties.Resources.IServerFeatureNotLicensed);

                // A permission counts as time-controlled only when it is not on the default time
                // profile and has a time profile ID. For example, IsDefaultTimeProfile false with
                // a null IDTimeProfile passes.
                if (securityDataSet.SecurityPermissions.Count > 0 && securityDataSet.SecurityPermissions.Rows.OfType<SecurityDataSet.SecurityPermissionsRow>().Any(row =>
                    !row.RowState.HasFlag(DataRowState.Deleted) && !row.IsDefaultTimeProfile && !row.IsIDTimeProfileNull()))
                    throw new ServerServiceException(Properties.Resources.IServerFeatureNotLicensed);

                // Device-level permissions follow the same rule as the general permissions above.
                if (securityDataSet.SecurityPermissionsDevice.Count > 0 && securityDataSet.SecurityPermissionsDevice.Rows.OfType<SecurityDataSet.SecurityPermissionsDeviceRow>().Any(row =>
                    !row.RowState.HasFlag(DataRowState.Deleted) && !row.IsDefaultTimeProfile && !row.IsIDTimeProfileNull()))
                    throw new ServerServiceException(Properties.Resources.IServerFeatureNotLicensed);
            }
        }

        public void CheckConfigurationDataSet(ConfigurationDataSet configDataSet)
        {
            var featureProvider = (ILicenseFeatureProvider)_licenseManager;
            var snmpLicensed = featureProvider.IsFeatureLicensed("SNMP");
            var bookmarkLicensed = featureProvider.IsFeatureLicensed("RuleBasedBookmarking");
            var liveMultistreamingLicensed = featureProvider.IsFeatureLicensed("LiveMultiStreaming");
            var multistreamRecordingLicensed = featureProvider.IsFeatureLicensed("MultistreamRecording");
            var recorderFailoverLicensed = featureProvider.IsFeatureLicensed("RecordingServerFailover");
            var multicastLicensed = featureProvider.IsFeatureLicensed("Multicast");
            var aacAudioSupportLicensed = featureProvider.IsFeatureLicensed("AACAudioSupport");
            var vpsLicensed = featureProvider.IsFeatureLicensed("VPS");

            // Every check throws the same message, so this order only decides which violation is
            // found first.
            CheckConfigurationDataSet_Rules(configDataSet, snmpLicensed, bookmarkLicensed);
            CheckConfigurationDataSet_Aac(configDataSet, aacAudioSupportLicensed);
            CheckConfigurationDataSet_StreamsAndMulticast(configDataSet, liveMultistreamingLicensed, multistreamRecordingLicensed, multicastLicensed);
            CheckConfigurationDataSet_FailoverAndMulticast(configDataSet, recorderFailoverLicensed, multicastLicensed);
            CheckConfigurationDataSet_Vps(configDataSet, vpsLicensed);
        }

        private void CheckConfigurationDataSet_Rules(ConfigurationDataSet configDataSet, Boolean snmpLicensed, Boolean bookmarkLicensed)
        {
            // Rule definitions are parsed only when at least one of the two rule-action features
            // is unlicensed.
            if (!snmpLicensed || !bookmarkLicensed)
            {
                if (configDataSet.Rules.Count > 0)
                {
                    foreach (var ruleRow in configDataSet.Rules.Rows.OfType<ConfigurationDataSet.RulesRow>())
                    {
                        if (ruleRow.RowState != DataRowState.Deleted)
                        {
                            var definition = new XmlDocument();
                            // Each live rule's Definition must be well-formed XML. Otherwise
                            // LoadXml throws XmlException rather than the not-licensed exception.
                            definition.LoadXml(ruleRow.Definition);

                            // The XPath "//Actions/Action" matches Action elements that are direct
                            // children of an Actions element at any depth.
                            var actionNodes = definition.SelectNodes(string.Format(CultureInfo.InvariantCulture, "//{0}/{1}", "Actions", "Action"));
                            foreach (XmlNode actionNode in actionNodes)
                            {
                                var nameAttribute = actionNode.Attributes["name"];
                                if (nameAttribute != null)
                                {
                                    // && binds tighter than ||, so each name comparison counts
                                    // only when its own feature is unlicensed. string.Equals here
                                    // is ordinal and case-sensitive.
                                    if (!snmpLicensed && nameAttribute.Value.Equals(SnmpRuleActionName) ||
                                        !bookmarkLicensed && nameAttribute.Value.Equals(BookmarkRuleActionName))
                                        throw new ServerServiceException(Properties.Resources.IServerFeatureNotLicensed);
                                }
                            }
                        }
                    }
                }
            }
        }

        private static void CheckConfigurationDataSet_Aac(ConfigurationDataSet configDataSet, bool aacLicensed)
        {
            if (aacLicensed)
                return;

            //We need to check in both Hardware and Devices datatables, because code calling webservice can make a send request to ChangeOldConfigurations to
            //provide the configurationDataSet.
            foreach (ConfigurationDataSet.HardwareRow hardware in configDataSet.Hardware)
            {
                // Hardware settings are checked for every live hardware row, while device settings
                // are checked only for audio devices below.
                if (hardware.RowState != DataRowState.Deleted)
                    CheckAacConfigured(hardware.Settings);
            }

            foreach (ConfigurationDataSet.DevicesRow device in configDataSet.Devices)
            {
                if (device.RowState != DataRowState.Deleted)
                {
                    if (RegisteredDeviceType.IsAudioDevice(device.DeviceType))
                        CheckAacConfigured(device.Settings);
                }
            }
        }

        /// <summary>
        /// Only hardware rows are checked. A live row whose driver number IsVpsDriver reports as
        /// VPS is rejected when VPS is unlicensed.
        /// </summary>
        private static void CheckConfigurationDataSet_Vps(ConfigurationDataSet configDataSet, bool vpsLicensed)
        {
            if (vpsLicensed)
                return;

            foreach (ConfigurationDataSet.HardwareRow hardware in configDataSet.Hardware)
            {
                if (hardware.RowState != DataRowState.Deleted && DriverNumbering.IsVpsDriver(hardware.DriverNumber))
                    throw new ServerServiceException(Properties.Resources.IServerFeatureNotLicensed);
            }
        }

        /// <summary>
        /// Parses the settings XML and selects the settings whose type reference is the audio
        /// codec. It throws if any of them is judged AAC by DefinitionUtility.IsSettingAac.
        /// </summary>
        private static void CheckAacConfigured(string settingsXml)
        {
            var ds = new DriverSettings(settingsXml);
            var aacSettings = ds.GetSettingsByTypeReferenceId(TypeReferenceIds.AudioCodec.ToString());

            // Any would also return false on an empty set, so this early return only shortens the
            // common case with no codec settings.
            if (aacSettings.Count() == 0)
                return;

            if (aacSettings.Any(DefinitionUtility.IsSettingAac))
                throw new ServerServiceException(Properties.Resources.IServerFeatureNotLicensed);
        }

        private static void CheckConfigurationDataSet_StreamsAndMulticast(ConfigurationDataSet configDataSet, Boolean liveMultistreamingLicensed, Boolean multistreamRecordingLicensed, bool multicastLicensed)
        {
            if (!liveMultistreamingLicensed || !multistreamRecordingLicensed || !multicastLicensed)
            {
                foreach (var deviceRow in configDataSet.Devices.Rows.OfType<ConfigurationDataSet.DevicesRow>())
                {
                    if (deviceRow.RowState != DataRowState.Deleted)
                    {
                        // The Streams XML is parsed only when it is non-empty and at least one
                        // multistream feature is unlicensed. The multicast check further down runs
                        // even when Streams is empty.
                        if (!string.IsNullOrEmpty(deviceRow.Streams))
                        {
                            if (!liveMultistreamingLicensed || !multistreamRecordingLicensed)
                            {
                                var streams = new StreamsConfiguration();
                                streams.LoadXml(deviceRow.Streams);

                                if (!liveMultistreamingLicensed)
                                {
                                    // Without live multistreaming, a device may have at most two
                                    // streams and at most one live feed. For example, two streams
                                    // that are both live gives a live count of 2 > 1 and throws;
                                    // three streams with none live throws on Count > 2.
                                    if (streams.Count > 2 || streams.Count(si => si.LiveFeed) > 1)
                                    {
                                        throw new ServerServiceException(Properties.Resources.IServerFeatureNotLicensed);
                                    }
                                }

                                if (!multistreamRecordingLicensed)
                                {
                                    // Without multistream recording, at most one stream may carry
                                    // a non-null TrackDefinition.
                                    if (streams.Count(si => si.TrackDefinition != null) > 1)
                                        throw new ServerServiceException(Properties.Resources.IServerFeatureNotLicensed);
                                }
                            }
                        }

                        if (!multicastLicensed)
                        {
                            if (deviceRow.MulticastEnabled)
                                throw new ServerServiceException(Properties.Resources.IServerFeatureNotLicensed);
                        }
                    }
                }
            }
        }

        private static void CheckConfigurationDataSet_FailoverAndMulticast(ConfigurationDataSet configDataSet, Boolean recorderFailoverLicensed, Boolean multicastLicensed)
        {
            if (!recorderFailoverLicensed || !multicastLicensed)
            {
                // Count > 0 only skips the scan of an empty Recorders table.
                if (configDataSet.Recorders.Count > 0)
                {
                    foreach (var recorderRow in configDataSet.Recorders.Rows.OfType<ConfigurationDataSet.RecordersRow>())
                    {
                        if (recorderRow.RowState != DataRowState.Deleted)
                        {
                            if (!recorderFailoverLicensed)
                            {
                                // The group IDs are compared as text against
                                // Guid.Empty.ToString(), the lowercase hyphenated form. Any other
                                // text counts as an assigned group and is rejected.
                                if (recorderRow.IDFailoverPrimaryGroup != Guid.Empty.ToString() ||
                                    recorderRow.IDFailoverSecondaryGroup != Guid.Empty.ToString())
                                    throw new ServerServiceException(Properties.Resources.IServerFeatureNotLicensed);
                            }

                            if (!multicastLicensed)
                            {
                                if (!string.IsNullOrEmpty(recorderRow.MulticastSettings))
                                {
                                    var settings = new Settings(recorderRow.MulticastSettings);
                                    // Convert.ToBoolean turns a null value into false, so a
                                    // missing MulticastEnabled entry passes. Text other than
                                    // "true" or "false" in any letter case throws FormatException
                                    // instead of the not-licensed exception.
                                    if (Convert.ToBoolean(settings.Get("MulticastEnabled"), CultureInfo.InvariantCulture))
                                        throw new ServerServiceException(Properties.Resources.IServerFeatureNotLicensed);
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads only attributes declared directly on the factory type (inherit is false). It
        /// returns the first RuleActionFactoryAttribute's RuleActionName, or String.Empty when
        /// there is none.
        /// </summary>
        private static string LookupRuleActionName(Type ruleActionFactory)
        {
            var ruleAt = ruleActionFactory.GetCustomAttributes(typeof(RuleActionFactoryAttribute), false);
            if (ruleAt.Length > 0)
            {
                var nameAt = ruleAt[0] as RuleActionFactoryAttribute;
                if (nameAt != null)
                    return nameAt.RuleActionName;
            }
            return String.Empty;

        }

    }
}
