using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using VideoOS.Platform;

namespace VideoOS.DrarivelComponents.Report
{
    /// <summary>
    /// Creates a report: the derived manager gives the report's estimated size, footer and
    /// elements; CreateReport asks the user for the file and options, then writes the report as a
    /// PDF file in the chosen folder.
    /// </summary>
    public abstract class ReportManager
    {
        /// <summary>
        /// The folder that the report is written to; the dialog starts with it.
        /// </summary>
        public string ReportPath { get; set; }

        /// <summary>
        /// The report's file name without the extension; the dialog starts with it.
        /// </summary>
        public string ReportFileName { get; set; }

        public Window OwnerWindow { get; set; }

        public virtual GetEstimatedReportSizeResult GetEstimatedReportSize(CancellationToken cancellationToken)
        {
            return GetEstimatedReportSizeResult.UnknownReportSizeResult;
        }

        public virtual void ReportCreationStarted(ReportCreateDialogValues reportCreateDialogValues)
        {
        }

        public virtual GetReportFooterResult GetReportFooter(ReportCreateDialogValues reportCreateDialogValues, CancellationToken cancellationToken)
        {
            return new GetReportFooterResult();
        }

        public abstract GetReportElementsResult GetReportElements(ReportCreateDialogValues reportCreateDialogValues, ReportTaskProgress reportTaskProgress,
            CancellationToken cancellationToken);

        /// <summary>
        /// Shows the create dialog and, when the user creates the report, writes it in the
        /// background and tells the user where it is, or why it is incomplete or missing.
        /// </summary>
        public void CreateReport(ReportDefinition reportDefinition, ReportCreateDialogDefinition reportCreateDialogDefinition)
        {
            var estimatedSize = GetEstimatedReportSize(CancellationToken.None);
            var dialog = new ReportCreateDialog(reportCreateDialogDefinition, ReportFileName, ReportPath, estimatedSize) { Owner = OwnerWindow };
            if (dialog.ShowDialog() != true)
                return;

            ReportCreateDialogValues values = dialog.Values;
            ReportFileName = values.FileName;
            ReportPath = values.Path;
            ReportCreationStarted(values);

            Dispatcher dispatcher = dialog.Dispatcher;
            Task.Run(() =>
            {
                string message;
                try
                {
                    GetReportElementsResult result;
                    string file = WriteReport(reportDefinition, values, new ReportTaskProgress(), CancellationToken.None, out result);
                    message = string.Join(Environment.NewLine, new[] { file }.Concat(result.ErrorMessages ?? Enumerable.Empty<string>()).Where(x => x != null));
                }
                catch (Exception exception)
                {
                    EnvironmentManager.Instance.Log(true, "VideoOS.DrarivelComponents.Report.ReportManager", "Failed to create the report: " + exception);
                    message = exception.Message;
                }
                dispatcher.BeginInvoke(new Action(() => MessageBox.Show(message, reportCreateDialogDefinition.Title)));
            });
        }

        /// <summary>
        /// Writes the report that the derived manager gives as ReportPath\ReportFileName.pdf and
        /// returns that file; a failed report writes no file and returns null.
        /// </summary>
        public string WriteReport(ReportDefinition reportDefinition, ReportCreateDialogValues reportCreateDialogValues, ReportTaskProgress reportTaskProgress,
            CancellationToken cancellationToken, out GetReportElementsResult result)
        {
            result = GetReportElements(reportCreateDialogValues, reportTaskProgress, cancellationToken);
            if (result.Status == GetReportElementsStatus.Failed || cancellationToken.IsCancellationRequested)
                return null;

            ReportFooter footer = GetReportFooter(reportCreateDialogValues, cancellationToken)?.Footer;
            Directory.CreateDirectory(ReportPath);
            string file = Path.Combine(ReportPath, ReportFileName + ".pdf");
            new PdfReportWriter(reportDefinition).Write(result.ReportElements, footer, file);
            return file;
        }
    }
}
