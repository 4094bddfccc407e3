/*
 * Declares the data a dashboard tile carries. Dashboard id, tile type, event sources and header
 * have getters only, while state, server type, the ReadOnly flag and position are settable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Dashboard.Details;
using VideoOS.UI.Common.WPF.Dashboard.List;

namespace VideoOS.UI.Common.WPF.Dashboard.Tiles
{
    public interface IDashboardTile
    {
        int DashboardId { get; }
        int TileType { get; }
        List<EventSource> EventSources { get; }
        String DisplayHeader { get; }
        State EventState { get; set; }
        ServerType ServerType { get; set; }
        bool ReadOnly { get; set; }
        int Position { get; set; }
    }
}
