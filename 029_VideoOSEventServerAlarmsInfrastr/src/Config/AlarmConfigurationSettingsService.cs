/*
 * Exposes the alarm general settings (days to keep closed alarms, days to keep all other alarms,
 * and the trace flag) on top of the shared configuration settings service. The constructor hands
 * the base class a fresh AlarmSettingsConfig along with the alarm configuration, disable, sound
 * and data-settings managers, then keeps a reference to that one settings object. Reads copy its
 * values out under the base Lock. Writes go from SetGeneralSettings through SetAlarmSettings,
 * which changes only the fields that differ, writes audit entries for keep-time changes and logs
 * who made the update.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Disable;
using VideoOS.EventServer.Alarms.Domain.Sound;
using VideoOS.EventServer.Alarms.Infrastructure.Configuration;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.Logging;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Configuration;
using VideoOS.EventServer.Common.Infrastructure.Logging;

namespace VideoOS.EventServer.Alarms.Infrastructure.Config
{
    public sealed class AlarmConfigurationSettingsService : ConfigurationSettingsService, IAlarmConfigurationSettingsService
    {
        /// <summary>
        /// The single AlarmSettingsConfig registered with the base; all reads and writes of its
        /// values below happen while holding Lock.
        /// </summary>
        private readonly AlarmSettingsConfig _alarmSettingsConfig;

        #region Constructors
        public AlarmConfigurationSettingsService(AlarmConfigurationRepository configurationRepository, AlarmConfigurationManager alarmConfigurationManager, DisableManager disableManager, SoundManager soundManager, AlarmDataSettingsManager alarmDataSettingsManager,
            IPerformanceCounter mapCacheMissPerSec, IPerformanceCounter mapCacheOverflowPerSec, IPerformanceCounter mapCacheHitsPerSec, IAuditLogger auditLogger)
            : base(configurationRepository, new IConfigurable[] {new AlarmSettingsConfig(new LogWrapper("AlarmSettingsConfig"), new LogWrapper("AlarmSettingsConfig")),
                alarmConfigurationManager,
                disableManager,
                soundManager,
                alarmDataSettingsManager}, mapCacheMissPerSec, mapCacheOverflowPerSec, mapCacheHitsPerSec, auditLogger)
        {
            // Single throws unless exactly one AlarmSettingsConfig is registered, so adding a
            // second one to the configurables array above would break construction.
            _alarmSettingsConfig = ConfigurableClasses.Values.OfType<AlarmSettingsConfig>().Single();
        }
        #endregion

        #region IAlarmConfigurationSettingsService Implementation
        /// <summary> Gets the alarm settings. </summary>
        /// <returns> A copy of the alarm settings. </returns>
        public AlarmSettingsConfig GetAlarmSettings() 
        {
            lock (Lock) 
            {
                // Returns a new object with the three values copied, so callers never hold the
                // shared instance and changes they make to the copy do not reach it.
                return new AlarmSettingsConfig(new LogWrapper("AlarmSettingsConfig"), new LogWrapper("AlarmSettingsConfig"))
                {
                    DaysToKeepClosedAlarms = _alarmSettingsConfig.DaysToKeepClosedAlarms,
                    DaysToKeepAllOtherAlarms = _alarmSettingsConfig.DaysToKeepAllOtherAlarms,
                    Trace = _alarmSettingsConfig.Trace
                };
            }
        }

        /// <summary> Gets the alarm general settings. </summary>
        /// <returns> GeneralSettings . </returns>
        public GeneralSettings GetGeneralSettings()
        {
            lock (Lock)
            {
                // Carries the same values as GetAlarmSettings but as a GeneralSettings, read under
                // the lock so the three values belong to the same update.
                return new GeneralSettings(_alarmSettingsConfig.DaysToKeepClosedAlarms, _alarmSettingsConfig.DaysToKeepAllOtherAlarms, _alarmSettingsConfig.Trace);
            }
        }

        /// <summary> Resets the alarm general settings. </summary>
        public void ResetGeneralSettings()
        {
            lock (Lock)
            {
                // Done under Lock so the getters, which also take Lock, never see the settings
                // partway through a reset.
                _alarmSettingsConfig.Reset();
            }
        }

        public void SetGeneralSettings(GeneralSettings generalSettingsWeb, IUser[] userIds)
        {
            if (_alarmSettingsConfig != null)
            {
                lock (Lock)
                {
                    // Wraps the incoming values in a temporary AlarmSettingsConfig, whose three
                    // values SetAlarmSettings only compares and copies.
                    var updatedSettings = new AlarmSettingsConfig(new LogWrapper("AlarmSettingsConfig"), new LogWrapper("AlarmSettingsConfig"))
                    {
                        DaysToKeepClosedAlarms = generalSettingsWeb.DaysToKeepClosedAlarms,
                        DaysToKeepAllOtherAlarms = generalSettingsWeb.DaysToKeepAllOtherAlarms,
                        Trace = generalSettingsWeb.Trace
                    };
                    // SetAlarmSettings takes Lock again; C# locks are re-entrant on the same
                    // thread, so this nested acquire does not block.
                    SetAlarmSettings(updatedSettings, userIds);
                }
            }
            else
            {
                throw new ConfigurationServiceFaultException("Invalid parameter", ConfigurationFaultType.InvalidParameter);
            }
        }

        /// <summary> Sets the alarm settings. </summary>
        /// <param name="newAlarmSettingsConfig"> The new alarm setting configuration. </param>      
        /// <param name="userIds"> The user ids. </param>
        private void SetAlarmSettings(AlarmSettingsConfig newAlarmSettingsConfig, IUser[] userIds)
        {
            lock (Lock) 
            {
                bool settingsChanged = false;

                // Each field is compared and copied on its own, so only real changes are audited;
                // for example, changing the closed-alarm keep time from 30 to 60 with the rest
                // equal writes one audit entry and one info line.
                if (_alarmSettingsConfig.DaysToKeepClosedAlarms != newAlarmSettingsConfig.DaysToKeepClosedAlarms)
                {
                    _alarmSettingsConfig.DaysToKeepClosedAlarms = newAlarmSettingsConfig.DaysToKeepClosedAlarms;
                    settingsChanged = true;
                    AuditLogger.LogChangeClosedAlarmsKeepTime(userIds, newAlarmSettingsConfig.DaysToKeepClosedAlarms);
                }

                if (_alarmSettingsConfig.DaysToKeepAllOtherAlarms != newAlarmSettingsConfig.DaysToKeepAllOtherAlarms)
                {
                    _alarmSettingsConfig.DaysToKeepAllOtherAlarms = newAlarmSettingsConfig.DaysToKeepAllOtherAlarms;
                    settingsChanged = true;
                    AuditLogger.LogChangeOtherAlarmsKeepTime(userIds, newAlarmSettingsConfig.DaysToKeepAllOtherAlarms);
                }

                if (_alarmSettingsConfig.Trace != newAlarmSettingsConfig.Trace)
                {
                    _alarmSettingsConfig.Trace = newAlarmSettingsConfig.Trace;
                    // A trace change also switches the log's trace flag at once, but unlike the
                    // two keep times it writes no audit entry.
                    Log.SetTraceFlag(newAlarmSettingsConfig.Trace);
                    settingsChanged = true;
                }

                // If no value differed, nothing is logged; otherwise the VMS user found among
                // userIds is named in a single info line, however many fields changed.
                if (settingsChanged)
                {
                    var userId = UserIdUtilities.FindVMSUserId(userIds);
                    Log.Info(this, string.Format(CultureInfo.InvariantCulture, "General settings updated By: {0}", userId.Name));
                }
            }
        }
        #endregion
    }
}
