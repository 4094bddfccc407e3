namespace VideoOS.Central.ClientControl.Controls.Playback
{
    /// <summary>
    /// View / a rectangular group of cells in a matrix
    /// </summary>
    public class View
    {
        private IMatrixViewGrid _matrixView;
        /// <summary>
        /// Position and size are in cells, not pixels, and may be fractional.
        /// </summary>
        private double _x;
        private double _y;
        private double _width;
        private double _height;
        private bool _isHotSpot;

        /// <summary>
        /// Initializes a new instance of the <see cref="View"/> class.
        /// </summary>
        /// <param name="matrixView">MatrixViewBase.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="isHotSpot">if set to <c>true</c> [is hot spot].</param>
        public View(IMatrixViewGrid matrixView, double x, double y, double width, double height, bool isHotSpot)
        {
            _matrixView = matrixView;
            _x = x;
            _y = y;
            _width = width;
            _height = height;
            _isHotSpot = isHotSpot;
        }

        /// <summary>
        /// X
        /// </summary>
        /// <value></value>
        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        /// <summary>
        /// y
        /// </summary>
        /// <value></value>
        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>
        /// Width
        /// </summary>
        /// <value></value>
        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// Height
        /// </summary>
        /// <value></value>
        public double Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Determines whether this instance is a hot spot.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is hot spot; otherwise, <c>false</c>.
        /// </value>
        public bool IsHotSpot
        {
            get { return _isHotSpot; }
            set { _isHotSpot = value; }
        }

        private int CellWidth
        {
            get
            {
                // Integer division drops the remainder. A width of 803 with 3 pixels of padding on
                // each side and GridSize 4 gives 797 / 4 = 199, leaving 1 pixel unused. A GridSize
                // of 0 throws DivideByZeroException. The value is recomputed on every read, so it
                // follows resizing of the matrix.
                return (_matrixView.Width - _matrixView.DockPadding.Left - _matrixView.DockPadding.Right) / _matrixView.GridSize;
            }
        }

        private int CellHeight
        {
            get
            {
                return (_matrixView.Height - _matrixView.DockPadding.Top - _matrixView.DockPadding.Bottom) / _matrixView.GridSize;
            }
        }

        /// <summary>
        /// Pixel X
        /// </summary>
        /// <value></value>
        public int PixelX
        {
            get
            {
                // The cell offset is truncated toward zero before the padding is added. X = 1.5
                // with a CellWidth of 200 and a left padding of 3 gives 300 + 3 = 303.
                return (int)(X * CellWidth) + _matrixView.DockPadding.Left;
            }
        }
        /// <summary>
        /// Pixel Y
        /// </summary>
        /// <value></value>
        public int PixelY
        {
            get
            {
                return (int)(Y * CellHeight) + _matrixView.DockPadding.Top;
            }
        }
        /// <summary>
        /// Pixel H
        /// </summary>
        /// <value></value>
        public int PixelHeight
        {
            get
            {
                // Heights and widths are sizes, so no padding is added. Height 2 with a CellHeight
                // of 150 gives 300.
                return (int)(Height * CellHeight);
            }
        }
        /// <summary>
        /// Pixel W
        /// </summary>
        /// <value></value>
        public int PixelWidth
        {
            get
            {
                return (int)(Width * CellWidth);
            }
        }
    }

    /// <summary>
    /// The matrix control whose cells a view is laid out on: its size, padding and cells per side.
    /// </summary>
    public interface IMatrixViewGrid
    {
        int Width { get; }
        int Height { get; }
        System.Windows.Forms.ScrollableControl.DockPaddingEdges DockPadding { get; }
        int GridSize { get; }
    }
}
