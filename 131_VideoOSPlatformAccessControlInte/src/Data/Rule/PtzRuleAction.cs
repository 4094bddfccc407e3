/*
 * Converts a PTZ rule action, a sequence of entries each pairing a PTZ item id with a delay, to
 * and from PtzRuleActionData. Delays are held as TimeSpan here and as tick counts in the data
 * form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using static VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses.RuleConfigurationSerializeData;

namespace VideoOS.Platform.AccessControl.Internal.Data.Rule
{
    public class PtzRuleAction : RuleActionBase
    {
        internal PtzRuleAction(PtzRuleActionData ptzRuleActionData)
        {
            // When the record has no entries, or an empty sequence, PtzEntries stays null rather
            // than becoming an empty list.
            if (ptzRuleActionData.PtzEntries != null && ptzRuleActionData.PtzEntries.Any())
            {
                var pes = new List<PtzEntry>();
                foreach (var ptze in ptzRuleActionData.PtzEntries)
                {
                    // A tick is 100 nanoseconds, so DelayTicks of 20,000,000 becomes a two-second
                    // delay.
                    pes.Add(new PtzEntry { PtzId = ptze.PtzId, Delay = new TimeSpan(ptze.DelayTicks) });
                }
                PtzEntries = pes;
            }
        }

        public PtzRuleAction()
        {
        }

        internal override object ToDataClass()
        {
            List<PtzRuleActionData.PtzEntryData> pes = new List<PtzRuleActionData.PtzEntryData>();
            // A null PtzEntries is written as an empty entry list, so the record never carries
            // null.
            if (PtzEntries != null)
            {
                foreach (var ptze in PtzEntries)
                {
                    pes.Add(new PtzRuleActionData.PtzEntryData { PtzId = ptze.PtzId, DelayTicks = ptze.Delay.Ticks });
                }
            }
            return new PtzRuleActionData
            {
                PtzEntries = pes
            };
        }

        public IEnumerable<PtzEntry> PtzEntries { get; set; }

        public class PtzEntry
        {
            public FQID PtzId { get; set; }
            public TimeSpan Delay { get; set; }
        }
    }
}
