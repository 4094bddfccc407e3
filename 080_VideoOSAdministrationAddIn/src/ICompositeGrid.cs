/*
 * Describes a grid by its size type and by two sets of cells, the permanent ones and the liftable
 * ones.
 */
using System.Collections.Generic;
using static VideoOS.Management.Common.GridSize;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    internal interface ICompositeGrid
    {
        GridSizeType Size { get; }
        IEnumerable<GridCell> PermanentCells { get; }
        IEnumerable<GridCell> LiftableCells { get; }
    }
}
