using System;
using System.Drawing;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// Base for all layouts: a set of cell rectangles in a 0..1000 coordinate space, plus identity,
    /// group and icon.
    /// </summary>
    public abstract class ViewLayoutBase
    {
        public enum ViewLayoutSource
        {
            NonServer = 0,
            Server = 1
        }

        private static Image _defaultViewLayoutIcon;

        static ViewLayoutBase()
        {
            // A blank 10x10 bitmap used as the icon for subclasses that do not supply their own.
            _defaultViewLayoutIcon = new System.Drawing.Bitmap(10, 10);
        }

        private ViewLayoutSource _source;

        private bool _isAllowededForNewViews = true;
        private System.Guid _viewLayoutGroupId;

        /// <summary>
        /// Does nothing here; ViewLayoutCustom overrides it to take its cells and identity from
        /// server data.
        /// </summary>
        public virtual void SetLayoutProperties(VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData viewLayoutData)
        {
        }

        /// <summary>
        /// Builds a width by height grid in row-major order, with index = row * width + column.
        /// Integer division truncates, so for width 3 each cell is 333 wide and the last column
        /// ends at 999, not 1000.
        /// </summary>
        protected static Rectangle[] GenerateSquareViewLayout(int width, int height)
        {
            Rectangle[] viewLayout = new Rectangle[width * height];
            for (int rows = 0; rows < height; rows++)
                for (int columns = 0; columns < width; columns++)
                {
                    viewLayout[rows * width + columns] =
                        new Rectangle(1000 / width * columns, 1000 / height * rows, 1000 / width, 1000 / height);
                }
            return viewLayout;
        }

        public virtual System.Drawing.Image Icon
        {
            get
            {
                return _defaultViewLayoutIcon;
            }
        }

        /// <summary>
        /// Get layout source
        /// </summary>
        public virtual ViewLayoutSource Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }

        public abstract string DisplayName { get; }

        /// <summary>
        /// Get the Guid Id that identify the layout type if it has one
        /// </summary>
        public virtual System.Guid Id { get; set; }   // Should not be changed since it is the standard layout definition

        /// <summary>
        /// By default Id - could be Guid.Empty if not possible to identify
        /// </summary>
        public virtual System.Guid CustomId
        {
            get
            {
                return Id;
            }
        }


        /// <summary>
        /// Defaults to true; nothing in this class reads it.
        /// </summary>
        public bool IsAllowedForNewViews
        {
            get
            {
                return _isAllowededForNewViews;
            }
            set
            {
                _isAllowededForNewViews = value;
            }
        }
        
        public virtual System.Guid ViewLayoutGroupId
        {
            get
            {
                return _viewLayoutGroupId;
            }
            set
            {
                _viewLayoutGroupId = value;
            }
        }


        /// <summary>
        /// Get number of elements in ViewLayoutArray (i.e. number of Cells in the layout).
        /// </summary>
        public abstract int Size { get; }

        public abstract Rectangle[] ViewLayoutArray { get; }
        
        public virtual void Init(VideoOS.RemoteClient.Application.Data.Configuration.View view)
        {
            // Intentionally left empty 
        }

        public enum DirectionType
        {
            NoDirection = 0,
            Up = 1,
            Left = 2,
            Down = 3,
            Right = 4
        }

        /// <summary>
        /// Calcualte which viewItems are next to the first selected one,
        /// Return a list of View Item indexes (not viewitem ID's) in sorted order by nearest distance
        /// Only view item in the right direction are sorted, other are removed from the list
        /// cellIndex is not included in the return.
        /// </summary>
        /// <param name="viewLayout">The layout containing the cells to search</param>
        /// <param name="cellIndex">Index of the cell from which to search from</param>
        /// <param name="direction">type of directions to seach in</param>
        /// <returns></returns>
        public static int[] GetViewLayoutCellIndexesSortedByDistance(ViewLayoutBase viewLayout, int cellIndex, DirectionType direction)
        {
            // Returns indexes of the other cells that lie in the given direction from cellIndex,
            // nearest first. An index at or past the end gives an empty array, but a negative
            // index is not checked and throws.
            int[] result;
            if (cellIndex >= viewLayout.ViewLayoutArray.Length)
                return (new int[0]);

            // initialize normalization point as the center of the indicated selected cell
            System.Drawing.Point normalizationPoint = new System.Drawing.Point();
            // The centre of the selected cell is the origin; with integer division a 333-wide cell
            // at X 333 has its centre at 499.
            normalizationPoint.X = viewLayout.ViewLayoutArray[cellIndex].Width / 2 + viewLayout.ViewLayoutArray[cellIndex].X;
            normalizationPoint.Y = viewLayout.ViewLayoutArray[cellIndex].Height / 2 + viewLayout.ViewLayoutArray[cellIndex].Y;

            List<CellInfo> cellInfoList = new List<CellInfo>();
            // The selected cell itself is left out, so the result never contains cellIndex.
            for (int cellInViewLayoutIndex = 0; cellInViewLayoutIndex < viewLayout.ViewLayoutArray.Length; cellInViewLayoutIndex++)
            {
                if (cellInViewLayoutIndex != cellIndex)
                {
                    CellInfo cellInfo = new CellInfo(cellInViewLayoutIndex, viewLayout.ViewLayoutArray[cellInViewLayoutIndex], normalizationPoint);
                    cellInfoList.Add(cellInfo);
                }
            }
            
            // Walks backwards so RemoveAt does not shift the items still to be checked.
            for (int index = cellInfoList.Count - 1 ; index >= 0 ; --index)
            {
                bool isInDirection = false;
                switch (direction)
                {
                    // The angle is in degrees, counter-clockwise from the right, with up at 90. Up
                    // and Down use open bounds and Left and Right use closed ones, so a cell at
                    // exactly 45, 135, 225 or 315 degrees goes to the side direction.
                    case DirectionType.NoDirection:
                        isInDirection = true;
                        break;
                    case DirectionType.Up:
                        if (cellInfoList[index].Angle > 45 && cellInfoList[index].Angle < 135)
                            isInDirection = true;
                        break;
                    case DirectionType.Left:
                        if (cellInfoList[index].Angle >= 135 && cellInfoList[index].Angle <= 225)
                            isInDirection = true;
                        break;
                    case DirectionType.Down:
                        if (cellInfoList[index].Angle > 225 && cellInfoList[index].Angle < 315)
                            isInDirection = true;
                        break;
                    case DirectionType.Right:
                        if (cellInfoList[index].Angle >= 315 || cellInfoList[index].Angle <= 45)
                            isInDirection = true;
                        break;
                }

                if (!isInDirection)
                {
                    cellInfoList.RemoveAt(index);
                }
            }

            // List.Sort is not stable, so cells at equal distance may come back in any order.
            cellInfoList.Sort(new CellInfo.DistanceComparer());

            result = new int[cellInfoList.Count];
            for (int index = 0; index < cellInfoList.Count; index++)
            {
                result[index] = cellInfoList[index].Index;
            }
            return result;
        }

        /// <summary>
        /// Applies the same angle ranges as the loop above; the loop does not call it.
        /// </summary>
        private static bool IsCellInDirection(CellInfo cellInfo, DirectionType direction)
        {
            bool isInDirection = false;
            switch (direction)
            {
                case DirectionType.NoDirection:
                    isInDirection = true;
                    break;
                case DirectionType.Up:
                    if (cellInfo.Angle > 45 && cellInfo.Angle < 135)
                        isInDirection = true;
                    break;
                case DirectionType.Left:
                    if (cellInfo.Angle >= 135 && cellInfo.Angle <= 225)
                        isInDirection = true;
                    break;
                case DirectionType.Down:
                    if (cellInfo.Angle > 225 && cellInfo.Angle < 315)
                        isInDirection = true;
                    break;
                case DirectionType.Right:
                    if (cellInfo.Angle >= 315 || cellInfo.Angle <= 45)
                        isInDirection = true;
                    break;
            }
            return isInDirection;
        }

        /// <summary>
        /// Helpclass for calculation distance and angle to all the other. Only Internal use in this class
        /// </summary>
        class CellInfo
        {
            private int _cellIndex;
            private System.Drawing.Point _normalizedCenterPoint;

            /// <summary>
            /// Stores the cell centre relative to the origin, with Y flipped so that positive Y
            /// points up on screen.
            /// </summary>
            public CellInfo(int cellIndex, System.Drawing.Rectangle cellRectangle, System.Drawing.Point normalizationPoint)
            {
                _cellIndex = cellIndex;
                _normalizedCenterPoint.X = cellRectangle.Left + cellRectangle.Width / 2 - normalizationPoint.X;
                _normalizedCenterPoint.Y = -(cellRectangle.Top + cellRectangle.Height / 2 - normalizationPoint.Y);  // inverted due to Y axis direction in Rectangles
            }

            public int Index
            {
                get
                {
                    return _cellIndex;
                }
            }

            public double Distance
            {
                get
                {
                    return Math.Sqrt(Math.Pow(_normalizedCenterPoint.X, 2) + Math.Pow(_normalizedCenterPoint.Y, 2));
                }
            }

            public double Angle
            {
                get
                {
                    // A cell whose centre equals the origin has distance 0, which makes this NaN;
                    // NaN fails every range, so such a cell is kept only for NoDirection.
                    double cosOfAngleFromZeroDeg = _normalizedCenterPoint.X / Distance;
                    // Acos gives 0..180; below the X axis the angle is mirrored to 180..360.
                    // Example: offset (0, -250) gives 90, then 270, which is Down.
                    double angle = 180 * Math.Acos(cosOfAngleFromZeroDeg) / Math.PI;  // in degrees
                    if (_normalizedCenterPoint.Y < 0)
                        angle = 360 - angle;
                    return angle;
                }
            }

            public class DistanceComparer : IComparer<CellInfo>
            {
                public int Compare(CellInfo x, CellInfo y)
                {
                    return x.Distance.CompareTo(y.Distance);
                }
            }
        }

        /// <summary>
        /// Set this property if this layout should be included when exporting layouts.
        /// </summary>
        public bool IncludeInExport { get { return true; } }
    }
}
