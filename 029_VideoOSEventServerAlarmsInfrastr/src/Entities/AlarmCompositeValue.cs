/*
 * One configured option of a composite alarm field, looked up by Guid, number or name.
 */
using System;

namespace VideoOS.EventServer.Alarms.Infrastructure.Entities
{
    internal sealed class AlarmCompositeValue: IAlarmCompositeValue
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public int Number { get; set; }
    }
}
