using System;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements
{
    /// <summary>
    /// Helper class - used to collate data that is stored in the Tag for a monitor cell (and the header cell).
    /// </summary>
    public class VideoWallMonitorCellData
    {
        /// <summary>
        /// This is a static field, not a constant, so assigning to it changes IsHeader for every
        /// cell.
        /// </summary>
        public static int HEADER_CELL_ID = -1;
        /// <summary>
        /// Returns true if the - id is set to -1.
        /// </summary>
        public bool IsHeader
        {
            get { return CellId == HEADER_CELL_ID; }
        }

        public Guid ViewId { get; set; }
        public int CellId { get; set; }
    }
}
