/*
 * Chain handler that rewrites alarm state updates sent as StateInt or StateName into a State entry
 * carrying the state's Guid as a string, and always forwards the dictionary to the next handler
 * afterwards. A dictionary with none of the three State keys reaches the next handler untouched.
 * It uses the same flattening strategy as the priority handler and differs only in its key names
 * and its four-entry table.
 */
using System;
using System.Collections.Generic;
using VideoOS.Central.Util;
using VideoOS.Event.Server.Alarm.Processors.UpdateAlarms.Entities;
using VideoOS.Event.Server.Alarm.Processors.UpdateAlarms.Strategies;

namespace VideoOS.Event.Server.Alarm.Processors.UpdateAlarms
{
    internal sealed class StateUpdateAlarmCompositeValueHandler : AbstractUpdateAlarmCompositeValueHandler
    {
        private IUpdateAlarmCompositeValueFlatteningStrategy UpdateAlarmCompositeValueFlatteningStrategy { get; }

        private IUpdateCompositeKey UpdateCompositeKey { get; } = new UpdateCompositeKey("State", "StateInt", "StateName");

        /// <summary>
        /// State numbers are not consecutive: only 1, 4, 9 and 11 resolve, so StateInt "2" stays as
        /// it is, while StateName "on hold" matches "On hold" ignoring case and becomes State with
        /// Constants.StateOnHold as a string.
        /// </summary>
        private IReadOnlyDictionary<Guid, IAlarmCompositeValue> StatesConfiguration { get; } = new Dictionary<Guid, IAlarmCompositeValue>
        {
            {
                Constants.StateNew, new AlarmCompositeValue
                {
                    Id = Constants.StateNew,
                    Number = 1,
                    Name = "New"
                }
            },

            {
                Constants.StateInProgress, new AlarmCompositeValue
                {
                    Id = Constants.StateInProgress,
                    Number = 4,
                    Name = "In progress"
                }
            },

            {
                Constants.StateOnHold, new AlarmCompositeValue
                {
                    Id = Constants.StateOnHold,
                    Number = 9,
                    Name = "On hold"
                }
            },

            {
                Constants.StateClosed, new AlarmCompositeValue
                {
                    Id = Constants.StateClosed,
                    Number = 11,
                    Name = "Closed"
                }
            }
        };

        public StateUpdateAlarmCompositeValueHandler(IUpdateAlarmCompositeValueHandler updateAlarmCompositeValueHandler) :
            base(updateAlarmCompositeValueHandler)
        {
            // Built in the constructor because it needs the table and key set, which the property
            // initializers above have already filled.
            UpdateAlarmCompositeValueFlatteningStrategy = new UpdateAlarmCompositeValueFlatteningStrategy(StatesConfiguration, UpdateCompositeKey);
        }

        public override bool CanHandle(Dictionary<string, string> updates)
        {
            return base.CanHandle(updates) && UpdateAlarmCompositeValueFlatteningStrategy.HasUpdateCompositeKeys(updates, UpdateCompositeKey);
        }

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
