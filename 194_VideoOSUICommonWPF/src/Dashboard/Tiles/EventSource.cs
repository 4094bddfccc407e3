using System;

namespace VideoOS.UI.Common.WPF.Dashboard.Tiles
{
    /// <summary>
    /// One event type that a tile shows: its number and its display name.
    /// </summary>
    public class EventSource
    {
        public int Id { get; set; }
        public String DisplayName { get; set; }
    }
}
