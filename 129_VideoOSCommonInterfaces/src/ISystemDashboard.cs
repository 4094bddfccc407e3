using System.Collections.Generic;

namespace VideoOS.Common.Interfaces
{
    /// <summary>
    /// A stored System Monitor dashboard tile: the state source (a type and, for a single item,
    /// its id), the event types that the tile shows and its place among the tiles.
    /// </summary>
    public interface ISystemDashboard
    {
        int Id { get; }
        IList<int> EventTypes { get; }
        string SingleStateSourceId { get; }
        string StateSourceType { get; }
        int Position { get; }
    }
}
