using System;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class LineEntry : Entry
    {
        public ObservableItem Line { get; private set; }
        /// <summary>
        /// The entry's camera is always the line's FirstCameraId, and its start, end and position
        /// all equal utcTime.
        /// </summary>
        public LineEntry(ObservableItem line, DateTime utcTime) : base(line.FirstCameraId, utcTime, utcTime, utcTime)
        {
            this.Line = line;
        }
        /// <summary>
        /// Determines if the provided entry is the same as this entry.
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        public override bool IsDuplicate(IEntry entry)
        {
            // Two entries count as duplicates only if both are LineEntry and refer to the same
            // item ID; the time is not compared.
            LineEntry e = entry as LineEntry;
            if (e == null)
                return false;
            else
                return this.Line.ID == e.Line.ID;
        }
    }
}
