namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    /// <summary>
    /// Forwards received alarms to the host as messages while it is registered.
    /// </summary>
    public interface IAlarmDRARIVELNotify
    {
        void Init();

        void Close();
    }
}
