using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.SearchAgents;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.Util;

namespace VideoOS.SearchAgents.Event.SearchAgent
{
    /// <summary>
    /// Class providing ability to convert objects from Event Agent to search results objects.
    /// </summary>
    public class EventSearchResultDataCreator : ISearchResultDataCreator<EventLine>
    {
        /// <summary>
        /// Widens result begin and end times from recording sequences.
        /// </summary>
        private readonly ISearchResultTimeUpdater _searchResultTimeUpdater;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSearchResultDataCreator" /> class.
        /// </summary>
        /// <param name="searchResultTimeUpdater">A class providing the ability to update BeginTime and EndTime.</param>
        public EventSearchResultDataCreator(ISearchResultTimeUpdater searchResultTimeUpdater)
        {
            _searchResultTimeUpdater = searchResultTimeUpdater;
        }

        /// <summary>
        /// Create a new list of search result based on the list of input list.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <param name="camerasGuid">Collection of cameras.</param>
        /// <param name="server">Server settings</param>
        /// <returns>List of search result</returns>
        public IEnumerable<SearchResultData> Create(EventLine[] lines, IEnumerable<Item> camerasGuid, ManagementServerSettings server)
        {
            // Results are tied to the first camera only; FetchDataFromEventServer always passes
            // one.
            var camera = camerasGuid.FirstOrDefault();

            var searchResultDataList = lines.Select(line => new EventSearchResultData(line, server)).ToList();

            if (searchResultDataList.Count != 0)
            {
                var beginTime = searchResultDataList.Min(a => a.TriggerTime);
                // Span between earliest and latest event; e.g. events at 10:00:00 and 10:00:40
                // give 40 s and a centre of 10:00:20.
                var timeSpan = (searchResultDataList.Max(a => a.TriggerTime) - beginTime).TotalSeconds;
                var centerTime = beginTime.AddSeconds(timeSpan / 2);

                // Recording sequences within half the span either side of the centre, so the whole
                // event range is covered with no count limit.
                var sequenceEntries = InternalCommandService.Instance.SequencesGetAroundWithSpan(camera.FQID, DataType.SequenceTypeGuids.RecordingSequence, 
                    centerTime, TimeSpan.FromSeconds(timeSpan / 2), int.MaxValue, TimeSpan.FromSeconds(timeSpan / 2), int.MaxValue, true).ToArray();
                
                _searchResultTimeUpdater.Update(searchResultDataList, sequenceEntries);
            }
            // Results whose padded end falls before their padded begin are dropped.
            return searchResultDataList.Where(e => e.EndTimeWithPadding >= e.BeginTimeWithPadding);
        }
    }
}
