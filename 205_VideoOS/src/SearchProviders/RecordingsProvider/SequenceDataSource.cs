/*
 * Reads recorded sequences for one camera. GetData asks the internal command service for sequence
 * entries in a window around a time, then maps each entry to a SequenceData that carries an event
 * header and a begin/end sequence. The constructor rejects anything but a camera item with an
 * FQID, so Item.FQID is set for every later query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;

namespace VideoOS.SearchProviders.RecordingsProvider
{
    public class SequenceDataSource : DataSource
    {
        public SequenceDataSource(Item item) : base(item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (item.FQID == null)
            {
                throw new ArgumentNullException(nameof(item), "item.FQID is null");
            }
            if (item.FQID.Kind != Kind.Camera)
            {
                throw new ArgumentException("Only items with Kind.Camera is supported", nameof(item));
            }
        }
        
        /// <summary>
        /// The mapping is lazy. Each entry gets its own EventSource naming this camera, a header of
        /// class "Sequence" stamped with the entry's trigger time and a fresh random ID, and a
        /// sequence spanning the entry's begin and end times. Nothing runs until the result is
        /// enumerated.
        /// </summary>
        private IEnumerable<SequenceData> ConvertSequenceEntriesToSequenceData(IEnumerable<SequenceEntry> seqs)
        {
            return seqs
                .Select(se => new {se,
                    eventSource = new EventSource
                    {
                        FQID = Item.FQID,
                        Name = Item.Name
                    }})

                .Select(x => new {x.se,x.eventSource,
                    eventHeader = new EventHeader
                    {
                        Class = "Sequence",
                        Timestamp = x.se.TimeTriggedField,
                        ID = Guid.NewGuid(),
                        Name = Item.Name,
                        Source = x.eventSource,
                    },
                })
                .Select(x => new {x.se,x.eventSource,x.eventHeader,
                    eventSequence = new EventSequence
                    {
                        StartDateTime = x.se.TimeBeginField,
                        EndDateTime = x.se.TimeEndField
                    }
                })
                .Select(x =>
                {
                    var sequenceData = new SequenceData();
                    sequenceData.EventHeader = x.eventHeader;
                    sequenceData.EventSequence = x.eventSequence;
                    return sequenceData;
                });
        }

        public override List<object> GetData(DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid typeOfData)
        {
            var seqs = InternalCommandService.Instance.SequencesGetAroundWithSpan(Item.FQID, typeOfData, dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, true);
            // ToList forces the lazy mapping here, so each call yields new header IDs, and an
            // empty entry set gives an empty list.
            return ConvertSequenceEntriesToSequenceData(seqs).Cast<object>().ToList();
        }
    }
}
