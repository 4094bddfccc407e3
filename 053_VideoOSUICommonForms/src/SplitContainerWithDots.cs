/*
 * Extends SplitContainer to paint a short row of two-tone dots centered on the splitter, laid out
 * by DotDistance, DotCount and DotSize and suppressed when IsSplitterVisible is false. UpdateDots
 * precomputes each dot's offset from the splitter center. It runs when a dot property changes and,
 * from OnPaint, when Orientation differs from the one last used. OnPaint adds the current splitter
 * center to each offset and draws the dots. Every property setter ignores unchanged values and
 * invalidates after a change so the dots repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// This control provides some additional features over the SplitContainer:
    /// 1) dots in the center of the splitter
    /// 2) ability to hide the splitter line
    /// </summary>
    public class SplitContainerWithDots : SplitContainer
    {
        Point[] _points;
        /// <summary>
        /// Orientation last used by UpdateDots from OnPaint; null before the first paint, which
        /// forces a recompute then.
        /// </summary>
        Orientation? _orientationPrivate = null;
        int _dotDistance;
        int _dotCount;
        int _dotSize;
        Size _shadowOffset;
        Size _pointOffset;
        Size _dot2DSize;
        bool _isSplitterVisible;

        public SplitContainerWithDots() : base()
        {
            // Default values
            DotDistance = 4;
            // Setting DotDistance above computed nothing because DotCount was still zero; the
            // points this line computes are recomputed once DotSize is set below.
            DotCount = 9;
            DotSize = 2;
            _isSplitterVisible = true;
        }

        public int DotDistance
        {
            get
            {
                return _dotDistance;
            }

            set
            {
                if (_dotDistance == value)
                {
                    return;
                }
                _dotDistance = value;
                UpdateDots();
                Invalidate();
            }
        }

        public int DotCount
        {
            get
            {
                return _dotCount;
            }

            set
            {
                // The early return runs before validation, and any new count must be a positive
                // odd number; for example, 9 gives one center dot and four pairs.
                if (_dotCount == value)
                {
                    return;
                }
                if (value < 0)
                {
                    throw new ArgumentException("Illegal value.", "value");
                }
                if ((value % 2) != 1)
                {
                    throw new ArgumentException("The number of dots has to be an odd number.", "value");
                }
                _dotCount = value;
                UpdateDots();
                Invalidate();
            }
        }

        public int DotSize
        {
            get
            {
                return _dotSize;
            }

            set
            {
                if (_dotSize == value)
                {
                    return;
                }
                _dotSize = value;
                UpdateDots();
                Invalidate();
            }
        }

        public bool IsSplitterVisible
        {
            get
            {
                return _isSplitterVisible;
            }

            set
            {
                if (_isSplitterVisible == value)
                {
                    return;
                }
                _isSplitterVisible = value;
                Invalidate();
            }
        }

        void UpdateDots()
        {
            int dotDistance;

            if (DotCount > 0)
            {
                _points = new Point[DotCount];

                if (Orientation == Orientation.Horizontal)
                {
                    _points[0] = new Point(0, 0);

                    dotDistance = DotDistance;
                    // Each pass places a pair on either side of the center dot, stepping outward.
                    // With DotCount 5 and DotDistance 4 the points are (0,0), (-4,0), (4,0),
                    // (-8,0), (8,0).
                    for (int i = 0; i < DotCount - 2; i += 2)
                    {
                        _points[i + 1] = new Point(_points[0].X - dotDistance, _points[0].Y);
                        _points[i + 2] = new Point(_points[0].X + dotDistance, _points[0].Y);
                        dotDistance += DotDistance;
                    }
                }
                else
                {
                    _points[0] = new Point(0, 0);

                    dotDistance = DotDistance;
                    // Same layout along Y, with the positive offset of each pair placed first.
                    for (int i = 0; i < DotCount - 2; i += 2)
                    {
                        _points[i + 1] = new Point(_points[0].X, _points[0].Y + dotDistance);
                        _points[i + 2] = new Point(_points[0].X, _points[0].Y - dotDistance);
                        dotDistance += DotDistance;
                    }
                }

                // With DotSize 2 the light square's corner is at (-1,-1), which centers it on the
                // point, and the dark square's corner is at (-2,0), one pixel left and down.
                _shadowOffset = new Size(-DotSize / 2 - 1, -DotSize / 2 + 1);
                _pointOffset = new Size(-DotSize / 2, -DotSize / 2);
                _dot2DSize = new Size(DotSize, DotSize);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Repaint so the dots follow the new center.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Size baseOffset;
            Point dotPos;

            // This class has no hook for Orientation changes, so a switch is caught at the next
            // paint, before the points are used.
            if ((_orientationPrivate == null) || (_orientationPrivate != Orientation))
            {
                _orientationPrivate = Orientation;
                UpdateDots();
            }

            // Handle the dots
            if ((DotCount > 0) && IsSplitterVisible)
            {
                if (Orientation == Orientation.Horizontal)
                {
                    // For a horizontal splitter, Width 300, SplitterDistance 100 and SplitterWidth
                    // 4 center the dots at (150, 102).
                    baseOffset = new Size(this.Width / 2, this.SplitterDistance + SplitterWidth / 2);
                }
                else
                {
                    baseOffset = new Size(this.SplitterDistance + SplitterWidth / 2, this.Height / 2);
                }
                foreach (Point p in _points)
                {
                    dotPos = Point.Add(p, baseOffset);

                    e.Graphics.FillRectangle(SystemBrushes.ControlLightLight, new Rectangle(Point.Add(dotPos, _pointOffset), _dot2DSize));
                    // The dark square is drawn after the light one, so it covers their overlap.
                    e.Graphics.FillRectangle(SystemBrushes.ControlDarkDark, new Rectangle(Point.Add(dotPos, _shadowOffset), _dot2DSize));
                }
            }
        }
    }
}
