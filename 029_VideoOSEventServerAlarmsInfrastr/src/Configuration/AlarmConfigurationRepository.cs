/*
 * Points the shared ConfigurationRepository at the alarm-specific stored procedures in the Central
 * schema by overriding each name hook: loading and saving configuration, loading and saving
 * configuration data, listing configuration data ids, and clearing all configuration data.
 */
using System.Collections.Concurrent;
using VideoOS.EventServer.Common.Infrastructure.Configuration;

namespace VideoOS.EventServer.Alarms.Infrastructure.Configuration
{
    /// <summary>
    /// Only the procedure names are defined here; all other repository behaviour is inherited from
    /// ConfigurationRepository.
    /// </summary>
    public class AlarmConfigurationRepository : ConfigurationRepository
    {

        protected override string GetLoadConfigurationDataStoredProcedureName()
        {
            return "[Central].[LoadAlarmsConfigurationData]";
        }

        protected override string GetSaveConfigurationDataStoredProcedureName()
        {
            return "[Central].[SaveAlarmsConfigurationData]";
        }

        protected override string GetLoadConfigurationStoredProcedureName()
        {
            return "[Central].[LoadAlarmsConfiguration]";
        }

        protected override string GetSaveConfigurationStoredProcedureName()
        {
            return "[Central].[SaveAlarmsConfiguration]";
        }

        protected override string GetLoadConfigurationDataIdsStoredProcedureName()
        {
            return "[Central].[LoadAllAlarmsConfigurationDataIds]";
        }

        protected override string GetClearConfigurationDataStoredProcedureName()
        {
            return "[Central].[ClearAllAlarmsConfigurationData]";
        }
    }
}
