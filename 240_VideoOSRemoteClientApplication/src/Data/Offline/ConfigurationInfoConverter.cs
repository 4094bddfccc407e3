using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// This is used for converting between SiteInformation.xml(one data section of Project export) and IConfigurationInfoOffline.
    /// </summary>
    public static class ConfigurationInfoConverter
    {
        /// <summary>
        /// Convert the xml file to DRARIVEL configuration info.
        /// </summary>
        /// <param name="reader">The xml reader</param>
        /// <param name="dataDirectory">The root path of export project</param>
        public static IConfigurationInfoOffline ConvertXmlToConfigurationInfo(XmlReader reader, string dataDirectory)
        {
            // Builds the result by scanning forward from wherever the reader currently sits. The
            // reader is used as given, not as a subtree, so this method consumes everything up to
            // the SystemInformation end tag. Children are matched by name in any order. A child
            // that never appears leaves its property as a new ConfigurationInfoOffline has it, so
            // optional elements the writer omitted simply stay at their constructed values.
            ConfigurationInfoOffline configurationInfo = new ConfigurationInfoOffline();
            // A do-while is used instead of a while, so the node the reader already sits on is
            // examined before the first Read; a caller positioned on the SystemInformation start
            // element therefore loses nothing.
            do
            {
                // Only start elements and end tags are acted on. Text, whitespace and comment
                // nodes match neither case and are passed over by the next Read.
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // An element name with no case here is ignored, but its children are then
                        // visited one by one by this same loop. A new case added here should
                        // therefore use a name that does not also occur deeper inside an unmatched
                        // element.
                        switch (reader.Name)
                        {
                            case "ServerId":
                                // ReadString leaves the reader on the closing tag, so the Read at
                                // the bottom of the loop moves past it. Guid.Parse throws
                                // FormatException on text that is not a GUID, and nothing here
                                // catches it, so a malformed ServerId ends the whole conversion
                                // with an exception.
                                string serverId = reader.ReadString();
                                configurationInfo.ServerId = Guid.Parse(serverId);
                                break;
                            case "ServerName":
                                configurationInfo.ServerName = reader.ReadString();
                                break;
                            case "ServerDescription":
                                configurationInfo.ServerDescription = reader.ReadString();
                                break;
                            case "Recorders":
                                // Each nested section is passed on as a ReadSubtree reader, which
                                // begins before the section's root and stops after its end tag.
                                // Because the subtree reader drives the same underlying stream,
                                // this loop carries on after the section once the call returns.
                                // dataDirectory travels down to the offline source readers, where
                                // it resolves relative bank and source paths.
                                configurationInfo.Recorders = ReadRecorders(reader.ReadSubtree(), dataDirectory);
                                break;
                            case "ApplicationAccess":
                                // ExportLicenseInfo is also nested inside ApplicationAccess, but
                                // ReadApplicationSecurityInfo takes only SmartClientSecurity; the
                                // features are loaded separately by ReadExportLicenseInfo,
                                // straight from the project file.
                                configurationInfo.ApplicationAccess = ReadApplicationSecurityInfo(reader.ReadSubtree());
                                break;
                            case "FailoverCheckInterval":
                                // Invariant-culture parsing keeps the result independent of the
                                // machine's regional settings. An empty or non-numeric value makes
                                // int.Parse throw.
                                configurationInfo.FailoverCheckInterval = int.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                            case "PluginConfigurations":
                                // The XML section is named PluginConfigurations, but it fills the
                                // Licenses property. Each pluginconfiguration child is kept as raw
                                // markup, so AddLicenses can write it back unchanged.
                                configurationInfo.Licenses = ReadLicenses(reader.ReadSubtree());
                                break;
                            case "DeviceMappings":
                                configurationInfo.DeviceMappings = ReadDeviceMappings(reader.ReadSubtree());
                                break;
                            case "CameraGroups":
                                // Group sections nest, but the inner CameraGroups elements live
                                // inside this subtree and are consumed by the recursive readers.
                                // This top-level case therefore fires only for the outermost
                                // section.
                                configurationInfo.CameraGroups = ReadCameraGroups(reader.ReadSubtree());
                                break;
                            case "MicrophoneGroups":
                                configurationInfo.MicrophoneGroups = ReadMicrophoneGroups(reader.ReadSubtree());
                                break;
                            case "SpeakerGroups":
                                configurationInfo.SpeakerGroups = ReadSpeakerGroups(reader.ReadSubtree());
                                break;
                            case "MetadataDeviceGroups":
                                configurationInfo.MetadataDeviceGroups = ReadMetadataDeviceGroups(reader.ReadSubtree());
                                break;
                            case "ServerTimeZone":
                                // The element is named ServerTimeZone but holds the time zone
                                // identifier string, which is stored unchanged in
                                // ServerTimeZoneId.
                                configurationInfo.ServerTimeZoneId = reader.ReadString();
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        // Returning on this end tag leaves the reader on </SystemInformation>, so
                        // the caller can keep reading whatever follows it in the same document.
                        if (reader.Name.Equals("SystemInformation"))
                        {
                            return configurationInfo;
                        }

                        break;
                }
            }
            while (reader.Read());

            // Reached only if the stream ends before </SystemInformation>, for instance when the
            // document is cut short or the reader started inside another section. The caller then
            // gets null instead of a partly filled object.
            return null;
        }

        internal static void ConvertConfigurationInfoToXml(XmlWriter writer, IConfigurationInfoOffline configurationInfo, string dataDirectory, OfflineEncryptionHelper offlineEncryptionHelper, EncryptionStrength projectEncryptionStrength, ref Version encryptionHelperVersion)
        {
            // Writes one SystemInformation element with its children in a fixed order: ServerId,
            // ServerName, ServerDescription, ServerTimeZone, Recorders, ApplicationAccess,
            // FailoverCheckInterval, PluginConfigurations, DeviceMappings, then the four group
            // lists. Loading matches children by name, so the order does not matter to the reader.
            // Every WriteStartElement below must still be paired with exactly one WriteEndElement,
            // or all later elements shift into the wrong parent. encryptionHelperVersion is passed
            // by ref down to AddOfflineSources, where each password encryption overwrites it.
            writer.WriteStartElement("SystemInformation");

            {
                writer.WriteStartElement("ServerId");
                // ServerId is the only server field that is always written. Guid.ToString gives
                // the hyphenated form that Guid.Parse in the reader accepts.
                writer.WriteValue(configurationInfo.ServerId.ToString());
                writer.WriteEndElement();
            }

            // Only null is skipped for the server strings. The recorder fields further down also
            // skip empty strings.
            if (configurationInfo.ServerName != null)
            {
                writer.WriteStartElement("ServerName");
                writer.WriteValue(configurationInfo.ServerName);
                writer.WriteEndElement();
            }

            if (configurationInfo.ServerDescription != null)
            {
                writer.WriteStartElement("ServerDescription");
                writer.WriteValue(configurationInfo.ServerDescription);
                writer.WriteEndElement();
            }

            if (configurationInfo.ServerTimeZoneId != null)
            {
                writer.WriteStartElement("ServerTimeZone");
                writer.WriteValue(configurationInfo.ServerTimeZoneId);
                writer.WriteEndElement();
            }

            // Recorders is opened even when there are no recorders, so the file then holds an
            // empty <Recorders/> element. ReadRecorders turns that element into null, not an empty
            // array.
            writer.WriteStartElement("Recorders");
            if (configurationInfo.Recorders != null)
            {
                foreach (Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recorderInfo in configurationInfo.Recorders)
                {
                    // The runtime type picks the element name, and ReadRecorderInfo picks the
                    // class again from that name. The offline form also gets its OfflineSources
                    // block, written before the common fields. Both branches leave exactly one
                    // element open, which is closed at the end of the loop body.
                    if (recorderInfo is OfflineRecorderInfo)
                    {
                        writer.WriteStartElement("OfflineRecorderInfo");
                        writer.WriteStartElement("OfflineSources");
                        // encryptionHelperVersion is passed by ref so that the version reported by
                        // the encryption helper reaches the caller of
                        // ConvertConfigurationInfoToXml.
                        AddOfflineSources((OfflineRecorderInfo)recorderInfo, writer, dataDirectory, offlineEncryptionHelper, projectEncryptionStrength, ref encryptionHelperVersion);
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteStartElement("RecorderInfo");
                    }

                    writer.WriteStartElement("RecorderId");
                    writer.WriteValue(recorderInfo.RecorderId.ToString());
                    writer.WriteEndElement();

                    // Empty strings count as absent here. A recorder with an empty Name therefore
                    // loads back with whatever a new RecorderInfo holds for Name, not with an
                    // empty string.
                    if (!string.IsNullOrEmpty(recorderInfo.Name))
                    {
                        writer.WriteStartElement("Name");
                        writer.WriteValue(recorderInfo.Name);
                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(recorderInfo.Description))
                    {
                        writer.WriteStartElement("Description");
                        writer.WriteValue(recorderInfo.Description);
                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(recorderInfo.HostName))
                    {
                        writer.WriteStartElement("HostName");
                        writer.WriteValue(recorderInfo.HostName);
                        writer.WriteEndElement();
                    }

                    // WebServerUri is written unconditionally, unlike the optional strings around
                    // it, so every recorder element carries it.
                    writer.WriteStartElement("WebServerUri");
                    writer.WriteValue(recorderInfo.WebServerUri);
                    writer.WriteEndElement();

                    if (!string.IsNullOrEmpty(recorderInfo.TimeZoneName))
                    {
                        writer.WriteStartElement("TimeZoneName");
                        writer.WriteValue(recorderInfo.TimeZoneName);
                        writer.WriteEndElement();
                    }

                    // If value zero then no value
                    if (recorderInfo.DefaultRecordingTimeSeconds != 0)
                    {
                        writer.WriteStartElement("DefaultRecordingTimeSeconds");
                        // WriteValue(int) writes culture-independent digits, which the invariant
                        // int.Parse in ReadRecorderInfo reads back.
                        writer.WriteValue(recorderInfo.DefaultRecordingTimeSeconds);
                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(recorderInfo.XmlEncoding))
                    {
                        writer.WriteStartElement("XmlEncoding");
                        writer.WriteValue(recorderInfo.XmlEncoding);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("LastModified");
                    // XmlConvert in Utc mode converts a local time to UTC and writes an ISO 8601
                    // string marked with Z. ReadRecorderInfo parses it in the same mode, so the
                    // value loads as UTC whatever time zone the exporting machine used.
                    writer.WriteValue(XmlConvert.ToString(recorderInfo.LastModified, XmlDateTimeSerializationMode.Utc));
                    writer.WriteEndElement();

                    // Each device list wrapper is written even when its list is null. A recorder
                    // with no cameras therefore carries an empty <Cameras/>, which ReadCameras
                    // turns into an empty array.
                    writer.WriteStartElement("Cameras");
                    AddCameras(recorderInfo, writer);
                    writer.WriteEndElement();

                    writer.WriteStartElement("Microphones");
                    AddMicrophones(recorderInfo, writer);
                    writer.WriteEndElement();

                    writer.WriteStartElement("Speakers");
                    AddSpeakers(recorderInfo, writer);
                    writer.WriteEndElement();

                    writer.WriteStartElement("MetadataDevices");
                    AddMetadataDevices(recorderInfo, writer);
                    writer.WriteEndElement();

                    // Closes the RecorderInfo or OfflineRecorderInfo element opened at the top of
                    // the loop body.
                    writer.WriteEndElement();
                }
            }

            // Closes Recorders, whether or not any recorder element was written.
            writer.WriteEndElement();

            writer.WriteStartElement("ApplicationAccess");
            // ApplicationAccess and its SmartClientSecurity are dereferenced without a null check,
            // so both must be set. Each permission is written only when true. With all three false
            // the element is written empty, and ReadSmartClientSecurityInfo then returns null for
            // it.
            writer.WriteStartElement("SmartClientSecurity");
            if (configurationInfo.ApplicationAccess.SmartClientSecurity.SmartClientLive)
            {
                writer.WriteStartElement("SmartClientLive");
                writer.WriteValue(configurationInfo.ApplicationAccess.SmartClientSecurity.SmartClientLive);
                writer.WriteEndElement();
            }

            if (configurationInfo.ApplicationAccess.SmartClientSecurity.SmartClientBrowse)
            {
                writer.WriteStartElement("SmartClientBrowse");
                writer.WriteValue(configurationInfo.ApplicationAccess.SmartClientSecurity.SmartClientBrowse);
                writer.WriteEndElement();
            }

            if (configurationInfo.ApplicationAccess.SmartClientSecurity.SmartClientSetup)
            {
                writer.WriteStartElement("SmartClientSetup");
                writer.WriteValue(configurationInfo.ApplicationAccess.SmartClientSecurity.SmartClientSetup);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            // ExportLicenseInfo goes inside ApplicationAccess. That is the path
            // ReadExportLicenseInfo's XPath expects when it looks for the Features element.
            writer.WriteStartElement("ExportLicenseInfo");
            AddFeatureFlags(writer);
            writer.WriteEndElement();

            // This end tag closes ApplicationAccess, which was opened before SmartClientSecurity.
            // ExportLicenseInfo sits inside it, not beside it.
            writer.WriteEndElement();

            // Zero is treated as unset: the element is left out, and on load FailoverCheckInterval
            // keeps the value a new ConfigurationInfoOffline gives it.
            if (configurationInfo.FailoverCheckInterval != 0)
            {
                writer.WriteStartElement("FailoverCheckInterval");
                writer.WriteValue(configurationInfo.FailoverCheckInterval);
                writer.WriteEndElement();
            }

            writer.WriteStartElement("PluginConfigurations");
            // AddLicenses writes each license's stored markup raw. The children of
            // PluginConfigurations are therefore exactly the XML captured by ReadLicenseInfo, or
            // whatever else the Data property holds.
            AddLicenses(writer, configurationInfo.Licenses);
            writer.WriteEndElement();

            writer.WriteStartElement("DeviceMappings");
            // DeviceMappings, like the group wrappers that follow, is always written. It is empty
            // when its array is null or has no entries.
            AddDeviceMapping(writer, configurationInfo.DeviceMappings);
            writer.WriteEndElement();

            writer.WriteStartElement("CameraGroups");
            // The group writers recurse into subgroups and prune empty groups, so the written tree
            // can be smaller than the one in memory.
            AddCameraGroups(writer, configurationInfo.CameraGroups);
            writer.WriteEndElement();

            writer.WriteStartElement("MicrophoneGroups");
            AddMicrophoneGroups(writer, configurationInfo.MicrophoneGroups);
            writer.WriteEndElement();

            writer.WriteStartElement("SpeakerGroups");
            AddSpeakerGroups(writer, configurationInfo.SpeakerGroups);
            writer.WriteEndElement();

            writer.WriteStartElement("MetadataDeviceGroups");
            AddMetadataDeviceGroups(writer, configurationInfo.MetadataDeviceGroups);
            writer.WriteEndElement();

            // Closes SystemInformation. The reader finishes at this end tag.
            writer.WriteEndElement();
        }

        /// <summary>
        /// If the source is in dataDirectory, return the relative path
        /// else, return the absolute path
        /// </summary>
        private static string GetRelativeOrAbsolutePath(string source, string dataDirectory)
        {
            // Strips the data directory prefix plus the separator that follows it. Example:
            // dataDirectory C:\Export has 9 characters, GetLength returns 10, and source
            // C:\Export\Bank1 becomes Bank1. With dataDirectory C:\Export\ the length is already
            // 10, so the result is the same.
            int length = GetLength(dataDirectory);
            // The prefix test ignores case, and with a null culture it compares using the current
            // culture. A source outside the directory, such as D:\Bank1, is returned unchanged and
            // stays absolute in the file; ReadOfflineSourceInfo recognises it with
            // Path.IsPathRooted and does not rebase it.
            if (source.StartsWith(dataDirectory, true, null))
            {
                return source.Substring(length);
            }

            return source;
        }

        private static int GetLength(string basePath)
        {
            // Returns the number of leading characters that belong to the base path and its
            // separator. That is the length itself when basePath already ends in a backslash, and
            // one more otherwise to cover the backslash that follows it.
            int length = basePath.Length;
            //if end with "\", do not plus 1
            if (basePath.EndsWith("\\"))
            {
                length = basePath.Length;
            }
            else
            {
                length = basePath.Length + 1;
            }

            return length;
        }

        private static void AddOfflineSources(OfflineRecorderInfo offlineRecorderInfo, XmlWriter writer, string dataDirectory, OfflineEncryptionHelper offlineEncryptionHelper, EncryptionStrength projectEncryptionStrength, ref Version encryptionHelperVersion)
        {
            // Writes one OfflineSourceInfo element for each source, inside the OfflineSources
            // element the caller has opened. A null recorder or a null source list writes nothing,
            // which leaves that wrapper empty.
            if (offlineRecorderInfo != null && offlineRecorderInfo.OfflineSources != null)
            {
                foreach (var offlineSourceInfo in offlineRecorderInfo.OfflineSources)
                {
                    writer.WriteStartElement("OfflineSourceInfo");

                    writer.WriteStartElement("SourceId");
                    writer.WriteValue(offlineSourceInfo.SourceId.ToString());
                    writer.WriteEndElement();

                    // If the password is provided either in a project(for double-clicked projects) or in
                    // command line and an offline encryption helper is available then encrypt it using
                    // the offline encryption helper and write it in the project file.
                    //
                    // ClearPassword property may be null even if EncryptedPassword property has a valid
                    // password. The EncryptedPassword property is used to carry already encrypted
                    // passwords, for example if a double-clicked project was exported to an exe project
                    // then this password will be encrypted twice as it is an encrypted value.
                    //
                    if (!String.IsNullOrWhiteSpace(offlineSourceInfo.ClearPassword) &&
                        offlineEncryptionHelper != null)
                    {
                        // The SourceId string is passed to the helper along with the clear
                        // password. The out argument replaces encryptionHelperVersion on every
                        // call, so after the loop it holds the version from the last password
                        // encrypted. If no password was encrypted, it is left untouched.
                        string encryptedPassword = offlineEncryptionHelper.EncryptData(
                            offlineSourceInfo.ClearPassword, offlineSourceInfo.SourceId.ToString(),
                            projectEncryptionStrength, out encryptionHelperVersion);

                        // If encryption gives back an empty or whitespace string, no Password
                        // element is written, and the source later loads without an
                        // EncryptedPassword.
                        if (!string.IsNullOrWhiteSpace(encryptedPassword))
                        {
                            writer.WriteStartElement("Password");
                            writer.WriteValue(encryptedPassword);
                            writer.WriteEndElement();
                        }
                    }

                    // The enum member name is written as text, for example MediaStorage, and
                    // ReadOfflineSourceInfo converts it back with Enum.TryParse.
                    writer.WriteElementString("DatabaseType", offlineSourceInfo.DatabaseType.ToString());

                    // Only MediaStorage sources get a bank path, table names and the archive flag.
                    // Any other database type writes just the id, an optional password and the
                    // type.
                    if (offlineSourceInfo.DatabaseType == OfflineDatabaseType.MediaStorage)
                    {
                        // The bank path is stored relative to dataDirectory when it lies inside
                        // that directory, so the export folder can be moved and still resolve.
                        // ReadOfflineSourceInfo rebuilds the full path with Path.Combine.
                        writer.WriteElementString("BankPath", GetRelativeOrAbsolutePath(offlineSourceInfo.BankPath, dataDirectory));
                        // Table names are joined with commas here and split on commas when read,
                        // so { T1, T2 } is stored as T1,T2 and comes back as two names. An empty
                        // array is stored as an empty string, which splits back into an array
                        // holding one empty string.
                        writer.WriteElementString("TableName", string.Join(",", offlineSourceInfo.TableNames));
                        // bool.ToString gives True or False. bool.Parse in the reader accepts
                        // either, whatever the case.
                        writer.WriteElementString("IncludeArchives", offlineSourceInfo.IncludeArchives.ToString(CultureInfo.InvariantCulture));
                    }

                    // Closes this source's OfflineSourceInfo element before the next source
                    // starts.
                    writer.WriteEndElement();
                }
            }
        }

        private static void AddCameras(Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recorderInfo, XmlWriter writer)
        {
            // Writes each camera as CameraInfo, or as OfflineCameraInfo with SourceId as its first
            // child when the object is an OfflineCameraInfo. A null Cameras list leaves the
            // wrapper empty. Ids, Name, DeviceIndex and MaxFPS are always written; most booleans
            // appear only when true.
            if (recorderInfo.Cameras != null)
            {
                foreach (Shared.ServerAPI.Interface.ServerAPI.ICameraInfo camera in recorderInfo.Cameras)
                {
                    // as gives null for any other ICameraInfo, and that null selects the plain
                    // CameraInfo element. ReadCameraInfo reverses the choice by element name.
                    OfflineCameraInfo offlineCameraInfo = camera as OfflineCameraInfo;

                    if (offlineCameraInfo != null)
                    {
                        writer.WriteStartElement("OfflineCameraInfo");

                        writer.WriteStartElement("SourceId");
                        writer.WriteValue(offlineCameraInfo.SourceId.ToString());
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteStartElement("CameraInfo");
                    }

                    writer.WriteStartElement("RecorderId");
                    // RecorderId comes before DeviceId for cameras, whereas microphones, speakers
                    // and metadata devices put it after Shortcut. The readers match by name, so
                    // this order has no effect on loading.
                    writer.WriteValue(camera.RecorderId.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("DeviceId");
                    writer.WriteValue(camera.DeviceId.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("Name");
                    // Name is written without an empty check. DeviceIndex goes through
                    // WriteValue(int), giving invariant digits for the invariant int.Parse in
                    // ReadCameraInfo.
                    writer.WriteValue(camera.Name);
                    writer.WriteEndElement();

                    writer.WriteStartElement("DeviceIndex");
                    writer.WriteValue(camera.DeviceIndex);
                    writer.WriteEndElement();

                    if (!string.IsNullOrEmpty(camera.Description))
                    {
                        writer.WriteStartElement("Description");
                        writer.WriteValue(camera.Description);
                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(camera.Shortcut))
                    {
                        writer.WriteStartElement("Shortcut");
                        writer.WriteValue(camera.Shortcut);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("MaxFPS");
                    // MaxFPS is formatted with the invariant culture, so 12.5 is stored as 12.5
                    // even on a machine whose culture would write 12,5. ReadCameraInfo parses it
                    // the same way.
                    writer.WriteValue(camera.MaxFPS.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();

                    // BrowsableStream is omitted when false. When it is absent, ReadCameraInfo
                    // leaves the property as a new CameraInfo holds it.
                    if (camera.BrowsableStream)
                    {
                        writer.WriteStartElement("BrowsableStream");
                        writer.WriteValue(camera.BrowsableStream);
                        writer.WriteEndElement();
                    }

                    // CameraSecurity is dereferenced without a null check, so every camera written
                    // must carry one. The wrapper is always opened, and each permission inside it
                    // appears only when true.
                    writer.WriteStartElement("CameraSecurity");
                    if (camera.CameraSecurity.Live)
                    {
                        writer.WriteStartElement("Live");
                        writer.WriteValue(camera.CameraSecurity.Live);
                        writer.WriteEndElement();
                    }

                    if (camera.CameraSecurity.Browse)
                    {
                        writer.WriteStartElement("Browse");
                        writer.WriteValue(camera.CameraSecurity.Browse);
                        writer.WriteEndElement();
                    }

                    if (camera.CameraSecurity.ExportAvi)
                    {
                        writer.WriteStartElement("ExportAvi");
                        writer.WriteValue(camera.CameraSecurity.ExportAvi);
                        writer.WriteEndElement();
                    }

                    if (camera.CameraSecurity.ExportJpeg)
                    {
                        writer.WriteStartElement("ExportJpeg");
                        writer.WriteValue(camera.CameraSecurity.ExportJpeg);
                        writer.WriteEndElement();
                    }

                    if (camera.CameraSecurity.SmartSearch)
                    {
                        writer.WriteStartElement("SmartSearch");
                        writer.WriteValue(camera.CameraSecurity.SmartSearch);
                        writer.WriteEndElement();
                    }

                    if (camera.CameraSecurity.GetSequences)
                    {
                        writer.WriteStartElement("GetSequences");
                        writer.WriteValue(camera.CameraSecurity.GetSequences);
                        writer.WriteEndElement();
                    }

                    if (camera.CameraSecurity.ExportDatabase)
                    {
                        writer.WriteStartElement("ExportDatabase");
                        writer.WriteValue(camera.CameraSecurity.ExportDatabase);
                        writer.WriteEndElement();
                    }

                    if (camera.CameraSecurity.StartRecording)
                    {
                        writer.WriteStartElement("StartRecording");
                        writer.WriteValue(camera.CameraSecurity.StartRecording);
                        writer.WriteEndElement();
                    }

                    // PtzSecurity
                    if (camera.CameraSecurity.PtzSecurity != null)
                    {
                        // PtzSecurity may be null. In that case the element is left out, and the
                        // loaded CameraSecurityInfo keeps its own default for the property.
                        writer.WriteStartElement("PtzSecurity");
                        if (camera.CameraSecurity.PtzSecurity.ManualControl)
                        {
                            writer.WriteStartElement("ManualControl");
                            writer.WriteValue(camera.CameraSecurity.PtzSecurity.ManualControl);
                            writer.WriteEndElement();
                        }

                        if (camera.CameraSecurity.PtzSecurity.PresetControl)
                        {
                            writer.WriteStartElement("PresetControl");
                            writer.WriteValue(camera.CameraSecurity.PtzSecurity.PresetControl);
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    if (camera.CameraSecurity.BookmarkView)
                    {
                        writer.WriteStartElement("BookmarkView");
                        writer.WriteValue(camera.CameraSecurity.BookmarkView);
                        writer.WriteEndElement();
                    }

                    if (camera.CameraSecurity.BookmarkAdd)
                    {
                        writer.WriteStartElement("BookmarkAdd");
                        writer.WriteValue(camera.CameraSecurity.BookmarkAdd);
                        writer.WriteEndElement();
                    }

                    if (camera.CameraSecurity.BookmarkEdit)
                    {
                        writer.WriteStartElement("BookmarkEdit");
                        writer.WriteValue(camera.CameraSecurity.BookmarkEdit);
                        writer.WriteEndElement();
                    }

                    if (camera.CameraSecurity.BookmarkDelete)
                    {
                        writer.WriteStartElement("BookmarkDelete");
                        writer.WriteValue(camera.CameraSecurity.BookmarkDelete);
                        writer.WriteEndElement();
                    }

                    // Closes CameraSecurity after the optional PtzSecurity block and the four
                    // bookmark flags.
                    writer.WriteEndElement();

                    // PtzSettings
                    if (camera.PtzSettings != null)
                    {
                        // PtzSettings is written only when present. Inside it, the flags appear
                        // only when true, while Presets and Capabilities are written whenever
                        // their arrays are non-null, even with no entries.
                        writer.WriteStartElement("PtzSettings");
                        if (camera.PtzSettings.PtzEnabled)
                        {
                            writer.WriteStartElement("PtzEnabled");
                            writer.WriteValue(camera.PtzSettings.PtzEnabled);
                            writer.WriteEndElement();
                        }

                        // Presets
                        if (camera.PtzSettings.Presets != null)
                        {
                            // A Presets element with no entries loads back as an empty array,
                            // because ReadCameraPresets returns its list when the input ends.
                            writer.WriteStartElement("Presets");
                            foreach (Shared.ServerAPI.Interface.ServerAPI.IPresetInfo presetInfo in camera.PtzSettings.Presets)
                            {
                                writer.WriteStartElement("PresetInfo");

                                writer.WriteStartElement("Name");
                                writer.WriteValue(presetInfo.Name);
                                writer.WriteEndElement();

                                // Position
                                if (presetInfo.Position != null)
                                {
                                    writer.WriteStartElement("Position");
                                    writer.WriteStartElement("Pan");
                                    // Pan, tilt and zoom use the invariant culture, matching the
                                    // double.Parse calls in ReadPositionInfo.
                                    writer.WriteValue(presetInfo.Position.Pan.ToString(CultureInfo.InvariantCulture));
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("Tilt");
                                    writer.WriteValue(presetInfo.Position.Tilt.ToString(CultureInfo.InvariantCulture));
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("Zoom");
                                    writer.WriteValue(presetInfo.Position.Zoom.ToString(CultureInfo.InvariantCulture));
                                    writer.WriteEndElement();

                                    writer.WriteEndElement();
                                }

                                writer.WriteStartElement("Shortcut");
                                writer.WriteValue(presetInfo.Shortcut);
                                writer.WriteEndElement();

                                writer.WriteEndElement();
                            }

                            writer.WriteEndElement();
                        }

                        // Capabilities
                        if (camera.PtzSettings.Capabilities != null)
                        {
                            // Capabilities follows the same rule as Presets: written whenever the
                            // array exists, one CapabilityInfo per entry.
                            writer.WriteStartElement("Capabilities");
                            foreach (Shared.ServerAPI.Interface.ServerAPI.ICapabilityInfo capabilityInfo in camera.PtzSettings.Capabilities)
                            {
                                writer.WriteStartElement("CapabilityInfo");

                                writer.WriteStartElement("CapabilityId");
                                writer.WriteValue(capabilityInfo.CapabilityId.ToString());
                                writer.WriteEndElement();

                                writer.WriteStartElement("Name");
                                writer.WriteValue(capabilityInfo.Name);
                                writer.WriteEndElement();

                                // Every capability flag is written, true or false, unlike the
                                // optional flags elsewhere in the camera. ReadCapabilityInfo
                                // parses each one with bool.Parse.
                                writer.WriteStartElement("Absolute");
                                writer.WriteValue(capabilityInfo.Absolute);
                                writer.WriteEndElement();

                                writer.WriteStartElement("Relative");
                                writer.WriteValue(capabilityInfo.Relative);
                                writer.WriteEndElement();

                                writer.WriteStartElement("Start");
                                writer.WriteValue(capabilityInfo.Start);
                                writer.WriteEndElement();

                                writer.WriteStartElement("Stop");
                                writer.WriteValue(capabilityInfo.Stop);
                                writer.WriteEndElement();

                                writer.WriteStartElement("Speed");
                                writer.WriteValue(capabilityInfo.Speed);
                                writer.WriteEndElement();

                                writer.WriteStartElement("Automatic");
                                writer.WriteValue(capabilityInfo.Automatic);
                                writer.WriteEndElement();

                                writer.WriteEndElement();
                            }

                            writer.WriteEndElement();
                        }

                        // The four support flags follow the only-when-true rule, so a camera with
                        // none of them supported writes a PtzSettings element that may hold just
                        // Presets and Capabilities.
                        if (camera.PtzSettings.IsCenterOnPositionInViewSupported)
                        {
                            writer.WriteStartElement("IsCenterOnPositionInViewSupported");
                            writer.WriteValue(camera.PtzSettings.IsCenterOnPositionInViewSupported);
                            writer.WriteEndElement();
                        }

                        if (camera.PtzSettings.IsPtzCenterAndZoomToRectangleSupported)
                        {
                            writer.WriteStartElement("IsPtzCenterAndZoomToRectangleSupported");
                            writer.WriteValue(camera.PtzSettings.IsPtzCenterAndZoomToRectangleSupported);
                            writer.WriteEndElement();
                        }

                        if (camera.PtzSettings.IsPtzHomeSupported)
                        {
                            writer.WriteStartElement("IsPtzHomeSupported");
                            writer.WriteValue(camera.PtzSettings.IsPtzHomeSupported);
                            writer.WriteEndElement();
                        }

                        if (camera.PtzSettings.IsPtzDiagonalSupported)
                        {
                            writer.WriteStartElement("IsPtzDiagonalSupported");
                            writer.WriteValue(camera.PtzSettings.IsPtzDiagonalSupported);
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    // IpixSettings
                    if (camera.IpixSettings != null)
                    {
                        // The Ipix block mirrors ReadCameraIpixSettings. IpixEnabled and
                        // CeilingMounted appear only when true, Hemisphere and Homeposition only
                        // when non-null, and all doubles are in invariant form.
                        writer.WriteStartElement("IpixSettings");
                        if (camera.IpixSettings.IpixEnabled)
                        {
                            writer.WriteStartElement("IpixEnabled");
                            writer.WriteValue(camera.IpixSettings.IpixEnabled);
                            writer.WriteEndElement();
                        }

                        // Hemisphere
                        if (camera.IpixSettings.Hemisphere != null)
                        {
                            writer.WriteStartElement("Hemisphere");
                            writer.WriteStartElement("RadiusX");
                            writer.WriteValue(camera.IpixSettings.Hemisphere.RadiusX.ToString(CultureInfo.InvariantCulture));
                            writer.WriteEndElement();

                            writer.WriteStartElement("RadiusY");
                            writer.WriteValue(camera.IpixSettings.Hemisphere.RadiusY.ToString(CultureInfo.InvariantCulture));
                            writer.WriteEndElement();

                            writer.WriteStartElement("CenterX");
                            writer.WriteValue(camera.IpixSettings.Hemisphere.CenterX.ToString(CultureInfo.InvariantCulture));
                            writer.WriteEndElement();

                            writer.WriteStartElement("CenterY");
                            writer.WriteValue(camera.IpixSettings.Hemisphere.CenterY.ToString(CultureInfo.InvariantCulture));
                            writer.WriteEndElement();

                            writer.WriteEndElement();
                        }

                        if (camera.IpixSettings.Homeposition != null)
                        {
                            // Homeposition uses the same Pan, Tilt and Zoom layout as a preset
                            // Position. That shared layout lets ReadPositionInfo read both, given
                            // the end tag to stop on.
                            writer.WriteStartElement("Homeposition");
                            writer.WriteStartElement("Pan");
                            writer.WriteValue(camera.IpixSettings.Homeposition.Pan.ToString(CultureInfo.InvariantCulture));
                            writer.WriteEndElement();

                            writer.WriteStartElement("Tilt");
                            writer.WriteValue(camera.IpixSettings.Homeposition.Tilt.ToString(CultureInfo.InvariantCulture));
                            writer.WriteEndElement();

                            writer.WriteStartElement("Zoom");
                            writer.WriteValue(camera.IpixSettings.Homeposition.Zoom.ToString(CultureInfo.InvariantCulture));
                            writer.WriteEndElement();

                            writer.WriteEndElement();
                        }

                        if (camera.IpixSettings.CeilingMounted)
                        {
                            writer.WriteStartElement("CeilingMounted");
                            writer.WriteValue(camera.IpixSettings.CeilingMounted);
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    // PanoramicLensSettings
                    if (camera.PanoramicLensSettings != null)
                    {
                        // Once the lens settings exist, PanoramicLensType and CameraMount are
                        // always written. ReadCameraPanoramicLensSettings reads both back as
                        // strings.
                        writer.WriteStartElement("PanoramicLensSettings");
                        if (camera.PanoramicLensSettings.PanoramicLensEnabled)
                        {
                            writer.WriteStartElement("PanoramicLensEnabled");
                            writer.WriteValue(camera.PanoramicLensSettings.PanoramicLensEnabled);
                            writer.WriteEndElement();
                        }
                        writer.WriteStartElement("PanoramicLensType");
                        writer.WriteValue(camera.PanoramicLensSettings.PanoramicLensType);
                        writer.WriteEndElement();

                        writer.WriteStartElement("CameraMount");
                        writer.WriteValue(camera.PanoramicLensSettings.CameraMount);
                        writer.WriteEndElement();

                        // ImmerVision
                        if (camera.PanoramicLensSettings.ImmerVision != null)
                        {
                            // The four ImmerVision values are written whenever ImmerVision is set.
                            // ReadPanoramicLensImmerVisionInfo handles each of them by name when
                            // loading.
                            writer.WriteStartElement("ImmerVision");
                            writer.WriteStartElement("LensProfileName");
                            writer.WriteValue(camera.PanoramicLensSettings.ImmerVision.LensProfileName);
                            writer.WriteEndElement();

                            writer.WriteStartElement("LensProfileData");
                            writer.WriteValue(camera.PanoramicLensSettings.ImmerVision.LensProfileData);
                            writer.WriteEndElement();

                            writer.WriteStartElement("LensProfileRpl");
                            writer.WriteValue(camera.PanoramicLensSettings.ImmerVision.LensProfileRpl);
                            writer.WriteEndElement();

                            writer.WriteStartElement("LensProfileFieldOfView");
                            writer.WriteValue(camera.PanoramicLensSettings.ImmerVision.LensProfileFieldOfView);
                            writer.WriteEndElement();

                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    // MulticastEnabled is left out when false, like the other optional booleans.
                    if (camera.MulticastEnabled)
                    {
                        writer.WriteStartElement("MulticastEnabled");
                        writer.WriteValue(camera.MulticastEnabled);
                        writer.WriteEndElement();
                    }

                    // Closes the CameraInfo or OfflineCameraInfo element opened for this camera.
                    writer.WriteEndElement();
                }
            }
        }

        private static void AddMicrophones(Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recorderInfo, XmlWriter writer)
        {
            // Has the same shape as AddCameras. The runtime type picks MicrophoneInfo or
            // OfflineMicrophoneInfo, the offline form starts with SourceId, and a null list leaves
            // Microphones empty. GetSequences has no element of its own for microphones;
            // ReadMicrophoneSecurity copies it from Browse.
            if (recorderInfo.Microphones != null)
            {
                foreach (Shared.ServerAPI.Interface.ServerAPI.IMicrophoneInfo microphone in recorderInfo.Microphones)
                {
                    OfflineMicrophoneInfo offlineMicrophoneInfo = microphone as OfflineMicrophoneInfo;

                    if (offlineMicrophoneInfo != null)
                    {
                        writer.WriteStartElement("OfflineMicrophoneInfo");

                        writer.WriteStartElement("SourceId");
                        writer.WriteValue(offlineMicrophoneInfo.SourceId.ToString());
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteStartElement("MicrophoneInfo");
                    }

                    writer.WriteStartElement("DeviceId");
                    writer.WriteValue(microphone.DeviceId.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("Name");
                    writer.WriteValue(microphone.Name);
                    writer.WriteEndElement();

                    writer.WriteStartElement("DeviceIndex");
                    writer.WriteValue(microphone.DeviceIndex);
                    writer.WriteEndElement();

                    if (!string.IsNullOrEmpty(microphone.Description))
                    {
                        writer.WriteStartElement("Description");
                        writer.WriteValue(microphone.Description);
                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(microphone.Shortcut))
                    {
                        writer.WriteStartElement("Shortcut");
                        writer.WriteValue(microphone.Shortcut);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("RecorderId");
                    writer.WriteValue(microphone.RecorderId.ToString());
                    writer.WriteEndElement();

                    // MicrophoneSecurity
                    if (microphone.MicrophoneSecurity != null)
                    {
                        // The MicrophoneSecurity element is left out entirely when null, so the
                        // loaded microphone keeps whatever a new MicrophoneInfo holds for it.
                        // Inside the element, each permission appears only when true.
                        writer.WriteStartElement("MicrophoneSecurity");
                        if (microphone.MicrophoneSecurity.BookmarkAdd)
                        {
                            writer.WriteStartElement("BookmarkAdd");
                            writer.WriteValue(microphone.MicrophoneSecurity.BookmarkAdd);
                            writer.WriteEndElement();
                        }

                        if (microphone.MicrophoneSecurity.BookmarkDelete)
                        {
                            writer.WriteStartElement("BookmarkDelete");
                            writer.WriteValue(microphone.MicrophoneSecurity.BookmarkDelete);
                            writer.WriteEndElement();
                        }

                        if (microphone.MicrophoneSecurity.BookmarkEdit)
                        {
                            writer.WriteStartElement("BookmarkEdit");
                            writer.WriteValue(microphone.MicrophoneSecurity.BookmarkEdit);
                            writer.WriteEndElement();
                        }

                        if (microphone.MicrophoneSecurity.BookmarkView)
                        {
                            writer.WriteStartElement("BookmarkView");
                            writer.WriteValue(microphone.MicrophoneSecurity.BookmarkView);
                            writer.WriteEndElement();
                        }

                        if (microphone.MicrophoneSecurity.Browse)
                        {
                            writer.WriteStartElement("Browse");
                            writer.WriteValue(microphone.MicrophoneSecurity.Browse);
                            writer.WriteEndElement();
                        }

                        if (microphone.MicrophoneSecurity.ExportDatabase)
                        {
                            writer.WriteStartElement("ExportDatabase");
                            writer.WriteValue(microphone.MicrophoneSecurity.ExportDatabase);
                            writer.WriteEndElement();
                        }

                        if (microphone.MicrophoneSecurity.Live)
                        {
                            writer.WriteStartElement("Live");
                            writer.WriteValue(microphone.MicrophoneSecurity.Live);
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    // MulticastEnabled is written only when true.
                    if (microphone.MulticastEnabled)
                    {
                        writer.WriteStartElement("MulticastEnabled");
                        writer.WriteValue(microphone.MulticastEnabled);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
            }
        }

        private static void AddSpeakers(Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recorderInfo, XmlWriter writer)
        {
            // Mirrors AddMicrophones for speakers, with an extra Speak permission inside
            // SpeakerSecurity and the offline form again starting with SourceId.
            if (recorderInfo.Speakers != null)
            {
                foreach (Shared.ServerAPI.Interface.ServerAPI.ISpeakerInfo speaker in recorderInfo.Speakers)
                {
                    OfflineSpeakerInfo offlineSpeakerInfo = speaker as OfflineSpeakerInfo;

                    if (offlineSpeakerInfo != null)
                    {
                        writer.WriteStartElement("OfflineSpeakerInfo");

                        writer.WriteStartElement("SourceId");
                        writer.WriteValue(offlineSpeakerInfo.SourceId.ToString());
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteStartElement("SpeakerInfo");
                    }

                    writer.WriteStartElement("DeviceId");
                    writer.WriteValue(speaker.DeviceId.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("Name");
                    writer.WriteValue(speaker.Name);
                    writer.WriteEndElement();

                    writer.WriteStartElement("DeviceIndex");
                    writer.WriteValue(speaker.DeviceIndex);
                    writer.WriteEndElement();

                    if (!string.IsNullOrEmpty(speaker.Description))
                    {
                        writer.WriteStartElement("Description");
                        writer.WriteValue(speaker.Description);
                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(speaker.Shortcut))
                    {
                        writer.WriteStartElement("Shortcut");
                        writer.WriteValue(speaker.Shortcut);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("RecorderId");
                    writer.WriteValue(speaker.RecorderId.ToString());
                    writer.WriteEndElement();

                    // SpeakerSecurity
                    if (speaker.SpeakerSecurity != null)
                    {
                        // SpeakerSecurity is left out when null. Its permissions are conditional,
                        // except ExportDatabase below.
                        writer.WriteStartElement("SpeakerSecurity");
                        if (speaker.SpeakerSecurity.BookmarkAdd)
                        {
                            writer.WriteStartElement("BookmarkAdd");
                            writer.WriteValue(speaker.SpeakerSecurity.BookmarkAdd);
                            writer.WriteEndElement();
                        }

                        if (speaker.SpeakerSecurity.BookmarkDelete)
                        {
                            writer.WriteStartElement("BookmarkDelete");
                            writer.WriteValue(speaker.SpeakerSecurity.BookmarkDelete);
                            writer.WriteEndElement();
                        }

                        if (speaker.SpeakerSecurity.BookmarkEdit)
                        {
                            writer.WriteStartElement("BookmarkEdit");
                            writer.WriteValue(speaker.SpeakerSecurity.BookmarkEdit);
                            writer.WriteEndElement();
                        }

                        if (speaker.SpeakerSecurity.BookmarkView)
                        {
                            writer.WriteStartElement("BookmarkView");
                            writer.WriteValue(speaker.SpeakerSecurity.BookmarkView);
                            writer.WriteEndElement();
                        }

                        if (speaker.SpeakerSecurity.Browse)
                        {
                            writer.WriteStartElement("Browse");
                            writer.WriteValue(speaker.SpeakerSecurity.Browse);
                            writer.WriteEndElement();
                        }

                        if (speaker.SpeakerSecurity.Live)
                        {
                            writer.WriteStartElement("Live");
                            writer.WriteValue(speaker.SpeakerSecurity.Live);
                            writer.WriteEndElement();
                        }

                        if (speaker.SpeakerSecurity.Speak)
                        {
                            writer.WriteStartElement("Speak");
                            writer.WriteValue(speaker.SpeakerSecurity.Speak);
                            writer.WriteEndElement();
                        }

                        // ExportDatabase is written for every speaker, true or false, so files
                        // from this writer always state it. ReadSpeakerSecurity presets the flag
                        // to true, which only matters for files that lack the element.
                        writer.WriteStartElement("ExportDatabase");
                        writer.WriteValue(speaker.SpeakerSecurity.ExportDatabase);
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }

                    if (speaker.MulticastEnabled)
                    {
                        writer.WriteStartElement("MulticastEnabled");
                        writer.WriteValue(speaker.MulticastEnabled);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
            }
        }

        private static void AddMetadataDevices(Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recorderInfo, XmlWriter writer)
        {
            // Writes each metadata device the way the other device writers do, plus a
            // MetadataTypes list when the array has at least one entry. A null or empty array
            // writes no MetadataTypes element at all.
            if (recorderInfo.MetadataDevices != null)
            {
                foreach (Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo metadataDevice in recorderInfo.MetadataDevices)
                {
                    OfflineMetadataDeviceInfo offlineMetadataDeviceInfo = metadataDevice as OfflineMetadataDeviceInfo;

                    if (offlineMetadataDeviceInfo != null)
                    {
                        writer.WriteStartElement("OfflineMetadataDeviceInfo");

                        writer.WriteStartElement("SourceId");
                        writer.WriteValue(offlineMetadataDeviceInfo.SourceId.ToString());
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteStartElement("MetadataDeviceInfo");
                    }

                    writer.WriteStartElement("DeviceId");
                    writer.WriteValue(metadataDevice.DeviceId.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("Name");
                    writer.WriteValue(metadataDevice.Name);
                    writer.WriteEndElement();

                    writer.WriteStartElement("DeviceIndex");
                    writer.WriteValue(metadataDevice.DeviceIndex);
                    writer.WriteEndElement();

                    if (!string.IsNullOrEmpty(metadataDevice.Description))
                    {
                        writer.WriteStartElement("Description");
                        writer.WriteValue(metadataDevice.Description);
                        writer.WriteEndElement();
                    }

                    if (!string.IsNullOrEmpty(metadataDevice.Shortcut))
                    {
                        writer.WriteStartElement("Shortcut");
                        writer.WriteValue(metadataDevice.Shortcut);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("RecorderId");
                    writer.WriteValue(metadataDevice.RecorderId.ToString());
                    writer.WriteEndElement();

                    // MetadataDeviceSecurity
                    if (metadataDevice.MetadataDeviceSecurity != null)
                    {
                        // Browse, Live and GetSequences appear only when true, but ExportDatabase
                        // is always written. GetSequences is explicit here, unlike for microphones
                        // and speakers, where the reader copies it from Browse.
                        writer.WriteStartElement("MetadataDeviceSecurity");
                        if (metadataDevice.MetadataDeviceSecurity.Browse)
                        {
                            writer.WriteStartElement("Browse");
                            writer.WriteValue(metadataDevice.MetadataDeviceSecurity.Browse);
                            writer.WriteEndElement();
                        }

                        if (metadataDevice.MetadataDeviceSecurity.Live)
                        {
                            writer.WriteStartElement("Live");
                            writer.WriteValue(metadataDevice.MetadataDeviceSecurity.Live);
                            writer.WriteEndElement();
                        }

                        if (metadataDevice.MetadataDeviceSecurity.GetSequences)
                        {
                            writer.WriteStartElement("GetSequences");
                            writer.WriteValue(metadataDevice.MetadataDeviceSecurity.GetSequences);
                            writer.WriteEndElement();
                        }

                        writer.WriteStartElement("ExportDatabase");
                        writer.WriteValue(metadataDevice.MetadataDeviceSecurity.ExportDatabase);
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }

                    if (metadataDevice.MulticastEnabled)
                    {
                        writer.WriteStartElement("MulticastEnabled");
                        writer.WriteValue(metadataDevice.MulticastEnabled);
                        writer.WriteEndElement();
                    }

                    // The Length test means an empty type array produces no element, and the
                    // loaded device then keeps whatever a new MetadataDeviceInfo holds for
                    // MetadataTypes.
                    if (metadataDevice.MetadataTypes != null && metadataDevice.MetadataTypes.Length > 0)
                    {
                        writer.WriteStartElement("MetadataTypes");
                        foreach (Shared.ServerAPI.Interface.ServerAPI.IMetadataTypeInfo metadataTypeInfo in metadataDevice.MetadataTypes)
                        {
                            writer.WriteStartElement("MetadataTypeInfo");

                            // WriteElementString writes each field as plain text. Id and DisplayId
                            // are GUID strings and ValidTime is invariant digits, matching the
                            // Guid.Parse and invariant int.Parse calls in ReadMetadataTypeInfo.
                            writer.WriteElementString("Id", metadataTypeInfo.Id.ToString());
                            writer.WriteElementString("Name", metadataTypeInfo.Name);
                            writer.WriteElementString("DisplayId", metadataTypeInfo.DisplayId.ToString());
                            writer.WriteElementString("DisplayName", metadataTypeInfo.DisplayName);
                            writer.WriteElementString("ValidTime", metadataTypeInfo.ValidTime.ToString(CultureInfo.InvariantCulture));
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
            }
        }

        private static void AddLicenses(XmlWriter writer, Shared.ServerAPI.Interface.ServerAPI.ILicenseInfo[] licenses)
        {
            // Each license's Data is written with WriteRaw, which does no escaping, so Data must
            // already be well-formed XML. ReadLicenseInfo captures the whole pluginconfiguration
            // element with ReadOuterXml, so a license loaded from a file writes back as that same
            // element.
            if (licenses != null)
            {
                foreach (Shared.ServerAPI.Interface.ServerAPI.ILicenseInfo licenseInfo in licenses)
                {
                    writer.WriteRaw(licenseInfo.Data);
                }
            }
        }

        private static void AddDeviceMapping(XmlWriter writer, Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo[] deviceMappings)
        {
            // Each mapping becomes a DeviceMappingInfo element holding two GUIDs, DeviceA and
            // DeviceB, which ReadDeviceMappingInfo parses back with Guid.Parse.
            if (deviceMappings != null)
            {
                foreach (Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo deviceMappingInfo in deviceMappings)
                {
                    writer.WriteStartElement("DeviceMappingInfo");
                    writer.WriteStartElement("DeviceA");
                    writer.WriteValue(deviceMappingInfo.DeviceA.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("DeviceB");
                    writer.WriteValue(deviceMappingInfo.DeviceB.ToString());
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
        }

        private static void AddCameraGroups(XmlWriter writer, Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo[] cameraGroups)
        {
            // Recursive. Each kept group writes its subgroups through this same method inside a
            // CameraGroups element, then its camera ids as guid elements inside Cameras. Pruning
            // runs at every level, so the nesting depth of the output equals that of the kept
            // groups.
            if (cameraGroups != null)
            {
                foreach (Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo cameraGroupInfo in cameraGroups)
                {
                    // If no camera, and no camera groups, no need to write it in the project file. Because if so, the camera group won't be displayed in exported project sequence CameraGroupExplorer.
                    if ((cameraGroupInfo.CameraGroups == null || cameraGroupInfo.CameraGroups.Length == 0) && cameraGroupInfo.Cameras.Length == 0)
                    {
                        // Because the test short-circuits, Cameras is read only when the group has
                        // no subgroups, so Cameras may be null only on groups that do have
                        // subgroups. Example: group A with no cameras holds subgroup B, which has
                        // no cameras and no subgroups. A is written with empty CameraGroups and
                        // Cameras elements and B is dropped; on load A gets null CameraGroups and
                        // an empty Cameras array.
                        continue;
                    }

                    writer.WriteStartElement("CameraGroupInfo");

                    writer.WriteStartElement("GroupId");
                    writer.WriteValue(cameraGroupInfo.GroupId.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("Name");
                    writer.WriteValue(cameraGroupInfo.Name);
                    writer.WriteEndElement();

                    if (!string.IsNullOrEmpty(cameraGroupInfo.Description))
                    {
                        writer.WriteStartElement("Description");
                        writer.WriteValue(cameraGroupInfo.Description);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("CameraGroups");
                    // The wrapper is always opened, so a group whose subgroups are all pruned, or
                    // which has none, gets an empty <CameraGroups/>. ReadCameraGroups returns null
                    // for that element.
                    AddCameraGroups(writer, cameraGroupInfo.CameraGroups);
                    writer.WriteEndElement();

                    writer.WriteStartElement("Cameras");
                    // Cameras is null-checked here because a group kept for its subgroups may have
                    // no camera array, as the pruning test allows.
                    if (cameraGroupInfo.Cameras != null)
                    {
                        foreach (Guid cameraId in cameraGroupInfo.Cameras)
                        {
                            writer.WriteStartElement("guid");
                            writer.WriteValue(cameraId.ToString());
                            writer.WriteEndElement();
                        }
                    }

                    // The first end tag closes Cameras and the second closes this CameraGroupInfo.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
        }

        private static void AddMicrophoneGroups(XmlWriter writer, Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo[] microphoneGroups)
        {
            // Uses the same pruning and recursion as AddCameraGroups. Here Microphones is read
            // both in the pruning test and in the loop below without a null check, so every kept
            // microphone group must have a non-null Microphones array.
            if (microphoneGroups != null)
            {
                foreach (Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo microphoneGroupInfo in microphoneGroups)
                {
                    // If no microphones, and no microphone groups, no need to write it in the project file.
                    if ((microphoneGroupInfo.MicrophoneGroups == null || microphoneGroupInfo.MicrophoneGroups.Length == 0) && microphoneGroupInfo.Microphones.Length == 0)
                    {
                        continue;
                    }

                    writer.WriteStartElement("MicrophoneGroupInfo");

                    writer.WriteStartElement("GroupId");
                    writer.WriteValue(microphoneGroupInfo.GroupId.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("Name");
                    writer.WriteValue(microphoneGroupInfo.Name);
                    writer.WriteEndElement();

                    if (!string.IsNullOrEmpty(microphoneGroupInfo.Description))
                    {
                        writer.WriteStartElement("Description");
                        writer.WriteValue(microphoneGroupInfo.Description);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("MicrophoneGroups");
                    AddMicrophoneGroups(writer, microphoneGroupInfo.MicrophoneGroups);
                    writer.WriteEndElement();

                    writer.WriteStartElement("Microphones");
                    // Each microphone id becomes a guid element, which ReadIds collects under the
                    // Microphones end tag.
                    foreach (Guid microphoneId in microphoneGroupInfo.Microphones)
                    {
                        writer.WriteStartElement("guid");
                        writer.WriteValue(microphoneId.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
        }

        private static void AddSpeakerGroups(XmlWriter writer, Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo[] speakerGroups)
        {
            // Uses the same pruning and recursion as AddMicrophoneGroups for speaker groups.
            // Speakers is enumerated without a null check, so each kept group must carry a
            // non-null array.
            if (speakerGroups != null)
            {
                foreach (Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo speakerGroupInfo in speakerGroups)
                {
                    // If no speakers, and no speaker groups, no need to write it in the project file.
                    if ((speakerGroupInfo.SpeakerGroups == null || speakerGroupInfo.SpeakerGroups.Length == 0) && speakerGroupInfo.Speakers.Length == 0)
                    {
                        continue;
                    }

                    writer.WriteStartElement("SpeakerGroupInfo");

                    writer.WriteStartElement("GroupId");
                    writer.WriteValue(speakerGroupInfo.GroupId.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("Name");
                    writer.WriteValue(speakerGroupInfo.Name);
                    writer.WriteEndElement();

                    if (!string.IsNullOrEmpty(speakerGroupInfo.Description))
                    {
                        writer.WriteStartElement("Description");
                        writer.WriteValue(speakerGroupInfo.Description);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("SpeakerGroups");
                    AddSpeakerGroups(writer, speakerGroupInfo.SpeakerGroups);
                    writer.WriteEndElement();

                    writer.WriteStartElement("Speakers");
                    foreach (Guid speakerId in speakerGroupInfo.Speakers)
                    {
                        writer.WriteStartElement("guid");
                        writer.WriteValue(speakerId.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
        }

        private static void AddMetadataDeviceGroups(XmlWriter writer, Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo[] metadataDeviceGroups)
        {
            // Uses the same pruning and recursion for metadata device groups. MetadataDevices must
            // be non-null on every group that is kept.
            if (metadataDeviceGroups != null)
            {
                foreach (Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo metadataDeviceGroupInfo in metadataDeviceGroups)
                {
                    // If no metadataDevices, and no metadataDevice groups, no need to write it in the project file.
                    if ((metadataDeviceGroupInfo.MetadataDeviceGroups == null || metadataDeviceGroupInfo.MetadataDeviceGroups.Length == 0) && metadataDeviceGroupInfo.MetadataDevices.Length == 0)
                    {
                        continue;
                    }

                    writer.WriteStartElement("MetadataDeviceGroupInfo");

                    writer.WriteStartElement("GroupId");
                    writer.WriteValue(metadataDeviceGroupInfo.GroupId.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("Name");
                    writer.WriteValue(metadataDeviceGroupInfo.Name);
                    writer.WriteEndElement();

                    if (!string.IsNullOrEmpty(metadataDeviceGroupInfo.Description))
                    {
                        writer.WriteStartElement("Description");
                        writer.WriteValue(metadataDeviceGroupInfo.Description);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("MetadataDeviceGroups");
                    AddMetadataDeviceGroups(writer, metadataDeviceGroupInfo.MetadataDeviceGroups);
                    writer.WriteEndElement();

                    writer.WriteStartElement("MetadataDevices");
                    foreach (Guid metadataDeviceId in metadataDeviceGroupInfo.MetadataDevices)
                    {
                        writer.WriteStartElement("guid");
                        writer.WriteValue(metadataDeviceId.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
        }

        private static void AddFeatureFlags(XmlWriter writer)
        {
            // Builds the feature list in a separate XmlDocument and copies its markup into the
            // writer, so Features lands inside whatever element is open, here ExportLicenseInfo.
            // The Features root is attached to the document only inside
            // AddSearchCategoryFeatureFlag; without that call, OuterXml would be an empty string
            // and nothing would be written.
            XmlDocument doc = new XmlDocument();

            XmlElement featuresElem = doc.CreateElement("Features");

            AddSearchCategoryFeatureFlag(doc, featuresElem);

            // WriteRaw copies the markup as is, without escaping or well-formedness checks, so it
            // becomes the child content of ExportLicenseInfo.
            writer.WriteRaw(doc.OuterXml);
        }

        private static void AddSearchCategoryFeatureFlag(XmlDocument doc, XmlElement featuresElem)
        {
            // Reads the search agent plugins from the platform's environment manager. The cast
            // requires the running EnvironmentManager instance to be an SCEnvironmentManager, and
            // throws InvalidCastException otherwise.
            List<VideoOS.Platform.Search.SearchAgentPlugin> agentPlugins = ((SCEnvironmentManager)VideoOS.Platform.EnvironmentManager.Instance).AllSearchAgentPlugins;

            XmlElement featureElem = doc.CreateElement("Feature");
            XmlAttribute attrib = doc.CreateAttribute("Name");
            attrib.Value = "SearchCategories";
            featureElem.Attributes.Append(attrib);
            XmlElement paramsElem = doc.CreateElement("Parameters");

            // The resulting shape is Features, holding one Feature with Name SearchCategories,
            // holding Parameters, holding one Parameter element with an id attribute for each
            // plugin. ReadExportLicenseInfo walks this shape.
            doc.AppendChild(featuresElem);
            featuresElem.AppendChild(featureElem);
            featureElem.AppendChild(paramsElem);

            foreach (var agentPlugin in agentPlugins)
            {
                XmlElement paramElem = doc.CreateElement("Parameter");
                attrib = doc.CreateAttribute("id");
                // The D format gives the 36-character hyphenated GUID that Guid.Parse in
                // ReadExportLicenseInfo accepts. With no plugins, the Parameters element stays
                // empty.
                attrib.Value = agentPlugin.Id.ToString("D", CultureInfo.InvariantCulture);
                paramElem.Attributes.Append(attrib);
                paramsElem.AppendChild(paramElem);
            }
        }

        private static RecorderInfo[] ReadRecorders(XmlReader reader, string dataDirectory)
        {
            // Collects recorders from a subtree rooted at Recorders. ReadRecorderInfo is handed
            // this same reader, not a further subtree, and returns with it on that recorder's end
            // tag; this loop then reads on to the next sibling.
            List<RecorderInfo> result = new List<RecorderInfo>();

            do
            {
                // A subtree reader starts with NodeType None, so the first pass of the do-while
                // matches nothing, and Read then moves onto the Recorders element itself. The same
                // opening pass occurs in every reader below that receives a ReadSubtree result.
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "OfflineRecorderInfo":
                            case "RecorderInfo":
                                // A null from ReadRecorderInfo means the stream ended inside the
                                // recorder, and such an entry is left out of the array.
                                RecorderInfo recorderInfo = ReadRecorderInfo(reader, dataDirectory);
                                if (recorderInfo != null)
                                {
                                    result.Add(recorderInfo);
                                }
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("Recorders"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            // Reached when the subtree ends without a Recorders end tag, which is what an empty
            // <Recorders/> element produces, since the reader reports no separate end node for it.
            // The caller then gets null, not an empty array.
            return null;
        }

        private static RecorderInfo ReadRecorderInfo(XmlReader reader, string dataDirectory)
        {
            RecorderInfo result;

            // Chooses the class from the element the reader sits on. RecorderInfo gives a plain
            // RecorderInfo; the only other name ReadRecorders passes, OfflineRecorderInfo, gives
            // an OfflineRecorderInfo.
            if (reader.Name.Equals("RecorderInfo"))
            {
                result = new RecorderInfo();
            }
            else
            {
                result = new OfflineRecorderInfo();
            }

            // The first pass sees the recorder's own start element, which matches no case. The
            // loop ends on either recorder end tag.
            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "RecorderId":
                                string recorderid = reader.ReadString();
                                result.RecorderId = Guid.Parse(recorderid);
                                break;
                            case "Name":
                                result.Name = reader.ReadString();
                                break;
                            case "Description":
                                result.Description = reader.ReadString();
                                break;
                            case "HostName":
                                result.HostName = reader.ReadString();
                                break;
                            case "WebServerUri":
                                result.WebServerUri = reader.ReadString();
                                break;
                            case "TimeZoneName":
                                result.TimeZoneName = reader.ReadString();
                                break;
                            case "DefaultRecordingTimeSeconds":
                                // Invariant int.Parse matches the writer's WriteValue(int). An
                                // empty or non-numeric value throws, and nothing here catches it.
                                result.DefaultRecordingTimeSeconds = int.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                            case "XmlEncoding":
                                result.XmlEncoding = reader.ReadString();
                                break;
                            case "LastModified":
                                // Utc mode mirrors the writer, so the Z-marked string loads as a
                                // UTC DateTime.
                                result.LastModified = XmlConvert.ToDateTime(reader.ReadString(), XmlDateTimeSerializationMode.Utc);
                                break;
                            case "Cameras":
                                result.Cameras = ReadCameras(reader.ReadSubtree());
                                break;
                            case "Microphones":
                                result.Microphones = ReadMicrophones(reader.ReadSubtree());
                                break;
                            case "Speakers":
                                result.Speakers = ReadSpeakers(reader.ReadSubtree());
                                break;
                            case "MetadataDevices":
                                result.MetadataDevices = ReadMetadataDevices(reader.ReadSubtree());
                                break;
                            case "Inputs":
                                // Skip steps over the whole Inputs or Outputs element, so its
                                // content is never parsed.
                                reader.Skip();
                                break;
                            case "Outputs":
                                reader.Skip();
                                break;
                            case "OfflineSources":
                                // OfflineSources is parsed only for an OfflineRecorderInfo. For a
                                // plain RecorderInfo, its content is not turned into sources.
                                OfflineRecorderInfo offlineRecorderInfo = result as OfflineRecorderInfo;
                                if (offlineRecorderInfo != null)
                                {
                                    offlineRecorderInfo.OfflineSources = ReadOfflineSources(reader.ReadSubtree(), dataDirectory);
                                }
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("RecorderInfo") || reader.Name.Equals("OfflineRecorderInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            // Null when the stream runs out before the recorder's end tag; ReadRecorders drops
            // such results.
            return null;
        }

        private static CameraInfo[] ReadCameras(XmlReader reader)
        {
            // Unlike ReadRecorders, this returns the cameras collected so far, possibly none, even
            // when no Cameras end tag appears. An empty <Cameras/> therefore loads as an empty
            // array.
            List<CameraInfo> result = new List<CameraInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "OfflineCameraInfo":
                            case "CameraInfo":
                                // ReadCameraInfo shares this reader and returns on the camera's
                                // end tag, so the next Read reaches the following camera.
                                CameraInfo cameraInfo = ReadCameraInfo(reader);
                                if (cameraInfo != null)
                                {
                                    result.Add(cameraInfo);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("Cameras"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            // Reached for an empty Cameras element or a stream cut short; either way the result is
            // an array, never null.
            return result.ToArray();
        }

        private static MicrophoneInfo[] ReadMicrophones(XmlReader reader)
        {
            // Mirrors ReadCameras for microphones, including the empty-array result for an empty
            // <Microphones/>.
            List<MicrophoneInfo> result = new List<MicrophoneInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "OfflineMicrophoneInfo":
                            case "MicrophoneInfo":
                                MicrophoneInfo microphoneInfo = ReadMicrophoneInfo(reader);
                                if (microphoneInfo != null)
                                {
                                    result.Add(microphoneInfo);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("Microphones"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return result.ToArray();
        }

        private static SpeakerInfo[] ReadSpeakers(XmlReader reader)
        {
            // Mirrors ReadCameras for speakers. Both element names lead to ReadSpeakerInfo, which
            // picks the class.
            List<SpeakerInfo> result = new List<SpeakerInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "SpeakerInfo":
                            case "OfflineSpeakerInfo":
                                SpeakerInfo speakerInfo = ReadSpeakerInfo(reader);
                                if (speakerInfo != null)
                                {
                                    result.Add(speakerInfo);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("Speakers"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return result.ToArray();
        }

        private static MetadataDeviceInfo[] ReadMetadataDevices(XmlReader reader)
        {
            // Mirrors ReadCameras for metadata devices, with an empty array for an empty wrapper.
            List<MetadataDeviceInfo> result = new List<MetadataDeviceInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            // Three element names are accepted. ReadMetadataDeviceInfo builds a
                            // plain MetadataDeviceInfo only for MetadataDeviceInfo, and an
                            // OfflineMetadataDeviceInfo for the other two.
                            case "MetadataInfo":
                            case "MetadataDeviceInfo":
                            case "OfflineMetadataDeviceInfo":
                                MetadataDeviceInfo metadataDeviceInfo = ReadMetadataDeviceInfo(reader);
                                if (metadataDeviceInfo != null)
                                {
                                    result.Add(metadataDeviceInfo);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("MetadataDevices"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return result.ToArray();
        }

        private static OfflineSourceInfo[] ReadOfflineSources(XmlReader reader, string dataDirectory)
        {
            // Collects the sources of one offline recorder, dropping any null result from
            // ReadOfflineSourceInfo. An empty wrapper gives an empty array.
            List<OfflineSourceInfo> result = new List<OfflineSourceInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "OfflineSourceInfo":
                                OfflineSourceInfo offlineSourceInfo = ReadOfflineSourceInfo(reader, dataDirectory);
                                if (offlineSourceInfo != null)
                                {
                                    result.Add(offlineSourceInfo);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("OfflineSources"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return result.ToArray();
        }

        internal static ExportLicenseInfo ReadExportLicenseInfo(string projectFileName)
        {
            // Loads the export license features straight from the project file on disk rather than
            // from a reader, so it does not depend on ConvertXmlToConfigurationInfo having run. A
            // missing file, unreadable XML or a malformed parameter id all end in an empty
            // ExportLicenseInfo, because every exception is caught and dropped.
            try
            {
                if (File.Exists(projectFileName))
                {
                    ExportLicenseInfo licenseInfo = new ExportLicenseInfo();

                    System.Xml.XPath.XPathDocument doc;
                    // DTD content is ignored, and with a null resolver no external entities or
                    // documents are fetched while parsing.
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                    // The reader is disposed as soon as the XPathDocument has loaded the whole
                    // file into memory. The navigator below works only on that in-memory copy.
                    using (XmlReader projectReader = XmlReader.Create(projectFileName, settings))
                    {
                        doc = new System.Xml.XPath.XPathDocument(projectReader);
                    }
                    System.Xml.XPath.XPathNavigator navigator = doc.CreateNavigator();
                    // The path follows the writer's layout, with ExportLicenseInfo nested under
                    // ApplicationAccess. Each matching Features element yields at most one
                    // feature.
                    System.Xml.XPath.XPathNodeIterator featuresIt = navigator.Select("//SystemInformation/ApplicationAccess/ExportLicenseInfo/Features");
                    while (featuresIt.MoveNext())
                    {
                        // SelectSingleNode returns only the first Feature child, so further
                        // Feature siblings under the same Features element are not read.
                        System.Xml.XPath.XPathNavigator featureNode = featuresIt.Current.SelectSingleNode("Feature");
                        if (featureNode != null)
                        {
                            // XPathNavigator.GetAttribute returns an empty string when the
                            // attribute is missing, so a Feature without a Name still produces a
                            // feature, with an empty name.
                            string featureName = featureNode.GetAttribute("Name", String.Empty);
                            ExportLicenseFeature feature = new ExportLicenseFeature(featureName);

                            // A path beginning with // is evaluated from the document root, so
                            // this iterator returns every Parameter element in the file. With the
                            // single SearchCategories feature the writer produces, those are
                            // exactly that feature's parameters.
                            System.Xml.XPath.XPathNodeIterator paramsIt = featureNode.Select("//Parameter");

                            while (paramsIt.MoveNext())
                            {
                                System.Xml.XPath.XPathNavigator paramsNode = paramsIt.Current;
                                if (paramsNode != null)
                                {
                                    string paramId = paramsNode.GetAttribute("id", String.Empty);
                                    // A missing id attribute gives an empty string, and Guid.Parse
                                    // throws on it as on any malformed id. The catch below then
                                    // discards everything gathered so far.
                                    feature.Parameters.Add(new ExportLicenseParameter(Guid.Parse(paramId)));
                                }
                            }

                            licenseInfo.Features.Add(feature);
                        }
                    }

                    return licenseInfo;
                }
            }
            catch (Exception) {}

            // Also reached when the file does not exist, so callers always receive a non-null
            // object.
            return new ExportLicenseInfo();
        }

        private static ApplicationSecurityInfo ReadApplicationSecurityInfo(XmlReader reader)
        {
            // Takes only SmartClientSecurity from ApplicationAccess. The ExportLicenseInfo subtree
            // and its Features, Feature and Parameter elements are walked past node by node
            // without a match.
            ApplicationSecurityInfo result = new ApplicationSecurityInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "SmartClientSecurity":
                                result.SmartClientSecurity = ReadSmartClientSecurityInfo(reader.ReadSubtree());
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("ApplicationAccess"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            // Null only when the subtree ends without an ApplicationAccess end tag. The writer
            // never produces that, since it always nests SmartClientSecurity and ExportLicenseInfo
            // inside.
            return null;
        }

        private static SmartClientSecurityInfo ReadSmartClientSecurityInfo(XmlReader reader)
        {
            // Files from this writer contain only the flags that are true. A missing flag keeps
            // the value a new SmartClientSecurityInfo holds.
            SmartClientSecurityInfo result = new SmartClientSecurityInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "SmartClientLive":
                                // bool.Parse accepts true or false in any letter case and throws
                                // on anything else, including an empty element.
                                result.SmartClientLive = bool.Parse(reader.ReadString());
                                break;
                            case "SmartClientBrowse":
                                result.SmartClientBrowse = bool.Parse(reader.ReadString());
                                break;
                            case "SmartClientSetup":
                                result.SmartClientSetup = bool.Parse(reader.ReadString());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("SmartClientSecurity"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            // An empty <SmartClientSecurity/>, written when all three permissions are false, has
            // no end node. This method then returns null, and ApplicationAccess ends up with a
            // null SmartClientSecurity.
            return null;
        }

        private static LicenseInfo[] ReadLicenses(XmlReader reader)
        {
            // Collects the pluginconfiguration elements, spelled in lower case. The name
            // comparison is case-sensitive, so other spellings are ignored.
            List<LicenseInfo> result = new List<LicenseInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "pluginconfiguration":
                                LicenseInfo licenseInfo = ReadLicenseInfo(reader.ReadSubtree());
                                if (licenseInfo != null)
                                {
                                    result.Add(licenseInfo);
                                }
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("PluginConfigurations"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            // Null for an empty <PluginConfigurations/>, which the writer produces when there are
            // no licenses, so Licenses then loads as null.
            return null;
        }

        private static LicenseInfo ReadLicenseInfo(XmlReader reader)
        {
            // Receives a subtree rooted at one pluginconfiguration element. It returns as soon as
            // it reaches that element, keeping the element's id and its full outer markup,
            // attributes and children included.
            LicenseInfo result = new LicenseInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "pluginconfiguration":
                                var id = reader.GetAttribute("id");
                                // A missing id attribute gives null, and Guid.Parse(null) throws
                                // ArgumentNullException.
                                result.LicenseId = Guid.Parse(id);
                                // ReadOuterXml moves the reader past the element, so it has to
                                // come after GetAttribute, which needs the reader still on the
                                // start tag.
                                result.Data = reader.ReadOuterXml();
                                return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        private static DeviceMappingInfo[] ReadDeviceMappings(XmlReader reader)
        {
            // Collects DeviceMappingInfo entries; each one gets its own subtree, so its DeviceA
            // and DeviceB children cannot be mistaken for anything at this level. An empty wrapper
            // gives an empty array.
            List<DeviceMappingInfo> result = new List<DeviceMappingInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "DeviceMappingInfo":
                                DeviceMappingInfo deviceMappingInfo = ReadDeviceMappingInfo(reader.ReadSubtree());
                                if (deviceMappingInfo != null)
                                {
                                    result.Add(deviceMappingInfo);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("DeviceMappings"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return result.ToArray();
        }

        private static DeviceMappingInfo ReadDeviceMappingInfo(XmlReader reader)
        {
            // Both GUIDs are optional in the loop, and a missing one keeps the value of a new
            // DeviceMappingInfo. A malformed one makes Guid.Parse throw.
            DeviceMappingInfo result = new DeviceMappingInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "DeviceA":
                                string deviceA = reader.ReadString();
                                result.DeviceA = Guid.Parse(deviceA);
                                break;
                            case "DeviceB":
                                string deviceB = reader.ReadString();
                                result.DeviceB = Guid.Parse(deviceB);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("DeviceMappingInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        private static Guid[] ReadIds(XmlReader reader, string elementName)
        {
            // Collects every guid element under the section named by elementName, which is
            // Cameras, Microphones, Speakers or MetadataDevices, and stops on that section's end
            // tag. Example: a Cameras element with two guid children gives a two-element array. An
            // empty <Cameras/> gives an empty array, not null, through the final return.
            List<Guid> result = new List<Guid>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "guid":
                                string guid = reader.ReadString();
                                result.Add(Guid.Parse(guid));
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals(elementName))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return result.ToArray();
        }

        private static CameraGroupInfo[] ReadCameraGroups(XmlReader reader)
        {
            // Reads one level of camera groups. Each CameraGroupInfo gets its own subtree, so the
            // nested CameraGroups and CameraGroupInfo elements inside it are consumed by the
            // recursive calls and never seen at this level.
            List<CameraGroupInfo> result = new List<CameraGroupInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "CameraGroupInfo":
                                CameraGroupInfo cameraGroupInfo = ReadCameraGroupInfo(reader.ReadSubtree());
                                if (cameraGroupInfo != null)
                                {
                                    result.Add(cameraGroupInfo);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("CameraGroups"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            // Null for an empty <CameraGroups/>, the shape written for an empty top-level list and
            // for a group whose subgroups were all pruned.
            return null;
        }

        private static CameraGroupInfo ReadCameraGroupInfo(XmlReader reader)
        {
            // Fields may arrive in any order. Cameras is read through ReadIds and CameraGroups
            // through ReadCameraGroups; for empty elements these give an empty array and null
            // respectively.
            CameraGroupInfo result = new CameraGroupInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "GroupId":
                                string groupId = reader.ReadString();
                                result.GroupId = Guid.Parse(groupId);
                                break;
                            case "Name":
                                result.Name = reader.ReadString();
                                break;
                            case "Description":
                                result.Description = reader.ReadString();
                                break;
                            case "Cameras":
                                result.Cameras = ReadIds(reader.ReadSubtree(), "Cameras");
                                break;
                            case "CameraGroups":
                                result.CameraGroups = ReadCameraGroups(reader.ReadSubtree());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("CameraGroupInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        private static MicrophoneGroupInfo[] ReadMicrophoneGroups(XmlReader reader)
        {
            // Reads microphone groups with the same recursive scheme as ReadCameraGroups,
            // returning null for an empty wrapper.
            List<MicrophoneGroupInfo> result = new List<MicrophoneGroupInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "MicrophoneGroupInfo":
                                MicrophoneGroupInfo microphoneGroupInfo = ReadMicrophoneGroupInfo(reader.ReadSubtree());
                                if (microphoneGroupInfo != null)
                                {
                                    result.Add(microphoneGroupInfo);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("MicrophoneGroups"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        private static MicrophoneGroupInfo ReadMicrophoneGroupInfo(XmlReader reader)
        {
            // Mirrors ReadCameraGroupInfo. Microphone ids come from ReadIds and nested groups from
            // a recursive ReadMicrophoneGroups call.
            MicrophoneGroupInfo result = new MicrophoneGroupInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "GroupId":
                                string groupId = reader.ReadString();
                                result.GroupId = Guid.Parse(groupId);
                                break;
                            case "Name":
                                result.Name = reader.ReadString();
                                break;
                            case "Description":
                                result.Description = reader.ReadString();
                                break;
                            case "Microphones":
                                result.Microphones = ReadIds(reader.ReadSubtree(), "Microphones");
                                break;
                            case "MicrophoneGroups":
                                result.MicrophoneGroups = ReadMicrophoneGroups(reader.ReadSubtree());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("MicrophoneGroupInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        private static SpeakerGroupInfo[] ReadSpeakerGroups(XmlReader reader)
        {
            // Reads speaker groups with the same recursive scheme, returning null for an empty
            // wrapper.
            List<SpeakerGroupInfo> result = new List<SpeakerGroupInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "SpeakerGroupInfo":
                                SpeakerGroupInfo speakerGroupInfo = ReadSpeakerGroupInfo(reader.ReadSubtree());
                                if (speakerGroupInfo != null)
                                {
                                    result.Add(speakerGroupInfo);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("SpeakerGroups"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        private static SpeakerGroupInfo ReadSpeakerGroupInfo(XmlReader reader)
        {
            // Mirrors ReadCameraGroupInfo for speaker groups, using ReadIds for the Speakers list.
            SpeakerGroupInfo result = new SpeakerGroupInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "GroupId":
                                string groupId = reader.ReadString();
                                result.GroupId = Guid.Parse(groupId);
                                break;
                            case "Name":
                                result.Name = reader.ReadString();
                                break;
                            case "Description":
                                result.Description = reader.ReadString();
                                break;
                            case "Speakers":
                                result.Speakers = ReadIds(reader.ReadSubtree(), "Speakers");
                                break;
                            case "SpeakerGroups":
                                result.SpeakerGroups = ReadSpeakerGroups(reader.ReadSubtree());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("SpeakerGroupInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        private static MetadataDeviceGroupInfo[] ReadMetadataDeviceGroups(XmlReader reader)
        {
            // Reads metadata device groups with the same recursive scheme, returning null for an
            // empty wrapper.
            List<MetadataDeviceGroupInfo> result = new List<MetadataDeviceGroupInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "MetadataDeviceGroupInfo":
                                MetadataDeviceGroupInfo metadataDeviceGroupInfo = ReadMetadataDeviceGroupInfo(reader.ReadSubtree());
                                if (metadataDeviceGroupInfo != null)
                                {
                                    result.Add(metadataDeviceGroupInfo);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("MetadataDeviceGroups"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        private static MetadataDeviceGroupInfo ReadMetadataDeviceGroupInfo(XmlReader reader)
        {
            // Mirrors ReadCameraGroupInfo for metadata device groups, using ReadIds for the
            // MetadataDevices list.
            MetadataDeviceGroupInfo result = new MetadataDeviceGroupInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "GroupId":
                                string groupId = reader.ReadString();
                                result.GroupId = Guid.Parse(groupId);
                                break;
                            case "Name":
                                result.Name = reader.ReadString();
                                break;
                            case "Description":
                                result.Description = reader.ReadString();
                                break;
                            case "MetadataDevices":
                                result.MetadataDevices = ReadIds(reader.ReadSubtree(), "MetadataDevices");
                                break;
                            case "MetadataDeviceGroups":
                                result.MetadataDeviceGroups = ReadMetadataDeviceGroups(reader.ReadSubtree());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("MetadataDeviceGroupInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        private static CameraInfo ReadCameraInfo(XmlReader reader)
        {
            // Picks CameraInfo or OfflineCameraInfo from the element name and fills it from
            // children in any order. It shares the caller's reader. Nested settings blocks go
            // through subtrees, except CameraSecurity, which ReadCameraSecurity reads from this
            // reader up to its own end tag.
            CameraInfo result;

            if (reader.Name.Equals("CameraInfo"))
            {
                result = new CameraInfo();
            }
            else
            {
                result = new OfflineCameraInfo();
            }

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "DeviceId":
                                string deviceid = reader.ReadString();
                                result.DeviceId = Guid.Parse(deviceid);
                                break;
                            case "Name":
                                result.Name = reader.ReadString();
                                break;
                            case "RecorderId":
                                string recorderid = reader.ReadString();
                                Guid recorderGuid = Guid.Parse(recorderid);
                                result.RecorderId = recorderGuid;
                                break;
                            case "DeviceIndex":
                                result.DeviceIndex = int.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                            case "MaxFPS":
                                string maxFPS = reader.ReadString();
                                // The invariant culture matches the writer, so the stored 12.5
                                // parses as 12.5 whatever the local decimal separator is.
                                result.MaxFPS = double.Parse(maxFPS, CultureInfo.InvariantCulture);
                                break;
                            case "BrowsableStream":
                                result.BrowsableStream = bool.Parse(reader.ReadString());
                                break;
                            case "CameraSecurity":
                                // This reader itself, not a subtree, is passed on. When
                                // ReadCameraSecurity returns on </CameraSecurity>, this loop
                                // resumes from there.
                                result.CameraSecurity = ReadCameraSecurity(reader);
                                break;
                            case "IpixSettings":
                                result.IpixSettings = ReadCameraIpixSettings(reader.ReadSubtree());
                                break;
                            case "PanoramicLensSettings":
                                result.PanoramicLensSettings = ReadCameraPanoramicLensSettings(reader.ReadSubtree());
                                break;
                            case "PtzSettings":
                                result.PtzSettings = ReadCameraPtzSettings(reader.ReadSubtree());
                                break;
                            case "MulticastEnabled":
                                result.MulticastEnabled = bool.Parse(reader.ReadString());
                                break;
                            case "SourceId":
                                // SourceId is stored only on an OfflineCameraInfo. On a plain
                                // CameraInfo, ReadString is not called, so the element's text node
                                // is simply passed over by the loop.
                                OfflineCameraInfo offlineCameraInfo = result as OfflineCameraInfo;
                                if (offlineCameraInfo != null)
                                {
                                    string sourceId = reader.ReadString();
                                    Guid sourceIdGuid = Guid.Parse(sourceId);
                                    offlineCameraInfo.SourceId = sourceIdGuid;
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("CameraInfo") || reader.Name.Equals("OfflineCameraInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        internal static IpixInfo ReadCameraIpixSettings(XmlReader reader)
        {
            // Unlike the device and group readers, the settings readers return the object filled
            // so far, rather than null, when the input ends without their end tag. An empty
            // <IpixSettings/> therefore loads as a new IpixInfo.
            IpixInfo result = new IpixInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "IpixEnabled":
                                result.IpixEnabled = bool.Parse(reader.ReadString());
                                break;
                            case "CeilingMounted":
                                result.CeilingMounted = bool.Parse(reader.ReadString());
                                break;
                            case "Hemisphere":
                                result.Hemisphere = ReadIpixHemisphereInfo(reader.ReadSubtree());
                                break;
                            case "Homeposition":
                                // ReadPositionInfo is told which end tag to stop on, because the
                                // same Pan, Tilt and Zoom layout appears under both Homeposition
                                // and a preset's Position.
                                result.Homeposition = ReadPositionInfo(reader.ReadSubtree(), "Homeposition");
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("IpixSettings"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }

        internal static PanoramicLensInfo ReadCameraPanoramicLensSettings(XmlReader reader)
        {
            // Reads the lens type and camera mount as plain strings. The ImmerVision block goes to
            // its own reader through a subtree.
            PanoramicLensInfo result = new PanoramicLensInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "PanoramicLensEnabled":
                                result.PanoramicLensEnabled = bool.Parse(reader.ReadString());
                                break;
                            case "PanoramicLensType":
                                result.PanoramicLensType = reader.ReadString();
                                break;
                            case "CameraMount":
                                result.CameraMount = reader.ReadString();
                                break;
                            case "ImmerVision":
                                result.ImmerVision = ReadPanoramicLensImmerVisionInfo(reader.ReadSubtree());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("PanoramicLensSettings"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }

        private static PtzInfo ReadCameraPtzSettings(XmlReader reader)
        {
            // Flags absent from the file keep the values of a new PtzInfo; the writer emits only
            // those that are true.
            PtzInfo result = new PtzInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "PtzEnabled":
                                result.PtzEnabled = bool.Parse(reader.ReadString());
                                break;
                            case "IsCenterOnPositionInViewSupported":
                                result.IsCenterOnPositionInViewSupported = bool.Parse(reader.ReadString());
                                break;
                            case "IsPtzCenterAndZoomToRectangleSupported":
                                result.IsPtzCenterAndZoomToRectangleSupported = bool.Parse(reader.ReadString());
                                break;
                            case "IsPtzDiagonalSupported":
                                result.IsPtzDiagonalSupported = bool.Parse(reader.ReadString());
                                break;
                            case "IsPtzHomeSupported":
                                result.IsPtzHomeSupported = bool.Parse(reader.ReadString());
                                break;
                            case "Capabilities":
                                result.Capabilities = ReadCameraCapabilities(reader.ReadSubtree());
                                break;
                            case "Presets":
                                result.Presets = ReadCameraPresets(reader.ReadSubtree());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("PtzSettings"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }

        private static CapabilityInfo[] ReadCameraCapabilities(XmlReader reader)
        {
            List<CapabilityInfo> result = new List<CapabilityInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "CapabilityInfo":
                                // ReadCapabilityInfo always returns an object, never null, so the
                                // result is added without a check.
                                result.Add(ReadCapabilityInfo(reader.ReadSubtree()));
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("Capabilities"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return result.ToArray();
        }

        private static CapabilityInfo ReadCapabilityInfo(XmlReader reader)
        {
            CapabilityInfo result = new CapabilityInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "CapabilityId":
                                string capabilityId = reader.ReadString();
                                result.CapabilityId = Guid.Parse(capabilityId);
                                break;
                            case "Name":
                                result.Name = reader.ReadString();
                                break;
                            case "Absolute":
                                result.Absolute = bool.Parse(reader.ReadString());
                                break;
                            case "Automatic":
                                result.Automatic = bool.Parse(reader.ReadString());
                                break;
                            case "Relative":
                                result.Relative = bool.Parse(reader.ReadString());
                                break;
                            case "Speed":
                                result.Speed = bool.Parse(reader.ReadString());
                                break;
                            case "Start":
                                result.Start = bool.Parse(reader.ReadString());
                                break;
                            case "Stop":
                                result.Stop = bool.Parse(reader.ReadString());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("CapabilityInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }

        private static PresetInfo[] ReadCameraPresets(XmlReader reader)
        {
            List<PresetInfo> result = new List<PresetInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "PresetInfo":
                                // ReadPresetInfo also always returns an object, so every
                                // PresetInfo element adds one entry.
                                result.Add(ReadPresetInfo(reader.ReadSubtree()));
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("Presets"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return result.ToArray();
        }

        private static PresetInfo ReadPresetInfo(XmlReader reader)
        {
            // Only Name and Position are taken from a preset; any other child is passed over.
            PresetInfo result = new PresetInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Name":
                                result.Name = reader.ReadString();
                                break;
                            case "Position":
                                result.Position = ReadPositionInfo(reader.ReadSubtree(), "Position");
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("PresetInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }

        private static HemisphereInfo ReadIpixHemisphereInfo(XmlReader reader)
        {
            // All four values use invariant double.Parse, matching the writer, and a value that
            // does not parse throws.
            HemisphereInfo result = new HemisphereInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "RadiusX":
                                result.RadiusX = double.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                            case "RadiusY":
                                result.RadiusY = double.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                            case "CenterX":
                                result.CenterX = double.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                            case "CenterY":
                                result.CenterY = double.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("Hemisphere"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }

        private static PositionInfo ReadPositionInfo(XmlReader reader, string elementName)
        {
            // Each axis is optional, and one that is absent keeps the value of a new PositionInfo.
            PositionInfo result = new PositionInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Pan":
                                result.Pan = double.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                            case "Tilt":
                                result.Tilt = double.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                            case "Zoom":
                                result.Zoom = double.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals(elementName))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }

        private static ImmerVisionInfo ReadPanoramicLensImmerVisionInfo(XmlReader reader)
        {
            ImmerVisionInfo result = new ImmerVisionInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "LensProfileName":
                                result.LensProfileName = reader.ReadString();
                                break;
                            case "LensProfileData":
                                // The element's text is not read: LensProfileData is set to
                                // String.Empty whenever the element appears. Because ReadString is
                                // not called, the text node that follows is passed over by the
                                // loop.
                                result.LensProfileData = String.Empty;
                                break;
                            case "LensProfileRpl":
                                result.LensProfileRpl = reader.ReadString();
                                break;
                            case "LensProfileFieldOfView":
                                string s = reader.ReadString();
                                Double lensProfileFieldOfView;
                                // NumberStyles.Any allows signs, exponents, thousands separators,
                                // currency symbols and surrounding white space. Text that still
                                // fails to parse, such as an empty element, falls back to 180.0,
                                // so this field never stops loading. Every other number in this
                                // class is read with Parse, which throws instead.
                                if (!Double.TryParse(s, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out lensProfileFieldOfView))
                                {
                                    lensProfileFieldOfView = 180.0;
                                }
                                result.LensProfileFieldOfView = lensProfileFieldOfView;
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("ImmerVision"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }
        
        private static CameraSecurityInfo ReadCameraSecurity(XmlReader reader)
        {
            // Receives ReadCameraInfo's own reader, positioned on the CameraSecurity start
            // element, and advances it to that element's end tag. Only PtzSecurity is read through
            // a subtree. A permission missing from the file keeps the value of a new
            // CameraSecurityInfo.
            CameraSecurityInfo result = new CameraSecurityInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Live":
                                result.Live = bool.Parse(reader.ReadString());
                                break;
                            case "Browse":
                                result.Browse = bool.Parse(reader.ReadString());
                                break;
                            case "ExportAvi":
                                result.ExportAvi = bool.Parse(reader.ReadString());
                                break;
                            case "ExportJpeg":
                                result.ExportJpeg = bool.Parse(reader.ReadString());
                                break;
                            case "SmartSearch":
                                result.SmartSearch = bool.Parse(reader.ReadString());
                                break;
                            case "GetSequences":
                                result.GetSequences = bool.Parse(reader.ReadString());
                                break;
                            case "ExportDatabase":
                                result.ExportDatabase = bool.Parse(reader.ReadString());
                                break;
                            case "StartRecording":
                                result.StartRecording = bool.Parse(reader.ReadString());
                                break;
                            case "BookmarkView":
                                result.BookmarkView = bool.Parse(reader.ReadString());
                                break;
                            case "BookmarkAdd":
                                result.BookmarkAdd = bool.Parse(reader.ReadString());
                                break;
                            case "BookmarkEdit":
                                result.BookmarkEdit = bool.Parse(reader.ReadString());
                                break;
                            case "BookmarkDelete":
                                result.BookmarkDelete = bool.Parse(reader.ReadString());
                                break;
                            case "PtzSecurity":
                                // The subtree confines ReadCameraPtzSecurity to the PtzSecurity
                                // element, so this loop resumes with the bookmark flags that
                                // follow it.
                                result.PtzSecurity = ReadCameraPtzSecurity(reader.ReadSubtree());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("CameraSecurity"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }

        private static PtzSecurityInfo ReadCameraPtzSecurity(XmlReader reader)
        {
            // Reads the two PTZ permissions. Each is present in the file only when true.
            PtzSecurityInfo result = new PtzSecurityInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "ManualControl":
                                result.ManualControl = bool.Parse(reader.ReadString());
                                break;
                            case "PresetControl":
                                result.PresetControl = bool.Parse(reader.ReadString());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("PtzSecurity"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }

        private static MicrophoneInfo ReadMicrophoneInfo(XmlReader reader)
        {
            // Mirrors ReadCameraInfo for microphones. The element name picks the class, children
            // are matched by name, SourceId is stored only on the offline class, and null comes
            // back if the stream ends first.
            MicrophoneInfo result;

            if (reader.Name.Equals("MicrophoneInfo"))
            {
                result = new MicrophoneInfo();
            }
            else
            {
                result = new OfflineMicrophoneInfo();
            }

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "DeviceId":
                                string deviceid = reader.ReadString();
                                result.DeviceId = Guid.Parse(deviceid);
                                break;
                            case "Name":
                                result.Name = reader.ReadString();
                                break;
                            case "DeviceIndex":
                                result.DeviceIndex = int.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                            case "RecorderId":
                                string recorderid = reader.ReadString();
                                Guid recorderGuid = Guid.Parse(recorderid);
                                result.RecorderId = recorderGuid;
                                break;
                            case "MicrophoneSecurity":
                                result.MicrophoneSecurity = ReadMicrophoneSecurity(reader.ReadSubtree());
                                break;
                            case "SourceId":
                                OfflineMicrophoneInfo offlineMicrophoneInfo = result as OfflineMicrophoneInfo;
                                if (offlineMicrophoneInfo != null)
                                {
                                    string sourceId = reader.ReadString();
                                    Guid sourceIdGuid = Guid.Parse(sourceId);
                                    offlineMicrophoneInfo.SourceId = sourceIdGuid;
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("MicrophoneInfo") || reader.Name.Equals("OfflineMicrophoneInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        private static MicrophoneSecurityInfo ReadMicrophoneSecurity(XmlReader reader)
        {
            // Reads microphone permissions; any flag absent from the file keeps the value of a new
            // MicrophoneSecurityInfo.
            MicrophoneSecurityInfo result = new MicrophoneSecurityInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Live":
                                result.Live = bool.Parse(reader.ReadString());
                                break;
                            case "Browse":
                                result.Browse = bool.Parse(reader.ReadString());
                                // Microphones have no GetSequences element of their own; it always
                                // follows Browse, so Browse=true grants both.
                                result.GetSequences = result.Browse;

                                break;
                            case "ExportDatabase":
                                result.ExportDatabase = bool.Parse(reader.ReadString());
                                break;
                            case "BookmarkView":
                                result.BookmarkView = bool.Parse(reader.ReadString());
                                break;
                            case "BookmarkAdd":
                                result.BookmarkAdd = bool.Parse(reader.ReadString());
                                break;
                            case "BookmarkEdit":
                                result.BookmarkEdit = bool.Parse(reader.ReadString());
                                break;
                            case "BookmarkDelete":
                                result.BookmarkDelete = bool.Parse(reader.ReadString());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("MicrophoneSecurity"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }

        private static OfflineSourceInfo ReadOfflineSourceInfo(XmlReader reader, string dataDirectory)
        {
            OfflineSourceInfo result = new OfflineSourceInfo();
            // MediaStorage is the default. A source with no DatabaseType element, or one whose
            // text does not parse, loads as MediaStorage.
            result.DatabaseType = OfflineDatabaseType.MediaStorage;

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "SourceId":
                                string sourceId = reader.ReadString();
                                result.SourceId = Guid.Parse(sourceId);
                                break;
                            case "Password":
                                // The Password text is stored as EncryptedPassword exactly as
                                // read; nothing is decrypted while loading.
                                result.EncryptedPassword = reader.ReadString();
                                break;
                            case "SourcePaths":
                                // AddOfflineSources writes no SourcePaths element, so this case
                                // fills SourcePaths only from files that contain one.
                                result.SourcePaths = ReadSourcePaths(reader.ReadSubtree(), dataDirectory);
                                break;
                            case "DatabaseType":
                                string databaseType = reader.ReadString();
                                OfflineDatabaseType parsedValue;
                                // Enum.TryParse is called without the ignoreCase argument, so
                                // names are matched case-sensitively. A failed parse keeps the
                                // MediaStorage default.
                                if (Enum.TryParse(databaseType, out parsedValue))
                                {
                                    result.DatabaseType = parsedValue;
                                }
                                break;
                            case "BankPath":
                                string bankpath = reader.ReadString();
                                // Relative paths, as produced by GetRelativeOrAbsolutePath, are
                                // rebased on dataDirectory: Bank1 under C:\Export becomes
                                // C:\Export\Bank1. A rooted path such as D:\Bank1 is kept as it
                                // is.
                                if (!Path.IsPathRooted(bankpath))
                                {
                                    bankpath = Path.Combine(dataDirectory, bankpath);
                                }
                                result.BankPath = bankpath;
                                break;
                            case "TableName":
                                // Split(',') restores the comma-joined list written by
                                // AddOfflineSources, so an empty element gives an array holding
                                // one empty string.
                                result.TableNames = reader.ReadString().Split(',');
                                break;
                            case "IncludeArchives":
                                string includeArchives = reader.ReadString();
                                result.IncludeArchives = bool.Parse(includeArchives);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("OfflineSourceInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            // Null if the stream ends before the source's end tag; ReadOfflineSources leaves such
            // entries out.
            return null;
        }

        private static string[] ReadSourcePaths(XmlReader reader, string dataDirectory)
        {
            // Each Path element is resolved like BankPath: relative entries are combined with
            // dataDirectory and rooted ones are kept. An empty wrapper gives an empty array.
            List<string> result = new List<string>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Path":
                                string path = reader.ReadString();
                                if (!Path.IsPathRooted(path))
                                {
                                    path = Path.Combine(dataDirectory, path);
                                }
                                result.Add(path);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("SourcePaths"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return result.ToArray();
        }

        private static SpeakerInfo ReadSpeakerInfo(XmlReader reader)
        {
            // Mirrors ReadMicrophoneInfo for speakers, choosing SpeakerInfo or OfflineSpeakerInfo
            // by element name and returning null if the stream ends first.
            SpeakerInfo result;

            if (reader.Name.Equals("SpeakerInfo"))
            {
                result = new SpeakerInfo();
            }
            else
            {
                result = new OfflineSpeakerInfo();
            }

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "DeviceId":
                                string deviceid = reader.ReadString();
                                result.DeviceId = Guid.Parse(deviceid);
                                break;
                            case "Name":
                                result.Name = reader.ReadString();
                                break;
                            case "DeviceIndex":
                                result.DeviceIndex = int.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                            case "RecorderId":
                                string recorderid = reader.ReadString();
                                Guid recorderGuid = Guid.Parse(recorderid);
                                result.RecorderId = recorderGuid;
                                break;
                            case "SpeakerSecurity":
                                result.SpeakerSecurity = ReadSpeakerSecurity(reader.ReadSubtree());
                                break;
                            case "SourceId":
                                OfflineSpeakerInfo offlineSpeakerInfo = result as OfflineSpeakerInfo;
                                if (offlineSpeakerInfo != null)
                                {
                                    string sourceId = reader.ReadString();
                                    Guid sourceIdGuid = Guid.Parse(sourceId);
                                    offlineSpeakerInfo.SourceId = sourceIdGuid;
                                }
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("SpeakerInfo") || reader.Name.Equals("OfflineSpeakerInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        private static SpeakerSecurityInfo ReadSpeakerSecurity(XmlReader reader)
        {
            // Each permission element overwrites the value only when present. Elements absent from
            // the file keep the defaults set here and by the SpeakerSecurityInfo constructor.
            SpeakerSecurityInfo result = new SpeakerSecurityInfo();
            //For export database Speak Backward Compatibility
            result.ExportDatabase = true;

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Live":
                                result.Live = bool.Parse(reader.ReadString());
                                break;
                            case "Browse":
                                result.Browse = bool.Parse(reader.ReadString());
                                // As with microphones, GetSequences is copied from Browse rather
                                // than read from its own element.
                                result.GetSequences = result.Browse;
                                break;
                            case "Speak":
                                result.Speak = bool.Parse(reader.ReadString());
                                break;
                            case "ExportDatabase":
                                result.ExportDatabase = bool.Parse(reader.ReadString());
                                break;
                            case "BookmarkView":
                                result.BookmarkView = bool.Parse(reader.ReadString());
                                break;
                            case "BookmarkAdd":
                                result.BookmarkAdd = bool.Parse(reader.ReadString());
                                break;
                            case "BookmarkEdit":
                                result.BookmarkEdit = bool.Parse(reader.ReadString());
                                break;
                            case "BookmarkDelete":
                                result.BookmarkDelete = bool.Parse(reader.ReadString());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("SpeakerSecurity"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }

        private static MetadataDeviceInfo ReadMetadataDeviceInfo(XmlReader reader)
        {
            // Any element name other than MetadataDeviceInfo gives an OfflineMetadataDeviceInfo.
            // That covers both OfflineMetadataDeviceInfo and MetadataInfo as passed by
            // ReadMetadataDevices.
            MetadataDeviceInfo result;

            if (reader.Name.Equals("MetadataDeviceInfo"))
            {
                result = new MetadataDeviceInfo();
            }
            else
            {
                result = new OfflineMetadataDeviceInfo();
            }

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "DeviceId":
                                string deviceid = reader.ReadString();
                                result.DeviceId = Guid.Parse(deviceid);
                                break;
                            case "Name":
                                result.Name = reader.ReadString();
                                break;
                            case "DeviceIndex":
                                result.DeviceIndex = int.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                            case "RecorderId":
                                string recorderid = reader.ReadString();
                                Guid recorderGuid = Guid.Parse(recorderid);
                                result.RecorderId = recorderGuid;
                                break;
                            case "MetadataDeviceSecurity":
                                result.MetadataDeviceSecurity = ReadMetadataDeviceSecurity(reader.ReadSubtree());
                                break;
                            case "MetadataTypes":
                                // MetadataTypes is passed on as a subtree. ReadMetadataTypes in
                                // turn hands its own reader to ReadMetadataTypeInfo.
                                result.MetadataTypes = ReadMetadataTypes(reader.ReadSubtree());
                                break;
                            case "SourceId":
                                OfflineMetadataDeviceInfo offlineMetadataDeviceInfo = result as OfflineMetadataDeviceInfo;
                                if (offlineMetadataDeviceInfo != null)
                                {
                                    string sourceId = reader.ReadString();
                                    Guid sourceIdGuid = Guid.Parse(sourceId);
                                    offlineMetadataDeviceInfo.SourceId = sourceIdGuid;
                                }
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("MetadataDeviceInfo") || reader.Name.Equals("OfflineMetadataDeviceInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return null;
        }

        private static MetadataDeviceSecurityInfo ReadMetadataDeviceSecurity(XmlReader reader)
        {
            // Here GetSequences is read from its own element, not derived from Browse. Absent
            // flags keep the values of a new MetadataDeviceSecurityInfo.
            MetadataDeviceSecurityInfo result = new MetadataDeviceSecurityInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Live":
                                result.Live = bool.Parse(reader.ReadString());
                                break;
                            case "Browse":
                                result.Browse = bool.Parse(reader.ReadString());
                                break;
                            case "GetSequences":
                                result.GetSequences = bool.Parse(reader.ReadString());
                                break;
                            case "ExportDatabase":
                                result.ExportDatabase = bool.Parse(reader.ReadString());
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("MetadataDeviceSecurity"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }

        private static MetadataTypeInfo[] ReadMetadataTypes(XmlReader reader)
        {
            // Collects the MetadataTypeInfo entries. The writer omits the MetadataTypes element
            // when the array is empty, so this runs only for a device with at least one type.
            List<MetadataTypeInfo> result = new List<MetadataTypeInfo>();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "MetadataTypeInfo":
                                MetadataTypeInfo metadataTypeInfo = ReadMetadataTypeInfo(reader);
                                if (metadataTypeInfo != null)
                                {
                                    result.Add(metadataTypeInfo);
                                }

                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("MetadataTypes"))
                        {
                            return result.ToArray();
                        }

                        break;
                }
            }
            while (reader.Read());

            return result.ToArray();
        }

        private static MetadataTypeInfo ReadMetadataTypeInfo(XmlReader reader)
        {
            // Reads from ReadMetadataTypes' reader directly and stops on </MetadataTypeInfo>. Id
            // and DisplayId go through Guid.Parse and ValidTime through invariant int.Parse,
            // matching the text the writer produced.
            MetadataTypeInfo result = new MetadataTypeInfo();

            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Id":
                                result.Id = Guid.Parse(reader.ReadString());
                                break;
                            case "Name":
                                result.Name = reader.ReadString();
                                break;
                            case "DisplayId":
                                result.DisplayId = Guid.Parse(reader.ReadString());
                                break;
                            case "DisplayName":
                                result.DisplayName = reader.ReadString();
                                break;
                            case "ValidTime":
                                result.ValidTime = int.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("MetadataTypeInfo"))
                        {
                            return result;
                        }

                        break;
                }
            }
            while (reader.Read());

            return result;
        }
    }
}
