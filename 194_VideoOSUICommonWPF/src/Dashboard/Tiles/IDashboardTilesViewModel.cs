/*
 * Declares control of the dashboard tile grid: row and column counts, refresh, cleanup and reorder
 * calls, the customize window and its button state.
 */
using System.Collections.Generic;
using System.Windows;

using VideoOS.UI.Common.WPF.Dashboard.Interfaces;

namespace VideoOS.UI.Common.WPF.Dashboard.Tiles
{
    public interface IDashboardTilesViewModel
    {
        void RefreshDashboardMaster();
        void CleanData(IEnumerable<IDashboardTileViewModel> tiles);
        void ReorderTiles();
        int Rows { get; set; }
        int Columns { get; set; }
        void ShowCustomizeWindow(object o);
        bool CustomizeButtonEnabled { get; set; }
        /// <summary>
        /// Both axis counts are passed by ref, so an implementation can change them in place from
        /// the ratio. The other overload takes a Size instead.
        /// </summary>
        void FindOptimalTiling(ref double firstAxisCount, ref double secondAxisCount, double ratio);
        void FindOptimalTiling(Size newSize);
    }
}
