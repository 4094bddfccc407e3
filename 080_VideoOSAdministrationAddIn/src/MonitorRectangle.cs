/*
 * Shows each video wall monitor as a draggable gradient label on a canvas and keeps its position
 * and size as fractions of the canvas and of the wall. MonitorRectangle builds the label in the
 * parent's controls and sizes it from the monitor's physical size through DesignUtils. In edit
 * mode, dragging clamps the label inside the canvas border and snaps its edges to nearby
 * rectangles. Mouse up stores the pixel position back as fractions, and
 * ApplyLocalPercentRectangleToMonitors writes those fractions to the monitor's location in wall
 * units. DesignUtils turns a diagonal size and aspect ratio into width, height and location in
 * inches, centimeters or fractions of the wall.
 */
using Infragistics.Win.Misc;
using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{

    /// <summary>
    /// Pairs one monitor with one label on the parent canvas; "percent" values here are fractions
    /// from 0 to 1 that are multiplied directly by canvas pixels.
    /// </summary>
    internal class MonitorRectangle
    {
        UltraLabel _label;
        /// <summary>
        /// Raised on mouse down in edit mode and by Select, with this rectangle as sender.
        /// </summary>
        public event EventHandler RectangleSelected;
        /// <summary>
        /// The parent's canvas size must already be set, because the label's pixel bounds are
        /// computed from it before the constructor returns.
        /// </summary>
        public MonitorRectangle(Monitor videoMonitor, MonitorRectangles parent,  double XInPercent, double YInPercent)
        {
            Parent = parent;
            VideoMonitor = videoMonitor;

            // local representation
            _label = new UltraLabel();
            _label.Appearance.BackColor = System.Drawing.Color.Aqua;
            _label.Appearance.BackColor2 = System.Drawing.Color.Blue;
            _label.Appearance.BackGradientStyle = Infragistics.Win.GradientStyle.DiagonalForward;
            _label.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;
            _label.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            _label.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.RaisedFlat;
            _label.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedFlat;
            _label.MouseMove += new MouseEventHandler(lblMonitorRectangle_MouseMove);
            _label.MouseDown += new MouseEventHandler(lblMonitorRectangle_MouseDown);
            _label.MouseUp += new MouseEventHandler(lblMonitorRectangle_MouseUp);
            _label.Name = "lblMonitorRectangle";
            _label.Text = videoMonitor.Name;
            // The label becomes a child of the parent, so its Left and Top are in canvas pixels,
            // which the drag and snap code relies on.
            parent.Controls.Add(_label);
            this.XInPercent = XInPercent;
            this.YInPercent = YInPercent;
            // Size fractions come from the monitor's physical size over the wall size, while the
            // position fractions are taken from the arguments as given.
            WidthInPercent = DesignUtils.GetWidth(Messure.percent,videoMonitor);
            HeightInPercent = DesignUtils.GetHeight(Messure.percent, videoMonitor);

            ApplyLocalPercentRectangleToLabel();
            _label.BringToFront();
        }

        public MonitorRectangles Parent {get; set;}
        public Monitor VideoMonitor {get; set;}
        public Double XInPercent {get; set;}
        public Double YInPercent {get; set;}
        public Double WidthInPercent {get; set;}
        public Double HeightInPercent {get; set;}

        /// <summary>
        /// Drag state lives between MouseDown and MouseUp; the offsets are where inside the label
        /// the user grabbed it.
        /// </summary>
        private bool isDragging = false;
        private int clickOffsetX = 0;
        private int clickOffsetY = 0;

        private void lblMonitorRectangle_MouseDown(object sender, MouseEventArgs e)
        {
            if (Parent.EditMode)
            {
                UltraLabel label = (UltraLabel)sender;
                label.BringToFront();
                label.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Raised;
                label.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Raised;
                // The event fires before dragging starts, so a handler sees the selection even if
                // the mouse never moves.
                RectangleSelected.Invoke(this, new EventArgs());

                isDragging = true;
                // e.X and e.Y are relative to the label, so they record the grab point inside it.
                clickOffsetX = e.X;
                clickOffsetY = e.Y;
            }
        }

        private void lblMonitorRectangle_MouseUp(object sender, MouseEventArgs e)
        {
            if (Parent.EditMode)
            {
                UltraLabel label = (UltraLabel)sender;
                isDragging = false;
                label.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.RaisedFlat;;
                label.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.RaisedFlat;
                // Only the position goes back to fractions; the size fractions stay as they are.
                // Example: Left 200 on an 800 px canvas gives 0.25.
                XInPercent = (Double)label.Left / Parent.CanvasWidth;
                YInPercent = (Double)label.Top / Parent.CanvasHeight;
            }
        }

        /// <summary>
        /// Computes a new label position, clamps it to the canvas border, then snaps its edges to
        /// nearby rectangles before moving it.
        /// </summary>
        private void lblMonitorRectangle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Parent.EditMode && isDragging)
            {
                UltraLabel label = (UltraLabel)sender;
                // Keeps the grab point under the cursor. Example: grabbed at 10, Left 100, e.X 25
                // gives a new left of 115.
                var LabelLoc_X = e.X + label.Left - clickOffsetX;
                var LabelLoc_Y = e.Y + label.Top - clickOffsetY;
                var RightEdge_X = LabelLoc_X + label.Width;
                var BottomEdge_Y = LabelLoc_Y + label.Height;
                bool MoveInX = true;
                bool MoveInY = true;
                // local border from canvas
                if (LabelLoc_X < Parent.CalculatedBorderInPixels)
                {
                    // Past the left border the label is pinned at once and MoveInX is cleared, so
                    // any snap result in X is not applied on this event.
                    label.Left = Parent.CalculatedBorderInPixels;
                    LabelLoc_X = label.Left;
                    RightEdge_X = label.Left + label.Width;
                    MoveInX = false;
                }

                // Example: canvas 800, border 10, label width 100 pins Left at 690. A label wider
                // than the space inside the borders meets both checks, and this one runs last.
                if (RightEdge_X > Parent.CanvasWidth - Parent.CalculatedBorderInPixels)
                {
                    label.Left = Parent.CanvasWidth - Parent.CalculatedBorderInPixels - label.Width;
                    RightEdge_X = label.Left + label.Width;
                    LabelLoc_X = label.Left;
                    MoveInX = false;
                }
                if (LabelLoc_Y < Parent.CalculatedBorderInPixels)
                {
                    label.Top = Parent.CalculatedBorderInPixels;
                    LabelLoc_Y = label.Top;
                    BottomEdge_Y = label.Top + label.Height;
                    MoveInY = false;
                }

                if (BottomEdge_Y > Parent.CanvasHeight - Parent.CalculatedBorderInPixels)
                {
                    label.Top = Parent.CanvasHeight - Parent.CalculatedBorderInPixels - label.Height;
                    LabelLoc_Y = label.Top;
                    BottomEdge_Y = LabelLoc_Y + label.Height;
                    MoveInY = false;
                }

                // snap to other rectangles
                int newx_with_min_difference = LabelLoc_X;
                // int.MaxValue marks that no candidate has been found yet for that edge.
                int min_difference_x = int.MaxValue;
                int newy_with_min_difference = LabelLoc_Y;
                int min_difference_y = int.MaxValue;
                int newx_right_with_min_difference = RightEdge_X;
                int min_difference_right_x = int.MaxValue;
                int newy_bottom_with_min_difference = BottomEdge_Y;
                int min_difference_bottom_y = int.MaxValue;
                foreach (MonitorRectangle rectangle in Parent.Values)
                {
                    // The dragged rectangle itself is skipped by matching the monitor Id.
                    if (rectangle.VideoMonitor.Id == VideoMonitor.Id)
                        continue;             
                    // Horizontal gap between the two boxes, 0 when they overlap in X. Example:
                    // this label spans 100..200 and the other 230..330, which gives a gap of 30.
                    int deltax = Math.Max(Math.Max(0, LabelLoc_X - (rectangle._label.Left + rectangle._label.Width)), rectangle._label.Left - (RightEdge_X));
                    int deltay = Math.Max(0, LabelLoc_Y - (rectangle._label.Top + rectangle._label.Height));
                    deltay = Math.Max(deltay, rectangle._label.Top - BottomEdge_Y);
                    // Rectangles whose straight-line gap is beyond the snap distance take no part
                    // in snapping.
                    if ((int)Math.Pow(deltax, 2) + (int)Math.Pow(deltay, 2) > Math.Pow(Parent.CalculatedSnapInPixels, 2))
                        continue;
                    // Candidate: left edges aligned.
                    int deltax_abs = Math.Abs(LabelLoc_X - rectangle._label.Left);
                    if (deltax_abs < min_difference_x)
                    {
                        newx_with_min_difference = rectangle._label.Left;
                        min_difference_x = deltax_abs;
                    }
                    // Candidate: this label placed right of the other, with
                    // CalculatedRectangleInPixels of spacing.
                    deltax_abs =  Math.Abs(LabelLoc_X - (rectangle._label.Left + rectangle._label.Width + Parent.CalculatedRectangleInPixels));
                    if (deltax_abs < min_difference_x)
                    {
                        newx_with_min_difference = rectangle._label.Left + rectangle._label.Width + Parent.CalculatedRectangleInPixels;
                        min_difference_x = deltax_abs;
                    }

                    // Candidate: this label's right edge placed left of the other, with the same
                    // spacing.
                    deltax_abs =  Math.Abs(RightEdge_X - (rectangle._label.Left - Parent.CalculatedRectangleInPixels));
                    if (deltax_abs < min_difference_right_x)
                    {
                        newx_right_with_min_difference = rectangle._label.Left - Parent.CalculatedRectangleInPixels;
                        min_difference_right_x = deltax_abs;
                    }
                    // Candidate: right edges aligned.
                    deltax_abs =  Math.Abs(RightEdge_X - (rectangle._label.Left + rectangle._label.Width));
                    if (deltax_abs < min_difference_right_x)
                    {
                        newx_right_with_min_difference = rectangle._label.Left + rectangle._label.Width;
                        min_difference_right_x = deltax_abs;
                    }

                    // The same four candidates follow for the vertical axis; the variable name is
                    // reused for Y distances.
                    deltax_abs =  Math.Abs(LabelLoc_Y - rectangle._label.Top);
                    if (deltax_abs < min_difference_y)
                    {
                        newy_with_min_difference = rectangle._label.Top;
                        min_difference_y = deltax_abs;
                    }
                    deltax_abs =  Math.Abs(LabelLoc_Y - (rectangle._label.Top + rectangle._label.Height + Parent.CalculatedRectangleInPixels));
                    if (deltax_abs < min_difference_y)
                    {
                        newy_with_min_difference = rectangle._label.Top + rectangle._label.Height + Parent.CalculatedRectangleInPixels;
                        min_difference_y = deltax_abs;
                    }

                    deltax_abs =  Math.Abs(BottomEdge_Y - (rectangle._label.Top - Parent.CalculatedRectangleInPixels));
                    if (deltax_abs < min_difference_bottom_y)
                    {
                        newy_bottom_with_min_difference = rectangle._label.Top - Parent.CalculatedRectangleInPixels;
                        min_difference_bottom_y = deltax_abs;
                    }
                    deltax_abs =  Math.Abs(BottomEdge_Y - (rectangle._label.Top + rectangle._label.Height));
                    if (deltax_abs < min_difference_bottom_y)
                    {
                        newy_bottom_with_min_difference = rectangle._label.Top + rectangle._label.Height;
                        min_difference_bottom_y = deltax_abs;
                    }
                }
                // The closer of the left and right candidates wins, with ties going to left, and
                // only if it is under the snap distance. Example: left 7 and right 3 with snap 5
                // snaps the right edge.
                if (min_difference_x <= min_difference_right_x && min_difference_x < Parent.CalculatedSnapInPixels)
                {
                    LabelLoc_X = newx_with_min_difference;
                }
                else if (min_difference_right_x <= min_difference_x && min_difference_right_x < Parent.CalculatedSnapInPixels)
                {
                   // The snapped right edge is turned back into a left position by subtracting the
                   // label width.
                   LabelLoc_X = newx_right_with_min_difference - label.Width;
                }

                if (min_difference_y <= min_difference_bottom_y && min_difference_y < Parent.CalculatedSnapInPixels)
                {
                    LabelLoc_Y = newy_with_min_difference;
                }
                else if (min_difference_bottom_y <= min_difference_y && min_difference_bottom_y < Parent.CalculatedSnapInPixels)
                {
                    LabelLoc_Y = newy_bottom_with_min_difference - label.Height;
                }

                // An axis that was clamped keeps its pinned position and ignores the snap.
                if (MoveInX)
                {
                    label.Left = LabelLoc_X;
                }
                if (MoveInY)
                {
                    label.Top = LabelLoc_Y;
                }
            }
        }
        /// <summary>
        /// Turns fractions into rounded pixel bounds. Example: YInPercent 0.25 on a 600 px canvas
        /// gives Top 150.
        /// </summary>
        public void ApplyLocalPercentRectangleToLabel()
        {
            _label.Top = (int)Math.Round(YInPercent * Parent.CanvasHeight);
            _label.Left = (int)Math.Round(XInPercent * Parent.CanvasWidth);
            _label.Height = (int)Math.Round(HeightInPercent * Parent.CanvasHeight);
            _label.Width = (int)Math.Round(WidthInPercent * Parent.CanvasWidth);
        }

        /// <summary>
        /// Only the location goes to the monitor; the size stays derived from the monitor's own
        /// size and aspect ratio.
        /// </summary>
        public void ApplyLocalPercentRectangleToMonitors()
        {
            DesignUtils.SetLocation(XInPercent, YInPercent, Messure.percent, VideoMonitor);
        }

        /// <summary>
        /// Re-reads the size fractions from the monitor and redraws the label at its stored
        /// position.
        /// </summary>
        public void ApplyNewMonitorSizeToRectangle()
        {
            HeightInPercent = DesignUtils.GetHeight(Messure.percent, VideoMonitor);
            WidthInPercent = DesignUtils.GetWidth(Messure.percent, VideoMonitor);
            ApplyLocalPercentRectangleToLabel();
        }

        /// <summary>
        /// Raises the selection event without changing borders or z-order, as mouse down does.
        /// </summary>
        public void Select()
        {
            RectangleSelected.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// The key is the monitor Id as a string.
        /// </summary>
        public string DisplaySortKey
        {
            get
            {
                return VideoMonitor.Id.ToString();
            }
        }
    }
    /// <summary>
    /// Converts a monitor's diagonal size, aspect ratio and location between inches, centimeters
    /// and fractions of its video wall.
    /// </summary>
    internal static class DesignUtils
    {
        const double centimeterprinch = 2.54; // 1 inch is 2.54 centimeters
        /// <summary>
        /// Width is the diagonal scaled by the width leg of the ratio triangle; any ratio other
        /// than 4x3 is treated as 16:9.
        /// </summary>
        public static double GetWidth(Messure messure, Monitor monitor)
        {
            double result = 0;
            double width = 0;
            if(monitor.AspectRatio == AspectRatio.Aspect4x3)
            {
                var diagonal = Math.Sqrt(Math.Pow(3, 2) + Math.Pow(4, 2));
                // A 4:3 triangle has a diagonal of 5, so width is 4/5 of the size. Example: 20
                // gives 16.
                width = monitor.MonitorSize * (4/ diagonal);
            }
            else
            {
                var diagonal = Math.Sqrt(Math.Pow(9, 2) + Math.Pow(16, 2));
                // A 16:9 diagonal is about 18.36, so width is about 0.872 of the size.
                width = monitor.MonitorSize * (16/ diagonal);
            }
            // A unit not listed in the switch leaves the result at 0.
            switch(messure)
            {
                case Messure.inches:
                    result = width; // 1inch = 1 inch
                    break;
                case Messure.centimeter:
                    result = width * centimeterprinch; // 1inch = 2.54cm
                    break;
                case Messure.percent:
                    // This gives a fraction, not 0 to 100. Example: 16 on a wall 64 wide gives
                    // 0.25.
                    result = width / monitor.VideoWall.Width; // width in videowall / total video wall width
                    break;
            }
            return result;
        }

        /// <summary>
        /// Height uses the height leg of the same triangles as GetWidth.
        /// </summary>
        public static double GetHeight(Messure messure, Monitor monitor)
        {
            double result = 0;
            double height = 0;
            if(monitor.AspectRatio == AspectRatio.Aspect4x3)
            {
                var diagonal = Math.Sqrt(Math.Pow(3, 2) + Math.Pow(4, 2));
                // Example: a 20 inch 4:3 monitor is 12 high.
                height = monitor.MonitorSize * (3 / diagonal);
            }
            else
            {
                var diagonal = Math.Sqrt(Math.Pow(9, 2) + Math.Pow(16, 2));
                // For 16:9 the height is about 0.490 of the diagonal.
                height = monitor.MonitorSize * (9 / diagonal);
            }
           switch(messure)
            {
                case Messure.inches:
                    result = height; // 1inch = 1 inch
                    break;
                case Messure.centimeter:
                    result = height * centimeterprinch; // 1inch = 2.54cm
                    break;
                case Messure.percent:
                    // A fraction of the wall height, matching how the constructor scales labels to
                    // canvas height.
                    result = height / monitor.VideoWall.Height; // height in videowall / total video wall height
                    break;
            }
            return result;
        }

        /// <summary>
        /// Location is taken as inches, so the inches case falls through the switch unchanged.
        /// </summary>
        public static double GetLocationX(Messure messure, Monitor monitor)
        {
            var resultPoint = monitor.Location;
            double result = resultPoint.X;
            switch(messure)
            {
                case Messure.centimeter:
                    result *= centimeterprinch;
                    break;
                case Messure.percent:
                    // Example: X 16 on a wall 64 wide gives 0.25.
                    result /= monitor.VideoWall.Width;
                    break;
            }
            return result;
        }
        public static double GetLocationY(Messure messure, Monitor monitor)
        {
            var resultPoint = monitor.Location;
            double result = resultPoint.Y;
            switch(messure)
            {
                case Messure.centimeter:
                    result *= centimeterprinch;
                    break;
                case Messure.percent:
                    result /= monitor.VideoWall.Height;
                    break;
            }
            return result;
        }
        /// <summary>
        /// The inverse of GetLocationX and GetLocationY: centimeters are divided by 2.54 and
        /// fractions are multiplied by the wall size. Example: 0.25 on a 64 wide wall stores 16.
        /// </summary>
        public static void SetLocation(double x, double y, Messure messure, Monitor monitor)
        {
            var resultX = x;
            var resultY = y;
            switch(messure)
            {
                case Messure.centimeter:
                    resultX /= centimeterprinch;
                    resultY /= centimeterprinch;
                    break;
                case Messure.percent:
                    resultX *= monitor.VideoWall.Width;
                    resultY *= monitor.VideoWall.Height;
                    break;
            }
            // Both coordinates are written into the monitor's Location members, which is how the
            // dragged position reaches the monitor.
            monitor.Location.X = resultX;
            monitor.Location.Y = resultY;
        }

    }
}
