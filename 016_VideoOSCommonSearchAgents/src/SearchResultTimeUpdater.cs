/*
 * Sets padded begin and end times on search results, bounded by the recorded sequence that each
 * trigger time falls in. Sequences and results are both sorted newest first, so a single forward
 * scan pairs them. A result with no matching sequence keeps its padded times unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Search;
using VideoOS.Platform.Util;

namespace VideoOS.Common.SearchAgents
{
    public class SearchResultTimeUpdater : ISearchResultTimeUpdater
    {
        private readonly TimeSpan _paddingTime = TimeSpan.FromSeconds(5);

        public void Update(IEnumerable<SearchResultData> results, SequenceEntry[] videoSequences)
        {
            var sortedSequences = videoSequences.OrderByDescending(date => date.TimeTriggedField).ToArray();
            var sortedResults = results.OrderByDescending(date => date.TriggerTime);
            var index = 0;
            if (sortedSequences.Any())
            {
                foreach (var triggerEvent in sortedResults)
                {
                    // The scan restarts at the last matched index rather than zero, so a sequence
                    // already passed is not checked again for older results.
                    for (var i = index; i < sortedSequences.Count(); i++)
                    {
                        if (TimeTriggerIsInTheSequence(triggerEvent, sortedSequences[i]))
                        {
                            index = i;
                            SetBeginAndEndPadding(triggerEvent, sortedSequences[i]);
                            break;
                        }
                    }
                }
            }
        }

        private bool TimeTriggerIsInTheSequence(SearchResultData ev, SequenceEntry sequence)
        {
            // Widens the sequence by one second on each side, so a trigger at 10:00:31 still
            // matches a sequence that ends at 10:00:30.
            var sequenceBeginTime = sequence.TimeBeginField.AddSeconds(-1);
            var sequenceEndTime = sequence.TimeEndField.AddSeconds(1);
            return sequenceBeginTime <= ev.TriggerTime && ev.TriggerTime <= sequenceEndTime;
        }

        private static DateTime ClampDateTime(DateTime dateTime, DateTime minDateTime, DateTime maxDateTime)
        {
            return dateTime < minDateTime ? minDateTime : dateTime > maxDateTime ? maxDateTime : dateTime;
        }

        private void SetBeginAndEndPadding(SearchResultData ev, SequenceEntry seq)
        {
            // Example: a sequence from 10:00:00 to 10:00:30 and a result from 10:00:02 to 10:00:28
            // pad to 09:59:57 and 10:00:33, which clamp to 10:00:00 and 10:00:30.
            ev.BeginTimeWithPadding = ClampDateTime(ev.BeginTime - _paddingTime, seq.TimeBeginField, seq.TimeEndField);
            ev.EndTimeWithPadding = ClampDateTime(ev.EndTime + _paddingTime, seq.TimeBeginField, seq.TimeEndField);
        }
    }
}
