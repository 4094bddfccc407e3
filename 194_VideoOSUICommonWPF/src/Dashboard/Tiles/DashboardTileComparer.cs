using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.Dashboard.Tiles
{
    /// <summary>
    /// Sorts tiles by ascending Position, as the dashboard shows them.
    /// </summary>
    public class DashboardTileComparer : IComparer<DashboardTile>
    {
        public int Compare(DashboardTile x, DashboardTile y)
        {
            return x.Position.CompareTo(y.Position);
        }
    }
}
