/*
 * Chain handler that rewrites alarm priority updates so they carry the priority Guid under
 * "Priority" instead of a number or name, then passes the dictionary on to the next handler.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Alarms.Infrastructure.Entities;
using VideoOS.EventServer.Alarms.Infrastructure.Strategies;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.Alarms.Infrastructure.Processors.UpdateAlarms
{
    public sealed class PriorityUpdateAlarmCompositeValueHandler: AbstractUpdateAlarmCompositeValueHandler
    {
        private UpdateAlarmCompositeValueFlatteningStrategy UpdateAlarmCompositeValueFlatteningStrategy { get; }
        private IUpdateCompositeKey UpdateCompositeKey { get; } = new UpdateCompositeKey("Priority", "PriorityInt","PriorityName");

        /// <summary>
        /// Options the strategy matches against, numbers 1 to 3 for High, Medium and Low; numbers
        /// and names must each be unique because lookups use SingleOrDefault.
        /// </summary>
        private IReadOnlyDictionary<Guid, IAlarmCompositeValue> PrioritiesConfiguration { get; } = new Dictionary<Guid, IAlarmCompositeValue>
        {
            { Constants.PriorityHigh, new AlarmCompositeValue { Id = Constants.PriorityHigh, Number = 1, Name = "High" } },
            { Constants.PriorityMedium, new AlarmCompositeValue { Id = Constants.PriorityMedium, Number = 2, Name = "Medium" } },
            { Constants.PriorityLow, new AlarmCompositeValue { Id = Constants.PriorityLow, Number = 3, Name = "Low" } },
        };
        
        public PriorityUpdateAlarmCompositeValueHandler(IUpdateAlarmCompositeValueHandler updateAlarmCompositeValueHandler): base(updateAlarmCompositeValueHandler)
        {
            // The property initializers above have already run here, so the strategy receives the
            // populated table and key set.
            UpdateAlarmCompositeValueFlatteningStrategy = new UpdateAlarmCompositeValueFlatteningStrategy(PrioritiesConfiguration, UpdateCompositeKey);
        }

        public override bool CanHandle(Dictionary<string, string> updates)
        {
            return base.CanHandle(updates) && UpdateAlarmCompositeValueFlatteningStrategy.HasUpdateCompositeKeys(updates, UpdateCompositeKey);
        }

        /// <summary>
        /// Mutates the dictionary in place and forwards it whether or not it was rewritten.
        /// Example: {"PriorityInt": "2"} loses that key and gains "Priority" set to the string form
        /// of Constants.PriorityMedium.
        /// </summary>
        public override void Handle(Dictionary<string, string> updates)
        {
            if (CanHandle(updates))
            {
                UpdateAlarmCompositeValueFlatteningStrategy.FlattenCompositeValues(updates);
            }

            base.Handle(updates);
        }
    }
}
