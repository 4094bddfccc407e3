/*
 * Combines two same-sized privacy-mask grids, one for permanent cells and one for liftable cells,
 * behind a single editing surface. Edits go through whichever grid is currently active, so a
 * caller picks a grid with SetActiveGrid and then paints or erases regions. Painting a region in
 * one grid also erases it from the other, so a cell is never both permanent and liftable through
 * SetRegion. Saved masks can be loaded cell by cell with SetMask.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;
using static VideoOS.Management.Common.GridSize;
using static VideoOS.Management.Common.PrivacyMask;
using GridSize = VideoOS.Management.Common.PrivacyMask.GridSize;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    internal class CompositeGrid : ICompositeGrid
    {
        private Grid _permanentGrid;
        private Grid _removableGrid;
        /// <summary>
        /// Chooses which grid SetRegion and ClearRegion edit; the constructor sets it to true, so
        /// the permanent grid starts active.
        /// </summary>
        private bool _activeGridIsPermanent;

        public CompositeGrid(GridSize size) : this((GridSizeType)size) { }

        public CompositeGrid(GridSizeType size)
        {
            _permanentGrid = new Grid(null, size);
            _removableGrid = new Grid(null, size);
            SetActiveGrid(true);
        }

        public GridSize MaskSize { get => (GridSize)_permanentGrid.GridSize; }

        public GridSizeType Size
        {
            get => _permanentGrid.GridSize;
            // Both grids are resized together so their cells keep lining up.
            set
            {
                _permanentGrid.GridSize = value;
                _removableGrid.GridSize = value;
            }
        }

        public IEnumerable<GridCell> PermanentCells { get => _permanentGrid.Cells; }
        public IEnumerable<GridCell> LiftableCells { get => _removableGrid.Cells; }

        /// <summary>
        /// A null mask leaves its grid untouched. Neither grid is cleared first, and unlike
        /// SetRegion the other grid is not cleared for these cells.
        /// </summary>
        public void SetMask(MaskingMethod permanentMask, MaskingMethod removableMask)
        {
            if (permanentMask != null)
            {
                SetCells(_permanentGrid, permanentMask.Cells);
            }

            if (removableMask != null)
            {
                SetCells(_removableGrid, removableMask.Cells);
            }
        }

        public void SetActiveGrid(bool isPermanent)
        {
            _activeGridIsPermanent = isPermanent;
        }

        private static void SetCells(Grid grid, IEnumerable<Cell> cells)
        {
            foreach (var c in cells)
            {
                // Each cell coordinate is shifted by one before use, so a cell at (0, 0) becomes a
                // 1 by 1 region at (1, 1).
                grid.SetRegion(c.X + 1, c.Y + 1, 1, 1);
            }
        }

        public void SetRegion(int topLeftX, int topLeftY, int width, int height)
        {
            var activeGrid = _activeGridIsPermanent ? _permanentGrid : _removableGrid;
            var inactiveGrid = _activeGridIsPermanent ? _removableGrid : _permanentGrid;

            activeGrid.SetRegion(topLeftX, topLeftY, width, height);
            // Clearing the same rectangle in the other grid keeps the two masks from overlapping.
            inactiveGrid.ClearRegion(topLeftX, topLeftY, width, height);
        }

        public void ClearRegion(int topLeftX, int topLeftY, int width, int height)
        {
            var activeGrid = _activeGridIsPermanent ? _permanentGrid : _removableGrid;
            // Only the active grid is erased; the inactive grid keeps its cells.
            activeGrid.ClearRegion(topLeftX, topLeftY, width, height);
        }

        public void ClearAll()
        {
            _permanentGrid.ClearAll();
            _removableGrid.ClearAll();
        }
    }
}
