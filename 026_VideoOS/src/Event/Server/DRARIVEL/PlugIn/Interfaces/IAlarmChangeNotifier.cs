/*
 * Exposes events raised when an alarm is created and when one is updated.
 */
using System;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn.Interfaces
{
    internal interface IAlarmChangeNotifier
    {
        event EventHandler<AlarmCreatedEventArgs> AlarmCreated;
        event EventHandler<AlarmUpdatedEventArgs> AlarmUpdated;
    }
}
