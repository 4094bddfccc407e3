using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// One column of the alarm or event list as the column controller keeps it: its place, width,
    /// whether the operator shows it and whether it is allowed.
    /// </summary>
    public class ColumnData
    {
        public ColumnData(AlarmListColumn alarmListColumn, double width, bool visible, bool allowed, int index)
        {
            AlarmListColumn = alarmListColumn;
            Width = width;
            Visible = visible;
            Allowed = allowed;
            Index = index;
        }

        public AlarmListColumn AlarmListColumn { get; }

        public double Width { get; set; }

        public bool Visible { get; set; }

        public bool Allowed { get; set; }

        /// <summary>
        /// The column's place in the list; -1 when it has none yet.
        /// </summary>
        public int Index { get; set; }
    }
}
