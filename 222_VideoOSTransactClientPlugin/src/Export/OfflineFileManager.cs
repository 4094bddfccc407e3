/*
 * Serves transaction lines and transaction summaries from a folder of exported, gzip-compressed
 * DataContract files instead of from a live server. The constructor reads an export summary that
 * maps each source id to an ordered list of intervals, each naming one file with its time and
 * line-id range. Line queries find the interval that holds the requested point, take lines around
 * it from that file, and walk backwards or forwards through neighbouring intervals until the
 * requested counts are met. Every file read goes through a small cache. Names of files that fail
 * to load are collected in _errorFiles during a query and reported to the user in one message at
 * its end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Transact.ClientPlugin.DataAccess;
using VideoOS.Transact.Common;

namespace VideoOS.Transact.ClientPlugin.Export
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
        Justification = "Handled by Close methods")]
    public class OfflineFileManager : IMultisourceHistoricDataAccess
    {
        /// <summary>
        /// Adds the transaction id so that consecutive files can be checked for a transaction split
        /// across them, and the two halves merged into one entry.
        /// </summary>
        private class ExtendedTransactionInformation : TransactionInfo
        {
            public long TransactionId { get; set; }
        }

        private readonly string _folderPath;
        /// <summary>
        /// Upper bound on the number of decoded files held in _cachedTransactionLines; the entry
        /// with the earliest load time is evicted to make room.
        /// </summary>
        private const int TRANSACTIONLINESCACHE_MAX_COUNT = 10;

        /// <summary>
        /// Stays an empty summary when the index file is missing or unreadable, so every query then
        /// finds no source and returns an empty result.
        /// </summary>
        private ExportSummary _sources = new ExportSummary();
        /// <summary>
        /// File names that failed to load during the current query; each query path clears it first
        /// and reports it once at the end.
        /// </summary>
        private List<string> _errorFiles = new List<string>();

        /// <summary>
        /// This cache is used to keep previous files (e.g. the first two if the user has scrolled down a long way)
        /// in the cache when a new file is loaded if there is enough space.
        /// </summary>
        private object _cachedTransactionLinesLock = new object();
        /// <summary>
        /// Keyed by file name; the tuple holds the decoded lines and the UTC time they were loaded.
        /// Hits do not update that time, so eviction follows load order rather than last use.
        /// Guarded by _cachedTransactionLinesLock.
        /// </summary>
        private Dictionary<string, Tuple<List<TransactionLine>, DateTime>> _cachedTransactionLines =
            new Dictionary<string, Tuple<List<TransactionLine>, DateTime>>();

        public OfflineFileManager(string folderPath)
        {
            _folderPath = folderPath;
            // The index is read only once, here; later queries rely on _sources and never re-read
            // the summary file.
            ReadIndex();
        }

        /// <summary>
        /// Loads the export summary from the folder. A missing file is not an error and leaves
        /// _sources empty. Any failure while opening, decompressing or deserializing is logged and
        /// shown to the user, and _sources keeps its empty default.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We want to catch all exception types and show a generic error to the user")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Handled by GZipStream.Dispose")]
        private void ReadIndex()
        {
            try
            {
                string fileName = Path.Combine(_folderPath, Constants.ExportSummaryFile + Constants.ExportFileExtension);
                if (!File.Exists(fileName))
                {
                    return;
                }
                // Disposing the GZipStream also closes the FileStream from File.OpenRead, so the
                // file handle is released after deserializing.
                using (GZipStream stream = new GZipStream(File.OpenRead(fileName), CompressionMode.Decompress))
                {
                    DataContractSerializer serializer = new DataContractSerializer(typeof(ExportSummary));
                    _sources = (ExportSummary)serializer.ReadObject(stream);
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "Transact.OfflineFileManager.ReadIndex", "Failed to read export summary file with exception: " + ex);
                ShowErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.OfflineFileManager_ImportFailedOpeningFile, Constants.ExportSummaryFile + Constants.ExportFileExtension));
            }
        }

        public Task<IEnumerable<TransactionLine>> GetLinesForSourceByTimeAsync(Guid sourceId, DateTime utcTime, int countBefore, int countAfter, CancellationToken cancellationToken)
        {
            _errorFiles.Clear();

            // Unknown sources give an empty result without touching the cache.
            if (!_sources.ExportIntervals.TryGetValue(sourceId, out List<ExportIntervalInfo> intervals))
            {
                return Task.FromResult(Enumerable.Empty<TransactionLine>());
            }

            int intervalIndex = 0;

            // A time earlier than the first interval gives index -1. A time after every interval
            // leaves the index equal to intervals.Count, because the loop runs to the end without
            // breaking. Both values mean no file is read and lines stays empty. A time in a gap
            // between intervals gives the index of the interval after the gap.
            if (utcTime < intervals.First().BeginTime)
            {
                intervalIndex = -1;
            }
            else
            {
                foreach (ExportIntervalInfo interval in intervals)
                {
                    if (utcTime <= interval.EndTime)
                    {
                        break;
                    }
                    intervalIndex++;
                }
            }

            List<TransactionLine> linesToReturn = new List<TransactionLine>();

            // Nothing can be returned when the time lies after all intervals and no earlier lines
            // are wanted, or before all intervals and no later lines are wanted.
            if ((intervalIndex == intervals.Count && countBefore == 0) || (intervalIndex == -1 && countAfter == 0) || cancellationToken.IsCancellationRequested)
            {
                return Task.FromResult<IEnumerable<TransactionLine>>(linesToReturn);
            }

            List<TransactionLine> lines;
            // Outside every interval there is no current file, so an empty list stands in for it
            // and the branches below read only neighbouring files.
            if (intervalIndex == intervals.Count || intervalIndex == -1)
            {
                lines = new List<TransactionLine>();
            }
            else
            {
                lines = GetAllLinesFromFile(intervals[intervalIndex].FileName);
            }

            int index;
            // Finds the first line whose timestamp is at or after utcTime; if there is none, index
            // ends at lines.Count and all lines count as before.
            for (index = 0; index < lines.Count(); index++)
            {
                if (utcTime <= lines[index].LineTimestamp)
                {
                    break;
                }
            }

            if (index >= countBefore)
            {
                linesToReturn.AddRange(lines.GetRange(index - countBefore, countBefore));
            }
            else
            {
                // At index -1 there is no earlier file to read. At intervals.Count,
                // GetLinesFromPreviousFiles starts from the last interval, because it reads the
                // index minus one.
                if (intervalIndex != -1)
                {
                    linesToReturn.AddRange(GetLinesFromPreviousFiles(sourceId, intervalIndex, countBefore - index, cancellationToken));
                    linesToReturn.AddRange(lines.GetRange(0, index));
                }
            }

            if (lines.Count - index >= countAfter)
            {
                // The case where (index == lines.Count) will be covered by this if-statement
                linesToReturn.AddRange(lines.GetRange(index, countAfter));
            }
            else
            {
                // At intervals.Count there is no later file. At -1, GetLinesFromFollowingFiles
                // reads from interval 0 onward, which gives the lines after a time that precedes
                // every export.
                if (intervalIndex != intervals.Count)
                {
                    linesToReturn.AddRange(lines.GetRange(index, lines.Count - index));
                    linesToReturn.AddRange(GetLinesFromFollowingFiles(sourceId, intervalIndex, countAfter - (lines.Count - index), cancellationToken));
                }
            }

            // Reported once per query, listing each file that failed to load while the result was
            // built; those files simply contribute no lines.
            if (_errorFiles.Any())
            {
                ShowErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.OfflineFileManager_FailedToReadFiles, Resources.OemResources.TransactProductNameShort, string.Join(", ", _errorFiles)));
            }
            return Task.FromResult<IEnumerable<TransactionLine>>(linesToReturn);
        }

        /// <summary>
        /// Same scheme as GetLinesForSourceByTimeAsync, but positioned by line id. The search stops
        /// at the first line with a greater id, so the line with lineId itself is the last of the
        /// before lines. For example, with ids 5, 6, 7 and lineId 6, index is 2, so countBefore 2
        /// gives 5 and 6 and countAfter 1 gives 7.
        /// </summary>
        public Task<IEnumerable<TransactionLine>> GetLinesForSourceByLineIdAsync(Guid sourceId, long lineId, int countBefore, int countAfter, CancellationToken cancellationToken)
        {
            _errorFiles.Clear();

            if (!_sources.ExportIntervals.TryGetValue(sourceId, out List<ExportIntervalInfo> intervals))
            {
                return Task.FromResult(Enumerable.Empty<TransactionLine>());
            }

            int intervalIndex = 0;

            if (lineId < intervals.First().BeginLineId)
            {
                intervalIndex = -1;
            }
            else
            {
                // Only an interval whose id range contains lineId stops the loop. A lineId at or
                // above the first interval's start but inside no range leaves the index at
                // intervals.Count.
                foreach (ExportIntervalInfo interval in intervals)
                {
                    if (interval.BeginLineId <= lineId && lineId <= interval.EndLineId)
                    {
                        break;
                    }
                    intervalIndex++;
                }
            }

            List<TransactionLine> linesToReturn = new List<TransactionLine>();

            if ((intervalIndex == intervals.Count && countBefore == 0) || (intervalIndex == -1 && countAfter == 0) || cancellationToken.IsCancellationRequested)
            {
                return Task.FromResult<IEnumerable<TransactionLine>>(linesToReturn);
            }

            List<TransactionLine> lines;
            if (intervalIndex == intervals.Count || intervalIndex == -1)
            {
                lines = new List<TransactionLine>();
            }
            else
            {
                lines = GetAllLinesFromFile(intervals[intervalIndex].FileName);
            }

            int index;
            for (index = 0; index < lines.Count(); index++)
            {
                if (lineId < lines[index].LineId)
                {
                    break;
                }
            }

            if (index >= countBefore)
            {
                linesToReturn.AddRange(lines.GetRange(index - countBefore, countBefore));
            }
            else
            {
                if (intervalIndex != -1)
                {
                    linesToReturn.AddRange(GetLinesFromPreviousFiles(sourceId, intervalIndex, countBefore - index, cancellationToken));
                    linesToReturn.AddRange(lines.GetRange(0, index));
                }
            }

            if (lines.Count - index >= countAfter)
            {
                // The case where (index == lines.Count) will be covered by this if-statement
                linesToReturn.AddRange(lines.GetRange(index, countAfter));
            }
            else
            {
                if (intervalIndex != intervals.Count)
                {
                    linesToReturn.AddRange(lines.GetRange(index, lines.Count - index));
                    linesToReturn.AddRange(GetLinesFromFollowingFiles(sourceId, intervalIndex, countAfter - (lines.Count - index), cancellationToken));
                }
            }

            if (_errorFiles.Any())
            {
                ShowErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.OfflineFileManager_FailedToReadFiles, Resources.OemResources.TransactProductNameShort, string.Join(", ", _errorFiles)));
            }
            return Task.FromResult<IEnumerable<TransactionLine>>(linesToReturn);
        }

        /// <summary>
        /// Collects transactions that overlap the period from beginTime to endTime. Intervals are
        /// expected to be non-empty and in time order, as First, Last and the early break assume.
        /// </summary>
        public Task<IEnumerable<TransactionInfo>> GetTransactionsInfoAsync(Guid sourceId, DateTime beginTime, DateTime endTime, CancellationToken cancellationToken)
        {
            if (!_sources.ExportIntervals.TryGetValue(sourceId, out List<ExportIntervalInfo> intervals))
            {
                return Task.FromResult(Enumerable.Empty<TransactionInfo>());
            }

            // When the period lies entirely before the first interval or after the last one, no
            // file needs to be read.
            if (endTime < intervals.First().BeginTime || beginTime > intervals.Last().EndTime)
            {
                return Task.FromResult(Enumerable.Empty<TransactionInfo>());
            }

            List<string> filesToLoad = new List<string>();
            foreach (ExportIntervalInfo interval in intervals)
            {
                // The three tests select intervals that start inside the period, end inside it, or
                // span all of it.
                if ((interval.BeginTime >= beginTime && interval.BeginTime < endTime) ||
                    (interval.EndTime > beginTime && interval.EndTime <= endTime) ||
                    (interval.BeginTime < beginTime && interval.EndTime > endTime))
                {
                    filesToLoad.Add(interval.FileName);
                }
                else if (interval.BeginTime > endTime)
                {
                    // Intervals are in time order, so once one starts after endTime no later
                    // interval can overlap.
                    break;
                }
            }

            return Task.FromResult(FindTransactionInformation(beginTime, endTime, filesToLoad, cancellationToken));
        }

        /// <summary>
        /// Reads each file in order, turns its lines into transaction summaries and trims them to
        /// the period. A cancellation seen before any file discards everything collected so far and
        /// returns an empty sequence.
        /// </summary>
        private IEnumerable<TransactionInfo> FindTransactionInformation(DateTime beginTime, DateTime endTime, IEnumerable<string> files, CancellationToken cancellationToken)
        {
            _errorFiles.Clear();

            List<ExtendedTransactionInformation> transactionsToReturn = new List<ExtendedTransactionInformation>();

            foreach (string filename in files)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return Enumerable.Empty<TransactionInfo>();
                }
                List<ExtendedTransactionInformation> transactionsInFile = GetAllTransactionInformationFromFile(filename);
                bool skipFirst = false;
                // A transaction split across two files appears as the last entry of one and the
                // first of the next. The earlier entry keeps its start and takes the later end.
                if (transactionsToReturn.Any() && transactionsInFile.Any() && transactionsToReturn.Last().TransactionId == transactionsInFile.First().TransactionId)
                {
                    // If the first transaction in next file is the same as the last in the stored lines then do not add it twice.
                    transactionsToReturn.Last().EndedTimestamp = transactionsInFile.First().EndedTimestamp;
                    skipFirst = true;
                }

                // SkipWhile drops transactions that ended before beginTime, and TakeWhile stops at
                // the first one created after endTime, which assumes transactions within a file
                // are in time order.
                transactionsToReturn.AddRange(transactionsInFile
                    .Skip(skipFirst ? 1 : 0)
                    .SkipWhile(t => t.EndedTimestamp < beginTime).TakeWhile(t => t.CreatedTimestamp <= endTime));
            }

            if (_errorFiles.Any())
            {
                ShowErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.OfflineFileManager_FailedToReadFiles, Resources.OemResources.TransactProductNameShort, string.Join(", ", _errorFiles)));
            }
            return transactionsToReturn;
        }

        /// <summary>
        /// Collects countNeeded lines ending just before interval previousIntervalIndex, walking
        /// backwards one file per recursive call. Lines from earlier files are added first, so the
        /// result stays in chronological order. For example, needing 5 with 3 lines in the previous
        /// file takes all 3 and asks the file before that for 2, which are placed ahead of them. It
        /// stops at interval 0 with whatever it has.
        /// </summary>
        private IEnumerable<TransactionLine> GetLinesFromPreviousFiles(Guid sourceId, int previousIntervalIndex, int countNeeded, CancellationToken cancellationToken)
        {
            if (previousIntervalIndex == 0 || cancellationToken.IsCancellationRequested)
            {
                return new List<TransactionLine>();
            }
            int nextIntervalIndex = previousIntervalIndex - 1;

            List<TransactionLine> lines = GetAllLinesFromFile(_sources.ExportIntervals[sourceId][nextIntervalIndex].FileName);

            if (lines.Count >= countNeeded)
            {
                return lines.GetRange(lines.Count - countNeeded, countNeeded);
            }

            List<TransactionLine> linesToAdd = new List<TransactionLine>();
            linesToAdd.AddRange(GetLinesFromPreviousFiles(sourceId, nextIntervalIndex, countNeeded - lines.Count, cancellationToken));
            linesToAdd.AddRange(lines);
            return linesToAdd;
        }

        /// <summary>
        /// Mirror of GetLinesFromPreviousFiles: it walks forwards from the interval after
        /// previousIntervalIndex and appends, so -1 starts at interval 0. It stops after the last
        /// interval.
        /// </summary>
        private IEnumerable<TransactionLine> GetLinesFromFollowingFiles(Guid sourceId, int previousIntervalIndex, int countNeeded, CancellationToken cancellationToken)
        {
            int nextIntervalIndex = previousIntervalIndex + 1;
            if (nextIntervalIndex == _sources.ExportIntervals[sourceId].Count || cancellationToken.IsCancellationRequested)
            {
                return new List<TransactionLine>();
            }

            List<TransactionLine> lines = GetAllLinesFromFile(_sources.ExportIntervals[sourceId][nextIntervalIndex].FileName);

            if (lines.Count >= countNeeded)
            {
                return lines.GetRange(0, countNeeded);
            }
            List<TransactionLine> linesToAdd = new List<TransactionLine>();
            linesToAdd.AddRange(lines);
            linesToAdd.AddRange(GetLinesFromFollowingFiles(sourceId, nextIntervalIndex, countNeeded - lines.Count, cancellationToken));
            return linesToAdd;
        }

        /// <summary>
        /// Returns all lines of one export file, from the cache when present, otherwise by
        /// decompressing and deserializing it. The returned list is the cached instance, so callers
        /// copy with GetRange instead of changing it. On failure the name is added to _errorFiles,
        /// an empty list is returned and nothing is cached, so the file is tried again on the next
        /// call.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We want to catch all exception types and show one collective error to the user at the end of the import")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Handled by GZipStream.Dispose")]
        private List<TransactionLine> GetAllLinesFromFile(string fileName)
        {
            // First try to get the lines from the cache.
            lock (_cachedTransactionLinesLock)
            {
                if (_cachedTransactionLines.TryGetValue(fileName, out Tuple<List<TransactionLine>, DateTime> cachedLines))
                {
                    return cachedLines.Item1;
                }
            }
            string path = Path.Combine(_folderPath, fileName);

            try
            {
                using (GZipStream stream = new GZipStream(File.OpenRead(path), CompressionMode.Decompress))
                {
                    DataContractSerializer innerSerializer = new DataContractSerializer(typeof(IEnumerable<TransactionLine>));
                    List<TransactionLine> lines = ((IEnumerable<TransactionLine>)innerSerializer.ReadObject(stream)).ToList();
                    lock (_cachedTransactionLinesLock)
                    {
                        // Make sure not to have more than 10 files cached. Remove oldest ones before adding new ones.
                        if (_cachedTransactionLines.Count >= TRANSACTIONLINESCACHE_MAX_COUNT)
                        {
                            // A linear scan for the entry with the earliest load time; with at
                            // most 10 entries this stays cheap.
                            KeyValuePair<string, Tuple<List<TransactionLine>, DateTime>> oldestKeyValuePair = _cachedTransactionLines.First();
                            foreach (KeyValuePair<string, Tuple<List<TransactionLine>, DateTime>> current in _cachedTransactionLines)
                            {
                                if (current.Value.Item2 < oldestKeyValuePair.Value.Item2)
                                {
                                    oldestKeyValuePair = current;
                                }
                            }
                            _cachedTransactionLines.Remove(oldestKeyValuePair.Key);
                        }
                        // The indexer is used rather than Add, so storing a file that is already
                        // cached replaces the entry instead of throwing.
                        _cachedTransactionLines[fileName] = new Tuple<List<TransactionLine>, DateTime>(lines, DateTime.UtcNow);
                    }
                    return lines;
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "Transact.OfflineFileManager.GetAllLinesFromFile", string.Format(CultureInfo.InvariantCulture, "Failed to read export file '{0}' with exception: {1}", fileName, ex));
                _errorFiles.Add(fileName);
                return new List<TransactionLine>();
            }
        }

        /// <summary>
        /// Turns one file's lines into transaction summaries. The first summary is seeded from the
        /// first line, so a transaction that began in an earlier file still gets an entry that
        /// starts at this file's first line. Lines between a last line and the next first line are
        /// ignored, since no summary is open.
        /// </summary>
        private List<ExtendedTransactionInformation> GetAllTransactionInformationFromFile(string filename)
        {
            List<ExtendedTransactionInformation> transactionsInformationToReturn = new List<ExtendedTransactionInformation>();
            List<TransactionLine> allLines = GetAllLinesFromFile(filename);

            if (!allLines.Any())
            {
                return transactionsInformationToReturn;
            }

            ExtendedTransactionInformation currentTransactionInformation = new ExtendedTransactionInformation
            {
                CreatedTimestamp = allLines.First().LineTimestamp,
                TransactionId = allLines.First().TransactionId
            };
            foreach (TransactionLine line in allLines)
            {
                if (line.IsFirstLine)
                {
                    currentTransactionInformation = new ExtendedTransactionInformation
                    {
                        CreatedTimestamp = line.LineTimestamp,
                        TransactionId = line.TransactionId
                    };
                }
                // Lines in the middle of a transaction only extend it; a summary is closed and
                // added when its last line is seen.
                if (!line.IsLastLine || currentTransactionInformation == null)
                {
                    continue;
                }

                currentTransactionInformation.EndedTimestamp = line.LineTimestamp;
                transactionsInformationToReturn.Add(currentTransactionInformation);
                currentTransactionInformation = null;
            }

            // A transaction still open at the end of the file ends at the file's last line.
            // FindTransactionInformation later merges it by id with its continuation in the next
            // file.
            if (currentTransactionInformation != null)
            {
                currentTransactionInformation.EndedTimestamp = allLines.Last().LineTimestamp;
                transactionsInformationToReturn.Add(currentTransactionInformation);
            }
            return transactionsInformationToReturn;
        }

        /// <summary>
        /// Posts a closable error notice with a new message id to the Smart Client through its
        /// message command.
        /// </summary>
        private static void ShowErrorMessage(string message)
        {
            SmartClientMessageData errorMessage = new SmartClientMessageData
            {
                MessageId = Guid.NewGuid(),
                MessageType = SmartClientMessageDataType.Error,
                Priority = SmartClientMessageDataPriority.Normal,
                IsClosable = true,
                Message = message
            };
            EnvironmentManager.Instance.PostMessage(new Message("SmartClient.SmartClientMessageCommand", errorMessage));
        }
    }
}
