/*
 * Reads and writes configuration rows about recorders, hardware, devices, event types, storage and
 * licensing, and checks that the stored configuration stays within the licensed features. Nearly
 * every method builds one SQL batch or stored-procedure call inside a lambda passed to
 * Connection.ExecuteRetryable, binds its parameters, runs it, and reads the result through small
 * private binder classes that pick columns by alias, such as StringResult or ID. Most Find lookups
 * require exactly one row and throw ConfigurationDataSubsystemException when there are none or
 * several, while most Query lookups return Guid.Empty, null or an empty string instead.
 * CheckConfigurationAgainstLicense runs a fixed sequence of count and existence queries and throws
 * a LicenseException at the first configuration that a missing or limited feature does not cover.
 * The temporary license row is stored as UTF-8 text encrypted with the inherited Encryption
 * service.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Xml;

using VideoOS.Common.Crypto;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Licensing;
using VideoOS.Management.Common;
using VideoOS.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// Sealed data component whose methods rely on helpers inherited from VmoResourceComponent.
    /// Connection runs the work with retries, PrepareSqlBatch or PrepareStoredProcedure starts a
    /// command, AddStatement and the Bind calls fill it in, and ExecuteReader, ExecuteScalar or
    /// ExecuteNonQuery runs it. None of these calls passes a command object, so the command being
    /// built is instance state. Each method must therefore prepare, add, bind and execute in that
    /// order before the next command is started.
    /// </summary>
    internal sealed class ConfigurationDataComponent : VmoResourceComponent, IConfigurationDataComponent, IDisposable
    {
        #region constructors
        /// <summary>
        ///     Initializes a new instance of the <see cref="ConfigurationDataComponent"/> class.
        /// </summary>
        public ConfigurationDataComponent()
            : base()
        { }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConfigurationDataComponent"/>
        ///     class using the specified <see cref="ISqlConnectionManager"/> and <see cref="ISymmetricEncryption"/>.
        /// </summary>
        internal ConfigurationDataComponent(ISqlConnectionManager connectionManager, ISymmetricEncryption encryption)
            : base(connectionManager, encryption)
        { }
        #endregion constructors

        #region querying
        /// <summary>
        /// Query Recorder Name, database table Recorders
        /// </summary>
        /// <param name="recorderId">identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="recorderId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindRecorderNameByRecorderId(Guid recorderId)
        {
            // The name is aliased to StringResult because SingleStringColumn.Bind reads the column
            // by that name. A query without the alias could not be bound by the shared binder.
            const string sql = "SELECT r.[Name] AS [StringResult] FROM [Recorders] r WHERE r.[IDRecorder] = @IDRecorder";

            // Preparing and binding inside the lambda means that every time ExecuteRetryable
            // invokes it, the lambda starts from a freshly prepared batch rather than adding to a
            // half-built one.
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                BindGuidType("@IDRecorder", recorderId);

                using (var reader = ExecuteReader()) {
                    // Exactly one row is required. A missing first row throws the missing-row
                    // error, and a second row after the value has been read throws the extra-rows
                    // error. A duplicated recorder id is therefore reported instead of being
                    // resolved to whichever row came first.
                    if (!reader.Read()) {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read()) {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query Recorder Name, database table Recorders
        /// </summary>
        /// <param name="deviceId">device identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="deviceId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindRecorderNameByDeviceId(Guid deviceId)
        {
            // Walks from device to hardware to recorder with inner joins. If the device's hardware
            // row or recorder row is absent, the query returns no row, and the method throws the
            // missing-row exception rather than returning a null name.
            const string sql = @"SELECT r.[Name] AS [StringResult] FROM [Recorders] r
                                INNER JOIN [Hardware] h ON r.[IDRecorder] = h.[IDRecorder]
                                INNER JOIN [Devices] d ON h.[IDHardware] = d.[IDHardware]
                            WHERE d.[IDDevice] = @IDDevice";

            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                BindGuidType("@IDDevice", deviceId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read()) {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read()) {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query Recorder web server URI, database table Recorders
        /// </summary>
        /// <param name="deviceId">device identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="deviceId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindRecorderWebServerUriByDevice(Guid deviceId)
        {
            const string sql = @"SELECT iif([certificate_configured] = 1, 'https://', 'http://') + [webserver_hostname] + ':' + cast([webserver_port] as varchar(256)) + '/' AS [StringResult]
                            FROM RecordingServerService rss
                            INNER JOIN [RecordingServerServiceRecorder] rssr ON rss.pkid = rssr.recording_server_service_id
                            INNER JOIN [Hardware] h ON rssr.[recorder_id] = h.[IDRecorder]
                            INNER JOIN [Devices] d ON h.[IDHardware] = d.[IDHardware]
                            WHERE d.[IDDevice] = @IDDevice
                            AND rssr.active = 1";

            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                BindGuidType("@IDDevice", deviceId);

                using (var reader = ExecuteReader()) {
                    // If more than one active service link is reachable from the same device, the
                    // query returns several rows and the method throws the extra-rows error
                    // instead of picking one.
                    if (!reader.Read()) {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read()) {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query Recorder id, database table RecordingServerServiceRecorder
        /// </summary>
        /// <param name="serviceId">service identifier</param>
        /// <returns>Guid.Empty if no recorder is found for the specified <paramref name="serviceId"/></returns>
        public Guid FindRecorderIdFromServiceId(Guid serviceId)
        {
            const string sql = @"SELECT [recorder_id] FROM [RecordingServerServiceRecorder] WHERE [recording_server_service_id] = @serviceId";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                BindGuidType("@serviceId", serviceId);

                // The scalar value is treated as the text form of a GUID. A null result means
                // there is no link row and maps to Guid.Empty. Non-null text goes through new
                // Guid, which throws FormatException for text that is not a GUID.
                string idAsString = (string)ExecuteScalar();
                if (idAsString == null)
                {
                    return Guid.Empty;
                }

                return new Guid(idAsString);
            });
        }

        /// <summary>
        /// Query Service id, database table RecordingServerServiceRecorder
        /// </summary>
        /// <param name="recorderId">recorder identifier</param>
        /// <param name="serviceType">service type</param>
        /// <param name="activeServiceOnly">active service</param>
        /// <returns>Guid.Empty if no service found from the given criterias</returns>
        public Guid QueryServiceIdFromRecorderId(Guid recorderId, RecordingServerServiceType serviceType, bool activeServiceOnly)
        {
            // The term ([active] = 1 OR @active_only = 0) makes the activity filter optional. With
            // activeServiceOnly false, the second half is true for every row, so inactive links
            // also match. With true, only rows marked active pass. The service type enum is bound
            // as its integer value.
            const string sql = @"SELECT [recording_server_service_id] FROM [RecordingServerServiceRecorder] WHERE [recorder_id] = @recorder_id AND [type] = @type AND ([active] = 1 OR @active_only = 0)";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                BindGuidType("@recorder_id", recorderId);
                BindInt("@type", (int)serviceType);
                BindBoolean("@active_only", activeServiceOnly);

                string idAsString = (string)ExecuteScalar();
                if (idAsString == null)
                {
                    return Guid.Empty;
                }

                return new Guid(idAsString);
            });
        }

        /// <summary>
        /// Query default storage id, database table RecordingStorage
        /// </summary>
        /// <param name="recorderId">Recorder identifier</param>
        /// <returns>Guid.Empty if no default storage found by using the given recorder id</returns>
        public Guid FindDefaultStorageIdByRecorder(Guid recorderId)
        {
            return Connection.ExecuteRetryable(() => {
                // The default storage is resolved by a stored procedure keyed on the recorder id.
                // Its single scalar value is handled like the other text-to-GUID lookups: null
                // maps to Guid.Empty, and any other text is parsed.
                PrepareStoredProcedure("query_default_storage_id_by_recording_server");
                BindGuidType("@recording_server_id", recorderId);

                string idAsString = (string) ExecuteScalar();
                if (idAsString == null)
                {
                    return Guid.Empty;
                }

                return new Guid(idAsString);
            });
        }

        /// <summary>
        /// Query Recorder id, database table RecordingStorage
        /// </summary>
        /// <param name="recordingStorageId">identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="recordingStorageId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public Guid FindRecorderIdByRecordingStorageId(Guid recordingStorageId)
        {
            // The column is aliased ID so that SingleIDColumn can read it and convert the stored
            // text to a Guid.
            const string sql = @"SELECT [recordingserver_id] AS [ID] FROM [RecordingStorage] WHERE [pkid] = @pkid";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@pkid", recordingStorageId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    Guid result = SingleIDColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query recording server service id, database table RecordingServerServiceRecorder
        /// </summary>
        /// <param name="archiveStorageId">identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="archiveStorageId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public Guid FindRecordingServerServiceIdByArchiveStorageId(Guid archiveStorageId)
        {
            // Follows the archive storage to its recording storage, then to the recorder, and on
            // to the service link, keeping only links whose type is 0. An archive storage with no
            // such path raises the missing-row error, and one with two qualifying links raises the
            // extra-rows error.
            const string sql = @"SELECT rssr.[recording_server_service_id] AS [ID] FROM [RecordingServerServiceRecorder] rssr
                        INNER JOIN [Recorders]r ON r.[IDRecorder] = rssr.[recorder_id]
                        INNER JOIN [RecordingStorage] rs ON rs.[recordingserver_id] = r.[IDRecorder]
                        INNER JOIN [ArchiveStorage] [as] ON [as].[recordingstorage_id] = rs.[pkid]
                        WHERE rssr.[type] = 0 AND [as].[pkid] = @pkid";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@pkid", archiveStorageId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    Guid result = SingleIDColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query Recorder id, database table Hardware
        /// </summary>
        /// <param name="hardwareId">hardware identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="hardwareId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public Guid FindRecorderIdByHardwareId(Guid hardwareId)
        {
            // Reads the owning recorder directly from the hardware row. An unknown hardware id
            // throws here rather than returning Guid.Empty.
            const string sql = @"SELECT h.[IDRecorder] AS [ID] FROM [Hardware] h WHERE h.[IDHardware] = @IDHardware";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDHardware", hardwareId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    Guid result = SingleIDColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query Recorder Id, database table Hardware
        /// </summary>
        /// <param name="deviceId">device identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="deviceId"/>, Guid.Empty will be returned
        /// </remarks>
        public Guid QueryRecorderIdByDeviceId(Guid deviceId)
        {
            return Connection.ExecuteRetryable(() => {
                const string sql = @"SELECT h.[IDRecorder] AS [ID] FROM [Hardware] h INNER JOIN [Devices] d ON h.[IDHardware] = d.[IDHardware] WHERE d.[IDDevice] = @IDDevice";
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDDevice", deviceId);

                using (var reader = ExecuteReader()) {
                    // No matching device gives Guid.Empty instead of an exception. Only the first
                    // row is read, and any further rows are not examined.
                    if (!reader.Read()) {
                        return Guid.Empty;
                    }

                    Guid result = SingleIDColumn.Bind(reader);

                    return result;
                }
            });
        }

        /// <summary>
        /// Query service id, database table RecordingServerServiceRecorder
        /// </summary>
        /// <param name="deviceId">device identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="deviceId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public Guid FindActiveRecorderServiceIdByDeviceId(Guid deviceId)
        {
            // Only service links with active = 1 count. A device whose recorder has only inactive
            // links produces the missing-row error, and a device with two active links produces
            // the extra-rows error.
            const string sql = @"SELECT rssr.[recording_server_service_id] AS [ID] FROM [RecordingServerServiceRecorder] rssr
                                INNER JOIN [Hardware] h ON h.[IDRecorder] = rssr.[recorder_id]
                                INNER JOIN [Devices] d ON h.[IDHardware] = d.[IDHardware]
                                WHERE rssr.[active] = 1 AND d.[IDDevice] = @IDDevice";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDDevice", deviceId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    Guid result = SingleIDColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary> Query Hardware name </summary>
        /// <param name="hardwareId">hardware identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="hardwareId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindHardwareNameByHardwareId(Guid hardwareId)
        {
            // Keyed directly on IDHardware and subject to the same exactly-one-row rule as the
            // other name lookups.
            const string sql = @"SELECT [Name] AS [StringResult] FROM [Hardware] WHERE IDHardware = @IDHardware";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDHardware", hardwareId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query Hardware Name
        /// </summary>
        /// <param name="deviceId">device identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="deviceId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindHardwareNameByDeviceId(Guid deviceId)
        {
            // The join from device to hardware returns the hardware's Name, not the device's own
            // Name column. FindDeviceNameByDeviceId reads the device's own name instead.
            const string sql = @"SELECT h.[Name] AS [StringResult] FROM [Hardware] h
                                INNER JOIN [Devices] d ON h.[IDHardware] = d.[IDHardware]
                            WHERE d.IDDevice = @IDDevice";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDDevice", deviceId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query Hardware mac address
        /// </summary>
        /// <param name="deviceId">device identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="deviceId"/>, this method will return <c>null</c>.
        /// </remarks>
        public string FindHardwareMacAddressByDeviceId(Guid deviceId)
        {
            // UPPER returns the stored MAC address in upper case. If no hardware row is joined to
            // the device, the scalar read produces no text, and the documented result is null
            // rather than an exception.
            const string sql = @"SELECT
                                UPPER(h.[MacAddress]) AS [MacAddress]
                                FROM
                                [Hardware] h
                                INNER JOIN [Devices] d ON h.[IDHardware] = d.[IDHardware]
                                WHERE d.IDDevice = @IDDevice";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDDevice", deviceId);
                string address = (string)ExecuteScalar();
                return address;
            });
        }

        /// <summary>
        /// Query hardware addresses (database table Hardware) found as connected to the specified recorder instance.
        /// </summary>
        /// <param name="recorderId">Identifier for recorder instance.</param>
        public string[] QueryHardwareAddressesByRecorder(Guid recorderId)
        {
            // Returns every hardware URI belonging to the recorder. With no ORDER BY, the array
            // follows whatever order the database returns. An unknown recorder gives an empty
            // array.
            const string sql = @"SELECT [URI]
                        FROM   [Hardware]
                        WHERE  [IDRecorder] = @IDRecorder";

            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                BindGuidType("@IDRecorder", recorderId);

                using (var reader = ExecuteReader()) {
                    var list = new List<string>();
                    while (reader.Read()) {
                        // GetString(0) reads the URI by position, so the SELECT must keep URI as
                        // its first column.
                        list.Add(reader.GetString(0));
                    }
                    // The rows have already been read to the end, so this check fires only if the
                    // batch produced a second result set. That case is reported with the
                    // extra-rows message.
                    if (reader.NextResult())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }
                    return list.ToArray();
                }
            });
        }

        /// <summary>
        /// Query Device name, database table Devices
        /// </summary>
        /// <param name="deviceId">device identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="deviceId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindDeviceNameByDeviceId(Guid deviceId)
        {
            // Reads the device's own Name column. A missing device id throws the missing-row
            // error.
            const string sql = @"SELECT d.[Name] AS [StringResult] FROM [Devices] d WHERE d.[IDDevice] = @IDDevice";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDDevice", deviceId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query Matrix name, database table Matrix
        /// </summary>
        /// <param name="matrixId">matrix identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="matrixId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindMatrixNameByMatrixId(Guid matrixId)
        {
            // Looks up a Matrix row by id, using the shared StringResult alias and the same
            // exactly-one-row rule.
            const string sql = @"SELECT m.[Name] AS [StringResult] FROM [Matrix] m WHERE m.[IDMatrix] = @IDMatrix";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDMatrix", matrixId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query DeviceType, database table Devices
        /// </summary>
        /// <param name="deviceId">device identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="deviceId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindDeviceTypeByDeviceId(Guid deviceId)
        {
            // DeviceType is returned as stored text through the StringResult alias. Other queries
            // in this class compare that same column with literals such as 'Camera', 'AudioInput'
            // and 'AudioOutput'.
            const string sql = @"SELECT d.[DeviceType] AS [StringResult] FROM [Devices] d WHERE d.[IDDevice] = @IDDevice";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDDevice", deviceId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query ruleName by RuleId, database table Rules
        /// </summary>
        /// <param name="ruleId">rule identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="ruleId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindRuleNameByRuleId(Guid ruleId)
        {
            // Reads the rule's name. The license checks further down inspect the Definition XML of
            // the same Rules table for specific action names.
            const string sql = @"SELECT r.[Name] AS [StringResult] FROM [Rules] r WHERE r.[IDRule] = @IDRule";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDRule", ruleId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query role name, database table SecurityRoles
        /// </summary>
        /// <param name="roleId">role identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="roleId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindRoleNameByRoleId(Guid roleId)
        {
            // Reads the role name from SecurityRoles, the same table the extended PTZ license
            // check scans for anonymous PTZ reservation.
            const string sql = @"SELECT [Name] AS [StringResult] FROM [SecurityRoles] WHERE [IDRole] = @IDRole";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDRole", roleId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }
                    
                    return result;
                }
            });
        }

        /// <summary>
        /// Query eventTypeDefinition by eventTypeId, database table EventTypes
        /// </summary>
        /// <param name="eventTypeId">event type identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="eventTypeId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindEventTypeDefinitionByEventTypeId(Guid eventTypeId)
        {
            // Returns the raw Definition column as a string through the StringResult alias. The
            // hardware event lookup by display name reads a DisplayName element out of that same
            // column with an XQuery.
            const string sql = @"SELECT e.[Definition] AS [StringResult] FROM [EventTypes] e WHERE e.[IDEventType] = @IDEventType";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDEventType", eventTypeId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query hardware definition digest
        /// </summary>
        /// <param name="deviceId">Id of Camera</param>
        /// <remarks>
        /// If no definition is present, this method will return <c>null</c>.
        /// </remarks>
        public string QueryDefinitionDigestByDeviceId(Guid deviceId)
        {
            // The digest is read from the hardware that owns the device. The 'as string' cast
            // turns any non-string scalar, such as a database null, into null. Callers therefore
            // get null both for a missing device and for a hardware row without a digest.
            const string sql = @"SELECT h.[C18NDigest]
                        FROM   [Devices] d
                        INNER JOIN [Hardware] h ON h.[IDHardware] = d.[IDHardware]
                        WHERE  d.[IDDevice] = @IDDevice";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                BindGuidType("@IDDevice", deviceId);

                string digest = ExecuteScalar() as string;
                return digest;
            });
        }

        /// <summary>
        /// Query DeviceTrackId  by deviceId, database table DeviceTrack and DeviceTrackDefinition
        /// </summary>
        /// <param name="deviceId">deviceId identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="deviceId"/>, Guid.Empty will be returned.
        /// </remarks>
        public Guid QueryDeviceEdgeTrackIdByDeviceId(Guid deviceId)
        {
            // Picks the device's track whose definition has IsEdge = 1. The inner join drops
            // tracks that have no definition row.
            const string sql = @"SELECT dt.[IDTrack] FROM [DeviceTrack] dt 
                            INNER JOIN [DeviceTrackDefinition] dtd ON dt.IDTrackDefinition = dtd.IDTrackDefinition
                            WHERE dt.[IDDevice] = @IDDevice AND dtd.IsEdge = 1";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                BindGuidType("@IDDevice", deviceId);
                var obj = ExecuteScalar();
                if (obj != null)
                {
                    // The scalar is unboxed directly to Guid, so IDTrack must come back as a
                    // uniqueidentifier value and not as text. A null scalar falls through to
                    // Guid.Empty.
                    return (Guid)obj;
                }

                return Guid.Empty;
            });
        }

        /// <summary>
        /// Query device ids (database table Devices) found as connected to the specified recorder instance.
        /// </summary>
        /// <param name="recorderId">Identifier for recorder instance.</param>
        public Guid[] QueryDeviceIdsByRecorder(Guid recorderId)
        {
            return Connection.ExecuteRetryable(() => {
                // The generic device-id procedure takes three filters. Binding @IDHardware and
                // @DeviceTypeSearch as typed nulls leaves the recorder id as the only filter
                // actually supplied here.
                PrepareStoredProcedure("query_device_ids_generic");
                BindGuidType("@IDRecorder", recorderId);
                BindNullValue("@IDHardware", SqlDbType.Char);
                BindNullValue("@DeviceTypeSearch", SqlDbType.VarChar);

                var list = new List<Guid>();
                using (var reader = ExecuteReader()) {
                    while (reader.Read()) {
                        // Each id arrives as text in the first column and is parsed with new Guid.
                        // A malformed value throws FormatException, which aborts the whole call
                        // rather than skipping the row.
                        string tmp = reader.GetString(0);
                        var guid = new Guid(tmp);
                        list.Add(guid);
                    }
                }
                return list.ToArray();
            });
        }

        /// <summary>
        /// Query GeneratorType by eventTypeId, database table EventTypes
        /// </summary>
        /// <param name="eventTypeId">event type identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="eventTypeId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindEventTypeGeneratorTypeByEventTypeId(Guid eventTypeId)
        {
            // Reads GeneratorType, the column that the user-defined and hardware event lookups
            // below filter on, using values such as 'External', 'DriverDevice' and
            // 'DriverHardware'.
            const string sql = @"SELECT e.[GeneratorType] AS [StringResult] FROM [EventTypes] e WHERE e.[IDEventType] = @IDEventType";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDEventType", eventTypeId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query GeneratorSubType by eventTypeId, database table EventTypes
        /// </summary>
        /// <param name="eventTypeId">event type identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="eventTypeId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindEventTypeGeneratorSubtypeByEventTypeId(Guid eventTypeId)
        {
            const string sql = @"SELECT e.[GeneratorSubType] AS [StringResult] FROM [EventTypes] e WHERE e.[IDEventType] = @IDEventType";
            // This lookup differs from its neighbours by translating failures. A DatabaseException
            // or NoNullAllowedException escaping the retryable call is rethrown as
            // ConfigurationDataSubsystemException with a resource message. Callers see one
            // exception type, but the original exception is not attached as an inner exception.
            try {
                return Connection.ExecuteRetryable(() => {
                    PrepareSqlBatch(sql.Length);
                    AddStatement(sql);

                    BindGuidType("@IDEventType", eventTypeId);

                    using (var reader = ExecuteReader()) {
                        if (!reader.Read())
                        {
                            throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                        }
                        var result = SingleStringColumn.Bind(reader);

                        if (reader.Read())
                        {
                            throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                        }

                        return result;
                    }
                });
            }
            catch (DatabaseException)
            {
                // Only these two exception types are translated. The missing-row and extra-rows
                // ConfigurationDataSubsystemExceptions thrown inside the lambda pass through
                // unchanged.
                throw new ConfigurationDataSubsystemException(Resources.GenerelSqlError);
            }
            catch (NoNullAllowedException)
            {
                throw new ConfigurationDataSubsystemException(Resources.NoNullAllowedException);
            }
        }

        /// <summary>
        /// Query EventType identifier by EventName, database table EventTypes
        /// </summary>
        /// <param name="eventName">event name</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="eventName"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public Guid FindUserDefinedEventTypeIdByName(string eventName)
        {
            // Only event types whose GeneratorType is 'External' are searched, so a hardware event
            // with the same name is not returned. The name is bound with BindNameType, and zero or
            // several matches both throw.
            const string sql = @"SELECT e.[IDEventType] AS [ID] FROM [EventTypes] e WHERE e.[GeneratorType] = 'External' AND e.[Name] = @Name";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindNameType("@Name", eventName);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    Guid result = SingleIDColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query the name of a user-defined event (GeneratorType 'External') by its EventType identifier.
        /// </summary>
        public string QueryUserDefinedEventName(Guid eventId)
        {
            // Selects Name without an alias, so the value is read through EventNameColumn rather
            // than SingleStringColumn. A missing id, or an id belonging to a non-External event
            // type, throws. Only the first row is read.
            const string sql = @"SELECT e.[Name] FROM [EventTypes] e WHERE e.[GeneratorType] = 'External' AND e.[IDEventType] = @IDEventType";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDEventType", eventId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    return EventNameColumn.GetString(reader, false);
                }
            });
        }

        /// <summary>
        /// Binder for the unaliased Name column returned by QueryUserDefinedEventName.
        /// </summary>
        private static readonly DatabaseColumnBinder EventNameColumn = new DatabaseColumnBinder("Name");

        /// <summary>
        /// Query EventType identifier by EventName, database table EventTypes
        /// </summary>
        /// <param name="eventName">event name</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="eventName"/>, Guid.Empty will be returned.
        /// </remarks>
        public Guid FindHardwareEventTypeIdByName(string eventName)
        {
            // Searches only 'DriverDevice' event types with the bound name.
            const string sql = @"SELECT e.[IDEventType] AS [ID] FROM [EventTypes] e WHERE e.[GeneratorType] = 'DriverDevice' AND e.[Name] = @Name";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindNameType("@Name", eventName);

                using (var reader = ExecuteReader()) {
                    // An absent name returns Guid.Empty, while two matches still throw the
                    // extra-rows error. Callers can therefore tell "not found" apart from
                    // "ambiguous".
                    if (!reader.Read()) {
                        return Guid.Empty;
                    }
                    Guid result = SingleIDColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Matches DriverDevice or DriverHardware event types by either the DisplayName inside the
        /// Definition XML or the Name column, and a hit on either is enough. No match gives
        /// Guid.Empty. If several rows match, the first one the reader returns is used, and with no
        /// ORDER BY the query does not fix which one that is.
        /// </summary>
        public Guid FindHardwareEventTypeIdByNameAndDisplayName(string eventName, string eventDisplayName)
        {
            // The path '/EventType[1]/DisplayName[1]' takes the first DisplayName of the first
            // EventType element and converts it to NVARCHAR(MAX) for comparison with the bound
            // display name.
            const string sql = @"SELECT e.[IDEventType] AS [ID] FROM [EventTypes] e WHERE (e.[GeneratorType] = 'DriverDevice' OR e.[GeneratorType] = 'DriverHardware') AND ([Definition].value('/EventType[1]/DisplayName[1]', 'NVARCHAR(MAX)') = @eventDisplayName OR e.[Name] = @eventName)";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindNameType("@eventName", eventName);
                BindNameType("@eventDisplayName", eventDisplayName);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read()) {
                        return Guid.Empty;
                    }
                    
                    Guid result = SingleIDColumn.Bind(reader);

                    return result;
                }
            });
        }

        /// <summary>
        /// Query Navigation XML, database table SystemSettings
        /// </summary>
        /// <remarks>
        /// If no data can be found for the specified XML, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string GetNavigationXml()
        {
            // The setting is selected by the fixed name 'NavigationXML', so no parameter is bound.
            // Zero rows with that name, or duplicate rows, both throw.
            string sql = @"SELECT [Setting] AS [StringResult] FROM [SystemSettings] WHERE [Name] = 'NavigationXML'";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                using (var reader = ExecuteReader()) {
                    if (!reader.Read()) {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read()) {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query RecordingStorage name, database table RecordingStorage
        /// </summary>
        /// <param name="recordingStorageId">RecordingStorage identifier</param>
        /// <remarks>
        /// If no data can be found for the specified <paramref name="recordingStorageId"/>, a
        /// <see cref="ConfigurationDataSubsystemException"/> will be thrown.
        /// </remarks>
        public string FindRecordingStorageNameByRecordingStorageId(Guid recordingStorageId)
        {
            // Recording storage names come from the lower-case name column keyed on pkid, aliased
            // to StringResult for the shared binder.
            const string sql = @"SELECT m.[name] AS [StringResult] FROM [RecordingStorage] m WHERE m.[pkid] = @RecordingStorageId";
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@RecordingStorageId", recordingStorageId);

                using (var reader = ExecuteReader()) {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Reads the single site row whose IDSiteType is '1' and maps it into an IdNameDescription.
        /// No such site, or more than one, throws, so the method depends on there being exactly one
        /// site of that type.
        /// </summary>
        public IdNameDescription FindHomeSiteInfo()
        {
            const string sql = @"SELECT [IDSite] AS [ID], [Name], [Description] FROM [Sites] WHERE [IDSiteType] = '1'";
            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                using (var reader = ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    // IdNameDescriptionDataColumns converts the ID text to a Guid and reads Name
                    // and Description by those aliases.
                    var result = IdNameDescriptionDataColumns.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Query temporary license storage data
        /// </summary>
        public string QueryTemporaryLicenseStorageData()
        {
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch();
                // WITH(UPDLOCK) asks SQL Server for an update lock on the row. Inside a
                // surrounding transaction, this keeps other writers from changing the row between
                // this read and a later write.
                AddStatement("SELECT [Data] FROM [License] WITH(UPDLOCK) WHERE [IDLicense] = @IDLicense");
                // The fixed license row id here must stay identical to the one bound in
                // WriteTemporaryLicenseStorageData, or the two methods would work on different
                // rows.
                BindUniqueIdentifier("@IDLicense", new Guid("968FBC5E-99BD-4E08-B711-8A73D2A37461"));
                byte[] result = ExecuteScalar() as byte[];
                // The Data column holds encrypted bytes. They are decrypted with the shared
                // Encryption service and then decoded as UTF-8, which reverses the write path.
                // Both methods must keep the same text encoding and encryption.
                result = Encryption.DecryptSequence(result);
                return Encoding.UTF8.GetString(result);
            });
        }

        /// <summary>
        /// Query original device identifier by mac address and device index
        /// </summary>
        /// <param name="macAddress">mac address of device</param>
        /// <param name="deviceIndex">device stream index</param>
        public Guid QueryOriginalIdByMacAddressDeviceIndex(string macAddress, int deviceIndex)
        {
            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch();
                // Looks only at Camera devices on hardware with the given MAC address and device
                // index. The bound text is compared directly with the stored MacAddress, so its
                // formatting has to match what is stored.
                AddStatement(@"SELECT [OriginalIdDevice] FROM [Devices] d
INNER JOIN [Hardware] h on h.[IDHardware] = d.[IDHardware]
WHERE h.[MacAddress] = @MacAddress AND d.[DeviceIndex] = @DeviceIndex AND d.[DeviceType] = 'Camera'");
                BindInt("@DeviceIndex", deviceIndex);
                // The MAC address is bound as a varchar of up to 256 characters, and the device
                // index as an int.
                BindString("@MacAddress", macAddress, 256, false, SqlDbType.VarChar);
                string result = ExecuteScalar() as string;
                if (result == null)
                {
                    return Guid.Empty;
                }

                // The OriginalIdDevice text is parsed into a Guid. No matching row leaves the
                // scalar null, which returns Guid.Empty above.
                return new Guid(result);
            });
        }

        /// <summary>
        /// Query unique identifier by mac address and original device id
        /// </summary>
        /// <param name="macAddress">MAC address of the device</param>
        /// <param name="originalId">Original Id of the device</param>
        /// <returns>The unique Id of the device</returns>
        public string QueryUniqueIdByMacAddressAndOriginalId(string macAddress, string originalId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch();
                // Joins the camera device to its LicenseDevice row through OriginalIdDevice, so a
                // camera without a license-device entry yields no row. The MAC address and
                // original id are bound as varchars of up to 30 and 80 characters.
                AddStatement(@"SELECT ld.[UniqueId] 
FROM[Hardware] h 
JOIN[Devices] d ON d.IDHardware = h.IDHardware 
INNER JOIN[LicenseDevice] ld ON ld.[IDDevice] = d.[OriginalIdDevice] 
WHERE h.[MacAddress] = @MacAddress AND d.[OriginalIdDevice] = @DeviceId AND d.[DeviceType] = 'Camera'");
                BindString("@MacAddress", macAddress, 30, false, SqlDbType.VarChar);
                BindString("@DeviceId", originalId, 80, false, SqlDbType.VarChar);
                var result = ExecuteScalar() as string;

                // No match is reported as an empty string rather than null.
                return result ?? string.Empty;
            });
        }
        #endregion querying

        #region writing

        /// <summary>
        /// Write temporary license storage data
        /// </summary>
        /// <param name="data">license data</param>
        public void WriteTemporaryLicenseStorageData(string data)
        {
            // Writes the same fixed license row that QueryTemporaryLicenseStorageData reads.
            Connection.ExecuteRetryable(() => {
                PrepareSqlBatch();
                AddStatement(@"UPDATE [License] SET [LastModified] = @LastModified, [Data] = @Data WHERE [IDLicense] = @IDLicense");
                // LastModified is stamped with the current UTC time on every write, not local
                // time.
                BindDateTime("@LastModified", DateTime.UtcNow);
                BindUniqueIdentifier("@IDLicense", new Guid("968FBC5E-99BD-4E08-B711-8A73D2A37461"));
                byte[] filedata = Encoding.UTF8.GetBytes(data);
                // The text is encoded to UTF-8 and then encrypted before binding, so the Data
                // column holds ciphertext. The read method decrypts first and decodes second.
                byte[] encryptedData = Encryption.EncryptSequence(filedata);
                BindByteArray("@Data", encryptedData, false);
                // The affected row count is not examined. If no row with that id exists, nothing
                // is written and no error is raised.
                ExecuteNonQuery();
            });
        }
        
        /// <summary>
        /// Update recorder status data, database table RecorderStatusData
        /// </summary>
        public void UpdateRecorderStatusData(Guid recorderId, string type, string xml)
        {
            Connection.ExecuteRetryable(() => {
                // The procedure receives the recorder id, a type string of up to 256 characters,
                // and the XML payload. Whether it inserts or replaces the row is decided inside
                // the procedure.
                PrepareStoredProcedure("update_recorder_statusdata");
                BindGuidType("@IDRecorder", recorderId);
                BindString("@Type", type, 256, false, SqlDbType.VarChar);
                BindXml("@Data", xml, false);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Calls update_recording_storage_promote_new_password for one recording storage. Any
        /// change to stored passwords happens in that procedure; this method only binds the storage
        /// id.
        /// </summary>
        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            Connection.ExecuteRetryable(() => {
                PrepareStoredProcedure("update_recording_storage_promote_new_password");
                BindGuidType("@IDRecordingStorage", recordingStorageId);

                ExecuteNonQuery();
            });
        }
        #endregion

        #region Device management

        /// <summary>
        /// Query existing device mac addresses
        /// </summary>
        /// <param name="macAddresses">mac addresses</param>
        public string[] QueryExistingMacAddresses(string[] macAddresses)
        {
            return Connection.ExecuteRetryable(() => {
                PrepareStoredProcedure("query_existing_mac_addresses");

                // The whole address array is handed to the procedure in one call through
                // BindResultTable, so the check costs a single execution however many addresses
                // are given.
                BindResultTable("@addresses", macAddresses);

                using (var reader = ExecuteReader()) {
                    var list = new List<string>();
                    while (reader.Read()) {
                        // Each row's StringResult column is collected, so the procedure has to
                        // name its output column that way. A second result set is treated as the
                        // extra-rows error.
                        list.Add(SingleStringColumn.Bind(reader));
                    }
                    if (reader.NextResult()) {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return list.ToArray();
                }
            });
        }
        #endregion

        #region private methods
        /// <summary>
        /// Reads the column aliased StringResult. Every lookup that uses this binder aliases its
        /// selected column to that name, so one binder serves all of them.
        /// </summary>
        private static class SingleStringColumn
        {
            public static string Bind(DatabaseDataReader reader)
            {
                return StringResult.GetString(reader);
            }

            private static readonly DatabaseColumnBinder StringResult = new DatabaseColumnBinder("StringResult");
        }

        /// <summary>
        /// Reads the column aliased ID and converts its text to a Guid. This is why the ID lookups
        /// alias their GUID columns to ID.
        /// </summary>
        private static class SingleIDColumn
        {
            public static Guid Bind(DatabaseDataReader reader)
            {
                return ID.GetStringAsGuid(reader);
            }

            private static readonly DatabaseColumnBinder ID = new DatabaseColumnBinder("ID");
        }

        /// <summary>
        /// Maps the ID, Name and Description aliases of one row into a new IdNameDescription.
        /// FindHomeSiteInfo uses it.
        /// </summary>
        private static class IdNameDescriptionDataColumns
        {
            public static IdNameDescription Bind(DatabaseDataReader reader)
            {
                var data = new IdNameDescription();

                data.Id = ID.GetStringAsGuid(reader);
                data.Name = Name.GetString(reader);
                data.Description = Description.GetString(reader);

                return data;
            }

            private static readonly DatabaseColumnBinder ID = new DatabaseColumnBinder("ID");
            private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static readonly DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
        }

        /// <summary>
        /// Check configuration against licensed features.
        /// </summary>
        public void CheckConfigurationAgainstLicense(VideoOS.Common.Integration.FeatureManager featureManager)
        {
            // The license rules run in a fixed order, and the first violation throws a
            // LicenseException, so later rules are never evaluated. Most rules pair a feature flag
            // with an existence query joined by &&. Because of short-circuiting, the query runs
            // only when the feature is unlicensed, and any returned row means the configuration
            // uses that feature. Rules that need several queries live in the private Check
            // methods, and their call position decides where they fall in this order.
            int recorderLimit = 0;

            // If the license has no readable recorder count, the method stops here before any
            // database query runs.
            if (!featureManager.TryGetRecorderLicenseCount(out recorderLimit))
            {
                throw new LicenseException("Invalid license. Recorder count does not have a valid limit", LicenseErrorNumber.FeaturesNotAvailable);
            }

            // Counts all recorder rows against the licensed count. With a limit of 5, a sixth
            // recorder makes the count 6, and 6 > 5 throws, while exactly 5 recorders pass.
            if (IsAboveLimitLicenseCheck("SELECT Count([IDRecorder]) FROM [Recorders]", recorderLimit))
            {
                throw new LicenseException("Unlicensed Recorders", FeatureError.UnlicensedRecorders);
            }

            // SNMP
            if (!featureManager.IsFeatureLicensed("SNMP") && HasAnyDataLicenseCheck(
                "SELECT [IDRule] FROM [Rules] WHERE [Definition].value('(//Actions/Action/@name)[1]', 'nvarchar(max)') = 'VideoOS.CreateSNMPTrap'"))
            {
                // Reached when SNMP is unlicensed and some rule's first Action name is the SNMP
                // trap action. The XPath compares only that first action name, not later actions
                // in the same rule.
                throw new LicenseException("Unlicensed SNMP feature", FeatureError.UnlicensedSnmpFeature);
            }

            // InterconnectedProducts
            if (!featureManager.IsFeatureLicensed("InterconnectedProducts") && HasAnyDataLicenseCheck(String.Format(CultureInfo.InvariantCulture,
                    "SELECT [IDHardware] FROM [Hardware] WHERE [DriverNumber] >= {0} AND [DriverNumber] <= {1} AND [DriverNumber] <> {2}", 30000, 39999, 30005)))
            {
                // Reached when InterconnectedProducts is unlicensed and some hardware has a
                // DriverNumber from 30000 through 39999 other than 30005. The numbers are
                // formatted into the SQL with the invariant culture.
                throw new LicenseException("Unlicensed interconnected hardware feature", FeatureError.UnlicensedInterconnectedProductsFeature);
            }

            // VPS
            if (!featureManager.IsFeatureLicensed("VPS") && HasAnyDataLicenseCheck(String.Format(CultureInfo.InvariantCulture, "SELECT [IDHardware] FROM [Hardware] WHERE [DriverNumber] = {0}", 20001)))
            {
                // Reached when VPS is unlicensed and at least one hardware row uses DriverNumber
                // 20001.
                throw new LicenseException("Unlicensed VPS feature", FeatureError.UnlicensedVpsFeature);
            }

            // Bookmark
            if (!featureManager.IsFeatureLicensed("Bookmarking") && HasAnyDataLicenseCheck("SELECT [IdMarkedData] FROM [MarkedData] WHERE [MarkDataType] = 8"))
            {
                // Bookmark rows are the MarkedData rows with MarkDataType 8. The evidence lock
                // check below uses the same table with type 2.
                throw new LicenseException("Unlicensed bookmark feature", FeatureError.UnlicensedBookmarkingFeature);
            }

            // RuleBasedBookmark
            if (!featureManager.IsFeatureLicensed("RuleBasedBookmarking") && HasAnyDataLicenseCheck(
                "SELECT [IDRule] FROM [Rules] WHERE [Definition].value('(//Actions/Action/@name)[1]', 'nvarchar(max)') = 'VideoOS.SetBookmark'"))
            {
                // Matched like the SNMP rule: only the first Action name of each rule definition
                // is compared, here with the bookmark action.
                throw new LicenseException("Unlicensed rule bookmarking feature", FeatureError.UnlicensedRuleBasedBookmarkingFeature);
            }

            // FederatedSites
            if (!featureManager.IsFeatureLicensed("FederatedSites") && HasAnyDataLicenseCheck(
                "SELECT [IDSite] FROM [Sites] WHERE [IDSiteType] = 3"))
            {
                // Sites of type 3 require FederatedSites. The next check applies the same message
                // to type 2 sites, but under AddToFederatedHierarchy and with a different error
                // code.
                throw new LicenseException("Unlicensed federated sites feature", FeatureError.UnlicensedFederatedSitesFeature);
            }

            if (!featureManager.IsFeatureLicensed("AddToFederatedHierarchy") && HasAnyDataLicenseCheck(
                "SELECT [IDSite] FROM [Sites] WHERE [IDSiteType] = 2"))
            {
                throw new LicenseException("Unlicensed federated sites feature", FeatureError.UnlicensedAddToFederatedHierarchyFeature);
            }

            // Recording Server Failover
            CheckRecordingServerFailoverSettings(featureManager);

            // RemoteConnectedServices
            CheckRemoteConnectedServicesSettings(featureManager);

            // Multicast
            if (!featureManager.IsFeatureLicensed("Multicast") && HasAnyDataLicenseCheck("SELECT [IDDevice] FROM [Devices] WHERE [MulticastEnabled] = 1"))
            {
                // Any device with MulticastEnabled = 1 triggers this error when multicast is
                // unlicensed.
                throw new LicenseException("Unlicensed multicast feature", FeatureError.UnlicensedMulticastFeature);
            }

            // Multi streaming
            CheckMultiStreamingSettings(featureManager);

            // MultiStageVideoStorage
            CheckMultiStageVideoStorageSettings(featureManager);

            // TimeControlledAccessRights
            CheckTimeControlledAccessRightsSettings(featureManager);

            // EntendedPrivacyMasking
            CheckEntendedPrivacyMaskingSettings();

            // ArchiveReducedFrameRate
            if (!featureManager.IsFeatureLicensed("ArchiveReducedFrameRate") && HasAnyDataLicenseCheck("SELECT [pkid] FROM [ArchiveStorage] WHERE [framerate_reduction_enabled] = 1"))
            {
                // Any archive storage with framerate_reduction_enabled = 1 counts as use of
                // reduced archive frame rate.
                throw new LicenseException("Unlicensed archive reduce framerate feature", FeatureError.UnlicensedArchiveReducedFramerateFeature);
            }

            // RecordingStorageEncryption
            if (!featureManager.IsFeatureLicensed("RecordingStorageEncryption"))
            {
                // Any recording storage whose encryption_method is not 'None' counts as encrypted.
                // Under SQL comparison rules, a NULL encryption_method does not satisfy <>, so
                // such rows are not counted.
                string sql = "SELECT [pkid] FROM [RecordingStorage] WHERE [encryption_method] <> 'None'";

                if (HasAnyDataLicenseCheck(sql))
                {
                    throw new LicenseException("Unlicensed recording storage encryption feature", FeatureError.UnlicensedRecordingStorageEncryptionFeature);
                }
            }

            // RecordingStorageSigning
            if (!featureManager.IsFeatureLicensed("RecordingStorageSigning") && HasAnyDataLicenseCheck("SELECT [pkid] FROM [RecordingStorage] WHERE [signing] = 1"))
            {
                // Storage signing is detected by the signing flag alone.
                throw new LicenseException("Unlicensed recording storage signing feature", FeatureError.UnlicensedRecordingStorageSigningFeature);
            }

            // SmartClientProfileSettings
            CheckSmartClientProfileSettings(featureManager);

            // Video Wall
            if (!featureManager.IsFeatureLicensed("SmartWall") && HasAnyDataLicenseCheck("SELECT [pkid] FROM [VideoWall]"))
            {
                // Any VideoWall row at all counts as use of the feature, with no further filter.
                throw new LicenseException("Unlicensed video wall feature", FeatureError.UnlicensedSmartWallFeature);
            }

            // Evidence lock
            if (!featureManager.IsFeatureLicensed("EvidenceLock") && HasAnyDataLicenseCheck("SELECT [IDMarkedData] FROM [MarkedData] WHERE [MarkDataType] = 2"))
            {
                // Evidence locks are MarkedData rows of type 2 and share the table with type 8
                // bookmarks.
                throw new LicenseException("Unlicensed evidence lock feature", FeatureError.UnlicensedEvidenceLockFeature);
            }

            // Custom Administator
            if (!featureManager.IsFeatureLicensed("DifferentiatedAdministratorSecurity") && HasAnyDataLicenseCheck(
                @"SELECT so.[security_object_id], sae.[action_name], sae.[user_sid]
                                                    FROM SecurityObject so
                                                    INNER JOIN SecurityAccessEntry sae
                                                        ON so.[security_object_id] = sae.[security_object_id]
                                                    INNER JOIN SecurityAction sa
                                                        ON so.[namespace_id] = sa.[namespace_id] AND sae.[action_name] = sa.[name]
                                                    WHERE
                                                        so.[object_id] = N'/'
                                                        AND sa.visible = 0"))
            {
                // The query looks for access entries on the root security object '/' whose action
                // is marked visible = 0. Any such entry counts as use of differentiated
                // administrator security.
                throw new LicenseException("Unlicensed differentiated administration right feature", FeatureError.UnlicensedDiffAdminFeature);
            }

            // HARDWARE ACCELERATED VMD MOTION DETECTION
            if (!featureManager.IsFeatureLicensed("HardwareAcceleratedVMD") && AnyCameraUsesHardwareAcceleratedMotionDetection())
            {
                // Detection runs in AnyCameraUsesHardwareAcceleratedMotionDetection because it has
                // to inspect plugin settings XML for the motion plugin id.
                throw new LicenseException("Unlicensed hardware accelerated motion detection feature", FeatureError.UnlicensedHardwareAcceleratedMotionDetection);
            }

            // AAC
            if (!featureManager.IsFeatureLicensed("AACAudioSupport") && AnyAacPresent())
            {
                // AnyAacPresent checks both hardware and audio device settings, so AAC configured
                // in either place triggers this error.
                throw new LicenseException("Unlicensed AAC feature", FeatureError.UnlicensedAacFeature);
            }

            // Edge storage
            CheckEdgeStorageSettings(featureManager);

            // Ptz priority
            CheckPtzPrioritySettings(featureManager);

            // Extended ptz
            CheckEntendedPtzSettings(featureManager);

            // Restricted media
            if (!featureManager.IsFeatureLicensed("RestrictedMedia") && HasAnyDataLicenseCheck(
                @"SELECT IDRestrictedMedia FROM [DeviceRestrictedMedia]"))
            {
                // Any row in DeviceRestrictedMedia counts as use of restricted media.
                throw new LicenseException("Unlicensed restricted media feature", FeatureError.UnlicensedRestrictedMediaFeature);
            }
        }

        /// <summary>
        /// When licensed, the SmartClientProfilesLimit parameter must parse as an integer of at
        /// least 3, and the number of SmartClientProfile rows may not exceed it. When unlicensed,
        /// the limit is fixed at 1, so a second profile of that type throws. For example, a
        /// licensed limit of 4 allows 4 profiles and rejects 5, and a limit of 2 is rejected as an
        /// invalid license before anything is counted.
        /// </summary>
        private void CheckSmartClientProfileSettings(FeatureManager featureManager)
        {
            // SmartClientProfilesSettings
            if (featureManager.IsFeatureLicensed("SmartClientProfiles"))
            {
                string smartClientProfilesLimitString = featureManager.GetFeatureParameterValue("SmartClientProfiles", "SmartClientProfilesLimit");

                int limit;
                if (int.TryParse(smartClientProfilesLimitString, out limit))
                {
                    // A parsed limit below 3 is treated the same way as an unparsable one: an
                    // invalid-license error with FeaturesNotAvailable.
                    if (limit < 3)
                    {
                        throw new LicenseException("Invalid license. Smart client profile feature exists with invalid limit", LicenseErrorNumber.FeaturesNotAvailable);
                    }

                    // The count is restricted to profile_type 'SmartClientProfile', so other
                    // client profile types do not use up the limit.
                    if (IsAboveLimitLicenseCheck("SELECT Count([IDClientProfile]) FROM [ClientProfile] WHERE profile_type = 'SmartClientProfile'", limit))
                    {
                        throw new LicenseException("Unlicensed smart clint profiles feature", FeatureError.UnlicensedSmartClientProfilesFeature);
                    }
                }
                else
                {
                    throw new LicenseException("Invalid license. Smart client profile feature exists with invalid limit", LicenseErrorNumber.FeaturesNotAvailable);
                }
            }
            else
            {
                // With the feature unlicensed, only one smart client profile may exist. A count of
                // 2 is above 1 and throws.
                const int limit = 1;
                if (IsAboveLimitLicenseCheck("SELECT Count([IDClientProfile]) FROM [ClientProfile] WHERE profile_type = 'SmartClientProfile'", limit))
                {
                    throw new LicenseException("Only Default Smart client profile is permitted", FeatureError.UnlicensedSmartClientProfiles);
                }
            }
        }

        /// <summary>
        /// Without failover licensing, either any failover server row or any server group under a
        /// fixed parent group id is a violation. Both paths raise the same error code.
        /// </summary>
        private void CheckRecordingServerFailoverSettings(FeatureManager featureManager)
        {
            if (!featureManager.IsFeatureLicensed("RecordingServerFailover"))
            {
                if (HasAnyDataLicenseCheck("SELECT [IDFailoverServer] FROM [FailoverServers]"))
                {
                    throw new LicenseException("Unlicensed failover feature", FeatureError.UnlicensedRecordingServerFailoverFeature);
                }

                // The parent group id is compared as a literal inside the SQL text instead of
                // being bound as a parameter.
                if (HasAnyDataLicenseCheck("SELECT [IDServerGroup] FROM [serverGroup] WHERE [IDParentGroup] = '6A85FFC3-C134-4338-A072-024817CB5820'"))
                {
                    throw new LicenseException("Unlicensed failover feature", FeatureError.UnlicensedRecordingServerFailoverFeature);
                }
            }
        }

        /// <summary>
        /// Without the feature, any row in HostingServer or in HostedHardware counts as use of
        /// remote connected services. The two tables are checked in that order.
        /// </summary>
        private void CheckRemoteConnectedServicesSettings(FeatureManager featureManager)
        {
            if (!featureManager.IsFeatureLicensed("RemoteConnectedServices"))
            {
                if (HasAnyDataLicenseCheck("SELECT [pkid] FROM [HostingServer]"))
                {
                    throw new LicenseException("Unlicensed remote connected services feature", FeatureError.UnlicensedRemoteConnectedServicesFeature);
                }

                if (HasAnyDataLicenseCheck("SELECT [pkid] FROM [HostedHardware]"))
                {
                    throw new LicenseException("Unlicensed remote connected services feature", FeatureError.UnlicensedRemoteConnectedServicesFeature);
                }
            }
        }

        /// <summary>
        /// Checks only when the feature is licensed. With the feature unlicensed, this method
        /// checks nothing.
        /// </summary>
        private void CheckMultiStageVideoStorageSettings(FeatureManager featureManager)
        {
            if (featureManager.IsFeatureLicensed("MultiStageVideoStorage"))
            {
                string limit = featureManager.GetFeatureParameterValue("MultiStageVideoStorage", "MultiStageVideoStorageLimit");
                int limitValue;
                // The limit parameter is parsed with the invariant culture. Text that is not an
                // integer makes the license invalid before any query runs.
                if (!int.TryParse(limit, NumberStyles.Integer, CultureInfo.InvariantCulture, out limitValue))
                {
                    throw new LicenseException("Invalid license. Multistage video storage feature exists with invalid limit", LicenseErrorNumber.FeaturesNotAvailable);
                }
                // Groups archive storages by their recording storage and returns each group that
                // exceeds the limit. With a limit of 2, a recording storage with 3 archive rows
                // passes HAVING COUNT > 2 and throws.
                string sql = String.Format(CultureInfo.InvariantCulture,
                    "SELECT [recordingstorage_id] FROM [ArchiveStorage] GROUP BY [recordingstorage_id] HAVING COUNT([pkid]) > {0}", limitValue);
                if (HasAnyDataLicenseCheck(sql))
                {
                    throw new LicenseException("Unlicensed multistage video storage feature", FeatureError.UnlicensedMultistageVideoStorageFeature);
                }
            }
        }

        /// <summary>
        /// Four places can hold a non-default time profile: the default-role relation table, device
        /// permissions, general permissions, and access entries. A hit in any of them throws the
        /// same error, checked in that order.
        /// </summary>
        private void CheckTimeControlledAccessRightsSettings(FeatureManager featureManager)
        {
            if (!featureManager.IsFeatureLicensed("TimeControlledAccessRights"))
            {
                if (HasAnyDataLicenseCheck("SELECT [IDTimeProfile] FROM [TimeProfileDefaultRoleRelation]"))
                {
                    throw new LicenseException("Unlicensed time controlled access rights feature", FeatureError.UnlicensedTimeControlledAccessRightsFeature);
                }

                // The test IsNULL(..., '0') <> '0' treats a NULL profile id like '0'. Only rows
                // with a real profile id and IsDefaultTimeProfile = 0 count.
                if (HasAnyDataLicenseCheck("SELECT [SecurityAttributeID] FROM [SecurityPermissionsDevice] WHERE IsNULL([IDTimeProfile], '0') <> '0' AND [IsDefaultTimeProfile] = 0"))
                {
                    throw new LicenseException("Unlicensed time controlled access rights feature", FeatureError.UnlicensedTimeControlledAccessRightsFeature);
                }

                if (HasAnyDataLicenseCheck("SELECT [SecurityAttributeID] FROM [SecurityPermissions] WHERE IsNULL([IDTimeProfile], '0') <> '0' AND [IsDefaultTimeProfile] = 0"))
                {
                    throw new LicenseException("Unlicensed time controlled access rights feature", FeatureError.UnlicensedTimeControlledAccessRightsFeature);
                }

                if (HasAnyDataLicenseCheck(@"SELECT SAETP.[access_entry_id] FROM [SecurityAccessEntryTimeProfile] SAETP LEFT JOIN [SecurityAccessEntry] SAE ON SAETP.[access_entry_id] = SAE.[access_entry_id] WHERE [timeprofile_id] IS NOT NULL AND [is_default] = 0"))
                {
                    throw new LicenseException("Unlicensed time controlled access rights feature", FeatureError.UnlicensedTimeControlledAccessRightsFeature);
                }
            }
        }

        /// <summary>
        /// Edge storage use is detected in the hardware EdgeSettings XML, in per-device recording
        /// storage flags, and in rules. The rule checks raise the rule-based error code, and the
        /// other two raise the plain edge storage code.
        /// </summary>
        private void CheckEdgeStorageSettings(FeatureManager featureManager)
        {
            if (!featureManager.IsFeatureLicensed("EdgeStorage"))
            {
                // exist() returns 1 when a setting named MaxTransferBitrateEnabled or
                // RetrievalTimeSpanEnabled has the value True anywhere in the EdgeSettings XML.
                if (HasAnyDataLicenseCheck(@"
                SELECT [IDHardware]
                FROM [Hardware]
                WHERE [EdgeSettings].exist('//setting[name = ""MaxTransferBitrateEnabled""]/value[.=""True""]') = 1
                OR [EdgeSettings].exist('//setting[name = ""RetrievalTimeSpanEnabled""]/value[.=""True""]') = 1"))
                {
                    throw new LicenseException("Unlicensed edge storage feature", FeatureError.UnlicensedEdgeStorageFeature);
                }

                // A device counts if either edge storage recording or edge storage playback is
                // enabled on its recording storage entry.
                if (HasAnyDataLicenseCheck(@"
                SELECT device_id
                FROM [RecordingStorageDevice]
                WHERE edgestorage_enabled = 1
                OR edgestorage_playback = 1"))
                {
                    throw new LicenseException("Unlicensed edge storage feature", FeatureError.UnlicensedEdgeStorageFeature);
                }

                // As with the other rule checks, only the first Action name of each rule
                // definition is compared with the edge retrieval action names.
                if (HasAnyDataLicenseCheck(
                    @"SELECT [IDRule] FROM [Rules] WHERE [Definition].value('(//Actions/Action/@name)[1]', 'nvarchar(max)') = 'VideoOS.RetrieveEdgeStorageRecording'"))
                {
                    throw new LicenseException("Unlicensed edge storage feature", FeatureError.UnlicensedRuleBasedEdgeStorageFeature);
                }

                if (HasAnyDataLicenseCheck(
                    @"SELECT [IDRule] FROM [Rules] WHERE [Definition].value('(//Actions/Action/@name)[1]', 'nvarchar(max)') = 'VideoOS.RetrieveEdgeStorageRecordingTimeOrMetadata'"))
                {
                    throw new LicenseException("Unlicensed edge storage feature", FeatureError.UnlicensedRuleBasedEdgeStorageFeature);
                }
            }
        }

        /// <summary>
        /// Reads the PTZPriorityLimit parameter and compares it with priorities stored in rules and
        /// in device security permissions. Any stored priority above the limit throws.
        /// </summary>
        private void CheckPtzPrioritySettings(FeatureManager featureManager)
        {
            if (!featureManager.IsFeatureLicensed("PTZPriority"))
            {
                int limit = 0;
                // The limit must be present and readable as an int. If it is not, the license
                // itself is reported invalid before any query runs.
                if (!featureManager.TryGetFeatureParameterValue<int>("PTZPriority", "PTZPriorityLimit", out limit))
                {
                    throw new LicenseException("Invalid license. Prevent ptz priority flag exists without valid limit", LicenseErrorNumber.FeaturesNotAvailable);
                }

                // The limit is capped at 32000 before use. A licensed value of 50000 is treated as
                // 32000, so a stored priority of 32001 is then reported.
                limit = limit > 32000 ? 32000 : limit;

                // Each rule query takes the Priority parameter of the first action with the given
                // name and converts it to INT. A rule without that action yields NULL, which does
                // not satisfy > limit, so it is not matched.
                if (HasAnyDataLicenseCheck(string.Format(CultureInfo.InvariantCulture,
                    @"SELECT [IDRule] FROM [Rules] WHERE [Definition].value('(//Actions/Action[@name=""VideoOS.GotoPreset""]/Parameter[@name=""Priority""])[1]', 'INT') > {0}", limit)))
                {
                    throw new LicenseException("Unlicensed ptz priority feature", FeatureError.UnlicensedRuleBasedPtzPriorityFeature);
                }

                if (HasAnyDataLicenseCheck(string.Format(CultureInfo.InvariantCulture,
                    @"SELECT [IDRule] FROM [Rules] WHERE [Definition].value('(//Actions/Action[@name=""VideoOS.DeviceStartStopPatrolling""]/Parameter[@name=""Priority""])[1]', 'INT') > {0}", limit)))
                {
                    throw new LicenseException("Unlicensed ptz priority feature", FeatureError.UnlicensedRuleBasedPtzPriorityFeature);
                }

                if (HasAnyDataLicenseCheck(string.Format(CultureInfo.InvariantCulture,
                    @"SELECT [IDRule] FROM [Rules] WHERE [Definition].value('(//Actions/Action[@name=""VideoOS.DeviceStartStopPatrolling""]/Parameter[@name=""Priority""])[1]', 'INT') > {0}", limit)))
                {
                    throw new LicenseException("Unlicensed ptz priority feature", FeatureError.UnlicensedRuleBasedPtzPriorityFeature);
                }

                if (HasAnyDataLicenseCheck(string.Format(CultureInfo.InvariantCulture,
                    @"SELECT [IDRule] FROM [Rules] WHERE [Definition].value('(//Actions/Action[@name=""VideoOS.GotoDefaultPreset""]/Parameter[@name=""Priority""])[1]', 'INT') > {0}", limit)))
                {
                    throw new LicenseException("Unlicensed ptz priority feature", FeatureError.UnlicensedRuleBasedPtzPriorityFeature);
                }

                // Device PTZ priorities are stored as text in Value and cast to INT for comparison
                // with the same capped limit.
                if (HasAnyDataLicenseCheck(string.Format(CultureInfo.InvariantCulture,
                    @"SELECT [IDRole] FROM [SecurityPermissionsDevice] WHERE [SecurityAttributeID] = 'DEVICEPTZPRIORITY' AND CAST([Value] AS INT) > {0}", limit)))
                {
                    throw new LicenseException("Unlicensed ptz priority feature", FeatureError.UnlicensedSecurityPtzPriorityFeature);
                }
            }
        }

        /// <summary>
        /// Without ExtendedPtz, no role may reserve PTZ as anonymous and no device preset may be
        /// locked. Each case has its own error code.
        /// </summary>
        private void CheckEntendedPtzSettings(FeatureManager featureManager)
        {
            if (!featureManager.IsFeatureLicensed("ExtendedPtz"))
            {
                if (HasAnyDataLicenseCheck("SELECT [IDRole] FROM [SecurityRoles] WHERE [PtzReservedAsAnonymous] = 1"))
                {
                    throw new LicenseException("Unlicensed extended ptz feature", FeatureError.UnlicensedExtendedPtzAnonymousPtz);
                }

                // exist() on the Presets XML returns 1 when any preset has locked set to True.
                if (HasAnyDataLicenseCheck(@"SELECT [IDDevice] FROM [Devices] WHERE  [Presets].exist('(/presets/preset[locked=""True""])') = 1"))
                {
                    throw new LicenseException("Unlicensed extended ptz feature", FeatureError.UnlicensedExtendedPtzLockedPreset);
                }
            }
        }

        private static void CheckEntendedPrivacyMaskingSettings()
        {
        }

        private void CheckMultiStreamingSettings(FeatureManager featureManager)
        {
            // Live multi-streaming and recording multi-streaming are independent features
            //
            // If live multi-streaming is licensed it can be used for both live and recording
            // If recording multi-streaming is licensed it can be used only for recording
            //
            // It is possible to set up a camera to use live multi-streaming with one live stream
            // and one recording stream, that would require the recording multi-streaming license.

            if (!featureManager.IsFeatureLicensed("LiveMultiStreaming"))
            {
                // Devices whose Streams value is empty are excluded by the CAST comparison. With
                // live multi-streaming unlicensed, a device with 3 streams fails this query.
                if (HasAnyDataLicenseCheck("SELECT [IDDevice] FROM [Devices] WHERE [Streams].value('count(/streams/stream)','INT') > 2 AND CAST([Streams] AS NVARCHAR(MAX)) <> ''"))
                {
                    throw new LicenseException("Unlicensed live multistreaming feature.", FeatureError.UnlicensedLiveMultistreamingFeature);
                }

                // A device fails this query if its number of streams with livefeed True is
                // anything other than exactly 1, for example 0 or 2.
                if (HasAnyDataLicenseCheck("SELECT [IDDevice] FROM [Devices] WHERE [Streams].value('count(/streams/stream[livefeed=\"True\"])','INT') <> 1 AND CAST([Streams] AS NVARCHAR(MAX)) <> ''"))
                {
                    throw new LicenseException("Unlicensed live multistreaming feature", FeatureError.UnlicensedLiveMultistreamingFeature);
                }
            }

            // The two strings are joined by the params overload into one statement. A device with
            // non-empty trackdefinition on two of its streams counts as multistream recording.
            if (!featureManager.IsFeatureLicensed("MultistreamRecording") && HasAnyDataLicenseCheck(
                "SELECT [IDDevice] FROM [Devices]",
                "WHERE [Streams].value('count(/streams/stream[trackdefinition/text()!=\"\"])','INT') > 1"))
            {
                throw new LicenseException("Unlicensed multistream recording feature", FeatureError.UnlicensedMultistreamRecordingFeature);
            }
        }

        /// <summary>
        /// Reads the first column of the first row as an Int32 and reports whether it exceeds the
        /// limit, so the command must return one integer, as COUNT does. No row at all counts as
        /// within the limit. Example: a count of 3 against a limit of 1 returns true.
        /// </summary>
        private bool IsAboveLimitLicenseCheck(string sqlCommandText, int limit)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch();
                AddStatement(sqlCommandText);

                using (var reader = ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        return false;
                    }

                    if (reader.HasRows)
                    {
                        // A NULL or non-integer first column would not convert through GetInt32,
                        // so callers pass COUNT queries, which always return a number.
                        int actual = reader.GetInt32(0);
                        return actual > limit;
                    }
                    return false;
                }
            });
        }

        /// <summary>
        /// Joins the given parts with newline characters and runs them as one statement. A call
        /// with a single string binds to the non-params overload below, so this overload is chosen
        /// for calls passing two or more strings.
        /// </summary>
        private bool HasAnyDataLicenseCheck(params string[] sqlLines)
        {
            string sqlCommandText = String.Join("\n", sqlLines);
            return HasAnyDataLicenseCheck(sqlCommandText);
        }

        /// <summary>
        /// Returns true when the query yields at least one row. The row's values are never read, so
        /// any column list works.
        /// </summary>
        private bool HasAnyDataLicenseCheck(string sqlCommandText)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch();
                AddStatement(sqlCommandText);

                using (var reader = ExecuteReader())
                {
                    // The result of Read is not used. HasRows alone decides the answer.
                    reader.Read();
                    if (reader.HasRows)
                    {
                        return true;
                    }
                    return false;
                }
            });
        }

        /// <summary>
        /// Looks for devices whose settings for the well-known motion plugin id set
        /// HardwareAccelerationMode to Automatic. Any such device counts as use of hardware
        /// accelerated motion detection.
        /// </summary>
        private bool AnyCameraUsesHardwareAcceleratedMotionDetection()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch();
                AddStatement(@"SELECT rpd.[IDDevice] FROM [RecorderPluginDevice] rpd where rpd.[IDRecorderPlugin] = @motionDetectID AND Settings.exist('(properties/settings/setting [name/text()=""HardwareAccelerationMode"" and value/text()=""Automatic""])[1]')=1");
                // The plugin id is bound as a parameter rather than written into the SQL, unlike
                // the literal ids used in the license queries above.
                BindGuidType("@motionDetectID", Common.Integration.Plugins.WellKnownPluginIds.MotionPluginId);

                using (var reader = ExecuteReader())
                {
                    reader.Read();
                    return reader.HasRows;
                }
            });
        }

        private bool AnyAacPresent()
        {
            // contains() makes this a substring test, so any AudioEncoding value that includes the
            // text AAC anywhere matches.
            string hardwareAacEnabled =
@"SELECT hw.[IDHardware] FROM [Hardware] hw where Settings.exist('(properties/settings/setting [name/text()=""AudioEncoding"" and contains((value/text())[1],""AAC"")])[1]')=1";

            string deviceMicrophoneAacEnabled =
@"SELECT d.[IDDevice] FROM [Devices] d where d.DeviceType IN ('AudioInput', 'AudioOutput') AND Settings.exist('(properties/settings/setting [name/text()=""AudioEncoding"" and contains((value/text())[1],""AAC"")])[1]')=1";

            // Hardware settings are checked first. The || operator skips the audio input and
            // output device query when the hardware query already found a match.
            return (HasAnyDataLicenseCheck(hardwareAacEnabled) || HasAnyDataLicenseCheck(deviceMicrophoneAacEnabled));
        }

        /// <summary>
        /// Returns recorder ids for one fixed server group id by delegating to
        /// QueryRecordingServerIds.
        /// </summary>
        public string[] QueryRecorders()
        {
            return QueryRecordingServerIds(new Guid("909749AE-88C4-4780-A381-383D691E98FA"));
        }

        /// <summary>
        /// Returns recorder ids as strings read from the IDRecorder column, without converting them
        /// to Guid.
        /// </summary>
        private string[] QueryRecordingServerIds(Guid serverGroupId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_recording_servers_ids");
                BindGuidType("@IDServerGroup", serverGroupId);

                using (var reader = ExecuteReader())
                {
                    List<string> list = new List<string>();
                    DatabaseColumnBinder STRID = new DatabaseColumnBinder("IDRecorder");
                    while (reader.Read())
                    {
                        list.Add(STRID.GetString(reader));
                    }
                    // A second result set throws DatabaseConfigExtraRowsException, not the
                    // ConfigurationDataSubsystemException used by the lookups above.
                    if (reader.NextResult())
                    {
                        throw new DatabaseConfigExtraRowsException();
                    }

                    return list.ToArray();
                }
            });
        }

        /// <summary>
        /// Collects track ids that may have media on a recorder from two sources: tracks of devices
        /// on the recorder's hardware, and tracks listed for the recorder in
        /// DeviceDataDistribution. UNION ALL keeps duplicates, so a track found in both sources
        /// appears twice in the array.
        /// </summary>
        internal Guid[] QueryTracksWithPossibleMediaOnRecorder(Guid recorderId)
        {
            string[] linesOfSql = {
                "SELECT dt.IDTrack as track_Id FROM [Devices] AS d",
                "  INNER JOIN [Hardware] AS h ON d.[IDHardware] = h.[IDHardware]",
                "  INNER JOIN [DeviceTrack] AS dt ON d.[IDDevice] = dt.[IDDevice]",
                "WHERE (h.[IDRecorder] = @IDRecorder)",
                "UNION ALL",
                "SELECT [track_id] FROM [DeviceDataDistribution]",
                "WHERE ([recorder_id] = @IDRecorder)"
            };

            // The lines are joined with spaces, which works because none of them relies on a line
            // break. The combined result takes its column name, track_Id, from the first SELECT.
            string sql = string.Join(" ", linesOfSql);

            return Connection.ExecuteRetryable(() => {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDRecorder", recorderId);

                using (var reader = ExecuteReader()) {
                    List<Guid> list = new List<Guid>();
                    // The binder reads the track_Id alias, so renaming the first SELECT's alias
                    // would break this read.
                    DatabaseColumnBinder column0 = new DatabaseColumnBinder("track_Id");
                    while (reader.Read())
                    {
                        list.Add(column0.GetGuid2(reader));
                    }
                    if (reader.NextResult())
                    {
                        throw new DatabaseConfigExtraRowsException();
                    }

                    return list.ToArray();
                }
            });
        }

        /// <summary>
        /// Returns the Setting column of the first row the procedure yields, or an empty string
        /// when there is none. The return inside the loop means later rows are never read.
        /// </summary>
        internal string QueryManagementNamebyId(Guid serverId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_management_server_name");
                BindGuidType("@ServerId", serverId);

                using (var reader = ExecuteReader())
                {
                    DatabaseColumnBinder Setting = new DatabaseColumnBinder("Setting");
                    while (reader.Read())
                    {
                        return Setting.GetString(reader);
                    }
                    // Reached only when the first result set had no rows. A further result set
                    // then throws instead of returning the empty string.
                    if (reader.NextResult())
                    {
                        throw new DatabaseConfigExtraRowsException();
                    }

                    return string.Empty;
                }
            });
        }

        /// <summary>
        /// Parses the Addresses XML of the registered server and returns the host part of the first
        /// address's URL, or an empty string when the list is empty. A missing or duplicated server
        /// row throws, and a URL that Uri cannot parse throws UriFormatException.
        /// </summary>
        internal string QueryRegisteredServerNamebyId(Guid serverId)
        {
            const string sql = @"SELECT [Addresses] FROM [RegisteredServers] r WHERE r.IDServer = @IdServer";

            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IdServer", serverId);

                using (var reader = ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    DatabaseColumnBinder IPAddress = new DatabaseColumnBinder("Addresses");
                    // The result of GetFromXml is cast to List<ServerAddress> before being copied
                    // to an array, so this line depends on that concrete return type.
                    ServerAddress[] serverAddress = ((List<ServerAddress>)VideoOS.Common.Integration.Configuration.ServerAddresses.GetFromXml(IPAddress.GetString(reader))).ToArray();

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }
                    if(serverAddress.Length != 0) {
                        // Only the host is returned. The scheme, port and path of the first
                        // address are dropped.
                        Uri uri = new Uri(serverAddress[0].URL);
                        return uri.Host;
                    }

                    return string.Empty;
                }
            });
        }

        /// <summary>
        /// The same exactly-one-row name lookup as the others, applied to FailoverServers through
        /// the StringResult alias.
        /// </summary>
        internal string QueryFailoverServerNamebyId(Guid serverId)
        {
            const string sql = @"SELECT f.[Name] AS [StringResult] FROM [FailoverServers] f WHERE f.[IDFailoverServer] = @IdFailover";

            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IdFailover", serverId);

                using (var reader = ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        /// <summary>
        /// Deletes bookmarks of one device through a stored procedure, using keepFromTime as the
        /// cut-off.
        /// </summary>
        public void DeleteBookmarksByDeviceIdBeforeTime(Guid deviceId, DateTime keepFromTime)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("bookmarks_delete_by_device_id_before_time");
                BindGuidType("@IDDevice", deviceId);
                // The cut-off is passed as DateTime.Ticks, a count of 100-nanosecond intervals,
                // while the sibling delete methods bind the DateTime itself. Moving keepFromTime
                // one second later adds 10,000,000 to the bound value. The DateTime's Kind is not
                // converted.
                BindLong("@BeforeTime", keepFromTime.Ticks);
                ExecuteNonQuery();
            });
        }

        public void DeleteRestrictedMediaDeviceBeforeTime(Guid deviceId, DateTime keepFromTime)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("restricted_media_delete_by_device_id_before_time");
                BindGuidType("@IDDevice", deviceId);
                // The restricted media procedure takes the cut-off as a DateTime under
                // @BeforeTime.
                BindDateTime("@BeforeTime", keepFromTime);
                ExecuteNonQuery();
            });
        }

        public void DeleteCompletedTasksByDeviceIdBeforeTime(Guid deviceId, DateTime keepFromTime)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_completed_tasks_by_device_id_before_time");
                BindGuidType("@IDDevice", deviceId);
                // The cut-off goes to @Time. Which tasks count as completed is decided by the
                // procedure.
                BindDateTime("@Time", keepFromTime);
                ExecuteNonQuery();
            });
        }

        public void DeletePrivacyMasksBeforeTime(Guid deviceId, DateTime keepFromTime)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_privacy_masks_before_time");
                BindGuidType("@IDDevice", deviceId);
                // The bound parameter names differ between the delete methods (@BeforeTime, @Time,
                // @KeepFromTime), so each must match its own procedure's signature.
                BindDateTime("@KeepFromTime", keepFromTime);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Binds the track id with BindUniqueIdentifier and the time with BindDateTime2. It then
        /// executes on the current command directly rather than inside Connection.ExecuteRetryable.
        /// </summary>
        public void UpdateDeviceTrackOnlyUseMediaAfter(Guid trackId, DateTime onlyUseMediaAfter)
        {
            PrepareStoredProcedure("device_track_update_onlyusemediaafter");
            BindUniqueIdentifier("@IDTrack", trackId);
            BindDateTime2("@OnlyUseMediaAfter", onlyUseMediaAfter);
            ExecuteNonQuery();
        }

        /// <summary>
        /// Reads a time profile name keyed on pkid. The exactly-one-row rule applies as in the
        /// other name lookups.
        /// </summary>
        public string FindTimeProfileNameByTimeProfileId(Guid timeProfileId)
        {
            const string sql = @"SELECT [Name] AS [StringResult] FROM [TimeProfile] WHERE [pkid] = @IDTimeProfile";
            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@IDTimeProfile", timeProfileId);

                using (var reader = ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }

        public string FindAcUnitNameByDrarivelObjectId(Guid drarivelObjectId)
        {
            // The name is read from DRARIVELObject by its id. Exactly one row must exist.
            const string sql = @"SELECT [Name] AS [StringResult] FROM [DRARIVELObject] WHERE [IDMIPObject] = @drarivelObjectId";
            // The id is bound as a GUID parameter, and the name column is aliased to StringResult
            // for SingleStringColumn.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);

                BindGuidType("@drarivelObjectId", drarivelObjectId);

                using (var reader = ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigMissingRow);
                    }
                    var result = SingleStringColumn.Bind(reader);

                    if (reader.Read())
                    {
                        throw new ConfigurationDataSubsystemException(Resources.VmoDatabaseConfigExtraRows);
                    }

                    return result;
                }
            });
        }
        #endregion
    }
}
