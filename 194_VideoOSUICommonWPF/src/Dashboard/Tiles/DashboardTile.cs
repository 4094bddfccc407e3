using System;
using System.Collections.Generic;
using VideoOS.Common.Definition;

namespace VideoOS.UI.Common.WPF.Dashboard.Tiles
{
    /// <summary>
    /// A dashboard tile as it is stored: the event sources it shows, its header, its first state,
    /// its dashboard id, its type (0 server, 1 camera), the server type it shows and its place.
    /// </summary>
    public class DashboardTile : IDashboardTile
    {
        public DashboardTile(List<EventSource> eventSources, String displayHeader, State eventState, int dashboardId, int tileType,
            ServerType serverType, int position, bool readOnly = false)
        {
            EventSources = eventSources;
            DisplayHeader = displayHeader;
            EventState = eventState;
            DashboardId = dashboardId;
            TileType = tileType;
            ServerType = serverType;
            Position = position;
            ReadOnly = readOnly;
        }

        public int DashboardId { get; }
        public int TileType { get; }
        public List<EventSource> EventSources { get; }
        public String DisplayHeader { get; }
        public State EventState { get; set; }
        public ServerType ServerType { get; set; }
        public bool ReadOnly { get; set; }
        public int Position { get; set; }
    }
}
