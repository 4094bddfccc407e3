/*
 * Reads site-level configuration from the management database: the smart client settings XML, the
 * home site's identity, the list of audio messages, and whether any device privacy mask is
 * enabled. Each query runs inside a delegate handed to Connection.ExecuteRetryable, which prepares
 * a batch, adds one SQL statement and reads the resulting reader. Small nested binder classes turn
 * the current reader row into a string or into ID/name/description objects. The single-row queries
 * reject both empty and multi-row results with ConfigurationDataSubsystemException.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using VideoOS.Utilities.Database;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Vms.Utilities;
using SystemSettings = VideoOS.Vms.Utilities.SystemSettings;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Marked serializable, with the protected SerializationInfo constructor as the matching hook
    /// that rebuilds the exception when it is deserialized; the other constructors follow the usual
    /// Exception overloads.
    /// </summary>
    [Serializable]
    public class ConfigurationDataSubsystemException : Exception
    {
        public ConfigurationDataSubsystemException() { }
        public ConfigurationDataSubsystemException(string message) : base(message) { }
        public ConfigurationDataSubsystemException(string message, Exception inner) : base(message, inner) { }
        protected ConfigurationDataSubsystemException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }

    internal class ConfigurationDataComponent : GeminiResourceComponent, IConfigurationDataComponent
    {
        /// <summary>
        /// Reads the column aliased StringResult, which is why the settings query renames [Setting]
        /// to that name.
        /// </summary>
        private static class SingleStringColumn
        {
            private static DatabaseColumnBinder StringResult = new DatabaseColumnBinder("StringResult");
            internal static string Bind(DatabaseDataReader reader)
            {
                return StringResult.GetString(reader);
            }
        }

        private static class SingleIDColumn
        {
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("ID");
            internal static Guid Bind(DatabaseDataReader reader)
            {
                return new Guid(ID.GetGuid(reader));
            }
        }

        /// <summary>
        /// Binds ID, Name and Description from the current row, so a caller's query must alias its
        /// key column to ID, as the home-site query does with IDSite.
        /// </summary>
        private static class IdNameDescriptionDataColumns
        {
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("ID");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");

            internal static IdNameDescription Bind(DatabaseDataReader reader)
            {
                IdNameDescription data = new IdNameDescription()
                {
                    Id = new Guid(ID.GetGuid(reader)),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader)
                };
                return data;
            }
        }

        /// <summary>
        /// Reads the same three columns as IdNameDescriptionDataColumns but produces the separate
        /// AudioMessageIdNameDescription type.
        /// </summary>
        private static class AudioMessageIdNameDescriptionDataColumns
        {
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("ID");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");

            internal static AudioMessageIdNameDescription Bind(DatabaseDataReader reader)
            {
                AudioMessageIdNameDescription data = new AudioMessageIdNameDescription()
                {
                    Id = new Guid(ID.GetGuid(reader)),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader)
                };
                return data;
            }
        }


        public string GetClientSettingsXml()
        {
            // The setting name is formatted into the literal with the invariant culture, so the
            // statement text does not vary with the server locale.
            string sql = string.Format(CultureInfo.InvariantCulture, "SELECT [Setting] AS [StringResult] FROM [SystemSettings] WHERE [Name] = '{0}'",
                SystemSettings.SettingList.SmartClientSettings);
            return Connection.ExecuteRetryable(delegate
            {
                // Preparation happens inside the delegate, so each invocation starts from a fresh
                // batch sized to the statement length.
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                DatabaseDataReader reader = ExecuteReader();

                // Exactly one row is accepted: no row raises the VMO61005 message, and a second
                // row raises VMO61004.
                if (reader.Read() == false)
                {
                    throw new ConfigurationDataSubsystemException(VmoResources.VMO61005);
                }
                string result = SingleStringColumn.Bind(reader);
                if (reader.Read())
                {
                    throw new ConfigurationDataSubsystemException(VmoResources.VMO61004);
                }
                return result;
            });
        }

        public IdNameDescription FindHomeSiteInfo()
        {
            // Selects sites whose IDSiteType is '1' and aliases IDSite to ID so
            // IdNameDescriptionDataColumns can bind it; the same one-row rule as
            // GetClientSettingsXml applies.
            string sql = @"SELECT [IDSite] AS [ID], [Name], [Description] FROM [Sites] WHERE [IDSiteType] = '1'";

            return Connection.ExecuteRetryable(delegate
            {
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                DatabaseDataReader reader = ExecuteReader();

                if (reader.Read() == false)
                {
                    throw new ConfigurationDataSubsystemException(VmoResources.VMO61005);
                }
                IdNameDescription result = IdNameDescriptionDataColumns.Bind(reader);
                if (reader.Read())
                {
                    throw new ConfigurationDataSubsystemException(VmoResources.VMO61004);
                }
                return result;
            });
        }

        public AudioMessageIdNameDescription[] FindAudioMessages()
        {
            return Connection.ExecuteRetryable(delegate
            {
                // The list is created inside the delegate, so each invocation begins empty instead
                // of adding to the rows of an earlier one; an empty table yields an empty array,
                // not null.
                var audioMessages = new List<AudioMessageIdNameDescription>();

                string sql = "SELECT [ID], [Name], [Description] FROM [AudioMessage]";

                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                var reader = ExecuteReader();
                while (reader.Read())
                {
                    audioMessages.Add(AudioMessageIdNameDescriptionDataColumns.Bind(reader));
                }

                return audioMessages.ToArray();
            });
        }

        public bool FindPrivacyMaskUsed()
        {
            return Connection.ExecuteRetryable(delegate
            {
                // TOP 1 together with the Enabled = 1 filter means one matching row is enough: the
                // result is true if any privacy mask is enabled and false when none is.
                string sql = "SELECT TOP 1 [Enabled] from [DevicePrivacyMask] WHERE [Enabled] = 1";
                PrepareSqlBatch(sql.Length);
                AddStatement(sql);
                var reader = ExecuteReader();
                if (reader.Read())
                {
                    return true;
                }
                return false; 
            });
        }
    }

    #region Inner classes declarations specific to data component

    /// <summary>
    /// Carrier for a Guid key, a name and a description, filled by IdNameDescriptionDataColumns.
    /// </summary>
    public class IdNameDescription
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Has the same shape as IdNameDescription but is its own type for audio message results.
    /// </summary>
    public class AudioMessageIdNameDescription
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    #endregion
}
