/*
 * A purple timeline ribbon that marks the source's transactions as areas. StartGetSequences fires
 * off GetSequences, which queries transaction summaries for each requested interval in turn. It
 * reports all results together through OnSequencesRetrieved.
 */
using System.Drawing;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Platform.Util;
using VideoOS.Transact.ClientPlugin.DataAccess;

namespace VideoOS.Transact.ClientPlugin.ViewItem
{
    internal class TransactTimelineSequenceSource : TimelineSequenceSource
    {
        private readonly string _sourceName;
        private readonly ISingleSourceHistoricDataAccess _singleSourceHistoricDataAccess;

        /// <summary>
        /// A fresh Guid per instance, so each created source has its own timeline id.
        /// </summary>
        private System.Guid _sourceId = System.Guid.NewGuid();

        public TransactTimelineSequenceSource(string sourceName, ISingleSourceHistoricDataAccess singleSourceHistoricDataAccess)
        {
            _sourceName = sourceName;
            _singleSourceHistoricDataAccess = singleSourceHistoricDataAccess;
        }

        public override System.Guid Id
        {
            get { return _sourceId; }
        }

        public override TimelineSequenceSourceType SourceType
        {
            get { return TimelineSequenceSourceType.Ribbon; }
        }

        public override string Title
        {
            get { return _sourceName; }
        }

        public override Color RibbonContentColor
        {
            get { return Color.Purple; }
        }

        public override void StartGetSequences(System.Collections.Generic.IEnumerable<TimeInterval> intervals)
        {
            // Returns before any data arrives; results reach the timeline later through
            // OnSequencesRetrieved.
            GetSequences(intervals);
        }

        private async void GetSequences(System.Collections.Generic.IEnumerable<TimeInterval> intervals)
        {
            var result = new System.Collections.Generic.List<TimelineSourceQueryResult>();
            // Intervals are queried one after another and nothing is reported until the last one
            // finishes.
            foreach (var interval in intervals)
            {
                var transactionInfos = await _singleSourceHistoricDataAccess.GetTransactionsInfoAsync(interval.StartTime,
                    interval.EndTime, System.Threading.CancellationToken.None);

                result.Add(new TimelineSourceQueryResult(interval)
                {
                    Sequences = transactionInfos
                        .Select(ti => new TimelineDataArea(
                            new TimeInterval(ti.CreatedTimestamp, ti.EndedTimestamp.HasValue ? ti.EndedTimestamp.Value : interval.EndTime)))
                });
            }
            OnSequencesRetrieved(result);
        }
    }
}
