/*
 * Composite alarm value that carries an id, a name and a number together.
 */
using System;

namespace VideoOS.Event.Server.Alarm.Processors.UpdateAlarms.Entities
{
    interface IAlarmCompositeValue
    {
        Guid Id { get; set; }
        string Name { get; set; }
        int Number { get; set; }
    }
}
