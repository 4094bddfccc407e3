/*
 * Loads one snapshot of every enabled recording server from the configuration database. The static
 * QueryAllRecorders opens a RecorderDataComponent in a using block, so the component is disposed
 * even when the query throws. The component runs a stored procedure inside a retryable connection
 * call and maps each row through a set of static column binders. The resulting objects are
 * read-only to callers, except SynchronizationTime, which has a public setter.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.ServerAPI.DataComponents
{
    internal sealed class RecorderData
    {
        public Guid Id { get; private set; }
        public Guid ServiceId { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public int SynchronizationTime { get; set; }
        public string HostName { get; private set; }
        public bool CertificateConfigured { get; private set; }

        public string WebServerHostName { get; private set; }
        public int WebServerPort { get; private set; }
        public bool PublicAccessEnabled { get; private set; }

        public string PublicWebServerHostName { get; private set; }
        public int PublicWebServerPort { get; private set; }
        public string TimeZoneName { get; private set; }
        public DateTime LastModified { get; private set; }

        /// <summary>
        /// Returns an array with one entry per row. When no rows come back, the array is empty
        /// rather than null.
        /// </summary>
        internal static RecorderData[] QueryAllRecorders()
        {
            using (RecorderDataComponent recorderComponent = new RecorderDataComponent())
            {
                return recorderComponent.QueryAllRecorders();
            }
        }

        private sealed class RecorderDataComponent : VmoResourceComponent
        {
            internal RecorderDataComponent()
            {
            }

            internal RecorderData[] QueryAllRecorders()
            {
                // The whole lambda may run more than once on retry. That is why the procedure is
                // prepared and the list is created inside it, so a retried attempt starts with an
                // empty list and never appends to rows from a failed attempt.
                return Connection.ExecuteRetryable(() =>
                {    
                    PrepareStoredProcedure("query_recording_servers_enabled");
                    DatabaseDataReader reader = ExecuteReader();
                    List<RecorderData> recorders = new List<RecorderData>();
                    while (reader.Read())
                    {
                        recorders.Add(RecorderColumns.Bind(reader));
                    }

                    // The procedure must return exactly one result set. A second result set is
                    // treated as a configuration error and raises DatabaseConfigExtraRowsException
                    // instead of being ignored.
                    if (reader.NextResult())
                    {
                        throw new DatabaseConfigExtraRowsException();
                    }

                    return recorders.ToArray();
                });
            }

            /// <summary>
            /// Each binder is keyed by a result column name, and these names must match the
            /// procedure's output exactly, including their mixed naming styles. The binders are
            /// static readonly, so every call and every row share the same instances.
            /// </summary>
            private static class RecorderColumns
            {
                private static readonly DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
                
                private static readonly DatabaseColumnBinder IDRecorder = new DatabaseColumnBinder("IDRecorder");
                private static readonly DatabaseColumnBinder IDService = new DatabaseColumnBinder("IDService");
                private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
                private static readonly DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
                private static readonly DatabaseColumnBinder SynchronizationTime = new DatabaseColumnBinder("SynchronizationTime");

                private static readonly DatabaseColumnBinder HostName = new DatabaseColumnBinder("host_name");
                private static readonly DatabaseColumnBinder CertificateConfigured = new DatabaseColumnBinder("certificate_configured");

                private static readonly DatabaseColumnBinder WebServerHostName = new DatabaseColumnBinder("webserver_hostname");
                private static readonly DatabaseColumnBinder WebServerPort = new DatabaseColumnBinder("webserver_port");
                private static readonly DatabaseColumnBinder PublicAccessEnabled = new DatabaseColumnBinder("PublicAccessEnabled");

                private static readonly DatabaseColumnBinder PublicWebServerHostName = new DatabaseColumnBinder("PublicWebServerHostName");
                private static readonly DatabaseColumnBinder PublicWebServerPort = new DatabaseColumnBinder("PublicWebServerPort");

                private static readonly DatabaseColumnBinder TimeZoneName = new DatabaseColumnBinder("time_zone_name");

                internal static RecorderData Bind(DatabaseDataReader reader)
                {
                    RecorderData recorder = new RecorderData();
                    // Both ids are read through GetStringAsGuid, because the columns are read as
                    // strings and turned into Guid values.
                    recorder.Id = IDRecorder.GetStringAsGuid(reader);
                    recorder.ServiceId = IDService.GetStringAsGuid(reader);
                    recorder.Name = Name.GetString(reader);
                    // Description is the only string column read with the extra true argument.
                    // SynchronizationTime is the only column read with extra arguments, false and
                    // -1. Every other column uses the single-argument form.
                    recorder.Description = Description.GetString(reader, true);
                    recorder.SynchronizationTime = SynchronizationTime.GetInt32(reader, false, -1);
                    recorder.HostName = HostName.GetString(reader);
                    recorder.CertificateConfigured = CertificateConfigured.GetBoolean(reader);

                    recorder.WebServerHostName = WebServerHostName.GetString(reader);
                    recorder.WebServerPort = WebServerPort.GetInt32(reader);
                    recorder.PublicAccessEnabled = PublicAccessEnabled.GetBoolean(reader);

                    recorder.PublicWebServerHostName = PublicWebServerHostName.GetString(reader);
                    recorder.PublicWebServerPort = PublicWebServerPort.GetInt32(reader);
                    recorder.TimeZoneName = TimeZoneName.GetString(reader);

                    // LastModified is bound last, although its binder is declared first. Binding
                    // goes by column name, so the order of these assignments does not depend on
                    // column order.
                    recorder.LastModified = LastModified.GetDateTime(reader);
                    return recorder;
                }
            }
        }
    }
}
