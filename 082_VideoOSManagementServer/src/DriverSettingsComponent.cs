/*
 * Loads and saves driver settings XML for hardware and devices through stored procedures, each run
 * inside a lambda given to Connection.ExecuteRetryable. Hardware settings pass through
 * SettingsXmlTransformer using the request's encryption service. They are encrypted once before a
 * save and decrypted after each read. The nested column binders turn a single row into
 * HardwareDriverSettingsInfo or DeviceDriverSettingsInfo, and each reader rejects a second result
 * set with DatabaseConfigExtraRowsException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class DriverSettingsComponent : GeminiResourceComponent, IDriverSettingsComponent
    {
        /// <summary>
        /// As an explicit interface implementation, this is reachable only through
        /// IDriverSettingsComponent. It reads column 0 of each row by ordinal as one settings
        /// document. Zero rows throws DriverSettingsHardwareNotFoundException, which is checked
        /// before the extra-result-set check. Each document is then decrypted by
        /// SettingsXmlTransformer with a callback that passes values to the request's encryption
        /// service.
        /// </summary>
        string[] IDriverSettingsComponent.QueryAllSettingsByHardware(string hardwareId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_all_hardware_settings");
                BindGuidType("@hardware_id", hardwareId);
                var reader = ExecuteReader();
                var settingsList = new List<string>();
                while (reader.Read())
                {
                    var settings = reader.GetString(0);
                    settingsList.Add(settings);
                }     
           
                if (settingsList.Count == 0)
                    throw new DriverSettingsHardwareNotFoundException();
    
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return (
                            from settings in settingsList
                            select
                                SettingsXmlTransformer.Instance.Decrypt(settings, setting => RequestContext.GetEncryptionService().Decrypt(setting))
                        ).ToArray();
            });
        }

        /// <summary>
        /// Returns the single info row for a hardware id, or throws
        /// HardwareDriverSettingsHardwareNotFoundException when there is none.
        /// </summary>
        public HardwareDriverSettingsInfo QueryHardwareDriverSettingsInfo(string hardwareId)
        {
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_hardware_driver_settings_info");
                    BindGuidType("@hardware_id", hardwareId);

                    var reader = ExecuteReader();
                    if (!reader.Read())
                        throw new HardwareDriverSettingsHardwareNotFoundException();

                    var hardwareDriverSettings = HardwareDriverSettingsInfoColumns.Bind(reader);

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    // Decryption is skipped for a null or empty SettingsXml, which is returned
                    // unchanged; otherwise the property is replaced by the decrypted text.
                    if (!string.IsNullOrEmpty(hardwareDriverSettings.SettingsXml))
                    {
                        hardwareDriverSettings.SettingsXml = SettingsXmlTransformer.Instance.Decrypt(hardwareDriverSettings.SettingsXml,
                            setting => RequestContext.GetEncryptionService().Decrypt(setting));
                    }

                    return hardwareDriverSettings;
                });
        }

        public void UpdateHardwareSettings(string hardwareId, DateTime dateTime, string settingsXml)
        {
            settingsXml = SettingsXmlTransformer.Instance.Encrypt(settingsXml, setting => RequestContext.GetEncryptionService().Encrypt(setting));
            Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("update_hardware_settings");
                    BindGuidType("@hardware_id", hardwareId);
                    BindDateTime("@last_modified", dateTime);
                    BindXml("@settings", settingsXml);
                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Returns one device's settings info, or throws
        /// DeviceDriverSettingsDeviceNotFoundException when no row exists.
        /// </summary>
        public DeviceDriverSettingsInfo QueryDeviceDriverSettingsInfo(string deviceId)
        {
            return Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("query_device_driver_settings_info");
                    BindGuidType("@device_id", deviceId);

                    var reader = ExecuteReader();
                    if (!reader.Read())
                        throw new DeviceDriverSettingsDeviceNotFoundException();

                    var deviceDriverSettings = DeviceDriverSettingsInfoColumns.Bind(reader);

                    if (reader.NextResult())
                        throw new DatabaseConfigExtraRowsException();

                    return deviceDriverSettings;
                });
        }

        /// <summary>
        /// Writes the device settings XML as given, along with the modification time. sessionId is
        /// bound through BindGuidType from its string form.
        /// </summary>
        public void UpdateDeviceSettings(string deviceId, DateTime dateTime, string settingsXml, Guid sessionId)
        {
            Connection.ExecuteRetryable(
                () =>
                {
                    PrepareStoredProcedure("update_device_settings");
                    BindGuidType("@device_id", deviceId);
                    BindDateTime("@last_modified", dateTime);
                    BindXml("@settings", settingsXml);
                    BindGuidType("@session_id", sessionId.ToString());
                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Column binders for the row returned by query_hardware_driver_settings_info. Bind reads
        /// the current row, which the caller has already advanced to with Read.
        /// </summary>
        static class HardwareDriverSettingsInfoColumns
        {
            private static DatabaseColumnBinder SettingsXml = new DatabaseColumnBinder("settings_xml");
            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("hardware_id");
            private static DatabaseColumnBinder DefinitionDigest = new DatabaseColumnBinder("definition_digest");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");

            public static HardwareDriverSettingsInfo Bind(DatabaseDataReader reader)
            {
                return new HardwareDriverSettingsInfo
                {
                    HardwareId = HardwareId.GetGuid(reader),
                    DefinitionDigest = DefinitionDigest.GetString(reader),
                    SettingsXml = SettingsXml.GetString(reader),
                    LastModified = LastModified.GetDateTime(reader)
                };
            }
        }

        /// <summary>
        /// Like HardwareDriverSettingsInfoColumns, but device_index is read as Int32 and
        /// device_type is converted from its database string to the enum.
        /// </summary>
        static class DeviceDriverSettingsInfoColumns
        {
            private static DatabaseColumnBinder DeviceIndex = new DatabaseColumnBinder("device_index");
            private static DatabaseColumnBinder DeviceType = new DatabaseColumnBinder("device_type");
            private static DatabaseColumnBinder SettingsXml = new DatabaseColumnBinder("settings_xml");
            private static DatabaseColumnBinder HardwareId = new DatabaseColumnBinder("hardware_id");
            private static DatabaseColumnBinder DefinitionDigest = new DatabaseColumnBinder("definition_digest");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");

            public static DeviceDriverSettingsInfo Bind(DatabaseDataReader reader)
            {
                return new DeviceDriverSettingsInfo
                {
                    HardwareId = HardwareId.GetGuid(reader),
                    DefinitionDigest = DefinitionDigest.GetString(reader),
                    DeviceIndex = DeviceIndex.GetInt32(reader),
                    DeviceType = DatabaseDeviceTypeStrings.GetDeviceTypeEnum(DeviceType.GetString(reader)),
                    SettingsXml = SettingsXml.GetString(reader),
                    LastModified = LastModified.GetDateTime(reader),
                };
            }
        }
    }
}
