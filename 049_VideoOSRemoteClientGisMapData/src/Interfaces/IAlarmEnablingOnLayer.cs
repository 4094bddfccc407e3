using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A device layer whose items are told their devices' alarms while the layer's alarm notification is enabled.
    /// </summary>
    public interface IAlarmEnablingOnLayer
    {
        IObservable<IEnumerable<AlarmViewModel>> AlarmsNotificationSubscriber { get; }

        bool AlarmsEnabled { get; }

        void EnableAlarmsNotification();

        void DisableAlarmsNotification();
    }
}
