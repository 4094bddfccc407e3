/*
 * Contract that builds an AlarmClient from a server id, event and alarm server addresses, and
 * version.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.EventServer.Communication.AlarmClient
{
    public interface IAlarmClientFactory
    {
        AlarmClient Create(
            ServerId serverId,
            string eventServerAddress,
            Version eventServerVersion,
            string alarmServerAddress);
    }
}
