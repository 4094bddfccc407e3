/*
 * Tracks which of six parts of a single alarm have finished loading. Callers set each flag
 * separately, and AllLoaded reports readiness only once every flag is set.
 */
using System;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm.Server
{
    public class InitStatus
    {
        public bool AlarmLoaded;
        public bool AlarmLineLoaded;
        public bool AlarmDataSettingsLoaded;
        public bool PermittedUsersLoaded;
        public bool AlarmDefinitionLoaded;
        public bool AlarmActivitiesLoaded;

        /// <summary>
        /// A single false flag keeps this false, and the flags start false as field defaults, so a
        /// fresh instance reports not loaded.
        /// </summary>
        public bool AllLoaded
        {
            get
            {
                return AlarmLoaded && AlarmLineLoaded && AlarmDataSettingsLoaded && PermittedUsersLoaded &&
                       AlarmActivitiesLoaded && AlarmDefinitionLoaded;
            }
        }

        /// <summary>
        /// Produces one "name : value" line per flag, each ending with Environment.NewLine,
        /// including the last.
        /// </summary>
        public override string ToString()
        {
            return "AlarmLoaded : " + AlarmLoaded.ToString() + Environment.NewLine +
                   "AlarmLineLoaded : " + AlarmLineLoaded.ToString() + Environment.NewLine +
                   "AlarmDataSettingsLoaded : " + AlarmDataSettingsLoaded.ToString() + Environment.NewLine +
                   "PermittedUsersLoaded : " + PermittedUsersLoaded.ToString() + Environment.NewLine +
                   "AlarmActivitiesLoaded : " + AlarmActivitiesLoaded.ToString() + Environment.NewLine +
                   "AlarmDefinitionLoaded : " + AlarmDefinitionLoaded.ToString() + Environment.NewLine;
        }
    }

}
