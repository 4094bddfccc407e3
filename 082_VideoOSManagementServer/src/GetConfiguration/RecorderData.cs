/*
 * Reads recording server rows from the configuration database. It can return the enabled servers
 * (optionally restricted to given ids), a single active server by id, or only the id and
 * modification time of servers changed after a given instant. Each static entry point creates a
 * RecorderDataComponent from the request's connection string, runs one stored procedure, and
 * disposes the component when the using block exits. Rows are mapped by RecorderColumns or
 * RecorderModifiedColumns, whose static SqlColumnBinder fields cache column positions on first
 * use. Every query rejects a second result set, and the single-server query also rejects an empty
 * one.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace VideoOS.Management.Server.GetConfiguration
{
    /// <summary>
    /// Has public setters because RecorderModifiedColumns, which is nested in RecorderData and not
    /// in this class, fills it through an object initializer.
    /// </summary>
    internal class RecorderModifiedData
    {
        public Guid Id { get; set; }

        public DateTime LastModified { get; set; }
    }

    /// <summary>
    /// Immutable snapshot of one recording server. Only code nested inside it, such as
    /// RecorderColumns.Bind, can set its properties.
    /// </summary>
    internal sealed class RecorderData
    {
        public Guid Id { get; private set; }
        public Guid ServiceId { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public int SynchronizationTime { get; private set; }
        public string HostName { get; private set; }
        public string WebServerUri { get; private set; }
        public string WebServerUriConfiguration { get; private set; }
        public string TimeZoneName { get; private set; }

        public DateTime LastModified { get; private set; }

        /// <summary>
        /// Forwards a null id array to the overload below, so both forms call
        /// query_recording_servers_enabled and differ only in that argument.
        /// </summary>
        internal static RecorderData[] QueryEnabledRecorders(IGeminiRequestContext requestContext)
        {
            return QueryEnabledRecorders(requestContext, null);
        }

        internal static RecorderData[] QueryEnabledRecorders(IGeminiRequestContext requestContext, Guid[] recorderIds)
        {
            using (RecorderDataComponent component = new RecorderDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryEnabledRecorders(recorderIds);
            }
        }

        /// <summary>
        /// Unlike the array queries, this returns exactly one instance. No row raises
        /// DatabaseConfigMissingRowException, and a second result set raises
        /// DatabaseConfigExtraRowsException.
        /// </summary>
        internal static RecorderData QueryActiveRecorder(IGeminiRequestContext requestContext, Guid recorderId)
        {
            using (RecorderDataComponent component = new RecorderDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryActiveRecorder(recorderId);
            }
        }

        internal static RecorderModifiedData[] QueryRecordersChangedAfter(IGeminiRequestContext requestContext, DateTime changesFrom)
        {
            using (RecorderDataComponent component = new RecorderDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryRecordersChangedAfter(changesFrom);
            }
        }

        private sealed class RecorderDataComponent : VmoResourceComponent
        {
            internal RecorderDataComponent(string connectionString) : base(connectionString) { }

            internal RecorderData[] QueryEnabledRecorders(Guid[] recorderIds)
            {
                PrepareStoredProcedure("query_recording_servers_enabled");
                BindGuidArrayAsXml("@IDRecorders", recorderIds);
                SqlDataReader reader = ExecuteReader();
                List<RecorderData> list = new List<RecorderData>();
                while (reader.Read())
                {
                    list.Add(RecorderColumns.Bind(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return list.ToArray();
            }
            public RecorderData QueryActiveRecorder(Guid recorderId)
            {
                PrepareStoredProcedure("query_recording_server_active2");
                BindGuidType("@IDRecorder", recorderId);
                SqlDataReader reader = ExecuteReader();
                // The reader starts before the first row, so Read must succeed before Bind can
                // read any column. A false result means the procedure returned no row for that id.
                if (!reader.Read())
                {
                    throw new DatabaseConfigMissingRowException();
                }
                RecorderData instance = RecorderColumns.Bind(reader);
                // Only the first row is bound. Further rows in the same result set are left
                // unread, and only a second result set triggers the exception.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return instance;
            }
            public RecorderModifiedData[] QueryRecordersChangedAfter(DateTime changesFrom)
            {
                PrepareStoredProcedure("query_recorder_ids_changed_after");

                // The cutoff is passed to @changedAfter as given. Which rows count as changed
                // after it is decided by the stored procedure.
                BindDateTime("@changedAfter", changesFrom);

                SqlDataReader reader = ExecuteReader();
                List<RecorderModifiedData> objectList = new List<RecorderModifiedData>();
                while (reader.Read())
                {
                    objectList.Add(RecorderModifiedColumns.Bind(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return objectList.ToArray();
            }

            /// <summary>
            /// Most column names here are snake case (last_modified, host_name), unlike
            /// HardwareData's LastModified. Both query_recording_servers_enabled and
            /// query_recording_server_active2 go through these static binders, so both must put
            /// each column at the same ordinal.
            /// </summary>
            private static class RecorderColumns
            {
                public static RecorderData Bind(SqlDataReader reader)
                {
                    return new RecorderData
                    {
                        Id = IDRecorder.GetStringAsGuid(reader),
                        ServiceId = IDService.GetStringAsGuid(reader),
                        Name = Name.GetString(reader),
                        Description = Description.GetString(reader, true),
                        SynchronizationTime = SynchronizationTime.GetInt32(reader, false, -1),
                        HostName = HostName.GetString(reader),
                        WebServerUri = WebServerUri.GetString(reader),
                        WebServerUriConfiguration = WebServerUriConfiguration.GetString(reader),
                        TimeZoneName = TimeZoneName.GetString(reader),
                        LastModified = LastModified.GetDateTime(reader)
                    };
                }
                private static SqlColumnBinder LastModified = new SqlColumnBinder("last_modified");
                private static SqlColumnBinder IDRecorder = new SqlColumnBinder("IDRecorder");
                private static SqlColumnBinder IDService = new SqlColumnBinder("IDService");
                private static SqlColumnBinder Name = new SqlColumnBinder("Name");
                private static SqlColumnBinder Description = new SqlColumnBinder("Description");
                private static SqlColumnBinder SynchronizationTime = new SqlColumnBinder("SynchronizationTime");
                private static SqlColumnBinder HostName = new SqlColumnBinder("host_name");
                private static SqlColumnBinder WebServerUri = new SqlColumnBinder("webserver_uri");
                private static SqlColumnBinder WebServerUriConfiguration = new SqlColumnBinder("webserver_uri_configuration");
                private static SqlColumnBinder TimeZoneName = new SqlColumnBinder("time_zone_name");
            }
            /// <summary>
            /// Shares the last_modified and IDRecorder names with RecorderColumns but keeps its own
            /// binders. This keeps the ordinals cached for the changed-after result apart from
            /// those of the full recorder queries.
            /// </summary>
            private static class RecorderModifiedColumns
            {
                public static RecorderModifiedData Bind(SqlDataReader reader)
                {
                    return new RecorderModifiedData
                    {
                        Id = IDRecorder.GetStringAsGuid(reader),
                        LastModified = LastModified.GetDateTime(reader),
                    };
                }
                private static SqlColumnBinder LastModified = new SqlColumnBinder("last_modified");
                private static SqlColumnBinder IDRecorder = new SqlColumnBinder("IDRecorder");
            }
        }
    }
}
