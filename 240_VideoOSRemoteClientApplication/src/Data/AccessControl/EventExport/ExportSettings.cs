/*
 * Holds the settings for one access-control event export as plain settable properties with no
 * logic of their own: target file name, destination file and folder, whether snapshots are
 * included, search group and ordering, start and end times, selected systems, filter display data,
 * estimated event count, image column count, page format, comment, faulted systems, downtime data,
 * export state and whether downtimes are shown.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.RemoteClient.AccessControl;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    internal class ExportSettings
    {
        public string FileName { get; set; }
        public string DestinationFile { get; set; }
        public string DestinationFolder { get; set; }
        public bool IncludeSnapshots { get; set; }
        public SearchGroup SearchGroup { get; set; }
        public SearchOrders SearchOrders { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public IEnumerable<Guid> Systems { get; set; }
        public ExportSearchFilterDisplayData FilterDisplayData { get; set; }
        public int EstimatedEventCount { get; set; }
        public int ImageColumnCount { get; set; }
        public VideoOS.Common.SharedComponent.Options.OptionAccessReportFormat PageFormat { get; set; }
        public string Comment { get; set; }
        public IEnumerable<string> FaultedSystems { get; set; }
        public IEnumerable<DowntimeData> DowntimeData { get; set; }
        public ExportState ExportState { get; set; }
        public bool ShowDowntimes { get; set; }
    }
}
