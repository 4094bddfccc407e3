namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    public interface IAlarmObserver
    {
    }
}
