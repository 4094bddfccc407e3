/*
 * Exports the records of the currently selected log tab to a CSV file through a caller-supplied
 * StreamWriter, while reporting progress through bindable properties. The constructor checks its
 * three dependencies. StartExportAsync records an audit entry, opens a query session on a new log
 * reader and writes a preamble: the date range, one line for each non-empty filter selection, then
 * a blank line. It then writes a column header row and fetches records page by page, using the
 * running count as the offset. The loop stops once the reader's total is reached or once
 * StopExport has set the shared stop flag, which the loop checks before each page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.Readers;
using VideoOS.LogViewer.AuditLog;
using VideoOS.LogViewer.Resources;
using VideoOS.LogViewer.UI.Models;
using VideoOS.LogViewer.UI.ViewModels;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.LogViewer.Export
{
    /// <summary>
    /// Handler for exporting log records to a CSV file.
    /// </summary>
    internal class CSVExportHandler : ViewModelBase, IExportHandler
    {
        /// <summary>
        /// Injected through the constructor and never null once construction succeeds; the tab is
        /// the only source of log type, time range, filters and language for the export.
        /// </summary>
        private readonly ITab _selectedTab;
        private readonly ILog _logger;
        private readonly IAuditLogger _auditLogger;

        /// <summary>
        /// Header row for system log exports; its order must match the seven placeholders in the
        /// system log format string further down.
        /// </summary>
        private static readonly IEnumerable<string> SystemLogColumns =
            new[]
            {
                Strings.LogLevelColumn,
                Strings.LocalTimeColumn,
                Strings.MessageTextColumn,
                Strings.CategoryColumn,
                Strings.SourceTypeColumn,
                Strings.SourceNameColumn,
                Strings.EventTypeColumn
            };

        /// <summary>
        /// Header row for audit log exports, in the same order as the eight fields written for each
        /// audit record, with the message field wrapped in quotes.
        /// </summary>
        private static readonly IEnumerable<string> AuditLogColumns = new[]
        {
            Strings.LocalTimeColumn,
            Strings.MessageTextColumn,
            Strings.PermissionTypeColumn,
            Strings.CategoryColumn,
            Strings.SourceTypeColumn,
            Strings.SourceNameColumn,
            Strings.UserColumn,
            Strings.UserLocationColumn
        };

        /// <summary>
        /// Header row for rule-triggered log exports, matching the six placeholders of the rule log
        /// format string.
        /// </summary>
        private static readonly IEnumerable<string> RuleTriggeredLogColumns = new[]
        {
            Strings.LocalTimeColumn,
            Strings.MessageTextColumn,
            Strings.SourceNameColumn,
            Strings.EventTypeColumn,
            Strings.RuleNameColumn,
            Strings.ServiceNameColumn
        };

        /// <summary>
        /// Backing fields for the bindable properties; each setter below goes through SetProperty,
        /// so UI bindings see the changes.
        /// </summary>
        private bool _isExportStarted;
        private bool _isExportCompleted;
        private int _exportProgress;
        private string _exportErrorMessage;
        /// <summary>
        /// Set only by StopExport and read by the fetch loops, so a stop request takes effect
        /// before the next page is fetched, not in the middle of writing a page.
        /// </summary>
        private bool _stopExporting;

        /// <summary>
        /// Extension the caller can use when choosing or naming the output file.
        /// </summary>
        public string FileExtension => ".csv";

        #region Properties

        /// <summary>
        /// Becomes true as soon as StartExportAsync begins, before any reading or writing.
        /// </summary>
        public bool IsExportStarted
        {
            get => _isExportStarted;
            private set => SetProperty(ref _isExportStarted, value, nameof(IsExportStarted));
        }

        public bool IsExportCompleted
        {
            get => _isExportCompleted;
            private set => SetProperty(ref _isExportCompleted, value, nameof(IsExportCompleted));
        }

        /// <summary>
        /// Percentage from 0 to 100, recalculated after each fetched page by UpdateExportProgress.
        /// </summary>
        public int ExportProgress
        {
            get => _exportProgress;
            private set => SetProperty(ref _exportProgress, value, nameof(ExportProgress));
        }

        /// <summary>
        /// Holds a localized message only when the export ends on a communication or I/O error;
        /// otherwise it stays null.
        /// </summary>
        public string ExportErrorMessage
        {
            get => _exportErrorMessage;
            private set => SetProperty(ref _exportErrorMessage, value, nameof(ExportErrorMessage));
        }

        #endregion Properties

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="selectedTab">Selected tab</param>
        /// <param name="logger">Logger</param>
        /// <param name="auditLogger">Audit logger.</param>
        public CSVExportHandler(ITab selectedTab, ILog logger, IAuditLogger auditLogger)
        {
            // All three dependencies are needed by StartExportAsync, so a missing one fails here
            // instead of partway through an export.
            if (selectedTab == null) throw new ArgumentNullException(nameof(selectedTab));
            if (logger == null) throw new ArgumentNullException(nameof(logger));
            if (auditLogger == null) throw new ArgumentNullException(nameof(auditLogger));

            _selectedTab = selectedTab;
            _logger = logger;
            _auditLogger = auditLogger;

            // Resets the progress state through the property setters, so listeners receive change
            // notifications for the initial values.
            IsExportStarted = false;
            IsExportCompleted = false;
            ExportProgress = 0;
        }

        /// <summary>
        /// Start the export.
        /// </summary>
        /// <param name="exportWriter">Stream writer for writing to export file.</param>
        public async Task StartExportAsync(StreamWriter exportWriter)
        {
            // Export only supports the current selected tab.
            IsExportStarted = true;

            // The selected tab must also implement IExportLoglines. Otherwise this cast throws
            // before the try block, so the exception reaches the caller and ExportErrorMessage is
            // not set.
            var logTab = (IExportLoglines)_selectedTab;
            // allLogs is true when the tab has no filters, either null or an empty list. The same
            // expression is repeated for the cancel and completion audit entries so that all three
            // describe the export the same way.
            await _auditLogger.LogExportStarted(logTab.LogType, logTab.FromTime, logTab.ToTime,
                allLogs: logTab.Filters == null || logTab.Filters.Count == 0);
            
            try
            {
                // Each export gets its own reader and query session, so paging state is not shared
                // with the reader behind the tab's on-screen view.
                var exportLogReader = LogReaderFactory.Create(_logger);

                // An empty filter list is sent as null rather than as an empty array, which
                // matches the allLogs flag sent to the audit logger.
                await exportLogReader.StartQuerySessionAsync(
                    new QueryFilters
                    {
                        LogType = logTab.LogType,
                        FromTime = logTab.FromTime,
                        ToTime = logTab.ToTime,
                        Filters = logTab.Filters == null || logTab.Filters.Count == 0
                                    ? null : logTab.Filters.ToArray()
                    },
                    logTab.Language);

                // Taken once after the session starts and used as the fixed target for the fetch
                // loop and the progress percentage.
                var totalLoglinesCount = exportLogReader.TotalLoglinesCount;
                // Counts the records received so far. It also serves as the offset for the next
                // fetch, so page 2 starts where page 1 ended.
                var numberOfExportedLoglines = 0;

                // Write to file a line for export date range.
                await exportWriter.WriteLineAsync(string.Format(CultureInfo.CurrentUICulture, Strings.DateRangeExportFormat,
                    string.Format(CultureInfo.CurrentCulture, Strings.FromTimeExportFormat, logTab.FromTime.ToLocalTime()),
                    string.Format(CultureInfo.CurrentCulture, Strings.ToTimeExportFormat, logTab.ToTime.ToLocalTime())));

                // Write to file the filter information.
                if (_selectedTab is SystemLogTabViewModel systemLogTabViewModel)
                {
                    // Log level filter
                    var selectedLogLevels = systemLogTabViewModel.LogLevelFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);
                    // Each filter line is written only when at least one item is selected, giving
                    // one line per filter shaped like "Title:,A,B": the title in the first cell
                    // and each selected display value in a cell after it.
                    if (selectedLogLevels != null && selectedLogLevels.Any())
                    {
                        // The null-conditional on FilterItems leaves the selection null when a
                        // filter view model has no item list, and the null check above skips that
                        // filter.
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.LogLevelFilterTitle,
                            string.Join(",", selectedLogLevels.Select(c => c.DisplayValue))));
                    }

                    // Category filter
                    var selectedCategories = systemLogTabViewModel.CategoryFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);

                    if (selectedCategories != null && selectedCategories.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.CategoryFilterTitle,
                            string.Join(",", selectedCategories.Select(c => c.DisplayValue))));
                    }

                    // Source Type
                    var selectedSourceTypes = systemLogTabViewModel.SourceTypeFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);
                    if (selectedSourceTypes != null && selectedSourceTypes.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.SourceTypeFilterTitle,
                            string.Join(",", selectedSourceTypes.Select(c => c.DisplayValue))));
                    }

                    // Source Name
                    var selectedSourceNames = systemLogTabViewModel.SourceNameFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);
                    if (selectedSourceNames != null && selectedSourceNames.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.SourceNameFilterTitle,
                            string.Join(",", selectedSourceNames.Select(c => c.DisplayValue))));
                    }

                    // Event Type
                    var selectedEventTypes = systemLogTabViewModel.EventTypeFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);
                    if (selectedEventTypes != null && selectedEventTypes.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.EventTypeFilterTitle,
                            string.Join(",", selectedEventTypes.Select(c => c.DisplayValue))));
                    }
                }

                // Audit tabs report a different set of filters: category, permission type, source
                // type, source name, user and user location.
                if (_selectedTab is AuditLogTabViewModel auditLogTabViewModel)
                {
                    // Category filter
                    var selectedCategories = auditLogTabViewModel.CategoryFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);

                    if (selectedCategories != null && selectedCategories.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.CategoryFilterTitle,
                            string.Join(",", selectedCategories.Select(c => c.DisplayValue))));
                    }

                    // Permission Type
                    var selectedPermissionTypes = auditLogTabViewModel.PermissionTypeFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);

                    if (selectedPermissionTypes != null && selectedPermissionTypes.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.PermissionTypeFilterTitle,
                            string.Join(",", selectedPermissionTypes.Select(c => c.DisplayValue))));
                    }

                    // Source Type
                    var selectedSourceTypes = auditLogTabViewModel.SourceTypeFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);
                    if (selectedSourceTypes != null && selectedSourceTypes.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.SourceTypeFilterTitle,
                            string.Join(",", selectedSourceTypes.Select(c => c.DisplayValue))));
                    }

                    // Source Name
                    var selectedSourceNames = auditLogTabViewModel.SourceNameFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);
                    if (selectedSourceNames != null && selectedSourceNames.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.SourceNameFilterTitle,
                            string.Join(",", selectedSourceNames.Select(c => c.DisplayValue))));
                    }

                    // User
                    var selectedUsers = auditLogTabViewModel.UserFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);
                    if (selectedUsers != null && selectedUsers.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.UserFilterTitle,
                            string.Join(",", selectedUsers.Select(c => c.DisplayValue))));
                    }

                    // User Location
                    var selectedUserLocations = auditLogTabViewModel.UserLocationFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);
                    if (selectedUserLocations != null && selectedUserLocations.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.UserLocationFilterTitle,
                            string.Join(",", selectedUserLocations.Select(c => c.DisplayValue))));
                    }
                }

                // Rule tabs report source name, event type, rule name and service name selections.
                if (_selectedTab is RuleLogTabViewModel ruleLogTabViewModel)
                {
                    // Source Name
                    var selectedSourceNames = ruleLogTabViewModel.SourceNameFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);
                    if (selectedSourceNames != null && selectedSourceNames.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.SourceNameFilterTitle,
                            string.Join(",", selectedSourceNames.Select(c => c.DisplayValue))));
                    }

                    // Event Type
                    var selectedEventTypes = ruleLogTabViewModel.EventTypeFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);
                    if (selectedEventTypes != null && selectedEventTypes.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.EventTypeFilterTitle,
                            string.Join(",", selectedEventTypes.Select(c => c.DisplayValue))));
                    }

                    // Rule Name
                    var selectedRuleNames = ruleLogTabViewModel.RuleNameFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);
                    if (selectedRuleNames != null && selectedRuleNames.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.RuleNameFilterTitle,
                            string.Join(",", selectedRuleNames.Select(c => c.DisplayValue))));
                    }

                    // Service Name
                    var selectedServiceNames = ruleLogTabViewModel.ServiceNameFilterViewModel.FilterItems?
                        .Where(f => f.IsSelected);
                    if (selectedServiceNames != null && selectedServiceNames.Any())
                    {
                        await exportWriter.WriteLineAsync(string.Format("{0}:,{1}", Strings.ServiceNameFilterTitle,
                            string.Join(",", selectedServiceNames.Select(c => c.DisplayValue))));
                    }
                }

                // Add an empty line before exporting the loglines
                await exportWriter.WriteLineAsync();
                
                // Write to file for system log.
                if (logTab.LogType == LogType.System)
                {
                    // The column header follows the blank line, so the record table starts after
                    // the preamble.
                    await exportWriter.WriteLineAsync(string.Join(",", SystemLogColumns));

                    // Ends when the running count reaches the total or when a stop is requested.
                    // With a total of 0 the body never runs, and the file ends after the header
                    // row.
                    while (!_stopExporting && numberOfExportedLoglines < totalLoglinesCount)
                    {
                        // Passes the running count as the offset. The reader decides the page
                        // size, and the count grows by however many records come back.
                        var loglines = await exportLogReader.FetchSystemLoglinesAsync(numberOfExportedLoglines);
                        // The page is enumerated once here and again in the foreach below.
                        numberOfExportedLoglines += loglines.Count();

                        // Progress is updated before the page's records are written, so the
                        // percentage covers the records fetched, not only those already on disk.
                        UpdateExportProgress(numberOfExportedLoglines, totalLoglinesCount);

                        foreach (var systemlogline in loglines)
                        {
                            // Timestamps are converted from UTC to local time and formatted with
                            // the current culture, since no format provider is passed. Field
                            // values are written without quoting.
                            await exportWriter.WriteLineAsync(string.Format("{0},{1},{2},{3},{4},{5},{6}", systemlogline.LogLevel,
                                systemlogline.ClientTimestampUtc.ToLocalTime(), systemlogline.MessageText, systemlogline.Category,
                                systemlogline.SourceType, systemlogline.SourceName, systemlogline.EventType));
                        }
                    }
                }

                // Write to file for audit log.
                else if (logTab.LogType == LogType.Audit)
                {
                    await exportWriter.WriteLineAsync(string.Join(",", AuditLogColumns));
                    
                    while (!_stopExporting && numberOfExportedLoglines < totalLoglinesCount)
                    {
                        var loglines = await exportLogReader.FetchAuditLoglinesAsync(numberOfExportedLoglines);
                        numberOfExportedLoglines += loglines.Count();

                        UpdateExportProgress(numberOfExportedLoglines, totalLoglinesCount);

                        foreach (var auditlogline in loglines)
                        {
                            // The {2} and {3} placeholders put a literal quote before and after
                            // the message text, so a comma inside an audit message stays within
                            // one CSV field. The other fields are not quoted.
                            await exportWriter.WriteLineAsync(string.Format("{0},{1}{2}{3},{4},{5},{6},{7},{8},{9}",
                                auditlogline.ClientTimestampUtc.ToLocalTime(), "\"", auditlogline.MessageText, "\"", auditlogline.PermissionType,
                                auditlogline.Category, auditlogline.SourceType, auditlogline.SourceName, auditlogline.User, auditlogline.UserLocation));
                        }
                    }
                }

                // Write to file for rule triggered log.
                else if (logTab.LogType == LogType.Rule)
                {
                    await exportWriter.WriteLineAsync(string.Join(",", RuleTriggeredLogColumns));

                    while (!_stopExporting && numberOfExportedLoglines < totalLoglinesCount)
                    {
                        var loglines = await exportLogReader.FetchRuleLoglinesAsync(numberOfExportedLoglines);
                        numberOfExportedLoglines += loglines.Count();

                        UpdateExportProgress(numberOfExportedLoglines, totalLoglinesCount);

                        foreach (var ruleLogline in loglines)
                        {
                            // Same layout as the rule-triggered header row: local time, message,
                            // source name, event type, rule name and service name.
                            await exportWriter.WriteLineAsync(string.Format("{0},{1},{2},{3},{4},{5}",
                                ruleLogline.ClientTimestampUtc.ToLocalTime(), ruleLogline.MessageText, 
                                ruleLogline.SourceName, 
                                ruleLogline.EventType, ruleLogline.RuleName, ruleLogline.ServiceName));
                        }
                    }
                }

                // A stop request can arrive after the last page was fetched. In that case the file
                // is complete but the export is still logged as canceled.
                if (_stopExporting)
                {
                    await _auditLogger.LogExportCanceled(logTab.LogType, logTab.FromTime, logTab.ToTime,
                        allLogs: logTab.Filters == null || logTab.Filters.Count == 0);
                    // Returning here skips the flush and the IsExportCompleted assignment at the
                    // end of the method.
                    return;
                }
                else
                {
                    // Force to flush any buffered data to stream
                    await exportWriter.FlushAsync();
                    // The completion audit entry is written only after the flush, so any buffered
                    // data write has already succeeded or thrown at that point.
                    await _auditLogger.LogExportCompleted(logTab.LogType, logTab.FromTime, logTab.ToTime,
                        allLogs: logTab.Filters == null || logTab.Filters.Count == 0);
                }
            }            
            catch (CommunicationServiceException ex)
            {
                // Communication failures while opening the session or fetching pages are logged
                // with the full exception, and the user gets a localized lost-connection message.
                ExportErrorMessage = Strings.ExportWindow_LostConnectionToTheLogServerErrorMessage;
                _logger.LogError(string.Format(CultureInfo.InvariantCulture, "Failed to do export. Error: {0}", ex));
            }            
            catch (IOException ex)
            {
                // Every IOException from writing or flushing gets the disk-space message, whatever
                // the actual cause was.
                ExportErrorMessage = Strings.ExportWindow_NotEnoughSpaceOnTheDiskErrorMessage;
                _logger.LogError(string.Format(CultureInfo.InvariantCulture, "Failed to do export. Error: {0}", ex));
            }

            // Reached after a normal completion or after one of the two caught errors. Other
            // exception types propagate before this line.
            IsExportCompleted = true;
        }

        /// <summary>
        /// Stop the ongoing export.
        /// </summary>
        public void StopExport()
        {
            // Only sets the flag; the running StartExportAsync checks it before fetching the next
            // page and then logs the cancellation.
            _stopExporting = true;
        }

        #region Private methods

        /// <summary>
        /// Called only from inside the fetch loops, where the loop condition ensures the total is
        /// at least 1, so the division never divides by zero.
        /// </summary>
        private void UpdateExportProgress(int numberOfExportedLines, int numberOfTotalLines)
        {
            // Multiplying by 100.0 first makes the division floating point before truncation, for
            // example 1 of 3 gives 33.33 and then 33, and 250 of 1000 gives 25.
            ExportProgress = (int)(numberOfExportedLines * 100.0 / numberOfTotalLines);
        }
        #endregion
    }
}
