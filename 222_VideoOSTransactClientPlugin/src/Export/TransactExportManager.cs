/*
 * Exports Transact data for a Smart Client export job. The constructor collects the time intervals
 * of each source from the Transact view items in the export. ExportStarting writes them through a
 * TransactExporter into a subfolder of the destination, and EstimateSizeOfExport runs the same
 * pass in memory to return a byte count. Each interval is read in pages of at most 1000 lines, so
 * progress is reported per source, per interval, and per page. The cancel overrides act on the
 * token source created by the most recent export or estimate call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Client.Export;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Platform.Util;
using VideoOS.Transact.ClientPlugin.DataAccess;
using VideoOS.Transact.ClientPlugin.Resources;

namespace VideoOS.Transact.ClientPlugin.Export
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "CancellationTokenSource does not need to be disposed and in any case it will be SC that takes ownership of ExportManager instances and Dispose() will thus not be called anyways")]
    public class TransactExportManager : ExportManager
    {
        private readonly IMultisourceHistoricDataAccess _multisourceHistoricDataAccess;
        /// <summary>
        /// Intervals requested per source id. Several view items showing the same source share one
        /// entry.
        /// </summary>
        private readonly Dictionary<Guid, List<TimeInterval>> _exportSources = new Dictionary<Guid, List<TimeInterval>>();
        private CancellationTokenSource _cancellationTokenSource;
        private string _exportPath;
        private string _error = string.Empty;
        private ProgressCalculator _progressCalculator;

        public TransactExportManager(ExportParameters exportParameters, IMultisourceHistoricDataAccess multisourceHistoricDataAccess) : base(exportParameters)
        {
            _multisourceHistoricDataAccess = multisourceHistoricDataAccess;

            if (exportParameters != null)
            {
                // Every Transact file goes into a folder named after the product inside the chosen
                // destination.
                _exportPath = Path.Combine(exportParameters.DestinationDirectory, OemResources.TransactProductNamePlain);

                foreach (Item item in exportParameters.ViewItems)
                {
                    // Only view items whose name equals the plain product name are treated as
                    // Transact items.
                    if (item.Name == OemResources.TransactProductNamePlain)
                    {
                        var properties = item.GetViewItemProperties();

                        if (properties.ContainsKey("ViewItemSelectedSource"))
                        {
                            // The property must hold GUID text, since new Guid throws a
                            // FormatException otherwise.
                            var sourceId = new Guid(properties["ViewItemSelectedSource"]);
                            var intervals = item.GetExportIntervals();
                            AddIntervals(sourceId, intervals.ToList());
                        }
                    }
                }
            }

            // Minimize all intervals
            foreach (var key in _exportSources.Keys.ToList()) // NB: need key list as object to be modified during enumeration
            {
                // Each list is replaced by the result of TimeInterval.Minimize before any export
                // runs.
                _exportSources[key] = TimeInterval.Minimize(_exportSources[key]).ToList();
            }

            // One progress task per source, matching the StartTask and EndTask pair that
            // PerformExportAsync runs for each entry.
            _progressCalculator = new ProgressCalculator(_exportSources.Count);
        }

        /// <summary>
        /// The first list for a source is stored as given, and later lists for it are appended. For
        /// example, two view items on one source with 2 and 3 intervals give one list of 5.
        /// </summary>
        private void AddIntervals(Guid sourceId, List<TimeInterval> newIntervals)
        {
            if (_exportSources.ContainsKey(sourceId))
            {
                _exportSources[sourceId].AddRange(newIntervals);
            }
            else
            {
                _exportSources[sourceId] = newIntervals;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to catch all exceptions in order to just pass the info on as an error message")]
        public override void ExportStarting()
        {
            _error = string.Empty;
            // A fresh token source per run, so a cancel from an earlier estimate does not stop
            // this export.
            _cancellationTokenSource = new CancellationTokenSource();

            // The folder is created only when there is something to export.
            if (_exportSources.Count > 0 && !Directory.Exists(_exportPath))
            {
                try
                {
                    Directory.CreateDirectory(_exportPath);
                }
                catch (Exception directoryEx)
                {
                    _error = string.Format(CultureInfo.InvariantCulture, Strings.TransactExportManager_CreateDirectoryFailed,
                        OemResources.TransactProductNameShort);
                    EnvironmentManager.Instance.Log(true, "TransactExportManager.ExportStarting",
                        "Export failed creating directory with exception: " + directoryEx);
                    // Marking progress complete lets the export finish, with the text in
                    // LastErrorMessage explaining that nothing was written.
                    _progressCalculator.Complete();
                    return;
                }
            }

            try
            {
                // Wait blocks until the export ends, and it wraps a failure in an
                // AggregateException, so the catch below logs the inner exception.
                PerformExportAsync(true, _cancellationTokenSource.Token).Wait();
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }

                _error = string.Format(CultureInfo.InvariantCulture, Strings.TransactExportManager_ExportFailed,
                    OemResources.TransactProductNameShort);
                EnvironmentManager.Instance.Log(true, "TransactExportManager.ExportStarting",
                    "Export failed with exception: " + ex);
                _progressCalculator.Complete();
            }
        }

        public override void ExportFailed()
        {
            _cancellationTokenSource.Cancel();
        }

        public override void ExportCancelled()
        {
            _cancellationTokenSource.Cancel();
        }

        public override void ExportComplete()
        {
        }

        public override int Progress => _progressCalculator.CurrentProgress;

        public override string LastErrorMessage => _error;

        /// <summary>
        /// Runs the same export pass with writeToDisk false, so all output goes to memory streams,
        /// and returns the total compressed byte count. Result blocks until that finishes.
        /// </summary>
        public override ulong? EstimateSizeOfExport()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            return PerformExportAsync(false, _cancellationTokenSource.Token).Result;
        }

        public override void EstimationCancelled()
        {
            _cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// True when at least one view item supplied a source.
        /// </summary>
        public override bool ExportPerformed => _exportSources.Count != 0;

        public override bool IncludePluginFilesInExport => true;

        /// <summary>
        /// Walks every source and interval, writing pages through one exporter. It always closes
        /// the exporter, which writes the summary and returns the total size, unless there are no
        /// sources, in which case it returns 0.
        /// </summary>
        private async Task<ulong> PerformExportAsync(bool writeToDisk, CancellationToken cancellationToken)
        {
            if (_exportSources.Count == 0)
            {
                _progressCalculator.Complete();
                return 0;
            }

            // Without a folder path the exporter writes to memory, which is how the size estimate
            // avoids touching disk.
            TransactExporter exporter = writeToDisk ? new TransactExporter(_exportPath) : new TransactExporter();

            foreach (var exportSourceKVP in _exportSources)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break; // Allow CloseExport to properly terminate xml-structure
                }

                // The number of intervals of the source is given as this task's subtask count.
                _progressCalculator.StartTask(exportSourceKVP.Value.Count);

                if (!exportSourceKVP.Value.Any())
                {
                    // Ending the task even when it has no intervals keeps the count of ended tasks
                    // equal to the source count given to the calculator.
                    _progressCalculator.EndTask();
                    continue;
                }

                foreach (var interval in exportSourceKVP.Value)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break; // Allow CloseExport to properly terminate xml-structure
                    }

                    // The interval length in ticks is the size of the subtask. Page progress below
                    // is measured in ticks from the interval start.
                    _progressCalculator.StartSubTask(interval.Duration.Ticks);

                    await ExportIntervalAsync(exporter, interval, exportSourceKVP.Key, cancellationToken).ConfigureAwait(false);

                    _progressCalculator.EndSubTask();
                }

                _progressCalculator.EndTask();
            }

            // CloseExport adds the summary's size to the bytes already written for all pages.
            long totalSize = exporter.CloseExport();
            _progressCalculator.Complete();
            return (ulong)totalSize;
        }

        /// <summary>
        /// Pages through one interval of one source. The first page is fetched by the interval's
        /// start time and each later page by the id of the last line written, with at most 1000
        /// lines per request.
        /// </summary>
        private async Task ExportIntervalAsync(TransactExporter transactExporter, TimeInterval interval, Guid sourceId, CancellationToken cancellationToken)
        {
            int currentIndex = 0;
            // A value of -1 means no page has been written yet, so the first request goes by time.
            long previousLastId = -1;

            while (!cancellationToken.IsCancellationRequested)
            {
                IEnumerable<TransactionLine> allLines;

                if (previousLastId == -1)
                {
                    // The first request asks for 0 lines before and up to 1000 after the interval
                    // start in UTC.
                    allLines = await _multisourceHistoricDataAccess.GetLinesForSourceByTimeAsync(sourceId,
                        interval.StartTime.ToUniversalTime(), 0, 1000, cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    // Later requests anchor on the last written line. Any copy of that line in the
                    // reply is removed by the filter below, so it is not written twice.
                    allLines = await _multisourceHistoricDataAccess.GetLinesForSourceByLineIdAsync(sourceId, 
                        previousLastId, 0, 1000, cancellationToken).ConfigureAwait(false);
                }

                // Keeps lines other than the anchor whose timestamp is at or before the interval
                // end in UTC.
                var filteredLines = allLines.Where(l => l.LineId != previousLastId && l.LineTimestamp <= interval.EndTime.ToUniversalTime());
                transactExporter.WriteTransactionLines(sourceId, filteredLines);

                // Example: a by-id page of 1000 that includes the anchor has 999 other lines. If
                // all 999 fall before the interval end, both counts are 999 and paging continues.
                // If 40 lie past the end, 959 is less than 999 and paging stops.
                var filteredLinesCount = filteredLines.Count();

                // A page with fewer than 1000 returned lines, or one with lines past the interval
                // end, means the source or the interval is used up. A full page of 1000 starts
                // another request.
                if (allLines.Count() < 1000 || filteredLinesCount < allLines.Count(l => l.LineId != previousLastId))
                {
                    break;
                }

                // The next page starts from the last line written in this one.
                previousLastId = filteredLines.Last().LineId;
                currentIndex += 1000;
                // Example: for an interval of 10:00 to 11:00 whose last written line is at 10:15,
                // the value passed is 15 minutes in ticks out of the 60-minute subtask.
                _progressCalculator.ProgressSubTask((filteredLines.Last().LineTimestamp - interval.StartTime.ToUniversalTime()).Ticks);
            }
        }
    }
}
