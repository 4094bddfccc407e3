using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Investigations
{
    /// <summary>
    /// The investigation settings that the admin plug-in stores on the mobile server's item:
    /// investigations are on with exports, and kept for a number of days unless the retention policy is off.
    /// </summary>
    internal class InvestigationManagerSettings
    {
        private const int DefaultRetentionTimeInDays = 7;

        public bool Enabled { get; private set; } = true;

        public string FolderPath { get; set; }

        public bool RetentionPolicyEnabled { get; private set; } = true;

        public TimeSpan RetentionTime { get; private set; } = TimeSpan.FromDays(DefaultRetentionTimeInDays);

        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            try
            {
                if (settings != null)
                {
                    Enabled = settings["ExportsEnabled"] == "True";
                    // Settings written before the retention policy existed keep it on.
                    RetentionPolicyEnabled = !settings.ContainsKey("ExportsRetentionPolicyEnabled") || settings["ExportsRetentionPolicyEnabled"] == "True";
                    int days;
                    if (settings.ContainsKey("ExportsRetentionTime") && int.TryParse(settings["ExportsRetentionTime"], out days))
                    {
                        RetentionTime = TimeSpan.FromDays(days);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "InvestigationManagerSettings.InitFromConfigSettings");
            }
        }
    }
}
