using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Each acknowledge or update call takes a single ServerId, so alarms from several servers must
    /// be sent in separate calls.
    /// </summary>
    public interface IAlarmUpdater
    {
        /// <summary>
        /// Create a connection and a thread to update regulary.
        /// </summary>
        bool Start();
        /// <summary>
        /// Stop the connection
        /// </summary>
        void Stop();

        /// <summary>
        /// Acknowlegde alarms
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="serverId"></param>
        /// <param name="updateId"></param>
        void AcknowlegdeAlarms(List<Guid>ids, ServerId serverId, Guid updateId);

        /// <summary>
        /// Update the specified alarms on the server.
        /// </summary>
        /// <param name="alarms"></param>
        /// <param name="updateValues"></param>
        /// <param name="serverId"></param>
        /// <param name="updateId"></param>
        void UpdateAlarms(List<ObservableAlarm> alarms, List<KeyValuePair<string, string>> updateValues, ServerId serverId, Guid updateId);

        /// <summary>
        /// Its delegate type is declared on the AlarmUpdater class, so this interface cannot be
        /// used without that class.
        /// </summary>
        event AlarmUpdater.AlarmUpdatedHandler AlarmUpdatedEvent;
    }
}
