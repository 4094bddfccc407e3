/*
 * Converts a start-recording rule action, a set of camera ids and a recording duration, to and
 * from StartRecordingRuleActionData, with the duration held as ticks in the data form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using static VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses.RuleConfigurationSerializeData;

namespace VideoOS.Platform.AccessControl.Internal.Data.Rule
{
    public class StartRecordingRuleAction : RuleActionBase
    {
        internal StartRecordingRuleAction(StartRecordingRuleActionData startRecordingRuleActionData)
        {
            CameraIds = startRecordingRuleActionData.CameraIds;
            // DurationTicks of 0 gives TimeSpan.Zero; the parameterless constructor likewise
            // leaves Duration at zero and CameraIds null.
            Duration = new TimeSpan(startRecordingRuleActionData.DurationTicks);
        }

        public StartRecordingRuleAction()
        {
        }

        internal override object ToDataClass()
        {
            // A null CameraIds is written as an empty list; otherwise ToList makes a new copy.
            return new StartRecordingRuleActionData
            {
                CameraIds = CameraIds != null ? CameraIds.ToList() : new List<FQID>(),
                DurationTicks = Duration.Ticks
            };
        }

        public IEnumerable<FQID> CameraIds { get; set; }
        public TimeSpan Duration { get; set; }
    }
}
