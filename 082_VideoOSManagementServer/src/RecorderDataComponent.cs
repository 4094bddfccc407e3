/*
 * Reads recording server details from the database: the enabled servers among a given set of ids,
 * one active server by id, and the ids of servers changed after a point in time. Each query runs
 * inside Connection.ExecuteRetryable, binds its parameters, reads rows through a nested column
 * class and rejects a second result set. The first two queries share RecorderColumns, so both
 * procedures must return all fourteen columns it reads; the change query uses the two-column
 * RecorderModifiedColumns.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This database component handles the internal state pertaining to recorders.
    /// </summary>
    internal sealed class RecorderDataComponent : GeminiResourceComponent, IRecorderDataComponent
    {
        /// <summary>
        /// Query the information about all enabled recorders from the database.
        /// </summary>
        public IEnumerable<RecorderData> QueryEnabledRecorders(Guid[] recorderIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_recording_servers_enabled2");

                // Each Guid goes in as its hyphenated 36-character string form; because of the ?.
                // operator, a null recorderIds is passed on as null and not as an empty array.
                BindIdTable("@IDRecorders", recorderIds?.Select(f => f.ToString()).ToArray());

                var reader = ExecuteReader();
                var result = new List<RecorderData>();

                while (reader.Read())
                {
                    result.Add(RecorderColumns.Bind(reader));
                }

                // A second result set throws DatabaseConfigExtraRowsException, so the list is
                // returned only when the procedure produced no more than one set.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Query the information about a specific enabled recorder from the database.
        /// </summary>
        public RecorderData QueryActiveRecorder(Guid recorderId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_recording_server_active2");

                BindGuidType("@IDRecorder", recorderId.ToString());

                var reader = ExecuteReader();
                // Unlike QueryMatrix and QueryPluginById, which return null, a missing recorder
                // here throws DatabaseConfigMissingRowException, so callers get an exception and
                // never a null when the id is not found.
                if (!reader.Read())
                {
                    throw new DatabaseConfigMissingRowException();
                }

                // Only the first row is bound; any further rows in the same set are skipped by
                // NextResult without a check.
                var result = RecorderColumns.Bind(reader);

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Query the information about recorders that have changed after timestamp based on the record return of query_recorder_ids_changed_after
        /// </summary>
        public IEnumerable<RecorderModifiedData> QueryRecordersChangedAfter(DateTime changesFrom)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_recorder_ids_changed_after");

                // The timestamp goes to @changedAfter as a DateTime; only ids and last-modified
                // times come back, so the result holds no other recorder details.
                BindDateTime("@changedAfter", changesFrom);

                var reader = ExecuteReader();
                var result = new List<RecorderModifiedData>();

                while (reader.Read())
                {
                    result.Add(RecorderModifiedColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// This class defines the columns that will be selected from the database 
        /// and the logic used to convert them into C# types.
        /// </summary>
        private static class RecorderColumns
        {
            /// <summary>
            /// Column names mix snake_case and PascalCase and must match the procedure output
            /// exactly; last_modified here differs from the LastModified column the hardware
            /// component reads.
            /// </summary>
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
            private static DatabaseColumnBinder IDRecorder = new DatabaseColumnBinder("IDRecorder");
            private static DatabaseColumnBinder IDService = new DatabaseColumnBinder("IDService");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder SynchronizationTime = new DatabaseColumnBinder("SynchronizationTime");
            private static DatabaseColumnBinder HostName = new DatabaseColumnBinder("host_name");
            private static DatabaseColumnBinder CertificateConfigured = new DatabaseColumnBinder("certificate_configured");
            private static DatabaseColumnBinder WebServerHostName = new DatabaseColumnBinder("webserver_hostname");
            private static DatabaseColumnBinder WebServerPort = new DatabaseColumnBinder("webserver_port");
            private static DatabaseColumnBinder PublicAccessEnabled = new DatabaseColumnBinder("PublicAccessEnabled");
            private static DatabaseColumnBinder PublicWebServerHostName = new DatabaseColumnBinder("PublicWebServerHostName");
            private static DatabaseColumnBinder PublicWebServerPort = new DatabaseColumnBinder("PublicWebServerPort");
            private static DatabaseColumnBinder TimeZoneName = new DatabaseColumnBinder("time_zone_name");

            /// <summary>
            /// SynchronizationTime is the only integer read with extra arguments, false and -1; the
            /// other integers and both booleans are read with the reader alone.
            /// </summary>
            public static RecorderData Bind(DatabaseDataReader reader)
            {
                return new RecorderData
                {
                    Id = new Guid(IDRecorder.GetGuid(reader)),
                    ServiceId = new Guid(IDService.GetGuid(reader)),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader, true),
                    SynchronizationTime = SynchronizationTime.GetInt32(reader, false, -1),
                    HostName = HostName.GetString(reader),
                    // last modified is not allowed to be null.
                    LastModified = LastModified.GetDateTime(reader),

                    CertificateConfigured = CertificateConfigured.GetBoolean(reader),
                    WebServerHostName = WebServerHostName.GetString(reader),
                    WebServerPort = WebServerPort.GetInt32(reader),

                    PublicAccessEnabled = PublicAccessEnabled.GetBoolean(reader),
                    PublicWebServerHostName = PublicWebServerHostName.GetString(reader),
                    PublicWebServerPort = PublicWebServerPort.GetInt32(reader),

                    TimeZoneName = TimeZoneName.GetString(reader)
                };
            }
        }

        /// <summary>
        /// This class defines the columns that will be selected from the database
        /// and the logic used to convert them into C# types.
        /// </summary>
        private static class RecorderModifiedColumns
        {
            /// <summary>
            /// This class reads the same last_modified and IDRecorder column names as
            /// RecorderColumns, so the change procedure must return those names too.
            /// </summary>
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
            private static DatabaseColumnBinder IDRecorder = new DatabaseColumnBinder("IDRecorder");

            public static RecorderModifiedData Bind(DatabaseDataReader reader)
            {
                return new RecorderModifiedData
                {
                    Id = new Guid(IDRecorder.GetGuid(reader)),
                    // last modified is not allowed to be null.
                    LastModified = LastModified.GetDateTime(reader)
                };
            }
        }
    }
}
