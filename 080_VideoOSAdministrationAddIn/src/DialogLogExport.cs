/*
 * Exports the log entries matched by a caller-supplied LogQuery to a tab-separated UTF-16 text
 * file. On load it lists the query's filters and defaults the time range to the last month. OK
 * fixes up the file name and sets the query's end date and paging. It then fetches pages of
 * entries from the server, newest first by assumption, and writes one header row and one line per
 * entry. Paging stops at the first entry older than the chosen start time or at a short page.
 * GetColumnHeaders and GetLogEntryLine must keep the same field order for each log type.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    public partial class DialogLogExport : HelpForm
    {
        /// <summary>
        /// Page size for every server query; the paging loop also treats a result shorter than this
        /// as the last page.
        /// </summary>
        readonly int _bufferSize = 500;
        /// <summary>
        /// The query passed in: its filters fill the summary box, and OnOK overwrites its end date,
        /// format, page and page size before exporting.
        /// </summary>
        LogQuery _logQuery;

        public DialogLogExport(LogQuery logQuery)
        {
            _logQuery = logQuery;
            InitializeComponent();
        }

        private void DialogLogExport_Load(object sender, EventArgs e)
        {
            // Each filter becomes one "name: value" line; the name is looked up in AddInResources
            // under the LogFilterEntry type name followed by the entry value, and a missing key
            // formats as an empty name.
            foreach (LogFilter lf in _logQuery.LogFilters)
            {
                string filterName = Properties.AddInResources.ResourceManager.GetString(String.Format(CultureInfo.CurrentCulture, "{0}{1}", typeof(LogFilterEntry).Name, lf.LogFilterEntry));
                string filterValue = lf.CultureValue;
                txtFilter.Text = txtFilter.Text + String.Format(CultureInfo.CurrentCulture, "{0}: {1}{2}", filterName, filterValue, Environment.NewLine);
            }

            // Only dtEnd is sent to the server; dtStart is applied on the client while writing, by
            // stopping at the first older entry.
            DateTime now = DateTime.Now;
            dtStart.Value = now.AddMonths(-1);
            dtEnd.Value = now;
        }

        private void OnBrowse(object sender, EventArgs e)
        {
            saveFileDialog.Filter = Properties.LogResources.LogExportSaveFilter;
            // Browsing starts in the user's documents folder, the same folder OnOK uses for
            // relative names.
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtFilename.Text = saveFileDialog.FileName;
            }
        }

        /// <summary>
        /// Topic key for this dialog, overriding the HelpForm member of the same name.
        /// </summary>
        protected override string GetHelpTopic()
        {
            return "Log_ExportDialog";
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// cmdOK has no DialogResult and this handler sets none, so the dialog stays open after
        /// both success and failure; only Cancel closes it.
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            string filename = txtFilename.Text.Trim();
            // An empty or all-whitespace name stops here with a warning and focus back on the box;
            // no query is made.
            if (filename.Length == 0)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.LogResources.MsgBoxDialogLogExportMissingFileName, this);
                txtFilename.Focus();
                return;
            }
            // For example "export" becomes export.txt in the documents folder, while a rooted name
            // with an extension, such as C:\logs\a.csv, is kept as typed.
            if (!Path.IsPathRooted(filename))
            {
                filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), filename);
            }
            if (!Path.HasExtension(filename))
            {
                filename = Path.ChangeExtension(filename, ".txt");
            }

            // Configure LogQuery
            _logQuery.EndDate = (DateTime)dtEnd.Value;
            // Page is reset to 1 because the loop below increments it on this same object, so a
            // second export from the same dialog would otherwise start from a later page.
            _logQuery.QueryFormat = LogQueryFormat.DateEnd;
            _logQuery.Page = 1;
            _logQuery.PageSize = _bufferSize;

            // Do the export
            try
            {
                using (new WaitCursor())
                {
                    // Headers and localized event type names follow the query's language rather
                    // than the UI culture; log ids always use the invariant culture.
                    CultureInfo locale = new CultureInfo(_logQuery.LanguageName);
                    LogQueryResult logQueryResult = VideoOS.Administration.Client.StaticApp.App.ServerLogging.QueryLog(_logQuery);
                    // false overwrites any existing file; Encoding.Unicode writes UTF-16
                    // little-endian with a byte-order mark.
                    using (StreamWriter streamWriter = new StreamWriter(filename, false, Encoding.Unicode))
                    {
                        // Column header based on LogType
                        string columnHeaders = GetColumnHeaders(_logQuery.LogType, locale);
                        streamWriter.Write(columnHeaders);
                        // Set once an entry older than the start time is seen; that entry and
                        // everything after it are dropped, which treats entries as arriving newest
                        // first.
                        bool startTimeReached = false;
                        DateTime startTime = (DateTime)dtStart.Value;
                        foreach (LogEntry logEntry in logQueryResult.LogEntries)
                        {
                            if (logEntry.TimeStampLocal < startTime)
                            {
                                startTimeReached = true;
                                break;
                            }
                            streamWriter.WriteLine(GetLogEntryLine(logEntry, _logQuery.LogType, locale));
                        }

                        // Another page is fetched only while no older entry has been seen and the
                        // last page was full. With 1,200 matching entries pages return 500, 500
                        // and 200, and the 200 ends the loop. With exactly 1,000, a third query is
                        // still made and ends the loop once it returns fewer than 500.
                        while (!startTimeReached && logQueryResult.LogEntries.Length == _bufferSize)
                        {
                            _logQuery.Page += 1;
                            logQueryResult = VideoOS.Administration.Client.StaticApp.App.ServerLogging.QueryLog(_logQuery);
                            foreach (LogEntry logEntry in logQueryResult.LogEntries)
                            {
                                if (logEntry.TimeStampLocal < startTime)
                                {
                                    startTimeReached = true;
                                    break;
                                }
                                streamWriter.WriteLine(GetLogEntryLine(logEntry, _logQuery.LogType, locale));
                            }
                        }
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                }
                // Reached only if every page was written without an exception; any failure, such
                // as a bad path, denied access or a query error, shows an error wrapping the
                // original exception, and the file may be left partly written.
                Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName, Properties.LogResources.MsgBoxDialogLogExportCompleted, this);
            }
            catch (Exception ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, new Exception(Properties.LogResources.MsgBoxDialogLogExportFailed, ex), this);
            }
        }

        /// <summary>
        /// Builds one tab-separated line whose field order matches GetColumnHeaders for the same
        /// log type. An entry that is not the subclass expected for the type, or a log type not
        /// listed, yields an empty string, which the caller writes as a blank line. Timestamps use
        /// the "s" pattern yyyy-MM-ddTHH:mm:ss, which is the same in every culture.
        /// </summary>
        static string GetLogEntryLine(LogEntry logEntry, LogType logType, CultureInfo culture)
        {
            StringBuilder stringBuilder = new StringBuilder();
            switch (logType)
            {
                case LogType.SystemLog:
                    LogEntrySystem logEntrySystem = logEntry as LogEntrySystem;
                    if (logEntrySystem != null)
                    {
                        stringBuilder.Append(logEntrySystem.LogLevelValue).Append("\t");
                        stringBuilder.Append(logEntrySystem.TimeStampUtc.ToString("s", culture)).Append("\t");
                        stringBuilder.Append(logEntrySystem.TimeStampLocal.ToString("s", culture)).Append("\t");
                        stringBuilder.Append(logEntrySystem.Description).Append("\t");
                        stringBuilder.Append(logEntrySystem.LogId.ToString(CultureInfo.InvariantCulture)).Append("\t");
                        stringBuilder.Append(logEntrySystem.SourceTypeValue).Append("\t");
                        stringBuilder.Append(logEntrySystem.SourceName).Append("\t");
                        // Event type is the last system field, so it has no trailing tab.
                        stringBuilder.Append(UserControlLogHelper.GetLocalizedEventTypeName(logEntrySystem.EventTypeId, logEntrySystem.EventType, culture));
                    }
                    break;

                case LogType.AuditLog:
                    LogEntryAudit logEntryAudit = logEntry as LogEntryAudit;
                    if (logEntryAudit != null)
                    {
                        // Audit lines have 12 fields; AccessGrantedValue sits under the Permission
                        // header and Location under the user location header.
                        stringBuilder.Append(logEntryAudit.LogLevelValue).Append("\t");
                        stringBuilder.Append(logEntryAudit.TimeStampUtc.ToString("s", culture)).Append("\t");
                        stringBuilder.Append(logEntryAudit.TimeStampLocal.ToString("s", culture)).Append("\t");
                        stringBuilder.Append(logEntryAudit.Description).Append("\t");
                        stringBuilder.Append(logEntryAudit.AuditTypeValue).Append("\t");
                        stringBuilder.Append(logEntryAudit.AccessGrantedValue).Append("\t");
                        stringBuilder.Append(logEntryAudit.LogId.ToString(CultureInfo.InvariantCulture)).Append("\t");
                        stringBuilder.Append(logEntryAudit.UserCredentials).Append("\t");
                        stringBuilder.Append(logEntryAudit.Location).Append("\t");
                        stringBuilder.Append(logEntryAudit.ResourceTypeValue).Append("\t");
                        stringBuilder.Append(logEntryAudit.ResourceName).Append("\t");
                        stringBuilder.Append(logEntryAudit.ResourceLocation);
                    }
                    break;

                case LogType.RuleLog:
                    LogEntryRule logEntryRule = logEntry as LogEntryRule;
                    if (logEntryRule != null)
                    {
                        // Unlike system lines, rule lines put LogId fourth and Description last.
                        stringBuilder.Append(logEntryRule.LogLevelValue).Append("\t");
                        stringBuilder.Append(logEntryRule.TimeStampUtc.ToString("s", culture)).Append("\t");
                        stringBuilder.Append(logEntryRule.TimeStampLocal.ToString("s", culture)).Append("\t");
                        stringBuilder.Append(logEntryRule.LogId.ToString(CultureInfo.InvariantCulture)).Append("\t");
                        stringBuilder.Append(logEntryRule.ServiceName).Append("\t");
                        stringBuilder.Append(logEntryRule.RuleName).Append("\t");
                        stringBuilder.Append(logEntryRule.SourceTypeValue).Append("\t");
                        stringBuilder.Append(logEntryRule.SourceName).Append("\t");
                        stringBuilder.Append(UserControlLogHelper.GetLocalizedEventTypeName(logEntryRule.EventTypeId, logEntryRule.EventType, culture)).Append("\t");
                        stringBuilder.Append(logEntryRule.GeneratorTypeValue).Append("\t");
                        stringBuilder.Append(logEntryRule.GeneratorName).Append("\t");
                        stringBuilder.Append(logEntryRule.Description);
                    }
                    break;
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Header captions come from the Forms resources in the query's culture, joined by tabs and
        /// ending in a newline because the caller writes them with Write, not WriteLine. A missing
        /// resource leaves that caption empty, and an unlisted log type gives only a newline.
        /// </summary>
        static string GetColumnHeaders(LogType logType, CultureInfo culture)
        {
            switch (logType)
            {
                case LogType.SystemLog:
                    return Properties.Forms.ResourceManager.GetString("SystemLogLogLevelHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("SystemLogTimeStampUTCHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("SystemLogTimeStampHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("SystemLogDescriptionHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("SystemLogLogIdHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("SystemLogSourceTypeHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("SystemLogSourceNameHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("SystemLogEventTypeHeaderCaption", culture) + Environment.NewLine;
                case LogType.AuditLog:
                    return Properties.Forms.ResourceManager.GetString("AuditLogLogLevelHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("AuditLogTimeStampUTCHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("AuditLogTimeStampHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("AuditLogDescriptionHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("AuditLogAuditTypeHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("AuditLogPermissionHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("AuditLogLogIDHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("AuditLogUserHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("AuditLogUserLocationHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("AuditLogResourceTypeHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("AuditLogResourceNameHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("AuditLogResourceLocationHeaderCaption", culture) + Environment.NewLine;
                case LogType.RuleLog:
                    return Properties.Forms.ResourceManager.GetString("RuleLogLogLevelHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("RuleLogTimeStampUTCHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("RuleLogTimeStampHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("RuleLogLogIdHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("RuleLogServiceNameHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("RuleLogRuleNameHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("RuleLogSourceTypeHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("RuleLogSourceNameHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("RuleLogEventTypeHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("RuleLogGeneratorTypeHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("RuleLogGeneratorNameHeaderCaption", culture) + "\t" +
                            Properties.Forms.ResourceManager.GetString("RuleLogDescriptionHeaderCaption", culture) + Environment.NewLine;
                default:
                    return Environment.NewLine;
            }
        }
    }
}
