using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Item representing an export configure item in ClientProfileExport/ClientProfileChildItem/ClientChildItem (Smart Client Profiles Export configure) 
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ClientProfileExportChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Used when the item is built from a configuration item already fetched from the server,
        /// so that it shares the parent's wrapper instead of loading by path.
        /// </summary>
        internal ClientProfileExportChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem clientProfileExportChildItem, VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper)
            : base(serverId, clientProfileExportChildItem, parentWrapper)
        {
        }

        /// <summary>
        /// Initializes a new instance of ClientProfileExportChildItem.
        /// </summary>
        /// <param name="serverId">The server Id.</param> 
        /// <param name="path">The path to the item.</param>
        public ClientProfileExportChildItem(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of ClientProfileExportChildItem.
        /// </summary>
        /// <param name="fqid">The fully qualified id for the item.</param>
        public ClientProfileExportChildItem(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Available values for PanesPlaybackExport
        /// </summary>
        public Dictionary<string, string> PanesPlaybackExportValues
        {
            // The keys and display texts come from the server for this property name. Nothing here
            // checks the value written to PanesPlaybackExport against this dictionary.
            get { return Wrapper.GetEnumValues("PanesPlaybackExport"); }
        }

        /// <summary>
        /// Indicates whether or not Panes-playback-Export is available. The value 'Yes' to 'No'.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PanesPlaybackExport
        {
            // Returns the raw server string; no mapping to a typed value is done here.
            get { return Wrapper.GetPropertyValue("PanesPlaybackExport"); }
            set
            {
                // The value is stored first and the item is flagged dirty only afterwards, so a
                // failing SetPropertyValue leaves the dirty flag untouched.
                Wrapper.SetPropertyValue("PanesPlaybackExport", value);
                // Every setter in this class sets IsDirty even when the new value equals the old
                // one, so any assignment marks the item as changed.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportDestinationType
        /// </summary>
        public Dictionary<string, string> ExportDestinationTypeValues
        {
            // The property name passed here must match the one used by the getter and setter of
            // ExportDestinationType, or the allowed values will describe a different setting.
            get { return Wrapper.GetEnumValues("ExportDestinationType"); }
        }

        /// <summary>
        /// Indicates Export Destination Form should show up in Smart Client
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportDestinationType
        {
            get { return Wrapper.GetPropertyValue("ExportDestinationType"); }
            set
            {
                Wrapper.SetPropertyValue("ExportDestinationType", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportDestinationType is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportDestinationTypeLocked
        {
            get
            {
                // Lock flags are stored on the server as strings under the setting name followed
                // by "Locked".
                string value = Wrapper.GetPropertyValue("ExportDestinationTypeLocked");
                bool result;
                // bool.TryParse accepts "True" or "False" in any letter case, with surrounding
                // white space. A null, empty or other string makes this return false.
                if (bool.TryParse(value, out result))
                    return result;
                // A missing or unreadable flag counts as not locked rather than throwing.
                return false;
            }
            set
            {
                // bool.ToString gives "True" or "False", which the getter's TryParse reads back,
                // so a written flag round-trips.
                Wrapper.SetPropertyValue("ExportDestinationTypeLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for FunctionsPlaybackExportPath
        /// </summary>
        public Dictionary<string, string> FunctionsPlaybackExportPathValues
        {
            // These are the allowed choices for the folder setting. The custom folder text below
            // has no values list of its own.
            get { return Wrapper.GetEnumValues("FunctionsPlaybackExportPath"); }
        }

        /// <summary>
        /// Export--> available folder
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string FunctionsPlaybackExportPath
        {
            // This setting has no matching Locked property in this class.
            get { return Wrapper.GetPropertyValue("FunctionsPlaybackExportPath"); }
            set
            {
                Wrapper.SetPropertyValue("FunctionsPlaybackExportPath", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Export--> available folder
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string FunctionsPlaybackExportPathCustom
        {
            // This is a free-text value with no list of allowed values, so any string passes
            // through to the wrapper unchanged.
            get { return Wrapper.GetPropertyValue("FunctionsPlaybackExportPathCustom"); }
            set
            {
                Wrapper.SetPropertyValue("FunctionsPlaybackExportPathCustom", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not FunctionsPlaybackExportPathCustom is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool FunctionsPlaybackExportPathCustomLocked
        {
            get
            {
                // Same "Locked" suffix convention as the other lock flags, applied here to the
                // custom path key.
                string value = Wrapper.GetPropertyValue("FunctionsPlaybackExportPathCustomLocked");
                bool result;
                // Anything but a parseable boolean, including null, reads as false.
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                // Writes "True" or "False", the form the getter parses.
                Wrapper.SetPropertyValue("FunctionsPlaybackExportPathCustomLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportPrivacyMask
        /// </summary>
        public Dictionary<string, string> ExportPrivacyMaskValues
        {
            // The allowed privacy mask choices come from the server and can differ from the values
            // named in the summary.
            get { return Wrapper.GetEnumValues("ExportPrivacyMask"); }
        }

        /// <summary>
        /// Indicates privacy mask can be exported with video. The value 'Default' to 'Hide'.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportPrivacyMask
        {
            // Returned as stored on the server; callers compare against the keys of
            // ExportPrivacyMaskValues.
            get { return Wrapper.GetPropertyValue("ExportPrivacyMask"); }
            set
            {
                // No check is made that the value is one of ExportPrivacyMaskValues before it is
                // stored.
                Wrapper.SetPropertyValue("ExportPrivacyMask", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportPrivacyMask is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportPrivacyMaskLocked
        {
            get
            {
                // Reads the lock flag of the privacy mask setting, not the setting itself.
                string value = Wrapper.GetPropertyValue("ExportPrivacyMaskLocked");
                bool result;
                // Unparseable text reads as unlocked.
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportPrivacyMaskLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportVideoClipFormat
        /// </summary>
        public Dictionary<string, string> ExportVideoClipFormatValues
        {
            // The server decides which clip formats are offered, so the set can be smaller or
            // larger than the list in the summary.
            get { return Wrapper.GetEnumValues("ExportVideoClipFormat"); }
        }

        /// <summary>
        /// Export video clip to available formats. The value is '*.dva' - 'Original recording + Archiving viewer (*.dva)', '*.asf' - 'Advanced Streaming Format (*.asf)', '*.avi' - 'Audio Video Interleave (*.avi)', or one of available Mobile Network Using Media Server (no codecs), such as
        ///             '3GPP - h.263 3GP (No codecs)', '3GPP - MPEG-4 3GP (No codecs)', '3GPP - h.264 3GP (No codecs)', 'MP4 - MPEG-4 MP4 (No codecs)' and 'MP4 - h.264 MP4 (No codecs)'.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportVideoClipFormat
        {
            // The getter returns the format key as a string, for example one of the keys from
            // ExportVideoClipFormatValues.
            get { return Wrapper.GetPropertyValue("ExportVideoClipFormat"); }
            set
            {
                // Setting a format key that the server does not offer is not caught here.
                Wrapper.SetPropertyValue("ExportVideoClipFormat", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportVideoClipFormat is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportVideoClipFormatLocked
        {
            get
            {
                // Lock flag of the clip format setting.
                string value = Wrapper.GetPropertyValue("ExportVideoClipFormatLocked");
                bool result;
                // A null or empty stored value gives false.
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportVideoClipFormatLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportVideoClipType.
        /// </summary>
        public Dictionary<string, string> ExportVideoClipTypeValues
        {
            // Per the summary, expected keys are 'Continuous' and 'WithRanges', but the server
            // list is what counts.
            get { return Wrapper.GetEnumValues("ExportVideoClipType"); }
        }

        /// <summary>
        /// Export video clips with ranges. The value is 'Continuous' or 'WithRanges'. 'WithRanges' maps to 'Play around dots' in SmartClient Profile, and 'Continuous' means this is unchecked. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportVideoClipType
        {
            // Raw string: 'WithRanges' corresponds to the checked 'Play around dots' option,
            // 'Continuous' to unchecked.
            get { return Wrapper.GetPropertyValue("ExportVideoClipType"); }
            set
            {
                // Stored without validation against ExportVideoClipTypeValues.
                Wrapper.SetPropertyValue("ExportVideoClipType", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportVideoClipType is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportVideoClipTypeLocked
        {
            get
            {
                // Lock flag of the clip type setting.
                string value = Wrapper.GetPropertyValue("ExportVideoClipTypeLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportVideoClipTypeLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportVideoClipOutputType
        /// </summary>
        public Dictionary<string, string> ExportVideoClipOutputTypeValues
        {
            // Allowed output types are listed by the server under this same property name.
            get { return Wrapper.GetEnumValues("ExportVideoClipOutputType"); }
        }

        /// <summary>
        /// Export Video Clip Output Type
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportVideoClipOutputType
        {
            // Raw server string for the output type.
            get { return Wrapper.GetPropertyValue("ExportVideoClipOutputType"); }
            set
            {
                Wrapper.SetPropertyValue("ExportVideoClipOutputType", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportVideoClipOutputType is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportVideoClipOutputTypeLocked
        {
            get
            {
                // Lock flag of the output type setting.
                string value = Wrapper.GetPropertyValue("ExportVideoClipOutputTypeLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportVideoClipOutputTypeLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportVideoClipTimestamp
        /// </summary>
        public Dictionary<string, string> ExportVideoClipTimestampValues
        {
            // Allowed timestamp handling choices as reported by the server.
            get { return Wrapper.GetEnumValues("ExportVideoClipTimestamp"); }
        }

        /// <summary>
        /// In the exported version, the timestamp overlay is replaced by text indicating 'UTC'. The value is 'Change to UTC' and 'Hide Timestamp'.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportVideoClipTimestamp
        {
            // Raw server string for the timestamp handling choice.
            get { return Wrapper.GetPropertyValue("ExportVideoClipTimestamp"); }
            set
            {
                Wrapper.SetPropertyValue("ExportVideoClipTimestamp", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportVideoClipTimestamp is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportVideoClipTimestampLocked
        {
            get
            {
                // Lock flag of the clip timestamp setting.
                string value = Wrapper.GetPropertyValue("ExportVideoClipTimestampLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportVideoClipTimestampLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportVideoClipFrameRate
        /// </summary>
        public Dictionary<string, string> ExportVideoClipFrameRateValues
        {
            // The frame rate choices are keys in this dictionary; the property itself is a string,
            // not a number.
            get { return Wrapper.GetEnumValues("ExportVideoClipFrameRate"); }
        }

        /// <summary>
        /// Export Video Clip Frame Rate
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportVideoClipFrameRate
        {
            // Returned as a string, so callers that need a number must parse it themselves.
            get { return Wrapper.GetPropertyValue("ExportVideoClipFrameRate"); }
            set
            {
                // No numeric or range check is done before storing.
                Wrapper.SetPropertyValue("ExportVideoClipFrameRate", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportVideoClipFrameRate is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportVideoClipFrameRateLocked
        {
            get
            {
                // Lock flag of the frame rate setting.
                string value = Wrapper.GetPropertyValue("ExportVideoClipFrameRateLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportVideoClipFrameRateLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportVideoClipTextsMode
        /// </summary>
        public Dictionary<string, string> ExportVideoClipTextsModeValues
        {
            // Allowed text modes for the clip. This mode has no matching Locked property in this
            // class; the lock below belongs to the text content.
            get { return Wrapper.GetEnumValues("ExportVideoClipTextsMode"); }
        }

        /// <summary>
        /// Export Text(TextsMode)
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportVideoClipTextsMode
        {
            // Raw server string for the text mode.
            get { return Wrapper.GetPropertyValue("ExportVideoClipTextsMode"); }
            set
            {
                Wrapper.SetPropertyValue("ExportVideoClipTextsMode", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Text content exported with the video clip
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportVideoClipTextsContent
        {
            // Free text with no values list; an empty or null string is passed to the wrapper as
            // is.
            get { return Wrapper.GetPropertyValue("ExportVideoClipTextsContent"); }
            set
            {
                Wrapper.SetPropertyValue("ExportVideoClipTextsContent", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportVideoClipTextsContent is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportVideoClipTextsContentLocked
        {
            get
            {
                // Lock flag of the text content, not of the text mode.
                string value = Wrapper.GetPropertyValue("ExportVideoClipTextsContentLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportVideoClipTextsContentLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportVideoClipCodecProperties
        /// </summary>
        public Dictionary<string, string> ExportVideoClipCodecPropertiesValues
        {
            // The summary names 'Yes' and 'No', but the keys come from the server.
            get { return Wrapper.GetEnumValues("ExportVideoClipCodecProperties"); }
        }

        /// <summary>
        /// Allow alter video export codec and compression settings. The value is 'Yes' or 'No'.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportVideoClipCodecProperties
        {
            // Raw server string, not a bool; compare against the keys of
            // ExportVideoClipCodecPropertiesValues.
            get { return Wrapper.GetPropertyValue("ExportVideoClipCodecProperties"); }
            set
            {
                Wrapper.SetPropertyValue("ExportVideoClipCodecProperties", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportVideoClipCodecProperties is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportVideoClipCodecPropertiesLocked
        {
            get
            {
                // Lock flag of the codec properties setting.
                string value = Wrapper.GetPropertyValue("ExportVideoClipCodecPropertiesLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportVideoClipCodecPropertiesLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportSmartClientPlayerFormat
        /// </summary>
        public Dictionary<string, string> ExportSmartClientPlayerFormatValues
        {
            // Allowed player formats as listed by the server.
            get { return Wrapper.GetEnumValues("ExportSmartClientPlayerFormat"); }
        }

        /// <summary>
        /// Export--> SmartClientPlayer Format
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportSmartClientPlayerFormat
        {
            // Raw server string for the player format.
            get { return Wrapper.GetPropertyValue("ExportSmartClientPlayerFormat"); }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerFormat", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportSmartClientPlayerFormat is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportSmartClientPlayerFormatLocked
        {
            get
            {
                // Lock flag of the player format setting.
                string value = Wrapper.GetPropertyValue("ExportSmartClientPlayerFormatLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerFormatLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportSmartClientPlayerIncludePlayer
        /// </summary>
        public Dictionary<string, string> ExportSmartClientPlayerIncludePlayerValues
        {
            // Expected keys are 'Yes' and 'No' per the summary, as strings, not booleans.
            get { return Wrapper.GetEnumValues("ExportSmartClientPlayerIncludePlayer"); }
        }

        /// <summary>
        /// Include the Smart Client Player if existing. The value is 'Yes' or 'No'.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportSmartClientPlayerIncludePlayer
        {
            // Raw server string for the include-player choice.
            get { return Wrapper.GetPropertyValue("ExportSmartClientPlayerIncludePlayer"); }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerIncludePlayer", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportSmartClientPlayerIncludePlayer is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportSmartClientPlayerIncludePlayerLocked
        {
            get
            {
                // Lock flag of the include-player setting.
                string value = Wrapper.GetPropertyValue("ExportSmartClientPlayerIncludePlayerLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerIncludePlayerLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportSmartClientPlayerLockForReExport
        /// </summary>
        public Dictionary<string, string> ExportSmartClientPlayerLockForReExportValues
        {
            // 'Yes' here means the export output may not be exported again.
            get { return Wrapper.GetEnumValues("ExportSmartClientPlayerLockForReExport"); }
        }

        /// <summary>
        /// SmartClientPlayer--> Do not allow export output be re-exported again. The value is 'Yes' or 'No'.         
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportSmartClientPlayerLockForReExport
        {
            // Raw server string; no boolean conversion is applied.
            get { return Wrapper.GetPropertyValue("ExportSmartClientPlayerLockForReExport"); }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerLockForReExport", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportSmartClientPlayerLockForReExport is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportSmartClientPlayerLockForReExportLocked
        {
            get
            {
                // Lock flag of the re-export setting.
                string value = Wrapper.GetPropertyValue("ExportSmartClientPlayerLockForReExportLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerLockForReExportLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportSmartClientPlayerEncryptDatabases
        /// </summary>
        public Dictionary<string, string> ExportSmartClientPlayerEncryptDatabasesValues
        {
            // Allowed choices for encrypting the exported databases.
            get { return Wrapper.GetEnumValues("ExportSmartClientPlayerEncryptDatabases"); }
        }

        /// <summary>
        /// Smart Client Player Encrypt Databases
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportSmartClientPlayerEncryptDatabases
        {
            // Raw server string for the database encryption choice.
            get { return Wrapper.GetPropertyValue("ExportSmartClientPlayerEncryptDatabases"); }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerEncryptDatabases", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportSmartClientPlayerEncryptDatabases is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportSmartClientPlayerEncryptDatabasesLocked
        {
            get
            {
                // Lock flag of the database encryption setting.
                string value = Wrapper.GetPropertyValue("ExportSmartClientPlayerEncryptDatabasesLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerEncryptDatabasesLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Smart Client Player encryption password.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportSmartClientPlayerEncryptPassword
        {
            // The password is read back as the plain string the server returns; no masking is
            // applied in this class.
            get { return Wrapper.GetPropertyValue("ExportSmartClientPlayerEncryptPassword"); }
            set
            {
                // Passed to the wrapper as given, with no length or content check here.
                Wrapper.SetPropertyValue("ExportSmartClientPlayerEncryptPassword", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportSmartClientPlayerEncryptPassword is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportSmartClientPlayerEncryptPasswordLocked
        {
            get
            {
                // Lock flag of the password setting.
                string value = Wrapper.GetPropertyValue("ExportSmartClientPlayerEncryptPasswordLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerEncryptPasswordLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportSmartClientPlayerEncryptionStrength
        /// </summary>
        public Dictionary<string, string> ExportSmartClientPlayerEncryptionStrengthValues
        {
            // The summary names 1024-bit and 2048-bit RSA choices; the actual keys come from the
            // server.
            get { return Wrapper.GetEnumValues("ExportSmartClientPlayerEncryptionStrength"); }
        }

        /// <summary>
        /// Smart Client Player, Encryption Strength.Set encryption strength to '1024-bit RSA encryption' or '2048-bit RSA encryption'
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportSmartClientPlayerEncryptionStrength
        {
            // Returned as the server's string key, not as a bit count.
            get { return Wrapper.GetPropertyValue("ExportSmartClientPlayerEncryptionStrength"); }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerEncryptionStrength", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportSmartClientPlayerEncryptionStrength is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportSmartClientPlayerEncryptionStrengthLocked
        {
            get
            {
                // Lock flag of the encryption strength setting.
                string value = Wrapper.GetPropertyValue("ExportSmartClientPlayerEncryptionStrengthLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerEncryptionStrengthLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportSmartClientPlayerGlobalCommentsMode
        /// </summary>
        public Dictionary<string, string> ExportSmartClientPlayerGlobalCommentsModeValues
        {
            // Expected keys are 'NotVisible', 'ReadOnly' and 'CanWrite'.
            get { return Wrapper.GetEnumValues("ExportSmartClientPlayerGlobalCommentsMode"); }
        }

        /// <summary>
        /// Smart Client Player: "General Comments" Mode. The value is 'NotVisible', 'ReadOnly' or 'CanWrite'.         
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportSmartClientPlayerGlobalCommentsMode
        {
            // Raw server string for the general comments mode.
            get { return Wrapper.GetPropertyValue("ExportSmartClientPlayerGlobalCommentsMode"); }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerGlobalCommentsMode", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportSmartClientPlayerGlobalCommentsMode is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportSmartClientPlayerGlobalCommentsModeLocked
        {
            get
            {
                // Lock flag of the general comments mode.
                string value = Wrapper.GetPropertyValue("ExportSmartClientPlayerGlobalCommentsModeLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerGlobalCommentsModeLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Smart Client Player general comments content
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportSmartClientPlayerGlobalCommentsContent
        {
            // Free-text comment with no values list.
            get { return Wrapper.GetPropertyValue("ExportSmartClientPlayerGlobalCommentsContent"); }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerGlobalCommentsContent", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportSmartClientPlayerGlobalCommentsContent is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportSmartClientPlayerGlobalCommentsContentLocked
        {
            get
            {
                // Lock flag of the general comments content, which is separate from the mode lock.
                string value = Wrapper.GetPropertyValue("ExportSmartClientPlayerGlobalCommentsContentLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerGlobalCommentsContentLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportSmartClientPlayerIndividualCommentsMode
        /// </summary>
        public Dictionary<string, string> ExportSmartClientPlayerIndividualCommentsModeValues
        {
            // Same three modes as the general comments: 'NotVisible', 'ReadOnly' and 'CanWrite'.
            get { return Wrapper.GetEnumValues("ExportSmartClientPlayerIndividualCommentsMode"); }
        }

        /// <summary>
        /// Smart Client Player: 'Individual Comments' Mode. The value is 'NotVisible', 'ReadOnly' or 'CanWrite'.         
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportSmartClientPlayerIndividualCommentsMode
        {
            // Raw server string for the individual comments mode.
            get { return Wrapper.GetPropertyValue("ExportSmartClientPlayerIndividualCommentsMode"); }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerIndividualCommentsMode", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportSmartClientPlayerIndividualCommentsMode is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportSmartClientPlayerIndividualCommentsModeLocked
        {
            get
            {
                // Lock flag of the individual comments mode.
                string value = Wrapper.GetPropertyValue("ExportSmartClientPlayerIndividualCommentsModeLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerIndividualCommentsModeLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportSmartClientPlayerSignData
        /// </summary>
        public Dictionary<string, string> ExportSmartClientPlayerSignDataValues
        {
            // Allowed choices for signing the exported data.
            get { return Wrapper.GetEnumValues("ExportSmartClientPlayerSignData"); }
        }

        /// <summary>
        /// Sign video as being 'original from the recording server'.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportSmartClientPlayerSignData
        {
            // Raw server string for the signing choice.
            get { return Wrapper.GetPropertyValue("ExportSmartClientPlayerSignData"); }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerSignData", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportSmartClientPlayerSignData is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportSmartClientPlayerSignDataLocked
        {
            get
            {
                // Lock flag of the signing setting.
                string value = Wrapper.GetPropertyValue("ExportSmartClientPlayerSignDataLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportSmartClientPlayerSignDataLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportStillImageFormat
        /// </summary>
        public Dictionary<string, string> ExportStillImageFormatValues
        {
            // Still image formats are listed separately from the video clip formats.
            get { return Wrapper.GetEnumValues("ExportStillImageFormat"); }
        }

        /// <summary>
        /// Export Still Image Format
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportStillImageFormat
        {
            // Raw server string for the still image format.
            get { return Wrapper.GetPropertyValue("ExportStillImageFormat"); }
            set
            {
                Wrapper.SetPropertyValue("ExportStillImageFormat", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportStillImageFormat is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportStillImageFormatLocked
        {
            get
            {
                // Lock flag of the still image format setting.
                string value = Wrapper.GetPropertyValue("ExportStillImageFormatLocked");
                bool result;
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ExportStillImageFormatLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Available values for ExportStillImageTimestamp
        /// </summary>
        public Dictionary<string, string> ExportStillImageTimestampValues
        {
            // Timestamp choices for still images; these are kept apart from
            // ExportVideoClipTimestamp.
            get { return Wrapper.GetEnumValues("ExportStillImageTimestamp"); }
        }

        /// <summary>
        /// Export Still Image Timestamp
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExportStillImageTimestamp
        {
            // Raw server string for the still image timestamp choice.
            get { return Wrapper.GetPropertyValue("ExportStillImageTimestamp"); }
            set
            {
                Wrapper.SetPropertyValue("ExportStillImageTimestamp", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether or not ExportStillImageTimestamp is locked
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ExportStillImageTimestampLocked
        {
            get
            {
                // Lock flag of the still image timestamp setting.
                string value = Wrapper.GetPropertyValue("ExportStillImageTimestampLocked");
                bool result;
                // Unparseable or missing text reads as unlocked.
                if (bool.TryParse(value, out result))
                    return result;
                return false;
            }
            set
            {
                // Writes "True" or "False", matching what the getter parses.
                Wrapper.SetPropertyValue("ExportStillImageTimestampLocked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
