/*
 * Exposes a fixed set of server option items through the configuration API. The options cover
 * recording-server timeouts, server logging, bookmarks, privacy, a dashboard switch, the mail
 * server, network ranges and the AVI codec. GetItem and GetChildItems build each item fresh from
 * stored system settings, log-server retention values, a custom-setting XML blob and the list of
 * available compressors. SetItem first runs the same per-option checks that ValidateItem uses,
 * then picks an Update method by the Guid in the path. Each Update method writes the settings and
 * returns a newly built item, so the caller sees the stored values after any rounding. The class
 * keeps no state of its own, and the bookmark option is reachable only while the Bookmarking
 * feature is licensed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Auditing;
using VideoOS.Management.Server.CustomerManagement;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.ServerInstaller.Services;
using VideoOS.Utilities.Network;
using VideoOS.Utilities.Validation;
using VideoOS.VmsComponents.ClientLogon.Shared;
using VideoOS.WebService.Common.ServerCommandService;
using CustomSettings = VideoOS.Vms.Utilities.SystemSettings;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Registers this handler for both the option folder entity and the individual option entity,
    /// so folder paths and item paths arrive at the same GetItem, GetChildItems and SetItem entry
    /// points.
    /// </summary>
    [EntityName("ConfigAPIToolOptionFolder")]
    [EntityName("ConfigAPIToolOption")]
    internal class ToolOptionConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Upper bound shared by two rules: it caps a bookmark post time and sets the largest count
        /// of seconds, minutes or hours that AdjustSecondsToAllowedValues keeps before rounding to
        /// a coarser unit.
        /// </summary>
        private const int MaxTimeValue = 999;

        /// <summary>
        /// Stores one option item and returns the item rebuilt from storage. Validation runs before
        /// the item-type test on the path, so a malformed path Id already fails inside
        /// ValidateInternal when the Guid is parsed.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            requestContext.NullCheck();
            item.NullCheck();
            path.NullCheck();
            parentPath.NullCheck();

            // ValidateInternal throws on the first bad property and replaces a null Properties
            // array with an empty one. The Update methods below rely on both effects, for example
            // UpdateBookmarkOptions, which checks only that its properties are present.
            ValidateInternal(requestContext, item, path);
            
            if (!string.Equals(path.ItemType, ConfigurationItemTypes.ToolOption))
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // Feature licensing is read on every call rather than cached here. An unlicensed
            // bookmark path therefore passes validation but then falls through to
            // PathNotFoundException at the end of the dispatch.
            bool bookmarkingLicensed = GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "Bookmarking");

            // The Guid constructor throws FormatException when path.Id is not a Guid string. Each
            // branch below compares against one well-known option id, and the order of the checks
            // does not matter because the ids are distinct.
            var id = new Guid(path.Id);
            if (id == ToolOptionIds.RecordingServerToolOptionId)
            {
                return UpdateRecordingServerOptions(requestContext, item, path);
            }

            if (id == ToolOptionIds.ServerLogToolOptionId)
            {
                return UpdateServerLogOptions(requestContext, item);
            }

            if (id == ToolOptionIds.BookmarkToolOptionId && bookmarkingLicensed)
            {
                return UpdateBookmarkOptions(requestContext, item, path);
            }

            if (id == ToolOptionIds.PrivacySettingsToolOptionId)
            {
                return UpdatePrivacySettingsOptions(requestContext, item, path);
            }

            if (id == ToolOptionIds.CustomerDashboardToolOptionId)
            {
                return UpdateCUDAOptions(requestContext, item, path);
            }

            if (id == ToolOptionIds.MailServerToolOptionId)
            {
                return UpdateMailServerOptions(requestContext, item, path);
            }
            if (id == ToolOptionIds.NetworkToolOptionId)
            {
                return UpdateNetworkOptions(requestContext, item, path);
            }
            if (id == ToolOptionIds.AviGenerationToolOptionId)
            {
                return UpdateAviGenerationOptions(requestContext, item, path);
            }

            // Reached for an unknown Guid, or for the bookmark id when Bookmarking is not
            // licensed.
            throw new ConfigurationFaultException.PathNotFoundException(path.Text);
        }

        /// <summary>
        /// Runs the same checks as SetItem without storing anything. Argument exceptions are turned
        /// into a ValidateResult when ErrorHelper can map them to one of the item's properties;
        /// otherwise they are rethrown unchanged.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            requestContext.NullCheck();
            item.NullCheck();
            path.NullCheck();
            parentPath.NullCheck();

            try
            {
                return ValidateInternal(requestContext, item, path);
            }
            catch (ArgumentNullException e)
            {
                ValidateResult result = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (result != null)
                {
                    return result;
                }
                // A bare throw keeps the original stack trace when ErrorHelper returns no result.
                throw;
            }
            catch (ArgumentException e)
            {
                ValidateResult result = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (result != null)
                {
                    return result;
                }
                throw;
            }
        }

        /// <summary>
        /// No option exposes callable methods. Every constructed item sets MethodIds to an empty
        /// array, so callers are not offered any method to invoke.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the folder item for a folder path and one constructed option for an item path.
        /// The bookmark option is returned only while Bookmarking is licensed, matching SetItem.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            requestContext.NullCheck();
            path.NullCheck();

            if (path.IsFolder)
            {
                // The folder item is built without looking at which folder path was requested.
                return GroupConfigurationItemFactory.CreateFolderItem(ConfigurationItemTypes.ToolOptionFolder, ConfigurationItemPath.CreateSystemPath());
            }
            if (!string.Equals(path.ItemType, ConfigurationItemTypes.ToolOption))
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            bool bookmarkingLicensed = GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "Bookmarking");

            // As in SetItem, a non-Guid Id throws FormatException before any option is matched.
            var id = new Guid(path.Id);
            if (id == ToolOptionIds.RecordingServerToolOptionId)
            {
                return ConstructRecordingServerOptions(requestContext);
            }

            if (id == ToolOptionIds.ServerLogToolOptionId)
            {
                return ConstructServerLogOptions(requestContext);
            }

            if (id == ToolOptionIds.BookmarkToolOptionId && bookmarkingLicensed)
            {
                return ConstructBookmarkOptions(requestContext);
            }

            if (id == ToolOptionIds.PrivacySettingsToolOptionId)
            {
                return ConstructPrivacySettingsOptions(requestContext);
            }

            if (id == ToolOptionIds.CustomerDashboardToolOptionId)
            {
                return ConstructCUDAOptions(requestContext);
            }

            if (id == ToolOptionIds.MailServerToolOptionId)
            {
                return ConstructMailServerOptions(requestContext);
            }
            if (id == ToolOptionIds.NetworkToolOptionId)
            {
                return ConstructNetworkOptions(requestContext);
            }
            if (id == ToolOptionIds.AviGenerationToolOptionId)
            {
                return ConstructAviGenerationOptions(requestContext);
            }
            throw new ConfigurationFaultException.PathNotFoundException(path.Text);
        }

        /// <summary>
        /// Lists every option under the folder. A non-folder path has no children, so it yields an
        /// empty array rather than an error.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            requestContext.NullCheck();
            path.NullCheck();

            if (path.IsFolder)
            {
                bool bookmarkingLicensed = GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "Bookmarking");   

                // Each Construct call reads live settings, so listing the folder costs one full
                // read per option, including the log-server query and the compressor query.
                List<ConfigurationItem> list = new List<ConfigurationItem>
                {
                    ConstructRecordingServerOptions(requestContext),
                    ConstructServerLogOptions(requestContext),
                    ConstructPrivacySettingsOptions(requestContext),
                    ConstructCUDAOptions(requestContext),
                    ConstructMailServerOptions(requestContext),
                    ConstructNetworkOptions(requestContext),
                    ConstructAviGenerationOptions(requestContext),
                };
                if (bookmarkingLicensed)
                {
                    // The bookmark option is appended last and only when licensed, so its position
                    // in the array depends on licensing.
                    list.Add(ConstructBookmarkOptions(requestContext));
                }
                return list.ToArray();
            }
            return new ConfigurationItem[0];
        }

        #region private methods

        /// <summary>
        /// Shared validator for SetItem and ValidateItem. It checks the item type, normalises a
        /// null property array and then runs the option-specific validator chosen by the path Guid.
        /// Unlike the public dispatchers it does not look at licensing, so bookmark properties are
        /// validated even when the option cannot be stored.
        /// </summary>
        private static ValidateResult ValidateInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            // The item's own type is tested here, while the path's type is tested by the callers.
            // A mismatch surfaces as PathNotFoundException with no message.
            if (!string.Equals(item.ItemType, ConfigurationItemTypes.ToolOption))
            {
                throw new ConfigurationFaultException.PathNotFoundException();
            }
            if (item.Properties == null)
            {
                // Turning null into an empty array means later TryGetPropertyValue and
                // FirstOrDefault calls report missing properties as validation errors instead of
                // throwing NullReferenceException.
                item.Properties = new Property[0];
            }

            var id = new Guid(path.Id);
            if (id == ToolOptionIds.RecordingServerToolOptionId)
            {
                return ValidateInternalRecordingServer(requestContext, item);
            }

            if (id == ToolOptionIds.ServerLogToolOptionId)
            {
                return ValidateInternalServerLog(item);
            }

            if (id == ToolOptionIds.BookmarkToolOptionId)
            {
                return ValidateInternalBookmark(requestContext, item);
            }

            if (id == ToolOptionIds.PrivacySettingsToolOptionId)
            {
                return ValidateInternalPrivacySettings(requestContext, item);
            }

            if (id == ToolOptionIds.CustomerDashboardToolOptionId)
            {
                return ValidateInternalCUDA(requestContext, item);
            }

            if (id == ToolOptionIds.MailServerToolOptionId)
            {
                return ValidateInternalMailServerOptions(requestContext, item);
            }
            if (id == ToolOptionIds.NetworkToolOptionId)
            {
                // The discarded out values are the parsed range formatter and IPv6 flag. Only
                // UpdateNetworkOptions, which calls the validator again, uses them.
                return ValidateInternalNetworkOptions(requestContext, item, out _, out _);
            }
            if (id == ToolOptionIds.AviGenerationToolOptionId)
            {
                return ValidateInternalAviGeneration(requestContext, item, out _);
            }
            throw new ConfigurationFaultException.PathNotFoundException("Option Id not recognized");
        }

        /// <summary>
        /// All five recording-server properties must be present. The four timeouts must parse as
        /// integers and the preset flag must parse as a boolean. No range is enforced here, because
        /// UpdateRecordingServerOptions rounds oversized timeouts instead of rejecting them.
        /// </summary>
        private static ValidateResult ValidateInternalRecordingServer(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            if (!item.Properties.TryGetPropertyValue("PtzManualSessionTimeoutSec", out string timeoutSec) || !int.TryParse(timeoutSec, out _))
            {
                throw new PropertyInvalidException("", "PtzManualSessionTimeoutSec");
            }
            if (!item.Properties.TryGetPropertyValue("PausePatrollingTimeoutSec", out string pauseTimeoutSec) || !int.TryParse(pauseTimeoutSec, out _))
            {
                throw new PropertyInvalidException("", "PausePatrollingTimeoutSec");
            }
            if (!item.Properties.TryGetPropertyValue("PtzReservedSessionTimeoutSec", out string reserveSec) || !int.TryParse(reserveSec, out _))
            {
                throw new PropertyInvalidException("", "PtzReservedSessionTimeoutSec");
            }
            if (!item.Properties.TryGetPropertyValue("PtzUseDefaultPresetAsPtzHome", out string useDefaultPresetString) || !bool.TryParse(useDefaultPresetString, out _))
            {
                throw new PropertyInvalidException("", "PtzUseDefaultPresetAsPtzHome");
            }
            if (!item.Properties.TryGetPropertyValue("DeviceErrorTimeoutSec", out string deviceErrorSec) || !int.TryParse(deviceErrorSec, out _))
            {
                throw new PropertyInvalidException("", "DeviceErrorTimeoutSec");
            }
            return new ValidateResult { ValidatedOk = true };
        }

        /// <summary>
        /// Builds the recording-server item from five system settings. The three PTZ timeouts
        /// become integer properties, the preset flag becomes a tick box and the device-error
        /// timeout uses its own property definition.
        /// </summary>
        private static ConfigurationItem ConstructRecordingServerOptions(IGeminiRequestContext requestContext)
        {
            var folderPath = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), ConfigurationItemTypes.ToolOptionFolder);
            var toolServerPath = ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.ToolOption, ToolOptionIds.RecordingServerToolOptionId.ToString());
            var ret = new ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.ToolOption,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.ToolOptionRecordingServerDisplayName,
                ParentPath = folderPath.Text,
                Path = toolServerPath.Text,
            };
            var list = new List<Property>();
            // An empty method list marks the item as having nothing to invoke, which matches
            // InvokeMethod.
            ret.MethodIds = new string[0];
            var ptzManualSessionTimeoutSec = SystemSetting.GetSystemSetting(requestContext,
                CustomSettings.SystemSettingsKey.PtzManualSessionTimeoutSec);
            var pausePatrollingTimeoutSec = SystemSetting.GetSystemSetting(requestContext,
                CustomSettings.SystemSettingsKey.PausePatrollingTimeoutSec);
            var reservedTimeout = SystemSetting.GetSystemSetting(requestContext,
                CustomSettings.SystemSettingsKey.PtzReservedSessionTimeoutSec);
            var useDefaultPreset = SystemSetting.GetSystemSetting(requestContext,
                CustomSettings.SystemSettingsKey.PtzUseDefaultPresetAsPtzHome);
            var deviceErrorTimeout = SystemSetting.GetSystemSetting(requestContext,
                CustomSettings.SystemSettingsKey.DeviceErrorTimeoutSec);
            list.Add(ToolOptionPropertyDefinitions.GetIntProperty(
                "PtzManualSessionTimeoutSec",
                ptzManualSessionTimeoutSec,
                "ToolOptionTimeoutSeconds_ToolTip",
                true));
            list.Add(ToolOptionPropertyDefinitions.GetIntProperty(
                "PausePatrollingTimeoutSec",
                pausePatrollingTimeoutSec,
                "ToolOptionTimeoutSeconds_ToolTip",
                true));
            list.Add(ToolOptionPropertyDefinitions.GetIntProperty(
                "PtzReservedSessionTimeoutSec",
                reservedTimeout,
                "ToolOptionTimeoutSeconds_ToolTip",
                true));
            list.Add(ToolOptionPropertyDefinitions.GetTickProperty(
                "PtzUseDefaultPresetAsPtzHome",
                useDefaultPreset,
                "",
                true));
            // The device-error timeout has a dedicated definition rather than the generic integer
            // property. The value written back is limited to the fixed steps produced by
            // AdjustSecondsToAllowedValuesCommunicationError.
            list.Add(ToolOptionPropertyDefinitions.GetDeviceErrorTimeoutSecProperty(deviceErrorTimeout, "ToolOptionDeviceErrorSeconds_ToolTip"));
            ret.Properties = list.ToArray();
            return ret;
        }

        /// <summary>
        /// Reads the five properties, normalises the timeouts and writes all five settings. It then
        /// returns the item rebuilt from storage, so the caller sees rounded values such as 1500
        /// for an input of 1530.
        /// </summary>
        private static ValidateResult UpdateRecordingServerOptions(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (!item.Properties.TryGetPropertyValue("PtzManualSessionTimeoutSec", out string ptzManualSessionTimeoutSec) ||
                !item.Properties.TryGetPropertyValue("PausePatrollingTimeoutSec", out string pausePatrollingTimeoutSec) ||
                !item.Properties.TryGetPropertyValue("PtzReservedSessionTimeoutSec", out string ptzReservedSessionTimeoutSec) ||
                !item.Properties.TryGetPropertyValue("PtzUseDefaultPresetAsPtzHome", out string ptzUseDefaultPresetAsPtzHome) ||
                !item.Properties.TryGetPropertyValue("DeviceErrorTimeoutSec", out string deviceErrorTimeoutSec))
            {
                throw new PropertyInvalidException("Missing property");
            }

            // These calls round the value through the ref string when it exceeds 999 seconds; for
            // example 1530 becomes "1500". A value too large even in hours throws
            // PropertyInvalidException before any setting is written.
            AdjustSecondsToAllowedValues(ref ptzManualSessionTimeoutSec);
            AdjustSecondsToAllowedValues(ref pausePatrollingTimeoutSec);
            AdjustSecondsToAllowedValues(ref ptzReservedSessionTimeoutSec);

            if (!bool.TryParse(ptzUseDefaultPresetAsPtzHome, out var pbool))
            {
                throw new PropertyInvalidException("", "PtzUseDefaultPresetAsPtzHome");
            }
            // Snaps the device-error timeout to a supported step; for example "7" becomes "5" and
            // "200" becomes "120". The int result is formatted with the invariant culture so the
            // stored string does not depend on server locale.
            deviceErrorTimeoutSec = AdjustSecondsToAllowedValuesCommunicationError(deviceErrorTimeoutSec).ToString(CultureInfo
                .InvariantCulture);

            // Writes happen only after every property has been parsed and adjusted, so an invalid
            // input leaves all five settings unchanged.
            SystemSetting.SetSystemSetting(requestContext,
                CustomSettings.SystemSettingsKey.PtzManualSessionTimeoutSec, ptzManualSessionTimeoutSec);
            SystemSetting.SetSystemSetting(requestContext,
                CustomSettings.SystemSettingsKey.PausePatrollingTimeoutSec, pausePatrollingTimeoutSec);
            SystemSetting.SetSystemSetting(requestContext,
                CustomSettings.SystemSettingsKey.PtzReservedSessionTimeoutSec, ptzReservedSessionTimeoutSec);
            // bool.ToString produces "True" or "False", so the flag is stored in that form
            // whatever casing the caller sent.
            SystemSetting.SetSystemSetting(requestContext,
                CustomSettings.SystemSettingsKey.PtzUseDefaultPresetAsPtzHome, pbool.ToString());
            SystemSetting.SetSystemSetting(requestContext,
                CustomSettings.SystemSettingsKey.DeviceErrorTimeoutSec, deviceErrorTimeoutSec);
            return new ValidateResult(ConstructRecordingServerOptions(requestContext));
        }
        
        /// <summary>
        /// Adjust the timeout value to be one of the values supported by the user interface.
        /// 0 => 0
        /// All value below 5 => 1
        /// All value below 10  => 5
        /// All value below 15  => 10
        /// All value below 30  => 15
        /// All value below 45  =>30
        /// All value below 60  =>45
        /// All value below 120   =>60
        /// All value below 300   =>120
        /// All other values   => 300
        /// </summary>
        /// <param name="value">The incoming/outgoing value in seconds</param>
        private static int AdjustSecondsToAllowedValuesCommunicationError(string value)
        {
            // int.Parse with the invariant culture throws FormatException for non-numeric text.
            // Through SetItem the value has already passed an int.TryParse check.
            int intValue = int.Parse(value, CultureInfo.InvariantCulture);

            if (intValue < 0)
            {
                // Negative input is rejected with InvalidProgramException, not
                // PropertyInvalidException, so ValidateItem's argument handlers do not map it to a
                // property error.
                throw new InvalidProgramException("value cannot less than 0");
            }

            // The steps are tested in ascending order so each bound acts as an exclusive ceiling.
            // For example 14 fails every test up to "< 15" and returns 10, and 45 passes "< 60"
            // and returns 45.
            if (intValue == 0)
                return 0;
            if (intValue < 5)
                return 1;
            if (intValue < 10)
                return 5;
            if (intValue < 15)
                return 10;
            if (intValue < 30)
                return 15;
            if (intValue < 45)
                return 30;
            if (intValue < 60)
                return 45;
            if (intValue < 120)
                return 60;
            if (intValue < 300)
                return 120;

            return 300;
        }

        /// <summary>
        /// Keeps a seconds value that fits in 999 seconds. Otherwise it truncates to whole minutes
        /// when the minute count fits in 999, and to whole hours when the hour count fits. Example:
        /// 100000 gives 1666 minutes (too many), then 27 hours, stored as "97200". Values at or
        /// below 999 are returned unchanged, including negative ones.
        /// </summary>
        private static void AdjustSecondsToAllowedValues(ref string value)
        {
            int intValue = int.Parse(value, CultureInfo.InvariantCulture);

            if (intValue <= MaxTimeValue)
            {
                return;
            }

            // Integer division truncates, so 1530 seconds becomes 25 minutes, which is written
            // back as 1500 seconds.
            int minutes = intValue / 60;

            if (minutes <= MaxTimeValue)
            {
                value = (minutes * 60).ToString(CultureInfo.InvariantCulture);
                return;
            }

            int hours = intValue / 3600;
            if (hours <= MaxTimeValue)
            {
                value = (hours * 3600).ToString(CultureInfo.InvariantCulture);
                return;
            }

            // Reached only when even the hour count exceeds 999, that is from 3,600,000 seconds
            // upward; for example 4,000,000 seconds is 1111 hours.
            throw new PropertyInvalidException();
        }

        /// <summary>
        /// Requires all ten server-log properties to be present and the four enable flags to parse
        /// as booleans. The numeric and range checks are left to UpdateServerLogOptions, where the
        /// day counts are checked only when the log server answered.
        /// </summary>
        private static ValidateResult ValidateInternalServerLog(ConfigurationItem item)
        {
            if (!item.Properties.TryGetPropertyValue("SystemLogEnabled", out string systemLogEnabled) ||
                !item.Properties.TryGetPropertyValue("SystemLogLevel", out string systemLogLevel) ||
                !item.Properties.TryGetPropertyValue("SystemDaysToKeep", out string systemDaysToKeep) ||
                !item.Properties.TryGetPropertyValue("AuditLogEnabled", out string auditLogEnabled) ||
                !item.Properties.TryGetPropertyValue("AuditDaysToKeep", out string auditDaysToKeep) ||
                !item.Properties.TryGetPropertyValue("AuditUserAccessLogging", out string auditUserAccessLogging) ||
                !item.Properties.TryGetPropertyValue("AuditPlaybackSequenceLogLength", out string auditPlaybackSequenceLogLength) ||
                !item.Properties.TryGetPropertyValue("AuditRecordsSeenBeforeLogging", out string auditRecordsSeenBeforeLogging) ||
                !item.Properties.TryGetPropertyValue("RuleLogEnabled", out string ruleLogEnabled) ||
                !item.Properties.TryGetPropertyValue("RuleDaysToKeep", out string ruleDaysToKeep))
            {
                throw new PropertyInvalidException("Missing property");
            }

            if (!bool.TryParse(systemLogEnabled, out var _))
            {
                // This single-argument constructor receives the property name as its only
                // argument. The per-property checks in the other validators pass an empty message
                // first and the name second.
                throw new PropertyInvalidException("SystemLogEnabled");
            }

            if (!bool.TryParse(auditLogEnabled, out var _))
            {
                throw new PropertyInvalidException("AuditLogEnabled");
            }

            if (!bool.TryParse(auditUserAccessLogging, out var _))
            {
                throw new PropertyInvalidException("AuditUserAccessLogging");
            }

            if (!bool.TryParse(ruleLogEnabled, out var _))
            {
                throw new PropertyInvalidException("RuleLogEnabled");
            }

            return new ValidateResult { ValidatedOk = true };
        }

        /// <summary>
        /// Builds the server-log item. The enable flags and log level come from system settings,
        /// while the three retention day counts come from the log server's configuration component.
        /// </summary>
        private static ConfigurationItem ConstructServerLogOptions(IGeminiRequestContext requestContext)
        {
            var folderPath = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), ConfigurationItemTypes.ToolOptionFolder);
            var bmPath = ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.ToolOption, ToolOptionIds.ServerLogToolOptionId.ToString());
            var ci = new ConfigurationItem();
            ci.ItemType = ConfigurationItemTypes.ToolOption;
            ci.UIHint = UIHints.DirectionVertical;
            ci.ItemCategory = ItemCategories.Item;
            ci.DisplayName = ConfigurationApiResources.ToolOptionServerLogDisplayName;
            ci.ParentPath = folderPath.Text;
            ci.Path = bmPath.Text;
            var list = new List<Property>();
            ci.MethodIds = new string[0];

            string systemEnabled = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogSystemEnabled);
            string auditEnabled = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogAuditEnabled);
            string ruleEnabled = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogRuleEnabled);

            string systemDaysToKeep;
            string auditDaysToKeep;
            string ruleDaysToKeep;

            // The log-server component is created here and queried inside the try block. That way
            // an unreachable log server degrades the item to empty day counts instead of failing
            // the whole read.
            var logServerConfigComponent = requestContext.CreateLogServerConfigurationComponent();
            try
            {
                var logRetentions = logServerConfigComponent.QueryLogServerConfiguration();

                if (logRetentions != null)
                {
                    systemDaysToKeep = logRetentions.SystemLogRetention.ToString(CultureInfo.InvariantCulture);
                    auditDaysToKeep = logRetentions.AuditLogRetention.ToString(CultureInfo.InvariantCulture);
                    ruleDaysToKeep = logRetentions.RuleLogRetention.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // A null retention result and a CommunicationServiceException lead to the same
                    // outcome: all three day counts are shown as empty strings.
                    systemDaysToKeep = string.Empty;
                    auditDaysToKeep = string.Empty;
                    ruleDaysToKeep = string.Empty;
                }
            }
            catch (VideoOS.LogServer.Communication.CommunicationServiceException)
            {
                systemDaysToKeep = string.Empty;
                auditDaysToKeep = string.Empty;
                ruleDaysToKeep = string.Empty;
            }

            string systemLevel = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogSystemLevel);

            // An empty stored flag is shown as ticked, and the property is made read-only by the
            // last argument. A stored value other than "true" in any casing shows as unticked.
            list.Add(ToolOptionPropertyDefinitions.GetTickProperty(
                "SystemLogEnabled",
                string.IsNullOrEmpty(systemEnabled) || systemEnabled.Equals("true", StringComparison.OrdinalIgnoreCase) ? bool.TrueString : bool.FalseString,
                "",
                !string.IsNullOrEmpty(systemEnabled)));
            list.Add(ToolOptionPropertyDefinitions.GetIntProperty("SystemDaysToKeep",
                systemDaysToKeep,
                "",
                true));
            // The log level gets its own property definition. UpdateServerLogOptions accepts
            // levels 0 to 3 only.
            list.Add(ToolOptionPropertyDefinitions.GetLogLevelProperty("SystemLogLevel", systemLevel, ""));

            string auditUserAccessLogging = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogAuditEnableUserAccessLogging);
            string auditPlaybackSequenceLogLength = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogAuditPlaybackWindowSizeInSec);
            string auditRecordsSeenBeforeLogging = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogAuditPlaybackFramesBeforeLogging);

            list.Add(ToolOptionPropertyDefinitions.GetTickProperty(
                "AuditLogEnabled",
                string.IsNullOrEmpty(auditEnabled) || auditEnabled.Equals("true", StringComparison.OrdinalIgnoreCase) ? bool.TrueString : bool.FalseString,
                "",
                !string.IsNullOrEmpty(auditEnabled)));
            list.Add(ToolOptionPropertyDefinitions.GetIntProperty("AuditDaysToKeep",
                auditDaysToKeep,
                "",
                true));
            list.Add(ToolOptionPropertyDefinitions.GetTickProperty("AuditUserAccessLogging", auditUserAccessLogging, "", true));
            list.Add(ToolOptionPropertyDefinitions.GetIntProperty("AuditPlaybackSequenceLogLength", auditPlaybackSequenceLogLength, "", true));
            list.Add(ToolOptionPropertyDefinitions.GetIntProperty("AuditRecordsSeenBeforeLogging", auditRecordsSeenBeforeLogging, "", true));

            // Unlike the system and audit flags, the rule flag is passed through as stored and
            // always editable, so an empty setting is not shown as ticked here.
            list.Add(ToolOptionPropertyDefinitions.GetTickProperty(
                "RuleLogEnabled",
                ruleEnabled,
                "",
                true));
            list.Add(ToolOptionPropertyDefinitions.GetIntProperty("RuleDaysToKeep",
                ruleDaysToKeep,
                "",
                true));
            ci.Properties = list.ToArray();
            return ci;
        }

        /// <summary>
        /// Writes the server-log settings. The log server is queried first because whether the day
        /// counts are required, checked and written depends on that query succeeding. The other
        /// checks run before any write, so a bad property leaves every setting unchanged.
        /// </summary>
        private static ValidateResult UpdateServerLogOptions(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            string systemEnabled = "";
            string systemDaysToKeep = "";
            string systemLogLevel = "";
            string auditLogEnabled = "";
            string auditDaysToKeep = "";
            string auditUserAccessLogging = "";
            string auditPlaybackSequenceLogLength = "";
            string auditRecordsSeenBeforeLogging = "";
            string ruleLogEnabled = "";
            string ruleDaysToKeep = "";

            var logServerConfigComponent = requestContext.CreateLogServerConfigurationComponent();
            // Null here means the query threw a communication error or returned nothing. Both
            // cases skip the retention properties entirely.
            VideoOS. LogServer.Communication.LogConfigurationServiceReference.LogRetentions logRetentions = null;

            try
            {
                logRetentions =  logServerConfigComponent.QueryLogServerConfiguration();
            }
            catch (VideoOS.LogServer.Communication.CommunicationServiceException)
            {
                //logRetentions would be null
            }

            // The three enable flags only need to be present at this point. Their boolean form is
            // checked by ValidateInternalServerLog, which SetItem runs first.
            if (!item.Properties.TryGetPropertyValue("SystemLogEnabled", out systemEnabled))
            {
                throw new PropertyInvalidException("", "SystemLogEnabled");
            }

            if (!item.Properties.TryGetPropertyValue("AuditLogEnabled", out auditLogEnabled))
            {
                throw new PropertyInvalidException("", "AuditLogEnabled");
            }

            if (!item.Properties.TryGetPropertyValue("RuleLogEnabled", out ruleLogEnabled))
            {
                throw new PropertyInvalidException("", "RuleLogEnabled");
            }

            // Day counts are required only when there is a retention object to update. Without a
            // reachable log server, missing or non-numeric day counts are accepted and ignored.
            if (logRetentions != null)
            {
                if (!item.Properties.TryGetPropertyValue("SystemDaysToKeep", out systemDaysToKeep) || !int.TryParse(systemDaysToKeep, out _))
                {
                    throw new PropertyInvalidException("", "SystemDaysToKeep");
                }

                if (!item.Properties.TryGetPropertyValue("AuditDaysToKeep", out auditDaysToKeep) || !int.TryParse(auditDaysToKeep, out _))
                {
                    throw new PropertyInvalidException("", "AuditDaysToKeep");
                }

                if (!item.Properties.TryGetPropertyValue("RuleDaysToKeep", out ruleDaysToKeep) ||
                    !int.TryParse(ruleDaysToKeep, out _))
                {
                    throw new PropertyInvalidException("", "RuleDaysToKeep");
                }
            }

            // The log level must be an integer from 0 to 3 inclusive. Parsing into level also
            // supplies the variable that is reused for the two range checks below.
            if (!(item.Properties.TryGetPropertyValue("SystemLogLevel", out systemLogLevel) && int.TryParse(systemLogLevel, out var level) && level >= 0 && level <= 3))
            {
                throw new PropertyInvalidException("", "SystemLogLevel");
            }
            if (!item.Properties.TryGetPropertyValue("AuditUserAccessLogging", out auditUserAccessLogging))
            {
                throw new PropertyInvalidException("", "AuditUserAccessLogging");
            }

            // The playback window must be from 30 to 3600 inclusive; for example 20 or 4000 is
            // rejected.
            if (!(item.Properties.TryGetPropertyValue("AuditPlaybackSequenceLogLength", out auditPlaybackSequenceLogLength) && int.TryParse(auditPlaybackSequenceLogLength, out level) && level >= 30 && level <= 3600))
            {
                throw new PropertyInvalidException("", "AuditPlaybackSequenceLogLength");
            }
            // Records seen before logging must be from 0 to 20 inclusive.
            if (!(item.Properties.TryGetPropertyValue("AuditRecordsSeenBeforeLogging", out auditRecordsSeenBeforeLogging) && int.TryParse(auditRecordsSeenBeforeLogging, out level) && level >= 0 && level <= 20))
            {
                throw new PropertyInvalidException("", "AuditRecordsSeenBeforeLogging");
            }

            // Current values are read only to see whether each flag already exists. A flag whose
            // stored value is empty is left untouched, matching the read-only tick shown by
            // ConstructServerLogOptions.
            string syst = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogSystemEnabled);
            string aud = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogAuditEnabled);
            string rule = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogRuleEnabled);
            if (!string.IsNullOrEmpty(syst))
            {
                SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogSystemEnabled, systemEnabled);
            }

            if (!string.IsNullOrEmpty(aud))
            {
                SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogAuditEnabled, auditLogEnabled);
            }

            if (!string.IsNullOrEmpty(rule))
            {
                SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogRuleEnabled, ruleLogEnabled);
            }

            // The day counts were checked with int.TryParse above, so StringToInt parses strings
            // known to hold integers. The retention object returned by the query is modified and
            // sent back with only the three day counts changed.
            if (logRetentions != null)
            {
                logRetentions.SystemLogRetention = StringToInt(systemDaysToKeep);
                logRetentions.AuditLogRetention = StringToInt(auditDaysToKeep);
                logRetentions.RuleLogRetention = StringToInt(ruleDaysToKeep);
                try
                {
                    // An AggregateException from the log-server update is caught, so the local log
                    // settings below are still written and the method still returns a rebuilt
                    // item.
                    logServerConfigComponent.UpdateLogServerConfiguration(logRetentions);
                }
                catch (AggregateException)
                {
                }
            }

            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogSystemLevel, systemLogLevel);

            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogAuditEnableUserAccessLogging, auditUserAccessLogging);
            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogAuditPlaybackWindowSizeInSec, auditPlaybackSequenceLogLength);
            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LogAuditPlaybackFramesBeforeLogging, auditRecordsSeenBeforeLogging);
            // The rebuilt item re-queries the log server, so the returned day counts show what the
            // log server actually holds after the update attempt.
            return new ValidateResult(ConstructServerLogOptions(requestContext));
        }

        /// <summary>
        /// Invariant-culture parse used for the retention day counts. It throws FormatException or
        /// OverflowException on text that is not a valid Int32.
        /// </summary>
        private static int StringToInt(string days)
        {
            return Int32.Parse(days,CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The prefix may be any string, including empty, as long as the property is present.
        /// Pre-time must be from 0 to 99, and post-time from 0 to MaxTimeValue (999).
        /// </summary>
        private static ValidateResult ValidateInternalBookmark(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            if (!item.Properties.TryGetPropertyValue("BookmarkIdPrefix", out string prefix))
            {
                throw new PropertyInvalidException("", "BookmarkIdPrefix");
            }
            if (!item.Properties.TryGetPropertyValue("BookmarkPreTime", out string pretime) || !int.TryParse(pretime, out int ipretime) || ipretime < 0 || ipretime > 99)
            {
                throw new PropertyInvalidException("", "BookmarkPreTime");
            }
            if (!item.Properties.TryGetPropertyValue("BookmarkPostTime", out string posttime) || !int.TryParse(posttime, out int iposttime) || iposttime < 0 || iposttime > MaxTimeValue)
            {
                throw new PropertyInvalidException("", "BookmarkPostTime");
            }
            return new ValidateResult { ValidatedOk = true };
        }

        /// <summary>
        /// Builds the bookmark item from three system settings: a free-text prefix and two integer
        /// times, each with its own tooltip key.
        /// </summary>
        private static ConfigurationItem ConstructBookmarkOptions(IGeminiRequestContext requestContext)
        {
            var folderPath = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), ConfigurationItemTypes.ToolOptionFolder);
            var bmPath = ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.ToolOption, ToolOptionIds.BookmarkToolOptionId.ToString());
            var ci = new ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.ToolOption,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.ToolOptionBookmarkDisplayName,
                ParentPath = folderPath.Text,
                Path = bmPath.Text,
            };
            var list = new List<Property>();
            ci.MethodIds = new string[0];
            string prefix = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.BookmarkIdPrefix);
            string pretime = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.BookmarkPreTime);
            string posttime = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.BookmarkPostTime);
            list.Add(ToolOptionPropertyDefinitions.GetStringProperty(
                "BookmarkIdPrefix",
                prefix,
                "ToolOptionBookmarkIdPrefix_ToolTip",
                true));
            list.Add(ToolOptionPropertyDefinitions.GetIntProperty(
                "BookmarkPreTime",
                pretime,
                "ToolOptionBookmarkPreTime_ToolTip",
                true));
            list.Add(ToolOptionPropertyDefinitions.GetIntProperty(
                "BookmarkPostTime",
                posttime,
                "ToolOptionBookmarkPostTime_ToolTip",
                true));
            ci.Properties = list.ToArray();
            return ci;
        }

        /// <summary>
        /// Checks only that the three properties are present before writing them. The value ranges
        /// are enforced by ValidateInternalBookmark, which SetItem calls before dispatching here.
        /// </summary>
        private static ValidateResult UpdateBookmarkOptions(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (!item.Properties.TryGetPropertyValue("BookmarkIdPrefix", out string bmPrefix) ||
                !item.Properties.TryGetPropertyValue("BookmarkPreTime", out string bmPre) ||
                !item.Properties.TryGetPropertyValue("BookmarkPostTime", out string bmPost))
            {
                throw new PropertyInvalidException("Missing property");
            }
            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.BookmarkIdPrefix, bmPrefix);
            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.BookmarkPreTime, bmPre);
            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.BookmarkPostTime, bmPost);
            return new ValidateResult(ConstructBookmarkOptions(requestContext));
        }

        /// <summary>
        /// Usage collection must be present and boolean. Telemetry is optional, but when present it
        /// must also parse as a boolean.
        /// </summary>
        private static ValidateResult ValidateInternalPrivacySettings(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            if (!item.Properties.TryGetPropertyValue("CollectUsageDataEnabled", out string usageString) || !bool.TryParse(usageString, out var usage))
            {
                throw new PropertyInvalidException("", "CollectUsageDataEnabled");
            }

            // The parsed telemetry value is discarded; only the fact that it parsed matters.
            if (item.Properties.TryGetPropertyValue("CollectTelemetryEnabled", out string telemetryString) && !bool.TryParse(telemetryString, out var telemetryBool))
            {
                throw new PropertyInvalidException("", "CollectTelemetryEnabled");
            }

            return new ValidateResult { ValidatedOk = true };
        }

        /// <summary>
        /// Builds the privacy item with two tick properties read directly from system settings.
        /// Only the telemetry property carries a tooltip key.
        /// </summary>
        private static ConfigurationItem ConstructPrivacySettingsOptions(IGeminiRequestContext requestContext)
        {
            var privacySettingsFolderPath = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), ConfigurationItemTypes.ToolOptionFolder);
            var privacySettingsItemPath = ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.ToolOption, ToolOptionIds.PrivacySettingsToolOptionId.ToString());

            var ci = new ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.ToolOption,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.ToolOptionPrivacySettingsDisplayName,
                ParentPath = privacySettingsFolderPath.Text,
                Path = privacySettingsItemPath.Text,
            };

            var list = new List<Property>();
            ci.MethodIds = new string[0];

            string usage = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.CollectUsageDataEnabled);
            string telemetry = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.CollectTelemetryEnabled);

            list.Add(ToolOptionPropertyDefinitions.GetTickProperty(
                "CollectUsageDataEnabled",
                usage,
                "",
                true));

            list.Add(ToolOptionPropertyDefinitions.GetTickProperty(
                "CollectTelemetryEnabled",
                telemetry,
                "ToolOptionCollectTelemetryEnabled_ToolTip",
                true));


            ci.Properties = list.ToArray();
            return ci;
        }

        /// <summary>
        /// Always writes the usage flag. The telemetry flag is written only when supplied, so
        /// leaving it out keeps the stored value.
        /// </summary>
        private static ValidateResult UpdatePrivacySettingsOptions(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (!item.Properties.TryGetPropertyValue("CollectUsageDataEnabled", out string usage))
            {
                throw new PropertyInvalidException("Missing property");
            }
            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.CollectUsageDataEnabled, usage);
            if (item.Properties.TryGetPropertyValue("CollectTelemetryEnabled", out string telemetry))
            {
                SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.CollectTelemetryEnabled, telemetry);
            }
            return new ValidateResult(ConstructPrivacySettingsOptions(requestContext));
        }

        /// <summary>
        /// Accepts every dashboard item, since its only input is the EnableProperty flag, which
        /// UpdateCUDAOptions reads with a false default.
        /// </summary>
        private static ValidateResult ValidateInternalCUDA(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            return new ValidateResult { ValidatedOk = true }; 
        }

        /// <summary>
        /// The dashboard option has no properties. Its single on/off state is carried in
        /// EnableProperty and decoded from the global custom setting stored under the option's own
        /// Guid.
        /// </summary>
        private static ConfigurationItem ConstructCUDAOptions(IGeminiRequestContext requestContext)
        {
            var folderPath = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), ConfigurationItemTypes.ToolOptionFolder);
            var cudaPath = ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.ToolOption, ToolOptionIds.CustomerDashboardToolOptionId.ToString());

            // The null-conditional access means a missing custom setting passes null to
            // CUDAXmlToOptions, which treats it as disabled.
            bool enabled = CUDAXmlToOptions(CustomSetting.GetCustomSettingDataGlobal(requestContext, ToolOptionIds.CustomerDashboardToolOptionId)?.CustomSettingDataXml);

            var ci = new ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.ToolOption,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.ToolOptionCUDADisplayName,
                ParentPath = folderPath.Text,
                Path = cudaPath.Text,
                MethodIds = new string[0],
                EnableProperty = new EnablePropertyInfo { DisplayName = "Enabled", Enabled = enabled },
                Properties = new Property[] { }
            };
            return ci;
        }

        /// <summary>
        /// Stores the dashboard flag as a small XML blob and bumps the data version on both the
        /// custom setting and its kind record, so the two versions stay equal after the update.
        /// </summary>
        private static ValidateResult UpdateCUDAOptions(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            // A missing EnableProperty counts as disabled.
            bool isEnabled = item.EnableProperty?.Enabled ?? false;

            var kind = DRARIVELKind.GetKind(requestContext,ToolOptionIds.CustomerDashboardToolOptionId);
            // This ArgumentException is not mapped to a result by SetItem; it propagates to the
            // caller.
            if(kind == null)
                throw new ArgumentException("No Kind found for CustomerDashboard");

            // Example: a kind at version 4 produces a custom setting written with version 5, and
            // the kind is then saved with version 5 and the requesting user's account name.
            var newDataVersion = kind.DataVersion + 1;

            CustomSettingInternalData cusdata = new()
            {
                CustomSettingDataXml = CUDAOptionsToXmlString(isEnabled.ToString()),
                DataVersion = newDataVersion
            };

            // The custom setting is written before the kind is saved, so the stored data already
            // carries the new version when the kind record announces it.
            CustomSetting.SetCustomSettingDataGlobal(requestContext, ToolOptionIds.CustomerDashboardToolOptionId, cusdata, false);
            kind.DataVersion = newDataVersion;
            kind.ModifiedUser = requestContext.UserDomainAccountName;
            DRARIVELKind.SaveKind(requestContext,kind);
            return new ValidateResult(ConstructCUDAOptions(requestContext));
        }

        /// <summary>
        /// Produces a single element such as &lt;Enabled&gt;True&lt;/Enabled&gt;. The document is
        /// used only to create the element and is not serialised itself.
        /// </summary>
        private static string CUDAOptionsToXmlString(string enabledString)
        {
            XmlDocument doc = new();
            XmlElement enabled = doc.CreateElement("Enabled");
            enabled.InnerText = enabledString;

            return enabled.OuterXml;
        }
        /// <summary>
        /// Decodes the blob written by CUDAOptionsToXmlString. Null or empty input yields false.
        /// The root element's text is parsed with bool.TryParse, which ignores case and leaves
        /// false when the text is not a boolean.
        /// </summary>
        private static bool CUDAXmlToOptions(string xml)
        {
            bool retValue = false;
            if (!string.IsNullOrEmpty(xml))
            {
                // Clearing XmlResolver on both the document and the reader settings stops the
                // parser from fetching external entities or DTDs referenced by the stored XML.
                XmlDocument document = new() { XmlResolver = null };

                var reader = XmlReader.Create(new StringReader(xml),
                    new XmlReaderSettings() { XmlResolver = null });

                document.Load(reader);

                // FirstChild is assumed to be the Enabled element; for the blob written by this
                // class the document has no declaration, so the root element is the first child.
                bool.TryParse(document.FirstChild.InnerText, out retValue);
            }

            return retValue;
        }

        /// <summary>
        /// The port must parse as an integer from 1 to 65535. The sender is optional, but when
        /// present it must parse as a MailAddress, so a present but empty sender is rejected
        /// because ValidateEmailAddress returns false for empty strings.
        /// </summary>
        private static ValidateResult ValidateInternalMailServerOptions(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            if (!item.Properties.TryGetPropertyValue("SmtpPort", out string smtpPort) ||
                !int.TryParse(smtpPort, out var port))
            {
                throw new PropertyInvalidException("Invalid number", "SmtpPort");
            }

            if (port < 1 || port > 65535)
            {
                throw new PropertyInvalidException("Out of range", "SmtpPort");
            }
            if (item.Properties.TryGetPropertyValue("SmtpSender", out string smtpSender) && !ValidateEmailAddress(smtpSender))
            {
                throw new PropertyInvalidException("", "SmtpSender");
            }

            return new ValidateResult { ValidatedOk = true };
        }

        /// <summary>
        /// Builds the mail-server item from seven system settings. The port is an integer property,
        /// SSL and log-on are tick boxes, and the password property is flagged so clients can
        /// display it as a password field.
        /// </summary>
        private static ConfigurationItem ConstructMailServerOptions(IGeminiRequestContext requestContext)
        {
            var folderPath = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), ConfigurationItemTypes.ToolOptionFolder);
            var mailServerPath = ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.ToolOption, ToolOptionIds.MailServerToolOptionId.ToString());

            var ci = new ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.ToolOption,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.ToolOptionMailServerDisplayName,
                ParentPath = folderPath.Text,
                Path = mailServerPath.Text,
            };

            var list = new List<Property>();
            ci.MethodIds = new string[0];

            string sender = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpSender);
            string server = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpServer);
            string port = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpPort);
            string useSsl = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpUseSsl);
            string logOn = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpLogOn);
            string username = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpUserName);
            string password = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpPassword);
                
            list.Add(ToolOptionPropertyDefinitions.GetStringProperty(
                "SmtpSender",
                sender,
                "", 
                true));
            list.Add(ToolOptionPropertyDefinitions.GetStringProperty(
                "SmtpServer",
                server,
                "", 
                true));
            list.Add(ToolOptionPropertyDefinitions.GetIntProperty(
                "SmtpPort",
                port,
                "", 
                true));
            list.Add(ToolOptionPropertyDefinitions.GetTickProperty(
                "SmtpUseSsl",
                useSsl,
                "", 
                true));
            list.Add(ToolOptionPropertyDefinitions.GetTickProperty(
                "SmtpLogOn",
                logOn,
                "",
                true));
            list.Add(ToolOptionPropertyDefinitions.GetStringProperty(
                "SmtpUsername",
                username,
                "", 
                true));
            var passwordProperty = ToolOptionPropertyDefinitions.GetStringProperty(
                "SmtpPassword",
                password,
                "", 
                true);
            passwordProperty.UIImportance = UIImportance.Password;
            list.Add(passwordProperty);
            ci.Properties = list.ToArray();
            return ci;
        }

        /// <summary>
        /// Re-runs the mail validation and then checks the two boolean flags. When log-on is
        /// enabled it also requires a non-empty username and password.
        /// </summary>
        private static ValidateResult UpdateMailServerOptions(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ValidateInternalMailServerOptions(requestContext, item);

            // Return values are ignored here. An absent property leaves its variable null, which
            // then fails the boolean checks for SSL and log-on, or is stored as null for the other
            // fields.
            item.Properties.TryGetPropertyValue("SmtpPort", out string port);
            item.Properties.TryGetPropertyValue("SmtpSender", out string sender);
            item.Properties.TryGetPropertyValue("SmtpServer", out string server);
            item.Properties.TryGetPropertyValue("SmtpUseSsl", out string useSsl);
            item.Properties.TryGetPropertyValue("SmtpLogOn", out string logOn);
            // The property key here is SmtpUsername, matching the key used by
            // ConstructMailServerOptions, while the setting key it is stored under is
            // SmtpUserName.
            item.Properties.TryGetPropertyValue("SmtpUsername", out string username);
            item.Properties.TryGetPropertyValue("SmtpPassword", out string password);

            if (!bool.TryParse(useSsl, out _))
            {
                throw new PropertyInvalidException("", "SmtpUseSsl");
            }
            if (!bool.TryParse(logOn, out var logOnBool))
            {
                throw new PropertyInvalidException("", "SmtpLogOn");
            }
            // Credentials are needed only when logging on. With log-on off, the username and
            // password are neither required nor written, so previously stored credentials remain.
            if (logOnBool)
            {
                if (string.IsNullOrEmpty(username) ||
                    string.IsNullOrEmpty(password))
                {
                    throw new PropertyInvalidException("Username or password missing");
                }
            }

            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpSender, sender);
            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpServer, server);
            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpPort, port);
            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpUseSsl, useSsl);
            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpLogOn, logOn);

            if (logOnBool)
            {
                SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpUserName, username);
                SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.SmtpPassword, password);
            }

            return new ValidateResult(ConstructMailServerOptions(requestContext));
        }

        /// <summary>
        /// Checks the network item and returns the parsed results through out parameters. formatter
        /// collects every valid address range and ipv6 is null unless a parseable boolean was
        /// supplied. An exception thrown partway leaves formatter partially filled, so only a
        /// successful return gives a complete range set.
        /// </summary>
        private static ValidateResult ValidateInternalNetworkOptions(IGeminiRequestContext requestContext, ConfigurationItem item,
            out LocalIPRangeXmlFormatter formatter, out bool? ipv6)
        {
            if (requestContext == null)
                throw new ArgumentNullException(nameof(requestContext));

            if (item == null)
                throw new ArgumentNullException(nameof(item));

            // NetworkRangeList must exist as a property, though its value array may hold no
            // entries. An empty array produces an empty formatter, which clears the stored ranges
            // on update.
            Property networkRangeList = item.Properties.FirstOrDefault(p => p.Key == "NetworkRangeList");
            if (networkRangeList == null)
            {
                throw new PropertyInvalidException("", "NetworkRangeList");
            }

            // An absent or unparseable IPv6 flag leaves ipv6 null, and UpdateNetworkOptions then
            // keeps the stored setting unchanged.
            ipv6 = null;
            Property ipv6Property = item.Properties.FirstOrDefault(p => p.Key == "ServerRecorderIPv6Comm");
            if (ipv6Property != null)
            {
                if (bool.TryParse(ipv6Property.Value, out var b))
                {
                    ipv6 = b;
                }
            }

            if (item.Properties.TryGetPropertyValue("ServerLanAddress", out string serverLanAddress))
            {
                if (!string.IsNullOrEmpty(serverLanAddress))
                {
                    if (!ValidateUrl(serverLanAddress))
                    {
                        throw new PropertyInvalidException("Invalid IP address", "ServerLanAddress");
                    }
                }
            }

            if (item.Properties.TryGetPropertyValue("ServerWanAddress", out string serverWanAddress))
            {
                if (!string.IsNullOrEmpty(serverWanAddress))
                {
                    if (!ValidateUrl(serverWanAddress))
                    {
                        throw new PropertyInvalidException("Invalid IP address", "ServerWanAddress");
                    }
                }
            }
            
            formatter = new LocalIPRangeXmlFormatter();
            foreach (string str in networkRangeList.ValueArray)
            {
                if (!string.IsNullOrEmpty(str))
                {
                    string[] split = str.Split(';');
                    if (split.Length != 2)
                    {
                        throw new PropertyInvalidException("Invalid range - need to have format like: 'start-ip;end-ip'", "NetworkRangeList");
                    }
                    // ValidateIpRange adds the range to formatter as a side effect, so the
                    // formatter ends up holding exactly the ranges checked so far.
                    if (!ValidateIpRange(split[0], split[1], formatter))
                    {
                        throw new PropertyInvalidException("Invalid IP address - need to have format like: 'start-ip;end-ip'", "NetworkRangeList");
                    }
                }
            }
            return new ValidateResult { ValidatedOk = true };
        }

        /// <summary>
        /// Builds the network item. Stored ranges are XML, which is decoded and converted to
        /// "from;to" strings so clients send back the same format the validator expects.
        /// </summary>
        private static ConfigurationItem ConstructNetworkOptions(IGeminiRequestContext requestContext)
        {
            var folderPath = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), ConfigurationItemTypes.ToolOptionFolder);
            var networkPath = ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.ToolOption, ToolOptionIds.NetworkToolOptionId.ToString());

            #region properties
            var ci = new ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.ToolOption,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.ToolOptionNetworkDisplayName,
                ParentPath = folderPath.Text,
                Path = networkPath.Text,
            };
            var list = new List<Property>();
            ci.MethodIds = new string[0];

            string localIpRanges = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LocalIPRanges);
            string ipv6Enabled = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.ServerRecorderIPv6Comm);
            string serverLanAddress = SystemSetting.GetSystemSetting(requestContext, SupportedSystemSettings.ServerLanAddress);
            string serverWanAddress = SystemSetting.GetSystemSetting(requestContext, SupportedSystemSettings.ServerWanAddress);

            // An empty array stands in when no ranges are stored, so the list property is never
            // given null.
            string[] rangeArray = new string[] { };
            if (!string.IsNullOrEmpty(localIpRanges))
            {
                rangeArray = ConvertRangeToList(LocalIPRangeXmlFormatter.FromXml(localIpRanges));
            }
            list.Add(ToolOptionPropertyDefinitions.GetNetworkListRangeProperty(
                "NetworkRangeList",
                rangeArray,
                "NetworkLocalRangeTooltip"));
            list.Add(ToolOptionPropertyDefinitions.GetTickProperty(
                "ServerRecorderIPv6Comm",
                ipv6Enabled,
                "", 
                true));
            list.Add(ToolOptionPropertyDefinitions.GetStringProperty(
                "ServerLanAddress",
                serverLanAddress,
                "ServerLanAddressTooltip", 
                true));
            list.Add(ToolOptionPropertyDefinitions.GetStringProperty(
                "ServerWanAddress",
                serverWanAddress,
                "ServerWanAddressTooltip", 
                true));

            ci.Properties = list.ToArray();
            #endregion
            return ci;
        }

        /// <summary>
        /// Validates, then replaces the stored range XML with the formatter's output. Ranges are
        /// therefore rewritten in full on every update rather than merged with those already
        /// stored.
        /// </summary>
        private static ValidateResult UpdateNetworkOptions(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ValidateInternalNetworkOptions(requestContext, item, out var formatter, out var ipv6);

            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.LocalIPRanges, formatter.ToXml());
            if(ipv6 != null)
                SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.ServerRecorderIPv6Comm, ipv6.Value.ToString());

            // Addresses are written only when their property is present, and an empty string is
            // written as is, clearing the address.
            if (item.Properties.TryGetPropertyValue("ServerLanAddress", out string serverLanAddress))
            {
                SystemSetting.SetSystemSetting(requestContext, SupportedSystemSettings.ServerLanAddress, serverLanAddress);
            }
            if (item.Properties.TryGetPropertyValue("ServerWanAddress", out string serverWanAddress))
            {
                SystemSetting.SetSystemSetting(requestContext, SupportedSystemSettings.ServerWanAddress, serverWanAddress);
            }

            return new ValidateResult(ConstructNetworkOptions(requestContext));
        }

        /// <summary>
        /// The Compressor property holds a configuration path whose item type must be "Compressor".
        /// Its Id is returned as the codec Guid; a non-Guid Id throws FormatException from the Guid
        /// constructor.
        /// </summary>
        private static ValidateResult ValidateInternalAviGeneration(IGeminiRequestContext requestContext, ConfigurationItem item, out Guid selectedGuid)
        {
            if (!item.Properties.TryGetPropertyValue("Compressor", out string compressor))
            {
                throw new PropertyInvalidException("", "Compressor");
            }
            // Example: a path created by ConstructAviGenerationOptions with type "Compressor" and
            // a codec Guid round-trips here to that same Guid.
            ConfigurationItemPath path = ConfigurationItemPath.CreatePath(compressor);
            if (!string.Equals("Compressor", path.ItemType))
            {
                throw new PropertyInvalidException("Invalid path");
            }

            selectedGuid = new Guid(path.Id);
            return new ValidateResult { ValidatedOk = true };
        }

        /// <summary>
        /// Builds the AVI item with one property: a Compressor path naming the selected codec. The
        /// stored setting holds a numeric handler, which is mapped to the codec Guid through the
        /// list of available compressors.
        /// </summary>
        private static ConfigurationItem ConstructAviGenerationOptions(IGeminiRequestContext requestContext)
        {
            var folderPath = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), ConfigurationItemTypes.ToolOptionFolder);
            var aviPath = ConfigurationItemPath.CreateItemPath(ConfigurationItemTypes.ToolOption, ToolOptionIds.AviGenerationToolOptionId.ToString());

            #region properties
            var ci = new ConfigurationItem
            {
                ItemType = ConfigurationItemTypes.ToolOption,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.ToolOptionAviGenerationDisplayName,
                ParentPath = folderPath.Text,
                Path = aviPath.Text,
            };
            var list = new List<Property>();
            ci.MethodIds = new string[0];

            string selected = SystemSetting.GetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.AVICodec);
            Compressors[] compressors = Compressors.QueryCompressors(requestContext);
            Compressors selectedCompressor = null;
            // With no stored choice, the first available compressor is shown. Enumerable.First
            // throws InvalidOperationException when the list is empty.
            if (string.IsNullOrEmpty(selected))
            {
                selectedCompressor = compressors.First();
            }
            else
            {
                // A non-numeric stored value, or a handler that no available compressor has,
                // leaves selectedCompressor null and leads to the exception below.
                if (long.TryParse(selected, out var lselected))
                {
                    selectedCompressor = compressors.FirstOrDefault(c => c.Handler == lselected);
                }
            }

            if (selectedCompressor == null)
            {
                throw new InvalidProgramException("Compressor not found");
            }
            ConfigurationItemPath compressorPath = ConfigurationItemPath.CreateItemPath("Compressor", selectedCompressor.IdCodec.ToString());
            list.Add(ToolOptionPropertyDefinitions.GetAviCodecProperty("Compressor", compressorPath.Text, ""));
            ci.Properties = list.ToArray();
            #endregion
            return ci;
        }

        /// <summary>
        /// Maps the submitted codec Guid back to a compressor and stores its handler number in
        /// invariant format. Construct reads that handler back with long.TryParse.
        /// </summary>
        private static ValidateResult UpdateAviGenerationOptions(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ValidateInternalAviGeneration(requestContext, item, out Guid idCodec);
            Compressors compressor = Compressors.QueryCompressors(requestContext).FirstOrDefault(c => c.IdCodec == idCodec);
            if (compressor == null)
            {
                // A Guid that passed path validation but names no available compressor ends here,
                // and nothing is written.
                throw new InvalidProgramException("Unknown compressor");
            }

            SystemSetting.SetSystemSetting(requestContext, CustomSettings.SystemSettingsKey.AVICodec, compressor.Handler.ToString(CultureInfo.InvariantCulture));
            return new ValidateResult(ConstructAviGenerationOptions(requestContext));
        }

        #region private utility methods

        /// <summary>
        /// Turns each stored range into "from;to" text, the same separator the validator splits on,
        /// so a read item can be sent back unchanged. Ranges come out in the formatter's
        /// enumeration order.
        /// </summary>
        private static string[] ConvertRangeToList(LocalIPRangeXmlFormatter formatter)
        {
            List<string> list = new List<string>();
            foreach (KeyValuePair<int, LocalIPRangeXmlFormatter.IPRange> valuePair in formatter.IPRanges)
                list.Add(valuePair.Value.RangeFrom.ToString() + ";" + valuePair.Value.RangeTo.ToString());
            return list.ToArray();
        }

        /// <summary>
        /// Returns true only when the MailAddress constructor accepts a non-empty string. Null and
        /// empty input return false without attempting a parse.
        /// </summary>
        private static bool ValidateEmailAddress(string email)
        {
            try
            {
                if (!string.IsNullOrEmpty(email))
                {
                    // ReSharper disable once ObjectCreationAsStatement
                    new MailAddress(email);
                    return true;
                }
                return false;
            }
            catch (FormatException // when parsing
                )
            {
                return false;
            }
        }

        private static bool ValidateIpRange(string ip1, string ip2, LocalIPRangeXmlFormatter formatter)
        {
            if (!IPAddress.TryParse(ip1, out IPAddress from))
            {
                return false;
            }
            if (!IPAddress.TryParse(ip2, out IPAddress to))
            {
                return false;
            }

            // Mixing families, such as an IPv4 start with an IPv6 end, is rejected before the
            // comparison, which only makes sense within one family.
            if (from.AddressFamily != to.AddressFamily)
            {
                return false;
            }

            if (IPHelper.IPAddressCompare(from, to) == 1)//from is larger than to!
            {
                return false;
            }
            if (from.AddressFamily == AddressFamily.InterNetwork ||
                from.AddressFamily == AddressFamily.InterNetworkV6)
            {
                formatter.AddRange(from, to);

                return true;
            }
            return false;
        }

        private static bool ValidateUrl(string value)
        {
            bool result = Uri.TryCreate(value, UriKind.Absolute, out var uri) && !uri.IsFile;
            return result;
        }
        #endregion
        #endregion
    }
}
