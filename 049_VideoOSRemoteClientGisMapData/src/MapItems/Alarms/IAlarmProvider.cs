using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    /// <summary>
    /// Reads the event server's alarms for the map's devices (<see cref="AlarmProvider"/>).
    /// </summary>
    public interface IAlarmProvider
    {
        IEnumerable<AlarmViewModel> Get(ServerId serverId, IReadOnlyCollection<Guid> deviceIds);

        IEnumerable<Guid> GetAlarmRelatedDevices(ServerId serverId, string alarmName);

        Guid GetAlarmDefinitionIdentifier(ServerId serverId, string alarmName);
    }
}
