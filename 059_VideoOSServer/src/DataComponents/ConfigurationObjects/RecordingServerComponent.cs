/*
 * Wraps three recording-server stored procedures behind IRecordingServerComponent: a lookup of one
 * recorder row, a list of service versions, and a create-or-update upsert. Each public method
 * prepares its procedure, binds parameters and reads rows inside a lambda handed to
 * Connection.ExecuteRetryable, using helpers inherited from VmoResourceComponent. The nested
 * static column classes turn the current reader row into a RecordingServer, a
 * RecorderServiceVersion or a pair of created flags, and each keeps one DatabaseColumnBinder per
 * result column. Only the upsert catches DatabaseException, and it passes the error through
 * MapException before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    /// <summary>
    /// Connection and the procedure helpers (PrepareStoredProcedure, the Bind methods,
    /// ExecuteReader) come from VmoResourceComponent, and every method here calls them in the order
    /// prepare, bind, execute.
    /// </summary>
    internal sealed class RecordingServerComponent
        : VmoResourceComponent, IRecordingServerComponent
    {
        public RecordingServerComponent()
        {
        }

        /// <summary>
        /// Reads only the first row the procedure returns for the given recorder and returns null
        /// when there is none, so callers must check for null.
        /// </summary>
        public RecordingServer QueryRecordingServerActive(Guid recorderId)
        {
            // Preparing and binding sit inside the lambda, so if ExecuteRetryable runs it more
            // than once, each attempt prepares the procedure and binds its parameter again.
            return Connection.ExecuteRetryable(() => {
                PrepareStoredProcedure("query_recording_server_active");
                BindGuidType("@IDRecorder", recorderId);

                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                    return null;

                return RecordingServerColumns.Bind(reader);
            });
        }

        /// <summary>
        /// Unlike QueryRecordingServerActive, an empty result gives an empty array, never null, and
        /// each row becomes one entry in reader order.
        /// </summary>
        public RecorderServiceVersion[] QueryRecorderServiceVersions()
        {
            return Connection.ExecuteRetryable(() => {
                PrepareStoredProcedure("query_recorder_service_versions");

                DatabaseDataReader reader = ExecuteReader();
                var list = new List<RecorderServiceVersion>();
                while (reader.Read())
                    list.Add(RecorderServiceVersionColumns.Bind(reader));

                return list.ToArray();
            });
        }

        /// <summary>
        /// Returns the pair from RecordingServerCreatedColumns, or null when the procedure returns
        /// no row. webServerUri and version are dereferenced while binding, so passing null for
        /// either throws.
        /// </summary>
        public Tuple<bool, bool> CreateOrUpdateRecorder(
            Guid recorderId,
            Guid serviceId,
            RecordingServerServiceType serviceType,
            string name,
            string hostName,
            Uri webServerUri,
            string scanRanges,
            string timeZoneName,
            string devicePackInfo,
            ushort failoverServerPort,
            int databasePort,
            Guid failoverId,
            Version version,
            bool isMulticastLicensed)
        {
            try {
                return Connection.ExecuteRetryable(() => {
                    PrepareStoredProcedure("recording_server_create_or_update");
                    BindGuidType("@RecorderId", recorderId);
                    BindGuidType("@ServiceId", serviceId);
                    BindInt("@Type", (int)serviceType);
                    BindNameType("@Name", name);
                    BindNameType("@HostName", hostName);
                    BindBoolean("@CertificateConfigured", string.Equals(webServerUri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase));
                    BindBoolean("@IsMulticastLicensed", isMulticastLicensed);
                    BindNameType("@WebServerHostName", webServerUri.Host);
                    BindInt("@WebServerPort", webServerUri.Port);
                    BindText("@ScanRanges", scanRanges, false);
                    BindNameType("@TimeZoneName", timeZoneName);
                    BindText("@DevicePackInfo", devicePackInfo, false);
                    // The ushort widens implicitly to int, so every value from 0 to 65535 fits.
                    BindInt("@FailoverUdpPort", failoverServerPort);
                    // This method always binds @authorized as false; no argument controls it.
                    BindBoolean("@authorized", false);
                    BindInt("@DatabasePort", databasePort);
                    BindGuidType("@FailoverId", failoverId);
                    // Stored as the Version text, e.g. new Version(1, 2, 3) binds "1.2.3".
                    BindNameType("@Version", version.ToString());

                    DatabaseDataReader reader = ExecuteReader();
                    if (!reader.Read())
                        return null;

                    return RecordingServerCreatedColumns.Bind(reader);
                });
            } catch (DatabaseException e) {
                // MapException sees the database error first; if it returns normally, the bare
                // throw rethrows the original DatabaseException with its stack trace intact.
                MapException(e);
                throw;
            }
        }

        /// <summary>
        /// Maps the single upsert result row to a Tuple whose Item1 is read from is_created and
        /// Item2 from diffgram_created.
        /// </summary>
        static class RecordingServerCreatedColumns
        {
            public static Tuple<bool, bool> Bind(DatabaseDataReader reader)
            {
                return new Tuple<bool, bool>(IsCreated.GetBoolean(reader), DiffgramCreated.GetBoolean(reader));
            }

            static DatabaseColumnBinder IsCreated = new DatabaseColumnBinder("is_created");
            static DatabaseColumnBinder DiffgramCreated = new DatabaseColumnBinder("diffgram_created");
        }

        /// <summary>
        /// Builds a RecordingServer from the current reader row, so the reader must already be
        /// positioned by Read(). Each static binder field holds one result column name, so a column
        /// renamed in the procedure needs the matching string changed here.
        /// </summary>
        static class RecordingServerColumns
        {
            public static RecordingServer Bind(DatabaseDataReader reader)
            {
                var recording = new RecordingServer();
                recording.LastModified = LastModified.GetDateTime(reader);
                recording.RecorderId = RecorderId.GetStringAsGuid(reader);
                recording.ServiceId = ServiceId.GetStringAsGuid(reader);
                // The stored integer is cast straight to the enum with no range check, so an
                // unknown value yields an undefined RecordingServerServiceType rather than an
                // error.
                recording.Type = (RecordingServerServiceType)Type.GetInt32(reader);
                recording.Active = Active.GetBoolean(reader);
                recording.Enabled = Enabled.GetBoolean(reader);
                recording.Name = Name.GetString(reader);
                recording.Description = Description.GetString(reader);

                recording.SynchronizationTime = SynchronizationTime.GetInt32(reader, false, -1);
                recording.CertificateConfigured = CertificateConfigured.GetBoolean(reader);
                recording.WebServerHostName = WebServerHostName.GetString(reader);
                recording.WebServerPort = WebServerPort.GetInt32(reader);

                recording.PublicAccessEnabled = PublicAccessEnabled.GetBoolean(reader);
                recording.PublicWebServerHostName = PublicWebServerHostName.GetString(reader);
                recording.PublicWebServerPort = PublicWebServerPort.GetInt32(reader);

                recording.HostName = HostName.GetString(reader);
                recording.ScanRanges = ScanRanges.GetString(reader);
                recording.TimeZoneName = TimeZoneName.GetString(reader);
                recording.FailoverPrimaryGroupId = FailoverPrimaryGroupId.GetStringAsGuid(reader, true, Guid.Empty);
                recording.FailoverSecondaryGroupId = FailoverSecondaryGroupId.GetStringAsGuid(reader, true, Guid.Empty);
                // Convert.ToUInt16 throws OverflowException when the int read lies outside 0 to
                // 65535, so an out-of-range stored port makes the bind throw instead of wrapping.
                recording.FailoverUdpPort = Convert.ToUInt16(FailoverUdpPort.GetInt32(reader, true, 11000));
                recording.MulticastSettings = MulticastSettings.GetString(reader);
                recording.DevicePackInfo = DevicePackInfo.GetString(reader);

                recording.X64 = X64.GetBoolean(reader);

                recording.DatabasePort = DatabasePort.GetInt32(reader);
                recording.Version = Version.GetString(reader);

                return recording;
            }

            /// <summary>
            /// The binders are static, so they are created once for the type and shared by every
            /// call to Bind.
            /// </summary>
            static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
            static DatabaseColumnBinder RecorderId = new DatabaseColumnBinder("recorder_id");
            static DatabaseColumnBinder ServiceId = new DatabaseColumnBinder("recording_server_service_id");
            static DatabaseColumnBinder Type = new DatabaseColumnBinder("type");
            static DatabaseColumnBinder Active = new DatabaseColumnBinder("active");
            static DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");

            static DatabaseColumnBinder SynchronizationTime = new DatabaseColumnBinder("SynchronizationTime");
            static DatabaseColumnBinder CertificateConfigured = new DatabaseColumnBinder("certificate_configured");
            static DatabaseColumnBinder WebServerHostName = new DatabaseColumnBinder("webserver_hostname");
            static DatabaseColumnBinder WebServerPort = new DatabaseColumnBinder("webserver_port");

            static DatabaseColumnBinder PublicAccessEnabled = new DatabaseColumnBinder("PublicAccessEnabled");
            static DatabaseColumnBinder PublicWebServerHostName = new DatabaseColumnBinder("PublicWebServerHostName");
            static DatabaseColumnBinder PublicWebServerPort = new DatabaseColumnBinder("PublicWebServerPort");

            static DatabaseColumnBinder HostName = new DatabaseColumnBinder("host_name");
            static DatabaseColumnBinder ScanRanges = new DatabaseColumnBinder("scan_ranges");
            static DatabaseColumnBinder TimeZoneName = new DatabaseColumnBinder("time_zone_name");
            static DatabaseColumnBinder FailoverPrimaryGroupId = new DatabaseColumnBinder("IdFailoverPrimaryGroup");
            static DatabaseColumnBinder FailoverSecondaryGroupId = new DatabaseColumnBinder("IdFailoverSecondaryGroup");
            static DatabaseColumnBinder FailoverUdpPort = new DatabaseColumnBinder("failover_udp_port");
            static DatabaseColumnBinder MulticastSettings = new DatabaseColumnBinder("MulticastSettings");
            static DatabaseColumnBinder DevicePackInfo = new DatabaseColumnBinder("devicepack_info");
            static DatabaseColumnBinder X64 = new DatabaseColumnBinder("x64");

            static DatabaseColumnBinder DatabasePort = new DatabaseColumnBinder("database_port");
            static DatabaseColumnBinder Version = new DatabaseColumnBinder("version");
        }

        /// <summary>
        /// Reads one service id and version per row. Version.Parse throws on null or on text with
        /// fewer than two or more than four components, and that exception leaves Bind.
        /// </summary>
        static class RecorderServiceVersionColumns
        {
            public static RecorderServiceVersion Bind(DatabaseDataReader reader)
            {
                var serviceVersion = new RecorderServiceVersion();
                serviceVersion.ServiceId = ServiceId.GetStringAsGuid(reader);

                // discarding the build number here
                Version parsedVersion = System.Version.Parse(Version.GetString(reader));
                // Worked cases: "10.2.5.1234" becomes 10.2.0.1234, while "10.2.5" and "10.2" have
                // Revision -1 and become 10.2.0. The three-part form is used there because the
                // four-argument constructor rejects a negative revision.
                serviceVersion.Version = parsedVersion.Revision < 0
                    ? new Version(parsedVersion.Major, parsedVersion.Minor, 0)
                    : new Version(parsedVersion.Major, parsedVersion.Minor, 0, parsedVersion.Revision);
                return serviceVersion;
            }

            static DatabaseColumnBinder ServiceId = new DatabaseColumnBinder("recording_server_service_id");
            static DatabaseColumnBinder Version = new DatabaseColumnBinder("version");
        }
    }
}
