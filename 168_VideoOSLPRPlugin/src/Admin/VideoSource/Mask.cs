using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Drawing;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    /// <summary>
    /// A mask is a way to define an area that excludes motion.
    /// </summary>
    public class Mask
    {
        /// <summary>
        /// One bit per cell, row by row, most significant bit first. Length is
        /// ceil(Width*Height/8): 10x3 gives 30 bits, so 4 bytes, and the last 2 bits are unused.
        /// </summary>
        private byte[] _mask;
        private Size _size;

        /// <summary>
        /// The dimensions of the mask (x width, y height)
        /// </summary>
        public Size Size
        {
            get
            {
                return _size;
            }
            set
            {
                if (value != _size)
                {
                    // The copy is taken before the buffer is replaced so old cells can still be
                    // read.
                    var originalMask = Clone();
                    _size = value;
                    var bits = value.Width * value.Height / 8.0f;
                    var bytes = (int)Math.Ceiling(bits);
                    _mask = new byte[bytes];

                    for (int y = 0; y < _size.Height; ++y)
                    {
                        // Nearest-neighbour resampling by integer division: going from height 4 to
                        // 8, y=5 reads original row 4*5/8 = 2.
                        var originalY = originalMask.Size.Height * y / value.Height;
                        for (int x = 0; x < _size.Width; ++x)
                        {
                            var originalX = originalMask.Size.Width * x / value.Width;
                            bool val = originalMask.GetCell(new Point(originalX, originalY));
                            SetCell(new Point(x, y), val);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the raw buffer of the mask, with the bytes containing the bits of the mask.
        /// </summary>
        public ReadOnlyCollection<byte> MaskBuffer
        {
            get { return new ReadOnlyCollection<byte>(_mask); }
        }


        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="size">The number of cells in the mask</param>
        /// <param name="initialValue">The initial value of each cell (true=enabld)</param>
        public Mask(Size size, bool initialValue)
        {
            _size = size;
            var byteValue = initialValue ? (byte)0xff : (byte)0;
            var bits = size.Width * size.Height / 8.0f;
            var bytes = (int)Math.Ceiling(bits);
            _mask = Enumerable.Repeat(byteValue, bytes).ToArray();
        }

        /// <summary>
        /// Constructor that passes the raw buffer of the mask, the buffer is the
        /// bytes of the mask bits.
        /// </summary>
        /// <param name="mask"></param>
        /// <param name="size"></param>
        public Mask(byte[] mask, Size size)
        {
            _size = size;
            // A buffer that is long enough is kept as is, not copied, so later writes by the
            // caller show in the mask. A null or short buffer gives a mask with every cell false.
            if (mask != null && (mask.Length * 8) >= (size.Width * size.Height ) )
            {
                _mask = mask;
            }
            else
            {
                var bits = size.Width * size.Height / 8.0f;
                var bytes = (int)Math.Ceiling(bits);
                _mask = new byte[bytes];
            }
        }

        /// <summary>
        /// Clone the mask
        /// </summary>
        /// <returns></returns>
        public Mask Clone()
        {
            byte[] copyOfBits = null;
            if (_mask != null)
            {
                copyOfBits = new byte[_mask.Length];
                _mask.CopyTo(copyOfBits, 0);
            }
            return new Mask(copyOfBits, _size);
        }

        /// <summary>
        /// Get the value of a specific cell
        /// </summary>
        /// <param name="cell">The coordinates of the cell in the mask</param>
        /// <returns>True if enabled</returns>
        public bool GetCell(Point cell)
        {
            // Width 10, cell (3,2): bit 23, byte 2, bit 7 of that byte, tested with 0x01.
            var bitIndex = (cell.Y * _size.Width) + cell.X;
            var index = bitIndex / 8;
            var subBitIndex = bitIndex % 8;

            // An index past the buffer reads as false instead of throwing.
            return _mask != null && index < _mask.Length && (_mask[index] & (byte)(0x80 >> subBitIndex)) != 0;
        }

        /// <summary>
        /// Set the value of a cell
        /// </summary>
        /// <param name="cell">The coordinates of a cell in the mask</param>
        /// <param name="value">true if enabled</param>
        public void SetCell(Point cell, bool value)
        {
            if (_mask != null)
            {
                var bitIndex = (cell.Y * _size.Width) + cell.X;
                var index = bitIndex / 8;
                var subBitIndex = bitIndex % 8;
                // Writes past the buffer are ignored.
                if (index < _mask.Length)
                {
                    if (value)
                    {
                        _mask[index] |= (byte)(0x80>> subBitIndex);
                    }
                    else
                    {
                        _mask[index] &= (byte)~(0x80 >> subBitIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Set a rectangle of cells with value
        /// </summary>
        /// <param name="point1">The coordinates of one corner</param>
        /// <param name="point2">The coordinates of the opposite corner</param>
        /// <param name="value"></param>
        public void SetRectangle(Point point1, Point point2, bool value)
        {
            // Corners may come in any order; both are inclusive and clamped to the grid.
            var x1 = Math.Max(Math.Min(point1.X, point2.X), 0);
            var x2 = Math.Min(Math.Max(point1.X, point2.X), _size.Width - 1);
            var y1 = Math.Max(Math.Min(point1.Y, point2.Y), 0);
            var y2 = Math.Min(Math.Max(point1.Y, point2.Y), _size.Height - 1);

            for (int currentY = y1; currentY <= y2; ++currentY)
            {
                for (int currentX = x1; currentX <= x2; ++currentX)
                {
                    SetCell(new Point(currentX, currentY), value);
                }
            }
            
        }

        /// <summary>
        /// Set a rectangle of cells with value
        /// </summary>
        /// <param name="rectangle">In "world" coordinates (0.0..1.0)</param>
        /// <param name="value"></param>
        public void SetRectangle( RectangleF rectangle, bool value)
        {
            // RectangleF.IsEmpty is true when width or height is zero or less.
            if (rectangle.IsEmpty)
            {
                throw new ArgumentOutOfRangeException("rectangle", "Rectangle cannot be empty");
            }
            if (rectangle.Left < 0.0 || rectangle.Right > 1.0 ||
                rectangle.Top < 0.0 || rectangle.Bottom > 1.0)
            {
                throw new ArgumentOutOfRangeException("rectangle", "Rectangle must be within the coordinate system");
            }
            // Floor mapping with an inclusive far corner: width 20 and 0.25..0.5 sets columns 5 to
            // 10. A right or bottom edge of 1.0 maps to Width or Height and is clamped to the last
            // cell.
            var top = (int)Math.Floor(rectangle.Top * _size.Height);
            var left = (int)Math.Floor(rectangle.Left * _size.Width);
            var bottom = (int)Math.Floor(rectangle.Bottom * _size.Height);
            var right = (int)Math.Floor(rectangle.Right * _size.Width);

            Point point1 = new Point(left, top);
            Point point2 = new Point(right, bottom);
            SetRectangle(point1, point2, value);
        }

        /// <summary>
        /// Returns the cells of the mask as an array of booleans with the length of Width * Height
        /// </summary>
        /// <returns></returns>
        public bool[] GetCells()
        {
            // Index y*Width+x, the same order SetCells reads.
            var cells = new bool[_size.Width * _size.Height];
            for (int y = 0; y < _size.Height; y++)
            {
                for (int x = 0; x < _size.Width; x++)
                {
                    cells[y * _size.Width + x] = GetCell(new Point(x, y));
                }
            }
            return cells;
        }

        /// <summary>
        /// Copies the given boolean array to the mask
        /// </summary>
        /// <param name="cells"></param>
        public void SetCells(bool[] cells)
        {
            if (cells == null)
            {
                throw new ArgumentNullException("cells");
            }
            if (cells.Length != _size.Height * _size.Width)
            {
                throw new ArgumentException("The length of cells must match the mask size.");
            }
            for ( int y = 0; y < _size.Height; ++y)
            {
                for (int x = 0; x < _size.Width; ++x)
                {
                    SetCell(new Point(x, y), cells[y * _size.Width + x]);
                }
            }

        }

        /// <summary>
        /// Checks if the mask is valid for a given image
        /// </summary>
        /// <remarks>
        /// The algo internally requires that the pmask has no horizontal consecutive line
        /// wich is greater than 1/50 of the width or no more than a contiguous 1/10 of the height
        /// </remarks>
        public bool IsValidForImageSize(Size imageSize)
        {
            // Limits are in cells: a 20-wide grid on a 1000-pixel image gives 50*20/1000 = 1.0, so
            // a run of 2 set cells exceeds it.
            double maxHori = (50.0 * _size.Width) / imageSize.Width;
            double maxVerti = (10.0 * _size.Height) / imageSize.Height;

            bool hasHoriLineMasked = false;
            bool hasVertiLineMasked = false;
            // Array of int to save only one lign of data
            int[] vertiCpt = new int[_size.Width];

            for (int y = 0; y < _size.Height; ++y)
            {
                var horiCpt = 0;

                for (var x = 0; x < _size.Width; ++x)
                {
                    if (GetCell(new Point(x, y)))
                    {
                        hasHoriLineMasked |= (++horiCpt) > maxHori;

                        hasVertiLineMasked |= (++vertiCpt[x]) > maxVerti;

                        // Both flags stay set once raised, so the horizontal and vertical runs may
                        // be in different places.
                        if (hasHoriLineMasked && hasVertiLineMasked)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        horiCpt = 0;
                        vertiCpt[x] = 0;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Converts the mask to a readable format, "0" to be excluded, "1" to included
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var sb = new StringBuilder();

            for(int row = 0; row < this.Size.Height; row++)
            {
                for(int col = 0; col < this.Size.Width; col++)
                {
                    sb.Append(GetCell(new Point(col, row)) ? '1' : '0');
                }
                sb.AppendLine();
            }

            return sb.ToString();
        }

    }
}
