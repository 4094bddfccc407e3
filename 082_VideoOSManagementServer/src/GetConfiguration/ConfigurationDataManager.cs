/*
 * Reads single configuration values and small lists from the configuration database for one
 * request. Each static method at the bottom creates a ConfigurationDataComponent from the request
 * context's connection string, calls the matching instance query, and disposes the component when
 * its using block ends, so no state is kept between calls. Every instance query follows the same
 * order: prepare a SQL batch, add the statement, bind any parameters, execute a reader, then map
 * columns by alias name through small static binder classes. The single-value lookups require
 * exactly one row and throw ConfigurationDataSubsystemException otherwise, while the audio message
 * list accepts any number of rows, including zero.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Server.Properties;

#endregion

namespace VideoOS.Management.Server.GetConfiguration
{
    /// <summary>
    /// This class contains the methods that access the database to retrieve configuration data.
    /// </summary>
    internal class ConfigurationDataManager
    {
        /// <summary>
        /// Holds the id, name and description of one row; FindHomeSiteInfo fills it from the Sites
        /// table through IdNameDescriptionDataColumns.
        /// </summary>
        internal class IdNameDescription
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Has the same three properties as IdNameDescription but is a separate type;
        /// FindAudioMessages fills one for each AudioMessage row.
        /// </summary>
        internal class AudioMessageIdNameDescription
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Uses public fields rather than properties, holding a device id, the id of a linked
        /// device, an integer priority and a modification time.
        /// </summary>
        internal class DeviceLinkInfo
        {
            public Guid IdDevice;
            public Guid IdDeviceLink;
            public int Priority;
            public DateTime LastModified;
        }

        /// <summary>
        /// Component that queries configuration data from the database.
        /// </summary>
        private class ConfigurationDataComponent : VmoResourceComponent
        {
            /// <summary>
            /// Connects to database using the given connection string.
            /// </summary>
            internal ConfigurationDataComponent(string connectionString) : base(connectionString)
            {
            }

            /// <summary>Returns the id of the recorder that holds the given device.</summary>
            public Guid FindRecorderIdByDeviceId(Guid deviceId)
            {
                // The device id reaches the recorder id through the device's Hardware row, so a
                // device whose hardware row is missing yields no row; the id is bound as a
                // parameter, not formatted into the text.
                string sqlString =
                    @"SELECT h.[IDRecorder] AS [ID] FROM [Hardware] h
                                INNER JOIN [Devices] d ON h.[IDHardware] = d.[IDHardware]
                            WHERE d.[IDDevice] = @IDDevice";
                // Every query in this component keeps this order: prepare the batch with the
                // statement's own length, add the statement, bind parameters, then execute.
                PrepareSqlBatch(sqlString.Length);
                AddStatement(sqlString);
                BindGuidType("@IDDevice", deviceId);

                SqlDataReader reader = ExecuteReader();
                // No row means the join found no device with this id, which is reported with the
                // VMO61005 resource message.
                if (!reader.Read())
                {
                    throw new ConfigurationDataSubsystemException(VmoResources.VMO61005);
                }

                // The column is aliased to ID in the SQL because SingleIDColumn binds by that
                // name.
                Guid returnValue = SingleIDColumn.Bind(reader);
                // A second row would leave the recorder ambiguous, so it is rejected with the
                // VMO61004 message rather than returning the first row.
                if (reader.Read())
                {
                    throw new ConfigurationDataSubsystemException(VmoResources.VMO61004);
                }

                return returnValue;
            }

            /// <summary>
            /// Returns the Setting text of the SystemSettings row named by
            /// SettingList.SmartClientSettings; that name is formatted into the SQL as a quoted
            /// literal with invariant culture, so no parameter is bound.
            /// </summary>
            internal string GetClientSettingsXml()
            {
                var sqlString = string.Format(CultureInfo.InvariantCulture,
                    "SELECT [Setting] AS [StringResult] FROM [SystemSettings] WHERE [Name] = '{0}'",
                    VideoOS.Common.Integration.Configuration.SettingList.SmartClientSettings);
                PrepareSqlBatch(sqlString.Length);
                AddStatement(sqlString);

                SqlDataReader reader = ExecuteReader();
                if (!reader.Read())
                {
                    throw new ConfigurationDataSubsystemException(VmoResources.VMO61005);
                }

                // Aliased to StringResult in the query so SingleStringColumn can bind it; the
                // exactly-one-row rule of FindRecorderIdByDeviceId applies here as well.
                string returnValue = SingleStringColumn.Bind(reader);
                if (reader.Read())
                {
                    throw new ConfigurationDataSubsystemException(VmoResources.VMO61004);
                }

                return returnValue;
            }

            /// <summary>
            /// The binders are static and shared by every call; each one reads a column by its
            /// alias name, not by position.
            /// </summary>
            private static class SingleStringColumn
            {
                internal static string Bind(SqlDataReader reader)
                {
                    return StringResult.GetString(reader);
                }

                private static SqlColumnBinder StringResult = new SqlColumnBinder("StringResult");
            }

            private static class SingleIDColumn
            {
                internal static Guid Bind(SqlDataReader reader)
                {
                    return Id.GetStringAsGuid(reader);
                }

                private static SqlColumnBinder Id = new SqlColumnBinder("ID");
            }

            public IdNameDescription FindHomeSiteInfo()
            {
                // Selects the Sites rows whose IDSiteType is '1'; exactly one such row must exist,
                // otherwise VMO61005 (no row) or VMO61004 (several rows) is thrown.
                string sqlString = "SELECT [IDSite] AS [ID], [Name], [Description] FROM [Sites] WHERE [IDSiteType] = '1'";
                PrepareSqlBatch(sqlString.Length);
                AddStatement(sqlString);

                SqlDataReader reader = ExecuteReader();
                if (!reader.Read())
                {
                    throw new ConfigurationDataSubsystemException(VmoResources.VMO61005);
                }

                IdNameDescription returnValue = IdNameDescriptionDataColumns.Bind(reader);

                if (reader.Read())
                {
                    throw new ConfigurationDataSubsystemException(VmoResources.VMO61004);
                }

                return returnValue;
            }

            /// <summary>
            /// Unlike the lookups above, returns every AudioMessage row and makes no uniqueness
            /// check; an empty table gives an empty array.
            /// </summary>
            public AudioMessageIdNameDescription[] FindAudioMessages()
            {
                List<AudioMessageIdNameDescription> audioMessagesList = new List<AudioMessageIdNameDescription>();
                string sqlString = "SELECT [ID], [Name], [Description] FROM [AudioMessage]";
                PrepareSqlBatch(sqlString.Length);
                AddStatement(sqlString);

                SqlDataReader reader = ExecuteReader();
                while (reader.Read())
                {
                    audioMessagesList.Add(AudioMessageIdNameDescriptionDataColumns.Bind(reader));
                }

                return audioMessagesList.ToArray();
            }

            /// <summary>
            /// Binds by column name, so the query must alias IDSite to ID for the Id property to be
            /// found.
            /// </summary>
            private static class IdNameDescriptionDataColumns
            {
                // dtstore columns in select order
                private static SqlColumnBinder ID = new SqlColumnBinder("ID");
                private static SqlColumnBinder Name = new SqlColumnBinder("Name");
                private static SqlColumnBinder Description = new SqlColumnBinder("Description");

                internal static IdNameDescription Bind(SqlDataReader reader)
                {
                    return new IdNameDescription
                    {
                        Id = ID.GetStringAsGuid(reader),
                        Name = Name.GetString(reader),
                        Description = Description.GetString(reader)
                    };
                }
            }

            private static class AudioMessageIdNameDescriptionDataColumns
            {
                // dtstore columns in select order
                private static SqlColumnBinder ID = new SqlColumnBinder("ID");
                private static SqlColumnBinder Name = new SqlColumnBinder("Name");
                private static SqlColumnBinder Description = new SqlColumnBinder("Description");

                internal static AudioMessageIdNameDescription Bind(SqlDataReader reader)
                {
                    return new AudioMessageIdNameDescription
                    {
                        Id = ID.GetStringAsGuid(reader),
                        Name = Name.GetString(reader),
                        Description = Description.GetString(reader)
                    };
                }
            }
        }

        /// <summary>
        /// Each static entry point builds a fresh component from the request's connection string
        /// and disposes it when the using block exits, even if the query throws.
        /// </summary>
        internal static Guid FindRecorderIdByDeviceId(IGeminiRequestContext requestContext, Guid deviceId)
        {
            using (ConfigurationDataComponent component = new ConfigurationDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.FindRecorderIdByDeviceId(deviceId);
            }
        }

        /// <summary>
        /// Any ConfigurationDataSubsystemException from the component reaches the caller after the
        /// component is disposed.
        /// </summary>
        internal static string GetSmartClientSettingsXml(IGeminiRequestContext requestContext)
        {
            using (ConfigurationDataComponent component = new ConfigurationDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.GetClientSettingsXml();
            }
        }

        internal static IdNameDescription FindHomeSiteInfo(IGeminiRequestContext requestContext)
        {
            using (ConfigurationDataComponent component = new ConfigurationDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.FindHomeSiteInfo();
            }
        }

        /// <summary>
        /// Returns the array built by the component; it is empty, not null, when no audio messages
        /// exist.
        /// </summary>
        internal static AudioMessageIdNameDescription[] FindAudioMessages(IGeminiRequestContext requestContext)
        {
            using (ConfigurationDataComponent component = new ConfigurationDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.FindAudioMessages();
            }
        }
    }
    /// <summary>
    /// Simple base class for the exceptions this service may output.
    /// </summary>
    [Serializable]
    public class ConfigurationDataSubsystemException : Exception
    {
        /// <summary>Create a new exception without a message.</summary>
        public ConfigurationDataSubsystemException()
        {
        }

        /// <summary>Create a new exception with the specified message.</summary>
        public ConfigurationDataSubsystemException(string message) : base(message)
        {
        }

        /// <summary>
        /// Create a new exception with a message and inner exception.
        /// </summary>
        public ConfigurationDataSubsystemException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Create a new exception from serialization data.
        /// </summary>
        protected ConfigurationDataSubsystemException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
