using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Grid is in internal object and property of Privacy Protection and is immutable.
    /// </summary>
    public class Grid
    {
        /// <summary>
        /// Internal event fired when the grid is changed. Then we need to update the owner object to get the change in the management server.
        /// </summary>
        internal event EventHandler GridChanged;

        /// <summary>
        /// The event is copied by neither path, so a handler removed on another thread between the
        /// check and the call could still fault.
        /// </summary>
        private void RaiseGridChanged()
        {
            if (GridChanged != null)
                GridChanged(this, null);
        }

        internal Grid(string grid, GridSize.GridSizeType gridSize)
        {
            // A HashSet relies on GridCell equality, so setting the same cell twice keeps only one
            // entry.
            _cells = new HashSet<GridCell>();
            _gridSize = gridSize;
            PopulateGridCells(grid);
        }

        internal void Initialize(string grid, GridSize.GridSizeType gridSize)
        {
            _gridSize = gridSize;
            PopulateGridCells(grid);
            // Unlike the constructor, Initialize raises GridChanged, so the owner is told that its
            // grid was replaced.
            RaiseGridChanged();
        }

        internal string GetGridAsString()
        {
            // The string has one character per cell, in row-major order, starting as all '0'.
            StringBuilder sb = new StringBuilder(new string('0', (int)_gridSize * (int)_gridSize));
            foreach (GridCell cell in _cells)
            {
                // This gives the one-based row-major index. On a grid of size 8, cell (3,2) gives
                // 2*8-(8-3)=11, which is the 0-based character 10.
                int pos = cell.Y * (int)_gridSize - ((int)_gridSize - cell.X);
                sb.Replace('0', '1', pos - 1, 1);
            }
            return sb.ToString();
        }

        HashSet<GridCell> _cells;
        GridSize.GridSizeType _gridSize;

        /// <summary>
        /// Characters past size*size give rows beyond the grid and are still added. Any character
        /// other than '1' leaves its cell clear, and a null grid gives an empty set.
        /// </summary>
        private void PopulateGridCells(string grid)
        {
            _cells.Clear();
            int size = (int)_gridSize;
            int index = 0;
            if (grid != null)
            {
                foreach (var c in grid)
                {
                    index++;
                    // position
                    int x = (index - 1) % size + 1;
                    // For example, with size 4, index 6 gives x=2 and y=2.
                    int y = (index - 1) / size + 1;
                    if (c == '1')
                    {
                        _cells.Add(new GridCell(x, y));
                    }
                }
            }
        }

        /// <summary>
        /// All the cells specified in the grid.
        /// </summary>
        public ReadOnlyCollection<GridCell> Cells
        {
            get
            {
                return new ReadOnlyCollection<GridCell>(_cells.ToList());
            }
        }

        /// <summary>
        /// The grid size. If the new size is smaller than the old one then we just truncate it.
        /// </summary>
        public GridSize.GridSizeType GridSize
        {
            get
            {
                return _gridSize;
            }
            set
            {
                if (!Enum.IsDefined(typeof(GridSize.GridSizeType), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                // Shrinking drops every cell instead of mapping cells onto the smaller grid.
                if (value < _gridSize)
                {
                    _gridSize = value;
                    _cells.Clear();
                    RaiseGridChanged();
                }
                else if (value > _gridSize)
                {
                    // Integer division is used, so the old cells scale exactly only when the new
                    // size is a multiple of the old one.
                    int increaseFactor = (int)value / (int)_gridSize;
                    _gridSize = value;
                    IncreaseNumberOfCells(increaseFactor);
                    RaiseGridChanged();
                }
            }
        }

        private void IncreaseNumberOfCells(int increaseFactor)
        {
            List<GridCell> oldCells = _cells.ToList();
            _cells.Clear();
            foreach (var cell in oldCells)
            {
                // Each old cell becomes a block of factor by factor cells. For factor 2, cell
                // (2,3) fills x 3-4 and y 5-6.
                SetRegion((cell.X - 1) * increaseFactor + 1, (cell.Y - 1) * increaseFactor + 1, increaseFactor, increaseFactor);
            }
        }

        /// <summary>
        /// Set privacy protection in an area of the grid.
        /// </summary>
        /// <param name="x">Start of area x.</param>
        /// <param name="y">Start of area y.</param>
        /// <param name="width">Width of area.</param>
        /// <param name="height">Height of area.</param>
        public void SetRegion(int x, int y, int width, int height)
        {
            UpdateRegion(x, y, width, height, true);
        }

        /// <summary>
        /// Clears privacy protection in an area of the grid.
        /// </summary>
        /// <param name="x">Start of area x.</param>
        /// <param name="y">Start of area y.</param>
        /// <param name="width">Width of area.</param>
        /// <param name="height">Height of area.</param>
        public void ClearRegion(int x, int y, int width, int height)
        {
            UpdateRegion(x, y, width, height, false);
        }

        /// <summary>
        /// Update region setting the cells to set/clear.
        /// </summary>
        /// <param name="x">Start of area x.</param>
        /// <param name="y">Start of area y.</param>
        /// <param name="width">Width of area.</param>
        /// <param name="height">Height of area.</param>
        /// <param name="set">true or false.</param>
        private void UpdateRegion(int x, int y, int width, int height, bool set)
        {
            if (x < 1 || x > (int)_gridSize)
            {
                throw new ArgumentOutOfRangeException("x");
            }
            if (y < 1 || y > (int)_gridSize)
            {
                throw new ArgumentOutOfRangeException("y");
            }
            // The area must end within the grid, so x+width-1 can be at most the size. For size 8
            // and x=5, width can be at most 4.
            if (width < 1 || width + x > (int)_gridSize + 1)
            {
                throw new ArgumentOutOfRangeException("width");
            }
            if (height < 1 || height + y > (int)_gridSize + 1)
            {
                throw new ArgumentOutOfRangeException("height");
            }

            int startX = x;
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    if (set)
                    {
                        _cells.Add(new GridCell(x, y));
                    }
                    else
                    {
                        _cells.Remove(new GridCell(x, y));
                    }
                    x++;
                }
                y++;
                // x is reset after each row so the next row starts at the same column.
                x = startX;
            }
            // GridChanged is raised once per call, even when no cell changed.
            RaiseGridChanged();
        }

        /// <summary>
        /// Fill the whole grid with privacy protection.
        /// </summary>
        public void FillAll()
        {
            SetRegion(1, 1, (int)_gridSize, (int)_gridSize);
        }

        /// <summary>
        /// Clears all privacy protection in the grid.
        /// </summary>
        public void ClearAll()
        {
            _cells.Clear();
            RaiseGridChanged();
        }

        /// <summary>
        /// Checks if area is blacked out. This is used for the calculation of duration of the blacked out sections.
        /// </summary>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <returns>True if blacked out.</returns>
        internal bool Contains(int x, int y)
        {
            return _cells.Contains(new GridCell(x, y));
        }
    }

    /// <summary>
    /// Position in the grid.
    /// </summary>
    public class GridCell
    {
        internal GridCell(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// X.
        /// </summary>
        public int X { get; private set; }

        /// <summary>
        /// Y.
        /// </summary>
        public int Y { get; private set; }

        /// <summary>
        /// Checks equality with another GridCell object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            GridCell gridCell = obj as GridCell;
            if (gridCell == null)
                return false;

            return X == gridCell.X && Y == gridCell.Y;
        }

        /// <summary>
        /// Returns integer unique for the position in the grid.
        /// </summary>
        public override int GetHashCode()
        {
            // Distinct cells get distinct hashes only while Y stays below 128, but equality still
            // decides membership.
            return (X * 128 + Y).GetHashCode();
        }
    }
}
