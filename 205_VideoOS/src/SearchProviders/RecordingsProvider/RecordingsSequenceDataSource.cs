/*
 * Wraps a camera item as a data source that reads trigger sequences from InternalCommandService
 * and returns them as SequenceData events. GetData passes its anchor time, windows and counts
 * straight to SequencesGetAroundWithSpan, then ConvertSequenceEntriesToSequenceData builds an
 * event source, header and sequence for each entry.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using System.Linq;

namespace VideoOS.SearchProviders.RecordingsProvider
{
    public class RecordingsSequenceDataSource : DataSource
    {
        public RecordingsSequenceDataSource(Item item)
        : base(item)
        {
            // Only a non-null item with an FQID of kind Camera is accepted; the base constructor
            // has already run by the time these checks throw.
            if (item == null)
                throw new ArgumentNullException("item");
            if (item.FQID == null)
                throw new ArgumentNullException("item.FQID is null", "item");
            if (item.FQID.Kind != Kind.Camera) throw new ArgumentException("Only items with Kind.Camera is supported", "item");
        }

        private IEnumerable<SequenceData> ConvertSequenceEntriesToSequenceData(IEnumerable<SequenceEntry> seqs)
        {
            // Each entry gets a new Guid as event ID and the camera's name; the header timestamp
            // is the trigger time, while the sequence holds the begin and end times.
            var typemix = (from se in seqs select new { se = se, eventSource = new EventSource { FQID = Item.FQID, Name = Item.Name, } })
                           .Select(x => new { x, eventHeader = new EventHeader { Class = "Sequence", Timestamp = x.se.TimeTriggedField, ID = Guid.NewGuid(), Name = Item.Name, Source = x.eventSource } })
                           .Select(x => new { x, eventSequence = new EventSequence { StartDateTime = x.x.se.TimeBeginField, EndDateTime = x.x.se.TimeEndField } })
                           .Select(x => new { x, seqdata = new SequenceData { EventHeader = x.x.eventHeader, EventSequence = x.eventSequence } })
                ;

            var resultlist = (from seqdata in typemix select seqdata.seqdata);
            return resultlist;
        }

        public override List<object> GetData(DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid typeOfData)
        {
            SequenceEntry[] seqsArray = InternalCommandService.Instance.
                SequencesGetAroundWithSpan(Item.FQID, typeOfData, dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, true);
            // ToList forces the lazy conversion here, so each call assigns its Guids once.
            var data = ConvertSequenceEntriesToSequenceData(seqsArray).Cast<object>().ToList();
            return data;
        }
    }
}
