/*
 * Chain handler that turns priority updates given by number or name into a single Priority entry
 * holding the priority's Guid as a string. It checks whether the non-empty dictionary carries any
 * of Priority, PriorityInt or PriorityName, lets the flattening strategy rewrite the dictionary in
 * place against a fixed table of three priorities, and then always passes the dictionary on to the
 * next handler.
 */
using System;
using System.Collections.Generic;
using VideoOS.Central.Util;
using VideoOS.Event.Server.Alarm.Processors.UpdateAlarms.Entities;
using VideoOS.Event.Server.Alarm.Processors.UpdateAlarms.Strategies;

namespace VideoOS.Event.Server.Alarm.Processors.UpdateAlarms
{
    internal sealed class PriorityUpdateAlarmCompositeValueHandler : AbstractUpdateAlarmCompositeValueHandler
    {
        private IUpdateAlarmCompositeValueFlatteningStrategy UpdateAlarmCompositeValueFlatteningStrategy { get; }

        private IUpdateCompositeKey UpdateCompositeKey { get; } = new UpdateCompositeKey("Priority", "PriorityInt", "PriorityName");

        /// <summary>
        /// PriorityInt 1, 2 or 3 and PriorityName High, Medium or Low, in any case, resolve to the
        /// matching Constants Guid; any other number or name leaves the update as it was.
        /// </summary>
        private IReadOnlyDictionary<Guid, IAlarmCompositeValue> PrioritiesConfiguration { get; } = new Dictionary<Guid, IAlarmCompositeValue>
        {
            {
                Constants.PriorityHigh, new AlarmCompositeValue
                {
                    Id = Constants.PriorityHigh,
                    Number = 1,
                    Name = "High"
                }
            },

            {
                Constants.PriorityMedium, new AlarmCompositeValue
                {
                    Id = Constants.PriorityMedium,
                    Number = 2,
                    Name = "Medium"
                }
            },

            {
                Constants.PriorityLow, new AlarmCompositeValue
                {
                    Id = Constants.PriorityLow,
                    Number = 3,
                    Name = "Low"
                }
            }
        };

        public PriorityUpdateAlarmCompositeValueHandler(IUpdateAlarmCompositeValueHandler updateAlarmCompositeValueHandler) :
            base(updateAlarmCompositeValueHandler)
        {
            // Property initializers have already run, so the table and key set handed to the
            // strategy are populated.
            UpdateAlarmCompositeValueFlatteningStrategy = new UpdateAlarmCompositeValueFlatteningStrategy(PrioritiesConfiguration, UpdateCompositeKey);
        }

        public override bool CanHandle(Dictionary<string, string> updates)
        {
            return base.CanHandle(updates) && UpdateAlarmCompositeValueFlatteningStrategy.HasUpdateCompositeKeys(updates, UpdateCompositeKey);
        }

        public override void Handle(Dictionary<string, string> updates)
        {
            // Flattening happens before forwarding, so later handlers see the rewritten keys.
            if (CanHandle(updates))
            {
                UpdateAlarmCompositeValueFlatteningStrategy.FlattenCompositeValues(updates);
            }

            base.Handle(updates);
        }
    }
}
