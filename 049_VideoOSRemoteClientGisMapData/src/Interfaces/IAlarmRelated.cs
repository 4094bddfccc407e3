using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A map item that shows and hides the alarms related to its device (<see cref="MapItems.DeviceMapItem"/>).
    /// </summary>
    public interface IAlarmRelated
    {
        void Show(AlarmViewModel alarm);

        void Hide(AlarmViewModel alarm);
    }
}
