/*
 * Groups four lists of change records, one per kind (video wall, monitor view, monitor, recorder),
 * so a whole batch of changes can be carried together.
 */
using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    public class AllServiceChannelData
    {
        /// <summary>
        /// Each list starts empty rather than null, and stays that way until a caller assigns it.
        /// </summary>
        public List<VideoWallChangedData> VideoWallChanges { get; set; } = new List<VideoWallChangedData>();
        public List<MonitorViewChangedData> MonitorViewChanges { get; set; } = new List<MonitorViewChangedData>();
        public List<MonitorChangedData> MonitorChanges { get; set; } = new List<MonitorChangedData>();
        public List<RecorderChangedData> RecorderChanges { get; set; } = new List<RecorderChangedData>();

        public AllServiceChannelData()
        {

        }
    }
}
