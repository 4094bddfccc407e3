using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.Platform.UI.Controls;

using System.Drawing;
using VideoOS.RemoteClient.Data.ViewLayout;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// Base class for common attributes of View Layout directly available in the application
    /// </summary>
    public abstract class ViewLayoutBase : PluginBase, IViewLayoutPlugin
    {
        /// <summary>
        /// Whether this View Layout may be used for new views.
        /// </summary>
        private bool _isAllowededForNewViews = true;

        /// <summary>
        /// ViewLayoutsBase Constructor.
        /// </summary>
        public ViewLayoutBase() { }

        /// <summary>
        /// Internal function to set properties from the ViewLayoutData.
        /// </summary>
        /// <param name="viewLayoutData"></param>
        public virtual void SetLayoutProperties(ViewLayoutData viewLayoutData) { }

        /// <summary>
        /// For generating square layouts.
        /// </summary>
        /// <param name="width">Number of columns (horizontal axis).</param>
        /// <param name="height">Number of rows (vertical axis).</param>
        /// <returns></returns>
        protected static Rectangle[] GenerateSquareViewLayout(int width, int height)
        {
            // The layout uses a 1000 x 1000 coordinate space, and cells are stored row by row, so
            // index = y * width + x.
            Rectangle[] rectangles = new Rectangle[width * height];

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Integer division truncates the cell size. With width 3, each cell is 333
                    // wide and the last column ends at 999, not 1000. A width or height of 0
                    // throws DivideByZeroException.
                    rectangles[(y * width + x)] = new Rectangle((1000 / width) * x, (1000 / height) * y, 1000 / width, 1000 / height);
                }
            }

            return rectangles;
        }

        /// <summary>
        /// Icon to use in Layout Manager and Main layout menu
        /// </summary>
        public virtual VideoOSIconBitmapSource IconSource
        {
            get { return DefaultViewLayoutIconSource; }
        }

        /// <summary>
        /// The layout's icon as an image, which the view trees and the title bar's view menu draw; the square and wide
        /// layouts give theirs, the others none.
        /// </summary>
        public virtual Image Icon
        {
            get { return null; }
        }

        private ViewLayoutSource _source;

        /// <summary>
        /// What is the source of this view layout (server or other)
        /// </summary>
        public virtual ViewLayoutSource Source
        {
            get { return _source; }
            set { _source = value; }
        }

        /// <summary>
        /// Custom ID is used to store this layouts Unique ID outside the client ID field.
        /// This is done because parts of client as Views are depending on having good client Ids.
        /// </summary>
        public virtual Guid CustomId => Id;

        Guid _viewLayoutGroupId;
        /// <summary>
        /// Id for the group that this layout should be display withing.
        /// This will be used to sort in the Layout Manager.
        /// </summary>
        public virtual Guid ViewLayoutGroupId
        {
            get { return _viewLayoutGroupId; }
            set { _viewLayoutGroupId = value; }
        }

        /// <summary>
        /// Init method for ViewLayoutBase instances which require interaction with ControllerManager and View.
        /// </summary>
        /// <param name="controlManager"></param>
        /// <param name="view"></param>
        public virtual void Init(IControllerManager controlManager, View view) { }

        /// <summary>
        /// List of layout indexes sorted by their distance from the selected cell.
        /// If a direction is specified, only indexes of cells that are in
        /// the specified direction of the central cell position are returned.
        /// </summary>
        /// <param name="viewLayout">Selected view layout.</param>
        /// <param name="cellIndex">Index of a central cell from which to sort by distance. </param>
        /// <param name="direction">Direction in which the cells should be situated.</param>
        /// <returns>List of indexes of the sorted cells.</returns>
        public static int[] GetViewLayoutCellIndexesSortedByDistance(ViewLayoutBase viewLayout, int cellIndex,
            DirectionType direction)
        {
            List<CellInfo> cellInfoList = new List<CellInfo>();
            Point normalizationPoint = new Point();

            // A cell index past the end gives an empty result instead of throwing. A negative
            // index is not caught here.
            if (cellIndex >= viewLayout.ViewLayoutArray.Length)
            {
                return new int[0];
            }

            // The selected cell's centre becomes the origin for every angle and distance. Integer
            // division rounds half sizes down, so a 333-wide cell at X=0 has its centre at X=166.
            normalizationPoint.X = viewLayout.ViewLayoutArray[cellIndex].Width / 2 + viewLayout.ViewLayoutArray[cellIndex].X;
            normalizationPoint.Y = viewLayout.ViewLayoutArray[cellIndex].Height / 2 + viewLayout.ViewLayoutArray[cellIndex].Y;

            for (int i = 0; i < viewLayout.ViewLayoutArray.Length; ++i)
            {
                // The selected cell is left out, so it never appears in its own result.
                if (i != cellIndex)
                {
                    CellInfo currentCell = new CellInfo(i, viewLayout.ViewLayoutArray[i],
                        normalizationPoint);
                    cellInfoList.Add(currentCell);
                }
            }

            // Remove cells that are not in the right direction.
            for (int i = cellInfoList.Count - 1; i >= 0; --i)
            {
                bool remove = false;
                // The name "remove" is misleading: true here means the cell is kept, and cells
                // left false are removed below. NoDirection keeps every cell. Boundary angles of
                // exactly 45 or 315 count as Right, and exactly 135 or 225 count as Left, so no
                // angle falls into two sectors.
                switch (direction)
                {
                    case ViewLayoutBase.DirectionType.NoDirection:
                        remove = true;
                        break;
                    case ViewLayoutBase.DirectionType.Up:
                        if (cellInfoList[i].Angle > 45.0 && cellInfoList[i].Angle < 135)
                        {
                            remove = true;
                        }
                        break;
                    case ViewLayoutBase.DirectionType.Left:
                        if (cellInfoList[i].Angle >= 135.0 && cellInfoList[i].Angle <= 225)
                        {
                            remove = true;
                        }
                        break;
                    case ViewLayoutBase.DirectionType.Down:
                        if (cellInfoList[i].Angle > 225.0 && cellInfoList[i].Angle < 315.0)
                        {
                            remove = true;
                        }
                        break;
                    case ViewLayoutBase.DirectionType.Right:
                        if (cellInfoList[i].Angle >= 315.0 || cellInfoList[i].Angle <= 45.0)
                        {
                            remove = true;
                        }
                        break;
                }

                // The loop runs backwards, so RemoveAt does not shift indexes that are still to be
                // visited.
                if (!remove)
                {
                    cellInfoList.RemoveAt(i);
                }
            }

            // List.Sort is not stable, so cells at equal distance can come out in any order.
            cellInfoList.Sort(new CellInfo.DistanceComparer());

            int[] sortedIndexes = new int[cellInfoList.Count];
            for (int i = 0; i < cellInfoList.Count; ++i)
            {
                sortedIndexes[i] = cellInfoList[i].Index;
            }

            return sortedIndexes;
        }

        /// <summary>
        /// Checks if cell is positioned in the requested direction.
        /// </summary>
        /// <param name="cellInfo">Cell info.</param>
        /// <param name="direction">Required direction.</param>
        /// <returns>True if cell's position is in the correct direction.</returns>
        private static bool IsCellInDirection(CellInfo cellInfo, DirectionType direction)
        {
            bool inside = false;
            switch (direction)
            {
                case ViewLayoutBase.DirectionType.NoDirection:
                    inside = true;
                    break;
                case ViewLayoutBase.DirectionType.Up:
                    if (cellInfo.Angle > 45.0 && cellInfo.Angle < 135)
                    {
                        inside = true;
                    }
                    break;
                case ViewLayoutBase.DirectionType.Left:
                    if (cellInfo.Angle >= 135.0 && cellInfo.Angle <= 225)
                    {
                        inside = true;
                    }
                    break;
                case ViewLayoutBase.DirectionType.Down:
                    if (cellInfo.Angle > 225.0 && cellInfo.Angle < 315.0)
                    {
                        inside = true;
                    }
                    break;
                case ViewLayoutBase.DirectionType.Right:
                    if (cellInfo.Angle >= 315.0 || cellInfo.Angle <= 45.0)
                    {
                        inside = true;
                    }
                    break;
            }

            return inside;
        }

        #region Cell info class

        /// <summary>
        /// Class to calculate distance angle from cell source position for each ViewLayout Cell.
        /// </summary>
        private class CellInfo
        {
            private int _cellIndex;
            private Point _normalizedCenterPoint;
            
            /// <summary>
            /// Class constructor.
            /// </summary>
            /// <param name="cellIndex">Index of a cell in the view layout collection.</param>
            /// <param name="cellRectangle">Cell rectangle.</param>
            /// <param name="normalizationPoint">
            /// Winner center location is considered to be the normalization point because 
            /// it is the source location for direction calculation. Normalization
            /// is necessary in order to be flexible if in the future the source
            /// cell is not chosen the same way as now.
            /// </param>
            public CellInfo(int cellIndex, Rectangle cellRectangle, Point normalizationPoint)
            {
                _cellIndex = cellIndex;
                // Create normalized points.
                _normalizedCenterPoint = new Point();
                // Y is negated so that "up" on screen is a positive Y. This makes 90 degrees mean
                // Up and 270 degrees mean Down.
                _normalizedCenterPoint.X = cellRectangle.Left + 
                    cellRectangle.Width / 2 - normalizationPoint.X;
                _normalizedCenterPoint.Y = -(cellRectangle.Top + 
                    cellRectangle.Height / 2 - normalizationPoint.Y);
            }

            /// <summary>
            /// Layout cell index.
            /// </summary>
            public int Index
            {
                get { return _cellIndex; }
            }

            /// <summary>
            /// Get distance from a normalized center to cell center.
            /// </summary>
            public double Distance
            {
                get
                {
                    // The distance is in layout units. A neighbour one 500-wide cell to the right
                    // gives a distance of 500.
                    return Math.Sqrt(Math.Pow(_normalizedCenterPoint.X, 2) +
                        Math.Pow(_normalizedCenterPoint.Y, 2));
                }
            }

            /// <summary>
            /// Get degree angle from a normalized center to cell center.
            /// </summary>
            public double Angle
            {
                get
                {
                    // If a cell's centre matches the selected centre, Distance is 0 and the angle
                    // is NaN. Every directional test fails for NaN, so only NoDirection keeps such
                    // a cell.
                    double cosAngle = _normalizedCenterPoint.X / Distance;
                    // Acos returns 0 to 180 degrees, which cannot tell upper and lower half-planes
                    // apart. The sign of Y below maps the lower half onto 180 to 360.
                    double radAngle = Math.Acos(cosAngle);
                    // Convert to degrees.
                    double degreeAngle = radAngle * 180 / Math.PI;

                    // If Y is positive, return converted value. If Y is negative, value
                    // will be from 180 to 360 so substract degree value from 360.
                    if (_normalizedCenterPoint.Y < 0)
                    {
                        // For example, a cell straight below gives Acos(0) = 90, and this step
                        // turns it into 270.
                        degreeAngle = 360 - degreeAngle;
                    }

                    return degreeAngle;
                }
            }

            /// <summary>
            /// Class to compare distance between layout cells. Distance is distance
            /// of cell center from selected cell center. Distance is calculated in
            /// CellInfo class.
            /// </summary>
            public class DistanceComparer : IComparer<CellInfo>
            {
                public int Compare(CellInfo x, CellInfo y)
                {
                    return x.Distance.CompareTo(y.Distance);
                }
            }
        }

        #endregion

        /// <summary>
        /// The default icon is loaded once by the static constructor and shared by every layout
        /// that does not override IconSource.
        /// </summary>
        static readonly VideoOSIconBitmapSource DefaultViewLayoutIconSource;
        static ViewLayoutBase()
        {
            DefaultViewLayoutIconSource = ConvertToIconBitmapSource(new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ViewLayouts/resources/View Layout Unknown 16 n p.png"));
        }

        // Convert to the icon image source used by plugins.
        internal static VideoOSIconBitmapSource ConvertToIconBitmapSource(System.Uri packUri)
        {
            System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            bitmapImage.BeginInit();

            // Make sure that we create converted object in main thread, and not in worker thread.
            bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;

            bitmapImage.UriSource = packUri;
            bitmapImage.EndInit();
            // After Freeze the bitmap is read-only and can be used from threads other than the one
            // that created it.
            bitmapImage.Freeze();

            VideoOSIconBitmapSource VideoOSIconBitmapSource = new VideoOSIconBitmapSource();
            VideoOSIconBitmapSource.BitmapSource = bitmapImage;
            return VideoOSIconBitmapSource;
        }

        /// <summary>
        /// The kind of view layout direction
        /// </summary>
        public enum DirectionType
        {
            /// <summary>
            ///  Default value
            /// </summary>
            NoDirection = 0,
            /// <summary>
            /// View layout direction is up
            /// </summary>
            Up = 1,
            /// <summary>
            /// View layout direction is left
            /// </summary>
            Left = 2,
            /// <summary>
            ///  View layout direction is down
            /// </summary>
            Down = 3,
            /// <summary>
            /// View layout direction is right
            /// </summary>
            Right = 4
        }

        /// <summary>
        /// The source of view layout
        /// </summary>
        public enum ViewLayoutSource
        {
            /// <summary>
            /// View layout from file
            /// </summary>
            NonServer = 0,
            /// <summary>
            /// View layout from server
            /// </summary>
            Server = 1
        }

        /// <summary>
        /// The number of the view layout cells
        /// </summary>
        public abstract int Size { get; }
        /// <summary>
        /// The position and size of the view layout cells.
        /// for example:
        /// (X=250, Y=0, Width=500, Height=500) is 
        /// (000,250,Value
        ///      |500|
        /// |250  |500|
        /// |Value
        /// This means X is top left point's X coordinate.
        ///            Y is top left point's Y coordinate.
        ///            Width is cell's width.
        ///            Height is cell's height
        /// </summary>
        public abstract Rectangle[] ViewLayoutArray { get; }

        /// <summary>
        /// Layout name displayed in the Layout Manager (and in menu)
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }

        /// <summary>
        /// In LayoutManager we will show label for not allowed views
        /// </summary>
        public bool IsAllowedForNewViews
        {
            get { return _isAllowededForNewViews; }
            set { _isAllowededForNewViews = value; }
        }

        /// <summary>
        /// The PRIBEZO PluginLicenseOk property causes the SDK to look for a TryCast after each plugin is loaded.
        /// To avoid code execution, this plugin is overriding the property to avoid running the plugin
        /// just to query for the PluginLicenseOk property.
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                return true;
            }
        }
    }
}
