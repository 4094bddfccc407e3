/*
 * Builds a PDF access report with Syncfusion from export settings and access-control event lines.
 * The constructor fixes the page size and margins and creates the shared layout settings.
 * AddFrontPage then draws the cover and filter summary, attaches the footer and moves drawing to a
 * fresh page. Each AddEvent call draws one event block at the current position and carries the end
 * position forward, so events stack down the pages in call order. Save writes the file, and
 * Dispose releases the layout settings and clears Syncfusion's static cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.AccessControl;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Holds one PDF being built plus the running draw position shared by AddFrontPage and
    /// AddEvent.
    /// </summary>
    internal class ExportDocument : IDisposable
    {
        private readonly PdfDocument _document = new PdfDocument();
        private readonly PageSettings _settings;
        /// <summary>
        /// Where the next drawable starts; replaced after every draw with the returned end
        /// position.
        /// </summary>
        private DrawingPosition _position;
        private readonly IDrawableFactory _factory = new DrawableFactory();
        private readonly ExportSettings _exportSettings;
        private ITimeZoneManager _timeZoneManager;

        internal ExportDocument(ExportSettings exportSettings)
        {
            // Page size and margins are set on the document before PageSettings is given the
            // document, so it is built against the final page setup; an unknown format falls back
            // to A4.
            _document.PageSettings.Orientation = PdfPageOrientation.Portrait;

            switch (exportSettings.PageFormat)
            {
                case VideoOS.Common.SharedComponent.Options.OptionAccessReportFormat.A4:
                    _document.PageSettings.Size = PdfPageSize.A4;
                    break;

                case VideoOS.Common.SharedComponent.Options.OptionAccessReportFormat.Letter:
                    _document.PageSettings.Size = PdfPageSize.Letter;
                    break;

                default:
                    _document.PageSettings.Size = PdfPageSize.A4;
                    break;
            }

            _document.PageSettings.Margins = PageSettings.DefaultPageMargins;

            _settings = new PageSettings(_document, exportSettings.ImageColumnCount);

            _position = new DrawingPosition(0.0f, 0.0f, 1);

            _exportSettings = exportSettings;

            _timeZoneManager = TinyIoC.TinyIoCContainer.Current.Resolve<ITimeZoneManager>();
        }

        internal void AddFrontPage()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = assembly.GetName().Name;
            // The cover image is an embedded resource whose name is the assembly name plus the
            // resource path.
            var coverImage = Image.FromStream(assembly.GetManifestResourceStream(resourceName + ".Data.AccessControl.EventExport.Resources.ReportCoverIcon.jpg"));

            var frontpageData = new FrontpageData(Resources.Strings.ExportDocumentAccessReport, coverImage, GetFrontpageFilterData(), GetFaultedSystemsFilterData(), GetDownTimeFilterData());
            var frontpage = new FrontPage(frontpageData, _settings);
            // The cover is laid out at the top of page 1 and may span more than one page; its
            // width is the page width minus both side margins.
            DrawingResult result = frontpage.Draw(new DrawingPosition(0.0f, 0.0f, 1), _document.PageSettings.Width - (_document.PageSettings.Margins.Left + _document.PageSettings.Margins.Right), _document);

            // The footer is applied to a newly added section that carries the full filter string
            // and page label.
            SetFooter();

            _document.Pages.Add();
            // Events start at the top of the page after the cover's last page; for a cover ending
            // on page 1 that is page 2.
            _position = new DrawingPosition(0.0f, 0.0f, result.EndPosition.Page + 1);
        }


        internal void AddEvent(AccessControlEventLine eventLine, IEnumerable<Tuple<string, byte[]>> imageData)
        {
            // Each image tuple becomes a tile: Item1 is the camera name and Item2 the image bytes.
            var data = new EventExportData(GetEventDataStrings(eventLine), imageData.Select(x => new ImageTileData { CameraName = x.Item1, Image = x.Item2 }));
            IDrawable item = _factory.CreateDrawableEvent(data, _settings);
            DrawingResult result = item.Draw(_position, _document.PageSettings.Width - _document.PageSettings.Margins.Right, _document);

            // X resets to 0 while Y and page come from where this event ended, so the next event
            // is drawn directly below it, possibly on a later page.
            _position = new DrawingPosition(0f, result.EndPosition.Y, result.EndPosition.Page);
        }

        internal void Save(string path)
        {
            _document?.Save(path);
        }

        internal void Close()
        {
            _document?.Close();
        }


        /// <summary>
        /// Builds the label/value rows for one event in a fixed order: time, door, source, event,
        /// reason, cardholder and, optionally, system.
        /// </summary>
        private IEnumerable<EventExportDetailsData> GetEventDataStrings(AccessControlEventLine eventLine)
        {
            var vmsstate = new List<EventExportDetailsData>();

            vmsstate.Add(new EventExportDetailsData(Resources.Strings.ExportDocumentTime, _timeZoneManager.ConvertAndFormat("G", eventLine.Time)));

            // The door stays empty when the event source is not an access-control unit or has no
            // door ancestor.
            var doorName = "";
            var trigger = VideoOS.RemoteClient.AccessControl.AccessControlManager.Instance.GetAccessControlElement(eventLine.FullEvent.EventHeader.Source.FQID.ObjectId);
            var accessControlUnit = trigger as VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlUnit;
            if (accessControlUnit != null)
            {
                var door = DoorHelper.GetDoorAncestorUnit(accessControlUnit);
                if (door != null)
                {
                    doorName = door.Name;
                }
            }
            vmsstate.Add(new EventExportDetailsData(Resources.Strings.ExportDocumentDoor, doorName));

            vmsstate.Add(new EventExportDetailsData(Resources.Strings.ExportDocumentSource, eventLine.SourceName));

            vmsstate.Add(new EventExportDetailsData(Resources.Strings.ExportDocumentEvent, eventLine.EventTypeName));
            vmsstate.Add(new EventExportDetailsData(Resources.Strings.ExportDocumentReason, eventLine.FullEvent.Reason));

            vmsstate.Add(new EventExportDetailsData(Resources.Strings.ExportDocumentCardholder, eventLine.CardholderName));

            // The system row is added only when more than one system is selected; with one system
            // every event would show the same value.
            if (_exportSettings.Systems.Count() > 1)
            {
                vmsstate.Add(new EventExportDetailsData(Resources.Strings.ExportDocumentSystem, eventLine.SystemName));
            }

            return vmsstate;
        }

        private void SetFooter()
        {
            var section = _document.Sections.Add();
            var footer = new Footer(_settings.FooterFont, PdfBrushes.Black);
            footer.Apply(GetFooterFilterString(), Resources.Strings.ExportDocumentPage, _document, section);
        }

        /// <summary>
        /// The filter rows are copied in order, and the comment is appended last only when it is
        /// non-empty.
        /// </summary>
        private IEnumerable<ExportFilterData> GetFrontpageFilterData()
        {
            var exportFilterData = new List<VideoOS.RemoteClient.AccessControl.ExportFilterData>();

            foreach (var vmsstate in _exportSettings.FilterDisplayData.FilterData)
            {
                exportFilterData.Add(vmsstate);
            }

            if (!string.IsNullOrEmpty(_exportSettings.Comment))
            {
                exportFilterData.Add(new ExportFilterData(Resources.Strings.ExportDocumentComment, _exportSettings.Comment));
            }

            return exportFilterData;
        }

        /// <summary>
        /// Returns null when there are no faulted systems; otherwise one row listing them joined by
        /// ", ", for example "A, B".
        /// </summary>
        private ExportFilterData GetFaultedSystemsFilterData()
        {
            if (_exportSettings.FaultedSystems != null && _exportSettings.FaultedSystems.Count() > 0)
            {
                return new ExportFilterData(Resources.Strings.ExportSystem, string.Join(", ", _exportSettings.FaultedSystems));
            }
            return null;
        }

        /// <summary>
        /// Returns null rather than an empty sequence when there is no downtime data.
        /// </summary>
        private IEnumerable<ExportFilterData> GetDownTimeFilterData()
        {
            if (_exportSettings.DowntimeData != null && _exportSettings.DowntimeData.Count() > 0)
            {
                return FormatDownTimes(_exportSettings.DowntimeData);
            }
            return null;
        }

        private string GetFooterFilterString()
        {
            return _exportSettings.FilterDisplayData.FormattedFullFilter;
        }

        /// <summary>
        /// Rows are sorted by system name, then by start time, so a system's downtimes appear
        /// together in chronological order.
        /// </summary>
        private IEnumerable<ExportFilterData> FormatDownTimes(IEnumerable<VideoOS.RemoteClient.AccessControl.DowntimeData> downtimeData)
        {
            return downtimeData
                .OrderBy(d => d.Name)
                .ThenBy(d => d.Start)
                .Select(d => new ExportFilterData(string.Format(CultureInfo.CurrentCulture, Resources.Strings.ExportDynamicSystem, d.Name), FormatDownTime(d)));
        }

        /// <summary>
        /// Each end is formatted only when it lies strictly between DateTime.MinValue and
        /// DateTime.MaxValue; a missing or sentinel end becomes an empty string. If both ends are
        /// empty the result is "". Otherwise the interval is formatted with one side possibly
        /// blank: a valid Start with a null End gives the interval text with an empty end.
        /// </summary>
        private string FormatDownTime(DowntimeData downTimeData)
        {
            var startTime = downTimeData.Start > DateTime.MinValue && downTimeData.Start < DateTime.MaxValue
                    ? _timeZoneManager.ConvertAndFormat("G", downTimeData.Start) : string.Empty; ;

            var endTime = downTimeData.End.HasValue && downTimeData.End.GetValueOrDefault() > DateTime.MinValue && downTimeData.End.Value < DateTime.MaxValue
                    ? _timeZoneManager.ConvertAndFormat("G", downTimeData.End.Value) : string.Empty;

            if (string.IsNullOrEmpty(startTime) && string.IsNullOrEmpty(endTime))
            {
                return "";
            }

            return string.Format(CultureInfo.CurrentCulture, Resources.Strings.CustomTimeInterval, startTime, endTime);
        }

		#region IDisposable Implementation
		public void Dispose()
        {
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path exists; with disposing false nothing is released.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _settings.Dispose();

                //Syncfusion.Pdf.PdfDocument keeps a static cache.
                //Clear it.
                var cacheProperty = typeof(PdfDocument).GetProperty("Cache", BindingFlags.NonPublic | BindingFlags.Static);
                // Each reflection step is checked for null, so if the cache property, its value or
                // its Clear method is not found, disposal simply skips the clear.
                if (cacheProperty != null)
                {
                    var cache = cacheProperty.GetValue(null, null);
                    if (cache != null)
                    {
                        var clearMethod = cache.GetType().GetMethod("Clear");
                        if (clearMethod != null)
                        {
                            clearMethod.Invoke(cache, null);
                        }
                    }
                }
            }
        }

		#endregion
	}
}
