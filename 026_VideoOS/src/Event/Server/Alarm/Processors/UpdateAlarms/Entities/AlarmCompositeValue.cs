/*
 * One allowed value, found by Guid Id, by Number or by Name ignoring case.
 */
using System;

namespace VideoOS.Event.Server.Alarm.Processors.UpdateAlarms.Entities
{
    internal sealed class AlarmCompositeValue : IAlarmCompositeValue
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
    }
}
