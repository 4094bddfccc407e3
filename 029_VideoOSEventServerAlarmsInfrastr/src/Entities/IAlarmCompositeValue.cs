/*
 * Shape of an alarm composite value: an identifier, a name and a number.
 */
using System;

namespace VideoOS.EventServer.Alarms.Infrastructure.Entities
{
    public interface IAlarmCompositeValue
    {
        Guid Id { get; set; }
        string Name { get; set; }
        int Number { get; set; }
    }
}
