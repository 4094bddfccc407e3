/*
 * Returns the per-device settings stored for one recorder plugin, for the devices that the stored
 * procedure reports as enabled. The static QueryEnabledPluginsByType opens a
 * DeviceRecorderPluginDataComponent for one call. That component runs
 * query_recorder_plugin_device_enabled_by_type with the plugin id and maps each row by name into a
 * DeviceRecorderPluginData holding a device id, a plugin id and the settings text.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

#endregion

namespace VideoOS.Management.Server.GetConfiguration
{
    /// <summary>
    /// Information on Device Recorder plugin configuration, only DRARIVEL Plugins have this configuration
    /// </summary>
    internal sealed class DeviceRecorderPluginData
    {
        #region Dtstore helpers

        private sealed class DeviceRecorderPluginDataComponent : VmoResourceComponent
        {


            internal DeviceRecorderPluginDataComponent(string connectionString) : base(connectionString)
            {
            }

            private static class RecorderColumns
            {
                // dtstore columns in select order
                private static SqlColumnBinder IDDevice = new SqlColumnBinder("IDDevice");
                private static SqlColumnBinder IDRecorderPlugin = new SqlColumnBinder("IDRecorderPlugin");
                private static SqlColumnBinder Settings = new SqlColumnBinder("Settings");

                /// <summary>
                /// Reads both ids with GetStringAsGuid and keeps Settings as the raw string without
                /// parsing it.
                /// </summary>
                internal static DeviceRecorderPluginData Bind(SqlDataReader reader)
                {
                    return new DeviceRecorderPluginData
                    {
                        DeviceId = IDDevice.GetStringAsGuid(reader),
                        RecorderPluginId = IDRecorderPlugin.GetStringAsGuid(reader),
                        Settings = Settings.GetString(reader),
                    };
                }
            }

            internal DeviceRecorderPluginData[] QueryEnabledPluginsByType(Guid pluginTypeId)
            {
                PrepareStoredProcedure("query_recorder_plugin_device_enabled_by_type");
                BindGuidType("@IDRecorderPlugin", pluginTypeId);

                SqlDataReader reader = ExecuteReader();

                //  Rows may exist for this plugin: start building response
                var dataList = new List<DeviceRecorderPluginData>();
                while (reader.Read())
                {
                    dataList.Add(RecorderColumns.Bind(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return dataList.ToArray();
            }
        }

        #endregion

        public Guid DeviceId { get; private set; }
        public Guid RecorderPluginId { get; private set; }
        public string Settings { get; private set; }

        /// <summary>
        /// The component is disposed when the using block exits, whether the query returns or
        /// throws.
        /// </summary>
        internal static DeviceRecorderPluginData[] QueryEnabledPluginsByType(IGeminiRequestContext requestContext, Guid pluginTypeId)
        {
            using (DeviceRecorderPluginDataComponent component = new DeviceRecorderPluginDataComponent(requestContext.GetDatabaseSettings().ConnectionString))
            {
                return component.QueryEnabledPluginsByType(pluginTypeId);
            }
        }
    }
}
