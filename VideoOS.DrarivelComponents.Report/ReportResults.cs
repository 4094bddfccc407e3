using System;
using System.Collections.Generic;

namespace VideoOS.DrarivelComponents.Report
{
    /// <summary>
    /// The estimated size of a report, in the report's own unit (events, lines, ...).
    /// </summary>
    public class GetEstimatedReportSizeResult
    {
        public static readonly GetEstimatedReportSizeResult UnknownReportSizeResult = new GetEstimatedReportSizeResult { ReportSize = -1 };

        public static readonly GetEstimatedReportSizeResult FailedReportSizeResult = new GetEstimatedReportSizeResult { ReportSize = -1, Failed = true };

        public int ReportSize { get; set; }

        /// <summary>
        /// Set when the report is so large that the user is warned before creating it.
        /// </summary>
        public bool ShowReportSizeWarning { get; set; }

        public bool Failed { get; set; }
    }

    public class GetReportFooterResult
    {
        public ReportFooter Footer { get; set; }
    }

    public enum GetReportElementsStatus
    {
        Completed,
        PartlyCompleted,
        Failed,
        Success = Completed,
        Warning = PartlyCompleted
    }

    /// <summary>
    /// The elements of a report; a partly completed or failed report carries the messages that
    /// tell the user why.
    /// </summary>
    public class GetReportElementsResult
    {
        public List<ReportElement> ReportElements { get; set; }

        public GetReportElementsStatus Status { get; set; }

        public List<string> ErrorMessages { get; set; }
    }

    /// <summary>
    /// The progress of a report's creation, as a fraction (0 to 1) and a text.
    /// </summary>
    public class ReportTaskProgress
    {
        public event EventHandler ProgressChanged;

        public double Progress { get; private set; }

        public string Text { get; private set; }

        public void Update(double progress, string text)
        {
            Progress = progress;
            Text = text;
            ProgressChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
