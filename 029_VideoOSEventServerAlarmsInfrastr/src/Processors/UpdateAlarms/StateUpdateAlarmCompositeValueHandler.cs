/*
 * Chain handler that rewrites alarm state updates to the state Guid under "State", using the same
 * flattening strategy as the priority handler with state keys and values, then forwards the
 * dictionary to the next handler.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Alarms.Infrastructure.Entities;
using VideoOS.EventServer.Alarms.Infrastructure.Strategies;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.Alarms.Infrastructure.Processors.UpdateAlarms
{
    public sealed class StateUpdateAlarmCompositeValueHandler : AbstractUpdateAlarmCompositeValueHandler
    {
        private UpdateAlarmCompositeValueFlatteningStrategy UpdateAlarmCompositeValueFlatteningStrategy { get; }
        private IUpdateCompositeKey UpdateCompositeKey { get; } = new UpdateCompositeKey("State", "StateInt", "StateName");

        /// <summary>
        /// State numbers are not consecutive (1, 4, 9, 11), so a StateInt such as 2 matches no
        /// entry and leaves the dictionary unchanged.
        /// </summary>
        private IReadOnlyDictionary<Guid, IAlarmCompositeValue> StatesConfiguration { get; } = new Dictionary<Guid, IAlarmCompositeValue>
        {
            { Constants.StateNew, new AlarmCompositeValue { Id = Constants.StateNew, Number = 1, Name = "New" } },
            { Constants.StateInProgress, new AlarmCompositeValue { Id = Constants.StateInProgress, Number = 4, Name = "In progress" } },
            { Constants.StateOnHold, new AlarmCompositeValue { Id = Constants.StateOnHold, Number = 9, Name = "On hold" } },
            { Constants.StateClosed, new AlarmCompositeValue { Id = Constants.StateClosed, Number = 11, Name = "Closed" } },
        };

        public StateUpdateAlarmCompositeValueHandler(IUpdateAlarmCompositeValueHandler updateAlarmCompositeValueHandler) : base(updateAlarmCompositeValueHandler)
        {
            UpdateAlarmCompositeValueFlatteningStrategy = new UpdateAlarmCompositeValueFlatteningStrategy(StatesConfiguration, UpdateCompositeKey);
        }

        public override bool CanHandle(Dictionary<string, string> updates)
        {
            return base.CanHandle(updates) && UpdateAlarmCompositeValueFlatteningStrategy.HasUpdateCompositeKeys(updates, UpdateCompositeKey);
        }

        /// <summary>
        /// Example: {"StateName": "on hold"} matches "On hold" ignoring case, so StateName is
        /// removed and "State" is added with Constants.StateOnHold as a string. The dictionary is
        /// forwarded even when CanHandle is false.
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
