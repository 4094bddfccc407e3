using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform;

namespace VideoOS.DrarivelComponents.Report
{
    /// <summary>
    /// A text of a report.
    /// </summary>
    public class ReportText
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// A key and its value, written as one line of a report.
    /// </summary>
    public class ReportTextProperty
    {
        public ReportText Key { get; set; }

        public ReportText Value { get; set; }
    }

    /// <summary>
    /// Properties under a header; a section without a header text has none.
    /// </summary>
    public class ReportPropertySection
    {
        public ReportText HeaderText { get; set; }

        public IEnumerable<ReportTextProperty> Properties { get; set; }
    }

    /// <summary>
    /// The recorded image of a camera at a time, all of it or the part that the crop rectangle
    /// (relative to the image, 0 to 1) gives.
    /// </summary>
    public class ReportSnapshot
    {
        public Item CameraItem { get; set; }

        public DateTime Timestamp { get; set; }

        public RectangleF CropRectangle { get; set; }
    }

    /// <summary>
    /// A part of a report's body.
    /// </summary>
    public abstract class ReportElement
    {
    }

    /// <summary>
    /// The report's front page: an image, the title and property sections.
    /// </summary>
    public class ImageTitlePropertiesFrontPageReportElement : ReportElement
    {
        public Image Image { get; set; }

        public ReportText Title { get; set; }

        public List<ReportPropertySection> PropertySections { get; set; }
    }

    /// <summary>
    /// Properties followed by snapshots in the given number of columns.
    /// </summary>
    public class PropertiesSnapshotsReportElement : ReportElement
    {
        public PropertiesSnapshotsReportElement()
        {
            SnapshotColumns = 1;
        }

        public List<ReportTextProperty> Properties { get; set; }

        public List<ReportSnapshot> Snapshots { get; set; }

        public int SnapshotColumns { get; set; }
    }

    /// <summary>
    /// A line across the page.
    /// </summary>
    public class HorizontalLineReportElement : ReportElement
    {
    }

    /// <summary>
    /// What is written at the bottom of a report's pages.
    /// </summary>
    public abstract class ReportFooter
    {
        public bool IncludeOnFirstPage { get; set; }
    }

    /// <summary>
    /// A text and the page number ("page of pages") at the bottom of the pages.
    /// </summary>
    public class TextPageNumberReportFooter : ReportFooter
    {
        public ReportText Text { get; set; }
    }
}
