using System;

namespace VideoOS.Management.Common
{
    #region GridUtility copy from WPF GridUtility

    /// <summary>
    /// Class to work with Grids
    /// </summary>
    public static class GridUtility
    {
        /// <summary>
        /// Convert two-dimensional index to one-dimensional
        /// </summary>
        /// <param name="x">index in grid for horizontal direction (0 based)</param>
        /// <param name="y">index in grid for vertical direction (0 based)</param>
        /// <param name="dimension">Count of cells in either horizontal or vertical direction.</param>
        /// <returns>index in grid (0 based)</returns>
        public static int ConvertTwoDimensionalIndexesToOneDimensional(int x, int y, int dimension)
        {
            CheckParam(x, dimension, "x");
            CheckParam(y, dimension, "y");

            // Row-major order. With dimension 8, x=3 and y=2 gives index 19.
            return y * dimension + x;
        }

        /// <summary>
        /// Convert one-dimensional index to two-dimensional
        /// </summary>
        /// <param name="index">index in grid (0 based)</param>
        /// <param name="dimension">Count of cells in either horizontal or vertical direction.</param>
        /// <returns>index in grid (0 based)</returns>
        public static GridCoordinate ConvertOneDimensionalIndexToTwoDimensional(int index, int dimension)
        {
            // The valid index range is 0 to dimension squared minus 1.
            CheckParam(index, dimension * dimension, "index");

            // This is the inverse of the row-major mapping. With dimension 8, index 19 gives X=3
            // and Y=2.
            return new GridCoordinate
            {
                X = index % dimension,
                Y = index / dimension
            };
        }

        /// <summary>
        /// Throw ArgumentOutOfRangeException if param is not 0 based number less than dimension value
        /// </summary>
        /// <param name="param">Number to check</param>
        /// <param name="dimension">Count of cells in either horizontal or vertical direction.</param>
        /// <param name="paramName">name of the parameter to used if throwing exception</param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        private static void CheckParam(int param, int dimension, string paramName)
        {
            // The check is zero-based and the upper bound is exclusive. A dimension of 0 or less
            // makes every value fail.
            if (param < 0 || param >= dimension)
            {
                throw new ArgumentOutOfRangeException(paramName);
            }
        }
    }

    /// <summary>
    /// Cell position in cells
    /// </summary>
    public class GridCoordinate
    {
        /// <summary>
        /// Two-dimensional coordinate (zero based)
        /// </summary>
        public int X { get; internal set; }

        /// <summary>
        /// Two-dimensional coordinate (zero based)
        /// </summary>
        public int Y { get; internal set; }
    } 

    #endregion
}
