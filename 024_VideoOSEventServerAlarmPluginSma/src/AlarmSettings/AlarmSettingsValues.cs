namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmSettings
{
    /// <summary>
    /// The saved alarm settings, sent as the data of the "AlarmSettingsPanelPlugin.PropertiesUpdated" message.
    /// </summary>
    public class AlarmSettingsValues
    {
        public bool SelectMostRecentAlarm { get; set; }
    }
}
