using System;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// GridSize and related methods
    /// </summary>
    public static class GridSize
    {
        /// <summary>
        /// Valid values/sizes of Grid
        /// </summary>
        /// <remarks>
        /// WARNING: Adding values or renumbering this enum will affect hardcoded code in Smart Wall handling code
        /// </remarks>
        public enum GridSizeType
        {
            /// <summary>
            /// Grid with 8x8 cells
            /// </summary>
            Grid8X8 = 8,

            /// <summary>
            /// Grid with 16x16 cells
            /// </summary>
            Grid16X16 = 16,

            /// <summary>
            /// Grid with 32x32 cells
            /// </summary>
            Grid32X32 = 32,

            /// <summary>
            /// Grid with 64x64 cells
            /// </summary>
            Grid64X64 = 64
        }

        /// <summary>
        /// Convert Int32 to GridSize, if valid Int32 value, else default to <see cref="GridSizeType.Grid16X16"/>.<br/>
        /// This is equal to: ConvertInt32ToGridSize(gridSize, GridSizeType.Grid16X16)
        /// </summary>
        /// <param name="gridSize">value to convert</param>
        /// <returns>Valid <see cref="GridSizeType"/></returns>
        public static GridSizeType ConvertInt32ToGridSize(Int32 gridSize)
        {
            return ConvertInt32ToGridSize(gridSize, GridSizeType.Grid16X16);
        }

        /// <summary>
        /// Convert Int32 to GridSize, if valid Int32 value, else default to <paramref name="defaultValue"/>.
        /// </summary>
        /// <param name="gridSize">value to convert</param>
        /// <param name="defaultValue">Return this value is invalid value to convert</param>
        /// <returns>Valid <see cref="GridSizeType"/></returns>
        public static GridSizeType ConvertInt32ToGridSize(Int32 gridSize, GridSizeType defaultValue)
        {
            if (Enum.IsDefined(typeof(GridSizeType), gridSize))
            {
                return (GridSizeType)gridSize;
            }

            return defaultValue;
        }

            /// <summary>
        /// Convert GridSize to Int32, if valid GridSizeType value, else default to 16.<br/>         
        /// This is equal to: ConvertGridSizeToInt32(gridSize, 16)
        /// </summary>
        public static Int32 ConvertGridSizeToInt32(GridSizeType gridSize)
        {
            return ConvertGridSizeToInt32(gridSize, 16);
        }

        /// <summary>
        /// Convert GridSize to Int32, if valid GridSizeType value, else default to <paramref name="defaultValue"/>
        /// </summary>
        public static Int32 ConvertGridSizeToInt32(GridSizeType gridSize, Int32 defaultValue)
        {
            if (Enum.IsDefined(typeof(GridSizeType), gridSize))
            {
                return (Int32)gridSize;
            }

            return defaultValue;
        }

        /// <summary>
        /// Will set a new <see cref="GridSize"/>, apply rules on how the grid is moved
        /// </summary>
        /// <param name="newGridSize">The new grid size value</param>
        /// <param name="currentNumberOfCells">Current size of the grid</param>
        /// <param name="increaseNumberOfCells">If a smaller grid is to be moved to a larger grid, delegate that takes the number of to-be-added cells</param>
        /// <param name="initialize">If a larger grid is to be moved to a smaller grid, delegate to initialize a smaller grid</param>
        public static void SetGridSize(GridSizeType newGridSize, int currentNumberOfCells, Action<Int32> increaseNumberOfCells, Action<int, int> initialize)
        {
            ValidateDelegates(increaseNumberOfCells, initialize);

            // The enum value is the side length, so Grid16X16 gives 16.
            var newSize = (int)newGridSize;

            if (currentNumberOfCells == newSize)
            {
                return;
            }

            // Shrinking the grid, or starting from a size below 8, cannot reuse the existing
            // cells, so the grid is rebuilt square at the new size.
            if (currentNumberOfCells > newSize || currentNumberOfCells < 8)
            {
                initialize(newSize, newSize);
                return; // cannot have different dimensions of the grid
            }

            // Growing only works by whole factors. For example, 8 to 16 passes this check, but 16
            // to 24 would not, so the grid is rebuilt instead.
            if (newSize % currentNumberOfCells != 0)
            {
                initialize(newSize, newSize);
                return; // can handle only a grid definition that is dividable
            }

            // This is the factor each current row and column grows by. For example, going from 8
            // to 32 gives 4, which is passed to increaseNumberOfCells.
            var newCellsPrGridRow = newSize / currentNumberOfCells;
            increaseNumberOfCells(newCellsPrGridRow);
        }

        /// <summary>
        /// Validate params for <see cref="SetGridSize(GridSizeType,int,Action{Int32},Action{int,int})"/>
        /// </summary>
        /// <param name="increaseNumberOfCells">Parameter to validate</param>
        /// <param name="initialize">Parameter to validate</param>
        private static void ValidateDelegates(Action<Int32> increaseNumberOfCells, Action<Int32, Int32> initialize)
        {
            if (increaseNumberOfCells == null)
            {
                throw new ArgumentNullException("increaseNumberOfCells");
            }

            if (initialize == null)
            {
                throw new ArgumentNullException("initialize");
            }
        }

        /// <summary>
        /// Calculate gridlength for <paramref name="gridSize"/>
        /// </summary>
        /// <param name="gridSize">value to calculate grid length of</param>
        /// <returns>
        /// Will return the number of cells for gridSize parameter
        /// </returns>
        public static Int32 CalculateGridLength(GridSizeType gridSize)
        {
            // This is the total cell count, for example 32x32 gives 1024.
            return ((int)gridSize) * ((int)gridSize);
        }
    }
}
