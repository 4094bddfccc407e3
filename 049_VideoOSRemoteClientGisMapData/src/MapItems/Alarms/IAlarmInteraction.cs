using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    /// <summary>
    /// Acknowledges the alarms of a device or an access-control unit on the map (<see cref="AlarmInteraction"/>).
    /// </summary>
    public interface IAlarmInteraction
    {
        void Acknowledge(DeviceMapItem device);

        void Acknowledge(AccessControlUnitMapItem acUnit);
    }
}
