/*
 * Serves recorded transaction lines and transaction summaries for one Transact source to playback
 * views. It fetches from the query client and keeps a sliding cache of lines around the last
 * requested time. GetLinesAsync first calls UpdateCache, which tops up, replaces or merges the
 * cache and trims it to about twice the requested window, then slices the requested window out of
 * it. Both public queries turn a service exception into a Smart Client error notification and
 * return an empty result. The next successful line query, or Close, clears that notification.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Platform.Transact.Services.Exceptions;
using VideoOS.Transact.ClientPlugin.Resources;

namespace VideoOS.Transact.ClientPlugin.DataAccess
{
    public class PlaybackDataAccess : ISingleSourceHistoricDataAccess
    {
        private readonly ITransactQueryClient _queryClient;
        private readonly Guid _sourceId;
        /// <summary>
        /// Every notification this class posts uses this id; ClearErrorMessage relies on posting an
        /// empty message under it.
        /// </summary>
        private static readonly Guid _notificationId = new Guid("5E493880-579D-46D9-88CA-EAD8C8E5DE3E");
        /// <summary>
        /// True after an error notification was posted and not yet cleared, so ClearErrorMessage
        /// posts only once per error.
        /// </summary>
        private bool _errorShown;

        public Guid SourceId { get { return _sourceId; } }

        /// <summary>
        /// Kept in ascending LineId order; the timestamp searches here and in GetLinesAsync read
        /// that order as time order.
        /// </summary>
        private List<TransactionLine> _lineCache = new List<TransactionLine>();
        /// <summary>
        /// Set when a by-time fetch found nothing earlier than the cached first line; while set,
        /// earlier timestamps are served from the cache without a fetch.
        /// </summary>
        private bool _beforeStart;

        public PlaybackDataAccess(ITransactQueryClient queryClient, Guid sourceId)
        {
            _queryClient = queryClient;
            _sourceId = sourceId;
        }

        public async Task<IEnumerable<TransactionLine>> GetLinesAsync(DateTime timestamp, int preceding, int following, CancellationToken cancellationToken)
        {
            try
            {
                await UpdateCache(timestamp, preceding, following, cancellationToken);

                // Reached only when the update did not throw, so an earlier error notification
                // disappears once data loads again.
                ClearErrorMessage();

                // A cancelled request returns nothing, although the cache may already have
                // changed.
                if (cancellationToken.IsCancellationRequested)
                    return new TransactionLine[0];

                // The anchor is the last line at or before the timestamp. Example: timestamps
                // t0..t9 with the time between t4 and t5 give nextTimeIndex 5 and timeIndex 4. A
                // time before t0 gives index 0, and a time past every line (FindIndex -1) gives
                // the last index.
                var nextTimeIndex = _lineCache.FindIndex(l => l.LineTimestamp > timestamp);
                var timeIndex = Math.Max(0, nextTimeIndex - 1);
                if (nextTimeIndex < 0)
                    timeIndex = _lineCache.Count - 1;

                // With preceding 2 and following 3 around index 4 of 10 lines, the window is 2..7,
                // which is six lines.
                var startIndex = Math.Max(0, timeIndex - preceding);
                var endIndex = timeIndex + following;
                // Near the end the window slides back instead of shrinking: 6 lines, anchor 4,
                // preceding 2 and following 3 give 2..7, which becomes 0..5. An empty cache ends
                // with start 0 and end -1, so an empty range is returned.
                if (endIndex >= _lineCache.Count)
                {
                    startIndex = Math.Max(0, startIndex - (endIndex - (_lineCache.Count - 1)));
                    endIndex = _lineCache.Count - 1;
                }

                return _lineCache.GetRange(startIndex, endIndex - startIndex + 1);
            }
            catch (TransactServiceException ex)
            {
                // The two fault codes checked here each get their own user message without
                // logging. Any other TransactServiceException is logged and shows the generic
                // fetch error, and the caller gets an empty list in every one of these cases.
                var faultException = ex.InnerException as System.ServiceModel.FaultException<QueryServiceFaultDetail>;
                if (faultException != null && faultException.Detail.ErrorCode == 7)
                {
                    ShowErrorMessage(Strings.TransactDataUnlicensedSourceError);
                }
                else if (faultException != null && faultException.Detail.ErrorCode == 6)
                {
                    ShowErrorMessage(Strings.TransactDataUnknownSourceError);
                }
                else
                {
                    VideoOS.Platform.EnvironmentManager.Instance.Log(true, "Transact",
                        string.Format(CultureInfo.CurrentCulture, "Failed to get recorded transaction data for source '{0}'. Error: {1}", _sourceId, ex.Message));
                    ShowErrorMessage(Strings.TransactDataFetchError);
                }
                return new TransactionLine[0];
            }
        }

        public async Task<IEnumerable<TransactionInfo>> GetTransactionsInfoAsync(DateTime beginTime, DateTime endTime, CancellationToken cancellationToken)
        {
            try
            {
                // Summaries for the time range are read straight from the service; they are not
                // cached.
                var queryResult = await _queryClient.GetTransactionsInfoAsync(new GetTransactionsInfoParameters
                {
                    SourceId = _sourceId,
                    UtcFrom = beginTime,
                    UtcTo = endTime
                });

                return queryResult.TransactionInformation;
            }
            catch (TransactServiceException ex)
            {
                // Same fault handling as GetLinesAsync, except that the empty result is a
                // TransactionInfo array.
                var faultException = ex.InnerException as System.ServiceModel.FaultException<QueryServiceFaultDetail>;
                if (faultException != null && faultException.Detail.ErrorCode == 7)
                {
                    ShowErrorMessage(Strings.TransactDataUnlicensedSourceError);
                }
                else if (faultException != null && faultException.Detail.ErrorCode == 6)
                {
                    ShowErrorMessage(Strings.TransactDataUnknownSourceError);
                }
                else
                {
                    VideoOS.Platform.EnvironmentManager.Instance.Log(true, "Transact",
                        string.Format(CultureInfo.CurrentCulture, "Failed to get recorded transaction information for source '{0}'. Error: {1}", _sourceId, ex.Message));
                    ShowErrorMessage(Strings.TransactDataFetchError);
                }
                return new TransactionInfo[0];
            }
        }

        public void Close()
        {
            ClearErrorMessage();
        }

        private void ShowErrorMessage(string message)
        {
            VideoOS.Platform.Messaging.SmartClientMessageData data = new VideoOS.Platform.Messaging.SmartClientMessageData();
            data.MessageId = _notificationId;
            data.MessageType = SmartClientMessageDataType.Error;
            data.Priority = SmartClientMessageDataPriority.Normal;
            data.IsClosable = true;
            data.Message = message;

            VideoOS.Platform.EnvironmentManager.Instance.PostMessage(new Message(VideoOS.Platform.Messaging.MessageId.SmartClient.SmartClientMessageCommand, data));
            _errorShown = true;
        }

        private void ClearErrorMessage()
        {
            if (_errorShown)
            {
                // Posting an empty message under the same notification id is how the notification
                // is cleared.
                ShowErrorMessage(string.Empty);
                _errorShown = false;
            }
        }

        private async Task UpdateCache(DateTime timestamp, int preceding, int following, CancellationToken cancellationToken)
        {
            // The cache already starts at the earliest line, so no fetch is made. The flag is
            // reset below for any other timestamp.
            if (_beforeStart && timestamp < _lineCache.First().LineTimestamp)
                return;
            _beforeStart = false;

            // The timestamp lies inside the cached span, so each side is topped up instead of
            // refetching everything.
            if (_lineCache.Any() && timestamp >= _lineCache.First().LineTimestamp && timestamp <= _lineCache.Last().LineTimestamp)
            {
                // closestBefore is the index of the last line strictly before the timestamp, so
                // closestBefore + 1 lines lie before it.
                var closestBefore = _lineCache.FindIndex(l => l.LineTimestamp >= timestamp) - 1;

                // This is the number of earlier lines still missing. Example: preceding 5 with two
                // earlier lines cached gives before 3, and countBefore 8 requests more than
                // strictly needed.
                var before = preceding - (closestBefore + 1);
                if (before > 0)
                {
                    if (cancellationToken.IsCancellationRequested)
                        return;
                    var countBefore = before + preceding;
                    var extraBefore = await _queryClient.GetLinesForSourceByLineIdAsync(new GetLinesForSourceByLineIdParameters
                    {
                        SourceId = _sourceId,
                        LineId = _lineCache.First().LineId,
                        CountBefore = countBefore,
                        CountAfter = 0
                    });
                    // The first cached line was the query anchor; it is removed and the fetched
                    // block is inserted in front.
                    _lineCache.RemoveAt(0);
                    _lineCache.InsertRange(0, extraBefore.TransactionLines);
                }

                // Count - 1 - closestBefore is the number of cached lines at or after the
                // timestamp. With 10 lines, closestBefore 1 and following 10, after is 2 and 12
                // lines are requested past the last cached line.
                var after = following - (_lineCache.Count - 1 - closestBefore);
                if (after > 0)
                {
                    if (cancellationToken.IsCancellationRequested)
                        return;
                    var countAfter = following + after;
                    var extraAfter = await _queryClient.GetLinesForSourceByLineIdAsync(new GetLinesForSourceByLineIdParameters()
                    {
                        SourceId = _sourceId,
                        LineId = _lineCache.Last().LineId,
                        CountBefore = 0,
                        CountAfter = countAfter
                    });
                    _lineCache.RemoveAt(_lineCache.Count - 1);
                    _lineCache.AddRange(extraAfter.TransactionLines);
                }

            }
            else
            {
                // The cache is empty or the timestamp is outside its span, so twice the requested
                // counts are fetched around the time.
                if (cancellationToken.IsCancellationRequested)
                    return;
                var newResult = await _queryClient.GetLinesForSourceByTimeAsync(new GetLinesForSourceByTimeParameters
                {
                    SourceId = _sourceId,
                    UtcTime = timestamp,
                    CountBefore = preceding * 2,
                    CountAfter = following * 2
                });

                // An empty result leaves the cache unchanged.
                if (newResult.TransactionLines.Any())
                {
                    // The query starts at the cache's first line although the time is not after
                    // it, so nothing earlier exists.
                    if (_lineCache.Any() && _lineCache.First().LineId == newResult.TransactionLines.First().LineId &&
                        timestamp <= _lineCache.First().LineTimestamp)
                    {
                        _beforeStart = true;
                    }

                    // Results that don't overlap the cache by LineId replace it. Overlapping ones
                    // are merged, with duplicates removed as TransactionLineComparer defines them,
                    // and the merge is re-sorted by LineId.
                    if (!_lineCache.Any() ||
                        newResult.TransactionLines.First().LineId > _lineCache.Last().LineId ||
                        newResult.TransactionLines.Last().LineId < _lineCache.First().LineId)
                    {
                        _lineCache.Clear();
                        _lineCache.AddRange(newResult.TransactionLines);
                    }
                    else
                    {
                        _lineCache = _lineCache
                            .Union(newResult.TransactionLines, new TransactionLineComparer())
                            .OrderBy(l => l.LineId).ToList();
                    }
                }
            }

            if (_lineCache.Count > preceding * 2 + following * 2)
            {
                var localNextTimeIndex = _lineCache.FindIndex(l => l.LineTimestamp >= timestamp);
                var localTimeIndex = localNextTimeIndex - 1;
                // -2 means no line is at or after the timestamp, so the last line becomes the
                // anchor.
                if (localTimeIndex == -2)
                    localTimeIndex = _lineCache.Count - 1;
                var startRemove = localTimeIndex + following * 2 + 1;
                if (_lineCache.Count > startRemove)
                    _lineCache.RemoveRange(startRemove, _lineCache.Count - startRemove);
                var endRemove = localTimeIndex - (preceding * 2) + 1;
                if (endRemove > 0)
                    _lineCache.RemoveRange(0, endRemove);
            }
        }
    }
}
