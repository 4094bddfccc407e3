using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    /// <summary>
    /// A map item that is told the alarms of its device (<see cref="AlarmObservable"/> hands each observer the
    /// alarms of its device on its server).
    /// </summary>
    public interface IAlarmObserver : IObserver<IEnumerable<AlarmViewModel>>
    {
        /// <summary>
        /// Whether the device has active alarms (a cluster marker shows the alarms of its items).
        /// </summary>
        bool HasAlarms { get; }

        /// <summary>
        /// The device's active alarms.
        /// </summary>
        IEnumerable<AlarmViewModel> Alarms { get; }

        Guid DeviceId { get; }

        ServerId ServerId { get; }
    }
}
