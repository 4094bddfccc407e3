/*
 * Reads one named system setting through the query_system_setting stored procedure, passing the
 * enum member's name as the setting name.
 */
using System.Data.SqlClient;
using VideoOS.Utilities.Database;
using VideoOS.Vms.Utilities;
using SystemSettings = VideoOS.Vms.Utilities.SystemSettings;

namespace VideoOS.Server.DataComponents
{
    internal sealed class SystemSettingsComponent : VmoResourceComponent, ISystemSettingsComponent
    {
        internal SystemSettingsComponent()
        {
        }
        public string QuerySystemSettingByName(SystemSettings.SettingList setting)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_system_setting");
                BindNameType("@settingName", setting.ToString());

                var settingBinder = new DatabaseColumnBinder("Setting");

                var reader = ExecuteReader();
                // No row gives an empty string, so callers cannot tell a missing setting from an
                // empty one.
                if (!reader.Read())
                {
                    return string.Empty;
                }

                var returnValue = settingBinder.GetString(reader);

                // If the reader has a further result set after the first,
                // DatabaseConfigExtraRowsException is thrown instead of returning the value.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return returnValue;
            });
        }
    }
}
