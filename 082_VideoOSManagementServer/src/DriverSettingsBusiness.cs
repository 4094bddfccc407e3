using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class DriverSettingsBusiness
    {
        /// <summary>
        /// Settings the server manages itself; the range pass in PrepareAndValidateSettings never
        /// validates them, so stored values here never block an update.
        /// </summary>
        private static readonly HashSet<Guid> _internalSettings = new HashSet<Guid>
        {
            TypeReferenceIds.InternalEventServerIP,
            TypeReferenceIds.InternalEventServerPort,
            TypeReferenceIds.AlertEventServerIP,
            TypeReferenceIds.AlertEventServerPort,
            TypeReferenceIds.FtpEventServerIP,
            TypeReferenceIds.FtpEventServerPort,
            TypeReferenceIds.SmtpEventServerIP,
            TypeReferenceIds.SmtpEventServerPort,
            TypeReferenceIds.AttachmentSavePath,
        };

        /// <summary>
        /// Exposes the same set instance, so a caller that modifies it changes validation for the
        /// whole process.
        /// </summary>
        internal static HashSet<Guid> InternalHardwareSettings => _internalSettings;

        public static void QueryHardwareSettings(IGeminiRequestContext requestContext, string hardwareId, out MainDefinition mainDefinition, out DriverSettings hardwareSettings)
        {
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_READ", hardwareId);

            mainDefinition = null;
            hardwareSettings = null;

            using (var driverSettingsComponent = requestContext.CreateDriverSettingsComponent())
            using (var definitionComponent = requestContext.CreateHardwareDefinitionComponent())
            {
                var settingsInfo = driverSettingsComponent.QueryHardwareDriverSettingsInfo(hardwareId);
                var definitionXml = definitionComponent.QueryDefinition(settingsInfo.DefinitionDigest);
                var allSettings = driverSettingsComponent.QueryAllSettingsByHardware(settingsInfo.HardwareId);
                mainDefinition = MainDefinition.LoadXml(definitionXml, allSettings);
                hardwareSettings = new DriverSettings(settingsInfo.SettingsXml);
            }
        }

        public static void UpdateHardwareSettings(IGeminiRequestContext requestContext, string hardwareId, DriverSettings hardwareSettings)
        {
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_WRITE", hardwareId);

            var hardware = Hardware.QueryHardwareById(requestContext, hardwareId);
            var recordingServer = RecordingServer.QueryRecordingServer(requestContext, hardware.RecordingServerId);

            // Optimistic concurrency: the update carries the lastModified read during validation,
            // and the store rejects it if the row changed since. Each retry re-reads and
            // revalidates against the newer stored settings. At most five attempts are made; the
            // fifth conflict is rethrown to the caller.
            var retry = 5;
            bool tryAgain;
            do
            {
                tryAgain = false;

                DateTime lastModified;
                var mergedXml = ValidateHardwareSettings(requestContext, hardwareId, hardwareSettings, out lastModified);

                using (var driverSettingsComponent = requestContext.CreateDriverSettingsComponent())
                {
                    try
                    {
                        driverSettingsComponent.UpdateHardwareSettings(hardwareId, lastModified, mergedXml);
                    }
                    catch (UpdateHardwareDriverSettingsNotRecentVersionException)
                    {
                        // Setting tryAgain before the retry count check ensures the loop repeats
                        // whenever the exception is swallowed.
                        tryAgain = true;
                        retry--;
                        if (retry == 0)
                        {
                            throw;
                        }

                        // Wait for a while to lower probability for race condition.
                        Thread.Sleep(50);
                    }
                }
            } while (tryAgain);

            // Notification, change event and audit run only after the store succeeded; a rethrown
            // conflict or validation failure skips all three.
            Integration.TryNotifyServerAsync();

            Integration.FireConfigurationChanged(requestContext, "HardwareDriverSettings", hardwareId, EventAction.Updated, string.Empty);

            using (var vmoLogManager = new VmoLogManager(requestContext))
            {
                vmoLogManager.LogEntryAuditLogger.AuditHardwareSettingsChanged(
                    new Guid(hardwareId),
                    hardware.Name,
                    recordingServer.Name,
                    requestContext.UserDomainAccountName,
                    requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Runs the full validation without storing anything and returns the XML that would be
        /// stored.
        /// </summary>
        public static string ValidateHardwareSettings(IGeminiRequestContext requestContext, string hardwareId, DriverSettings hardwareSettings)
        {
            DateTime lastModified;
            return ValidateHardwareSettings(requestContext, hardwareId, hardwareSettings, out lastModified);
        }

        /// <summary>
        /// Returns the stored row's lastModified so the caller can use it as the concurrency token
        /// for the update.
        /// </summary>
        private static string ValidateHardwareSettings(IGeminiRequestContext requestContext, string hardwareId, DriverSettings hardwareSettings, out DateTime lastModified)
        {
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_WRITE", hardwareId);

            using (var driverSettingsComponent = requestContext.CreateDriverSettingsComponent())
            using (var definitionComponent = requestContext.CreateHardwareDefinitionComponent())
            {
                var settingsInfo = driverSettingsComponent.QueryHardwareDriverSettingsInfo(hardwareId);
                lastModified = settingsInfo.LastModified;
                var definitionXml = definitionComponent.QueryDefinition(settingsInfo.DefinitionDigest);
                var mergedSettingsXml = MainDefinition.MergeSettings(driverSettingsComponent.QueryAllSettingsByHardware(settingsInfo.HardwareId));
                var resultingXml = PrepareAndValidateSettings(
                    requestContext,
                    hardwareSettings,
                    settingsInfo.SettingsXml,
                    definitionXml,
                    mergedSettingsXml);
                return resultingXml;
            }
        }

        /// <summary>
        /// The permission namespace depends on the device type, so it is looked up before the read
        /// permission check.
        /// </summary>
        public static void QueryDeviceSettings(IGeminiRequestContext requestContext, string deviceId, out MainDefinition mainDefinition, out DeviceHwid hwid, out DriverSettings deviceSettings)
        {
            var securityNamespaceId = DeviceTypeLookup.Instance.QueryDeviceSecurityNamespaceId(requestContext, deviceId);
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, securityNamespaceId, "GENERIC_READ", deviceId);

            using (var driverSettingsComponent = requestContext.CreateDriverSettingsComponent())
            using (var definitionComponent = requestContext.CreateHardwareDefinitionComponent())
            {
                var settingsInfo = driverSettingsComponent.QueryDeviceDriverSettingsInfo(deviceId);
                // The device is addressed inside the hardware definition by its type and index.
                hwid = new DeviceHwid(settingsInfo.DeviceType.ToDeviceTypeEnum(), settingsInfo.DeviceIndex);
                var definitionXml = definitionComponent.QueryDefinition(settingsInfo.DefinitionDigest);
                var allSettings = driverSettingsComponent.QueryAllSettingsByHardware(settingsInfo.HardwareId);
                mainDefinition = MainDefinition.LoadXml(definitionXml, allSettings);
                deviceSettings = new DriverSettings(settingsInfo.SettingsXml);
            }
        }

        public static void UpdateDeviceSettings(IGeminiRequestContext requestContext, string deviceId, DriverSettings deviceSettings)
        {
            var securityNamespaceId = DeviceTypeLookup.Instance.QueryDeviceSecurityNamespaceId(requestContext, deviceId);
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, securityNamespaceId, "GENERIC_WRITE", deviceId);

            // One session id is shared by every retry attempt and by the session log entry, so the
            // stored change and its audit record can be correlated.
            var changedWithinSessionId = Guid.NewGuid();

            var retry = 5;
            bool tryAgain;
            do
            {
                tryAgain = false;

                DateTime lastModified;
                var mergedXml = ValidateDeviceSettings(requestContext, deviceId, deviceSettings, out lastModified);

                using (var driverSettingsComponent = requestContext.CreateDriverSettingsComponent())
                {
                    try
                    {
                        driverSettingsComponent.UpdateDeviceSettings(deviceId, lastModified, mergedXml, changedWithinSessionId);
                    }
                    catch (UpdateDeviceDriverSettingsNotRecentVersionException)
                    {
                        tryAgain = true;
                        retry--;
                        if (retry == 0)
                        {
                            throw;
                        }

                        // Wait for a while to lower probability for race condition.
                        Thread.Sleep(50);
                    }
                }
            } while (tryAgain);

            Integration.TryNotifyServerAsync();

            using (var vmoLogManager = new VmoLogManager(requestContext))
            {
                vmoLogManager.LogSession(changedWithinSessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "DeviceDriverSettings", deviceId, EventAction.Updated, string.Empty);
        }

        public static string ValidateDeviceSettings(IGeminiRequestContext requestContext, string deviceId, DriverSettings deviceSettings)
        {
            DateTime lastModified;
            return ValidateDeviceSettings(requestContext, deviceId, deviceSettings, out lastModified);
        }

        private static string ValidateDeviceSettings(IGeminiRequestContext requestContext, string deviceId, DriverSettings deviceSettings, out DateTime lastModified)
        {
            var securityNamespaceId = DeviceTypeLookup.Instance.QueryDeviceSecurityNamespaceId(requestContext, deviceId);
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, securityNamespaceId, "GENERIC_WRITE", deviceId);

            using (var driverSettingsComponent = requestContext.CreateDriverSettingsComponent())
            using (var definitionComponent = requestContext.CreateHardwareDefinitionComponent())
            {
                var settingsInfo = driverSettingsComponent.QueryDeviceDriverSettingsInfo(deviceId);
                var definitionXml = definitionComponent.QueryDefinition(settingsInfo.DefinitionDigest);
                var mergedSettingsXml = MainDefinition.MergeSettings(driverSettingsComponent.QueryAllSettingsByHardware(settingsInfo.HardwareId));
                lastModified = settingsInfo.LastModified;
                var resultingXml = PrepareAndValidateSettings(
                    requestContext,
                    deviceSettings,
                    settingsInfo.SettingsXml,
                    definitionXml,
                    mergedSettingsXml);
                return resultingXml;
            }
        }

        /// <summary>
        /// Applies the requested values over the stored ones and returns the stored section XML
        /// with changes applied. Only values that differ ordinally from the stored value are
        /// checked for read-only and support, so resending an unchanged read-only value is
        /// accepted. After the update, every stored setting is range-checked, not just the changed
        /// ones, so an out-of-range value already stored blocks any update to the same item.
        /// </summary>
        internal static string PrepareAndValidateSettings(IGeminiRequestContext requestContext, DriverSettings updateSettings, string currentSettingsXml, string definitionXml, string mergedSettingsXml)
        {
            var currentSettings = new DriverSettings(currentSettingsXml);
            var mergedSettings = new DriverSettings(mergedSettingsXml);
            // The definition is built from the merged settings of the whole hardware, so
            // capabilities are resolved per hwid across all devices on that hardware.
            var mergedDefinition = MainDefinition.LoadXml(definitionXml, new[] { mergedSettingsXml });

            CheckAacLicenseAndUsage(requestContext, updateSettings);

            foreach (var sectionName in updateSettings.GetSectionNames())
            {
                // Section names are hwid text; a request with an unparsable section fails here
                // before any setting is checked.
                var hwid = Hwid.ParseHwid(sectionName);

                // Throws if not found.
                var capabilities = mergedDefinition.GetCapabilitiesByHwid(hwid);
                foreach (var settingName in updateSettings.GetSectionSettingNames(sectionName))
                {
                    var currentValue = currentSettings.Get(sectionName, settingName);
                    var updateValue = updateSettings.Get(sectionName, settingName);

                    CapabilityDefinition capability;
                    // Unknown names are rejected before the value comparison, so even unchanged
                    // values for an unknown name fail.
                    if (!capabilities.TryGetValue(settingName, out capability))
                    {
                        throw new UpdateDriverSettingsInvalidSettingNameException(
                            string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60193, settingName),
                            sectionName,
                            settingName,
                            Guid.Empty,
                            new MessageParameter(0, "Name", settingName));
                    }

                    if (!string.Equals(currentValue, updateValue, StringComparison.Ordinal))
                    {
                        // Some read-only types may still be changed when
                        // SettingsUtil.ShouldOverrideReadOnlyFlag allows it for this definition.
                        if (capability.TypeDefinition.IsReadOnly && !SettingsUtil.ShouldOverrideReadOnlyFlag(mergedDefinition, capability.TypeDefinition.ReferenceId))
                        {
                            throw new UpdateDriverSettingsSettingReadOnlyException(
                                string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60194, settingName),
                                sectionName,
                                capability.Name,
                                capability.TypeDefinition.ReferenceId,
                                new MessageParameter(0, "Name", settingName));
                        }

                        var typeContent = capability.TypeDefinition.GetActiveTypeContent();
                        if (typeContent == null)
                        {
                            throw new InvalidDefinitionException("Unable to find type definition for the setting.");
                        }

                        if (typeContent.IsData)
                        {
                            if (!typeContent.ResolveClrTypeSupported())
                            {
                                throw new UpdateDriverSettingsNotSupportedException(
                                    string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60195, settingName),
                                    sectionName,
                                    capability.Name,
                                    capability.TypeDefinition.ReferenceId,
                                    new MessageParameter(0, "Name", settingName));
                            }
                        }

                        // Both copies must be updated: currentSettings is what gets stored,
                        // mergedSettings drives the definition reload below.
                        currentSettings.Set(sectionName, settingName, updateValue);
                        mergedSettings.Set(sectionName, settingName, updateValue);
                    }
                }
            }

            var finalXml = ((SectionSettings)mergedSettings).SaveAsXml();

            // The definition is reloaded from the updated merged settings so capabilities that
            // depend on other setting values reflect the new values before the range pass below.
            mergedDefinition = MainDefinition.LoadXml(definitionXml, new[] { finalXml });

            foreach (var sectionName in currentSettings.GetSectionNames())
            {
                var hwid = Hwid.ParseHwid(sectionName);

                var capabilities = mergedDefinition.GetCapabilitiesByHwid(hwid);
                foreach (var settingName in currentSettings.GetSectionSettingNames(sectionName))
                {
                    var settingValue = currentSettings.Get(sectionName, settingName);

                    CapabilityDefinition capability;
                    if (!capabilities.TryGetValue(settingName, out capability))
                    {
                        throw new InvalidDefinitionException(
                            string.Format(CultureInfo.InvariantCulture, "Unable to find capability for the setting. Setting: {0} | {1}", sectionName, settingName));
                    }

                    // Read-only settings and the internal event server and path settings are never
                    // range-checked, even if stored values fall outside their definitions.
                    if (capability.TypeDefinition.IsReadOnly || _internalSettings.Contains(capability.TypeDefinition.ReferenceId))
                    {
                        continue;
                    }

                    var typeContent = capability.TypeDefinition.GetActiveTypeContent();
                    if (typeContent == null)
                    {
                        throw new InvalidDefinitionException("Unable to find type definition for the setting.");
                    }

                    // Data types the server cannot map to a CLR type are skipped here; changing
                    // them was already rejected in the first pass.
                    if (typeContent.IsData && !typeContent.ResolveClrTypeSupported())
                    {
                        continue;
                    }

                    try
                    {
                        ValidateSettingsValue(settingValue, capability);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        throw new UpdateDriverSettingsValueOutOfRangeException(
                            string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60196, settingName),
                            hwid.Text,
                            settingName,
                            capability.TypeDefinition.ReferenceId,
                            new MessageParameter(0, "Name", settingName));
                    }
                }
            }

            return ((SectionSettings)currentSettings).SaveAsXml();
        }

        /// <summary>
        /// Rejects any audio codec setting in the request that selects AAC unless the AAC feature
        /// is licensed. Only the incoming settings are inspected, not values already stored on the
        /// hardware.
        /// </summary>
        private static void CheckAacLicenseAndUsage(IGeminiRequestContext requestContext, DriverSettings settings)
        {
            // First check for license. If the feature is not licensed we don't
            // need to find it the settings are using and AAC codec.
            if (requestContext.FeatureCacheManager.IsFeatureLicensed(requestContext, "AACAudioSupport"))
            {
                return;
            }

            // Check if the new settings contains any data AAC audio codec setting.
            // If not, then we don't need to bother to check the active hardware drivers
            // to drill down for any active AAC audio codec settings.
            var settingsUsingAacAudioCodec = settings.GetSettingsByTypeReferenceId(TypeReferenceIds.AudioCodec.ToString());

            // With no audio codec settings in the request there is nothing to reject.
            if (settingsUsingAacAudioCodec.Count() == 0)
            {
                return;
            }

            var aacCodecSettingUpdate = settingsUsingAacAudioCodec.FirstOrDefault(DefinitionUtility.IsSettingAac);

            if (aacCodecSettingUpdate is object)
            {
                var section = aacCodecSettingUpdate.Section;
                var settingName = aacCodecSettingUpdate.Name;
                var typeReferenceId = new Guid(aacCodecSettingUpdate.TypeId);

                throw new UpdateDriverSettingsValueNotLicensedException(
                                string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60253, settingName),
                                section,
                                settingName,
                                typeReferenceId,
                                new MessageParameter(0, "Name", settingName));
            }
        }

        /// <summary>
        /// Validates one value against its active type. Bool, int and double are checked; strings
        /// are accepted unchanged; other data types throw NotSupportedException. All range failures
        /// surface as ArgumentOutOfRangeException, which the caller maps to the out-of-range update
        /// exception. Types that are neither data nor enumeration are not checked.
        /// </summary>
        internal static void ValidateSettingsValue(string value, CapabilityDefinition capability)
        {
            var typeContent = capability.TypeDefinition.GetActiveTypeContent();
            if (typeContent == null)
            {
                throw new InvalidDefinitionException("Unable to find type definition for the setting.");
            }

            if (typeContent.IsData)
            {
                var type = typeContent.ResolveClrType();
                var dataContentDefinition = typeContent.AsData;

                if (type == typeof(bool))
                {
                    ValidateBooleanValue(value);
                }
                else if (type == typeof(int))
                {
                    ValidateInt32Value(value, dataContentDefinition);
                }
                else if (type == typeof(double))
                {
                    ValidateDoubleValue(value, dataContentDefinition);
                }
                else if (type == typeof(string))
                {
                    // No validation of string values at the moment.
                }
                else
                {
                    throw new NotSupportedException("Type not supported. " + type.Name);
                }
            }
            else if (typeContent.IsEnumeration)
            {
                var enumerationContentDefinition = typeContent.AsEnumeration;

                ValidateEnumerationValue(value, enumerationContentDefinition);
            }
        }

        private static void ValidateBooleanValue(string value)
        {
            // Case-insensitive, so "TRUE" and "false" pass; null fails.
            if (!string.Equals(value, Boolean.TrueString, StringComparison.OrdinalIgnoreCase) && !string.Equals(value, Boolean.FalseString, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentOutOfRangeException("value", "The value is not a valid boolean value");
            }
        }

        private static void ValidateInt32Value(string value, DataContentDefinition dataContentDefinition)
        {
            int minValue = Int32.MinValue;
            int maxValue = Int32.MaxValue;
            int resolutionValue = 1;

            if (dataContentDefinition.Base.minvalue != null)
            {
                minValue = dataContentDefinition.Base.minvalue.DecodeTypedInt32();
            }

            if (dataContentDefinition.Base.maxvalue != null)
            {
                maxValue = dataContentDefinition.Base.maxvalue.DecodeTypedInt32();
            }

            if (dataContentDefinition.Base.resolution != null)
            {
                resolutionValue = dataContentDefinition.Base.resolution.DecodeTypedInt32();
            }

            int checkIntegerValue;
            // Parsed with invariant culture, so "1,000" fails; leading and trailing white space
            // and a sign are allowed.
            if (!int.TryParse(value, NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out checkIntegerValue))
            {
                throw new ArgumentOutOfRangeException("value", "The value is not a valid integer value");
            }

            // Accepts only whole steps from the minimum, so with min 0, max 100 and resolution 5
            // the value 25 passes and 27 fails. A resolution of 0 in the definition throws
            // DivideByZeroException here, not the out-of-range exception. The subtraction is
            // unchecked: with the default minimum of Int32.MinValue and a large positive value it
            // overflows, and the remainder is taken on the wrapped result.
            if (checkIntegerValue < minValue || checkIntegerValue > maxValue || ((checkIntegerValue - minValue) % resolutionValue) != 0)
            {
                throw new ArgumentOutOfRangeException("value", "The value is not within the specified range.");
            }
        }

        private static void ValidateDoubleValue(string value, DataContentDefinition dataContentDefinition)
        {
            double minValue = Double.MinValue;
            double maxValue = Double.MaxValue;
            // NaN is the "no resolution" marker tested below; the integer path instead defaults to
            // a step of 1.
            double resolutionValue = Double.NaN;

            if (dataContentDefinition.Base.minvalue != null)
            {
                minValue = dataContentDefinition.Base.minvalue.DecodeTypedDouble();
            }

            if (dataContentDefinition.Base.maxvalue != null)
            {
                maxValue = dataContentDefinition.Base.maxvalue.DecodeTypedDouble();
            }

            if (dataContentDefinition.Base.resolution != null)
            {
                resolutionValue = dataContentDefinition.Base.resolution.DecodeTypedDouble();
            }

            double checkDoubleValue;
            // NumberStyles.Float allows an exponent but not thousands separators, so "1e3" passes
            // and "1,000.5" fails.
            if (!double.TryParse(value, NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out checkDoubleValue))
            {
                throw new ArgumentOutOfRangeException("value", "The value is not a valid double value");
            }

            // Unlike the integer check, a resolution of 0 or a missing resolution (NaN) skips the
            // step test entirely. The step test uses exact floating remainder, so min 0 with
            // resolution 0.1 can reject a value such as 0.3, whose remainder is not exactly zero
            // in binary.
            if (checkDoubleValue < minValue || checkDoubleValue > maxValue || (!double.IsNaN(resolutionValue) && (resolutionValue != 0) && (((checkDoubleValue - minValue) % resolutionValue) != 0)))
            {
                throw new ArgumentOutOfRangeException("value", "The value is not within the specified range.");
            }
        }

        /// <summary>
        /// A value matches an enumeration entry by its exact name first, and by its resolved
        /// display name only when no name matches.
        /// </summary>
        private static void ValidateEnumerationValue(string value, EnumerationContentDefinition enumerationContentDefinition)
        {
            var enumValue = enumerationContentDefinition.Values.FirstOrDefault(v => string.Equals(v.Name, value, StringComparison.Ordinal));
            if (enumValue == null)
            {
                enumValue = enumerationContentDefinition.Values.FirstOrDefault(v => string.Equals(v.DisplayNameResolved, value, StringComparison.Ordinal));
            }

            if (enumValue == null)
            {
                throw new ArgumentOutOfRangeException("value", "The value is not within the specified range.");
            }
        }
    }

    /// <summary>
    /// This Exception is thrown when a setting operation fails because hardware settings have been updated by another process after the state was read.
    /// </summary>
    [Serializable]
    public class UpdateHardwareDriverSettingsNotRecentVersionException : UpdateDriverSettingsException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault => 60053;

        /// <summary>
        /// The database error constructor runs the chained constructor before this body, so a null
        /// databaseError fails with NullReferenceException in FormatMessage before the null check
        /// is reached.
        /// </summary>
        [SqlError(60053)]
        public UpdateHardwareDriverSettingsNotRecentVersionException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException("databaseError");
            }

            // Keeps the actual database error number rather than the default code.
            ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// IServerManager constructor for creating Exceptions with localized error message
        /// </summary>
        public UpdateHardwareDriverSettingsNotRecentVersionException(string message, params MessageParameter[] parameters)
            : base(message)
        {
            if (parameters != null)
            {
                foreach (var mp in parameters)
                {
                    MessageParameters.Add(mp.Index, mp);
                }
            }
        }

        /// <summary>
        /// Throws an exception indicating that the hardware driver settings should have been updated.
        /// It has been updated by another process and the state that's been read therefore isn't valid.
        /// </summary>
        public UpdateHardwareDriverSettingsNotRecentVersionException()
            : base(VmoResources.VMO60053)
        {
        }

        /// <summary>
        /// Throws an exception indicating that the hardware driver settings should have been updated.
        /// It has been updated by another process and the state that's been read therefore isn't valid.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        public UpdateHardwareDriverSettingsNotRecentVersionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Throws an exception indicating that the hardware driver settings should have been updated.
        /// It has been updated by another process and the state that's been read therefore isn't valid.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        /// <param name="inner">Inner exception.</param>
        public UpdateHardwareDriverSettingsNotRecentVersionException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialisation constructor
        /// </summary>
        protected UpdateHardwareDriverSettingsNotRecentVersionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// This Exception is thrown when an update operation fails because hardware with the provided hardware id does not exist.
    /// </summary>
    [Serializable]
    public class HardwareDriverSettingsHardwareNotFoundException : UpdateDriverSettingsException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault => 60096;

        [SqlError(60096)]
        public HardwareDriverSettingsHardwareNotFoundException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException("databaseError");
            }

            ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Throws an exception indicating that hardware with the provided hardware id does not exist.
        /// </summary>
        public HardwareDriverSettingsHardwareNotFoundException()
            : base(VmoResources.VMO60096)
        {
        }

        /// <summary>
        /// Throws an exception indicating that hardware with the provided hardware id does not exist.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        public HardwareDriverSettingsHardwareNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Throws an exception indicating that hardware with the provided hardware id does not exist.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        /// <param name="inner">Inner exception.</param>
        public HardwareDriverSettingsHardwareNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialisation constructor
        /// </summary>
        protected HardwareDriverSettingsHardwareNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// This Exception is thrown when an update operation fails because hardware with the provided hardware id does not exist.
    /// </summary>
    [Serializable]
    public class UpdateHardwareDriverSettingsHardwareNotFoundException : UpdateDriverSettingsException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault => 60127;

        [SqlError(60127)]
        public UpdateHardwareDriverSettingsHardwareNotFoundException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException("databaseError");
            }

            ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// IServerManager constructor for creating Exceptions with localized error message
        /// </summary>
        public UpdateHardwareDriverSettingsHardwareNotFoundException(string message, params MessageParameter[] parameters)
            : base(message)
        {
            if (parameters != null)
            {
                foreach (var mp in parameters)
                {
                    MessageParameters.Add(mp.Index, mp);
                }
            }
        }

        /// <summary>
        /// Throws an exception indicating that hardware with the provided hardware id does not exist.
        /// </summary>
        public UpdateHardwareDriverSettingsHardwareNotFoundException()
            : base(VmoResources.VMO60127)
        {
        }

        /// <summary>
        /// Throws an exception indicating that hardware with the provided hardware id does not exist.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        public UpdateHardwareDriverSettingsHardwareNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Throws an exception indicating that hardware with the provided hardware id does not exist.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        /// <param name="inner">Inner exception.</param>
        public UpdateHardwareDriverSettingsHardwareNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialisation constructor
        /// </summary>
        protected UpdateHardwareDriverSettingsHardwareNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// This Exception is thrown when an invalid attempt is made to retrieve driver settings using only the device id.
    /// </summary>
    [Serializable]
    public class DeviceDriverSettingsDeviceNotFoundException : UpdateDriverSettingsException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault => 60188;

        [SqlError(60188)]
        public DeviceDriverSettingsDeviceNotFoundException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException("databaseError");
            }

            ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Throws an exception indicating that retrieving driver settings failed because device id does not match an existing camera.
        /// </summary>
        public DeviceDriverSettingsDeviceNotFoundException()
            : base(VmoResources.VMO60188)
        {
        }

        /// <summary>
        /// Throws an exception indicating that retrieving driver settings failed because device id does not match an existing camera.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        public DeviceDriverSettingsDeviceNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Throws an exception indicating that retrieving driver settings failed because device id does not match an existing camera.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        /// <param name="inner">Inner exception.</param>
        public DeviceDriverSettingsDeviceNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialisation constructor
        /// </summary>
        protected DeviceDriverSettingsDeviceNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// This Exception is thrown when an invalid attempt is made to retrieve driver settings using only the device id.
    /// </summary>
    [Serializable]
    public class DriverSettingsHardwareNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault => 60190;

        [SqlError(60190)]
        public DriverSettingsHardwareNotFoundException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException("databaseError");
            }

            ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Throws an exception indicating that hardware with the provided hardware id does not exist.
        /// </summary>
        public DriverSettingsHardwareNotFoundException()
            : base(VmoResources.VMO60190)
        {
        }

        /// <summary>
        /// Throws an exception indicating that hardware with the provided hardware id does not exist.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        public DriverSettingsHardwareNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Throws an exception indicating that hardware with the provided hardware id does not exist.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        /// <param name="inner">Inner exception.</param>
        public DriverSettingsHardwareNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialisation constructor
        /// </summary>
        protected DriverSettingsHardwareNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// This Exception is thrown when an update operation fails becaused device with the provided device id does not exist.
    /// </summary>
    [Serializable]
    public class UpdateDeviceDriverSettingsDeviceNotFoundException : UpdateDriverSettingsException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault => 60191;

        [SqlError(60191)]
        public UpdateDeviceDriverSettingsDeviceNotFoundException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException("databaseError");
            }

            ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Throws an exception indicating that setting device driver settings failed because device with the provided device id does not exist.
        /// </summary>
        public UpdateDeviceDriverSettingsDeviceNotFoundException()
            : base(VmoResources.VMO60191)
        {
        }

        /// <summary>
        /// Throws an exception indicating that setting device driver settings failed because device with the provided device id does not exist.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        public UpdateDeviceDriverSettingsDeviceNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Throws an exception indicating that setting device driver settings failed because device with the provided device id does not exist.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        /// <param name="inner">Inner exception.</param>
        public UpdateDeviceDriverSettingsDeviceNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialisation constructor
        /// </summary>
        protected UpdateDeviceDriverSettingsDeviceNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// This Exception is thrown when an update operation fails because device driver settings have been updated by another process after the state was read.
    /// </summary>
    [Serializable]
    public class UpdateDeviceDriverSettingsNotRecentVersionException : UpdateDriverSettingsException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault => 60192;

        [SqlError(60192)]
        public UpdateDeviceDriverSettingsNotRecentVersionException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException("databaseError");
            }

            ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Throws an exception indicating that the device driver settings with the provided device id has been updated in the database by another process and the
        /// devices state that's been read therefore isn't valid.
        /// </summary>
        public UpdateDeviceDriverSettingsNotRecentVersionException()
            : base(VmoResources.VMO60192)
        {
        }

        /// <summary>
        /// Throws an exception indicating that the device driver settings with the provided device id has been updated in the database by another process and the
        /// devices state that's been read therefore isn't valid.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        public UpdateDeviceDriverSettingsNotRecentVersionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Throws an exception indicating that the device driver settings with the provided device id has been updated in the database by another process and the
        /// devices state that's been read therefore isn't valid.
        /// </summary>
        /// <param name="message">Description of the error.</param>
        /// <param name="inner">Inner exception.</param>
        public UpdateDeviceDriverSettingsNotRecentVersionException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialisation constructor
        /// </summary>
        protected UpdateDeviceDriverSettingsNotRecentVersionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
