/*
 * Draws a video wall's monitors as rectangles on a panel sized to the wall's aspect ratio, and
 * lets callers pan and zoom the whole layout in fixed steps. UserControlMonitorLayoutSetup sizes
 * pnlVideowall inside pnlResizePanel and then builds a MonitorRectangles collection. That
 * collection creates one MonitorRectangle per monitor, keyed by the monitor's Id, and receives the
 * panel's control list. Each rectangle keeps its position and size as fractions of the canvas. Pan
 * and zoom change those fractions for every rectangle together, but only after a bounds check
 * passes for all of them. Selection events pass from each rectangle through MonitorRectangles to
 * this control's RectangleSelected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlMonitorLayoutSetup : UserControl
    {
        /// <summary>
        /// Wall given to Init. It sets the panel's aspect ratio, and ZoomIn and ZoomOut change its
        /// Width and Height.
        /// </summary>
        private VideoOS.Management.VmoClient.VideoWall _videoWall;
        /// <summary>
        /// Null until Init runs; SelectMonitorRectangle, the layout, zoom and move methods all
        /// dereference it.
        /// </summary>
        private MonitorRectangles monitorRectangles;

        public event EventHandler RectangleSelected;

        private void monitorRectangle_RectangleSelected(object sender, EventArgs e)
        {
            // With no subscriber attached, the selection is not passed on.
            RectangleSelected?.Invoke(sender, e);
        }

        public UserControlMonitorLayoutSetup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The panel is sized before the rectangles are built, so the rectangles use the panel's
        /// new width and height.
        /// </summary>
        public void Init(VideoOS.Management.VmoClient.VideoWall videoWall)
        {
            _videoWall = videoWall;
            pnlVideowall.Controls.Clear();
            SetVideoWallDimensions();
            ApplyVideoWallMonitors(videoWall);
        }

        /// <summary>
        /// Stops at the first rectangle whose monitor has this Id; an unknown Id selects nothing.
        /// </summary>
        public void SelectMonitorRectangle(Guid monitorId)
        {
            foreach (MonitorRectangle m in monitorRectangles.Values)
            {
                if (m.VideoMonitor.Id == monitorId)
                {
                    m.Select();
                    break;
                }
            }
        }

        /// <summary>
        /// Read only when the rectangles are built, so set it before calling Init for it to take
        /// effect.
        /// </summary>
        public bool EditMode { get; set; }

        /// <summary>
        /// Builds a new collection each time; the old one is emptied and its rectangles' controls
        /// are removed from the panel.
        /// </summary>
        private void ApplyVideoWallMonitors(VideoOS.Management.VmoClient.VideoWall videoWall)
        {
            if (monitorRectangles != null)
                monitorRectangles.Clear();            
            pnlVideowall.Controls.Clear();
            int width = pnlVideowall.Width;
            int height = pnlVideowall.Height;

            // The current panel size becomes the canvas for converting fractions to pixels.
            monitorRectangles = new MonitorRectangles(videoWall, EditMode, pnlVideowall.Controls, width, height);
            monitorRectangles.RectangleSelected += monitorRectangle_RectangleSelected;
        }

        /// <summary>
        /// Pan and zoom change only the rectangles' fractions and labels; this passes the current
        /// layout on to each rectangle's monitor.
        /// </summary>
        public void ApplyLayoutChangesToMonitors()
        {
            foreach (MonitorRectangle item in monitorRectangles.Values)
            {
                item.ApplyLocalPercentRectangleToMonitors();
            }
        }

        /// <summary>
        /// Also fires when SetVideoWallDimensions resizes the panel, including during the first
        /// Init while the collection is still null.
        /// </summary>
        private void pnlVideowall_Resize(object sender, EventArgs e)
        {
            if (monitorRectangles != null)
            {
                // Keeps the canvas in step with the panel, so the labels are redrawn at the same
                // fractions of the new size.
                monitorRectangles.CanvasWidth = pnlVideowall.Width;
                monitorRectangles.CanvasHeight = pnlVideowall.Height;
                foreach (MonitorRectangle item in monitorRectangles.Values)
                {
                    item.ApplyLocalPercentRectangleToLabel();
                }
            }
        }

        private void pnlResizePanel_Resize(object sender, EventArgs e)
        {
            SetVideoWallDimensions();
        }

        /// <summary>
        /// Fits the largest box with the wall's aspect ratio into pnlResizePanel. For a wall 4 wide
        /// and 3 tall in a 400 by 400 panel, multiplierHeight is 0.75, calculatedSize is min(400,
        /// 533.3) = 400, and the panel becomes 400 by 300.
        /// </summary>
        private void SetVideoWallDimensions()
        {
            double multiplierWidth = 1.0;
            double multiplierHeight = 1.0;

            if (_videoWall != null)
            {
                if (_videoWall.Height < _videoWall.Width)
                {
                    multiplierWidth = 1.0;
                    multiplierHeight = _videoWall.Height / _videoWall.Width;
                }
                // When Height equals Width, neither branch runs and both multipliers stay 1.0,
                // which gives a square panel.
                if (_videoWall.Height > _videoWall.Width)
                {
                    multiplierWidth = _videoWall.Width / _videoWall.Height;
                    multiplierHeight = 1.0;
                }
            }

            // Always 0, so the wall panel sits at the top-left corner of the resize panel.
            double offSet = 0.0;
            int calculatedSize;
            int calculatedWidth;
            int calculatedHeight;
            int calculatedTop;
            int calculatedLeft;

            // The smaller side limits the size, so the scaled panel never goes past either edge of
            // the resize panel.
            calculatedSize = (int)Math.Round(Math.Min(pnlResizePanel.Width / multiplierWidth,
                                             pnlResizePanel.Height / multiplierHeight));

            calculatedLeft = (int)Math.Round(calculatedSize * offSet);
            calculatedTop = (int)Math.Round(calculatedSize * offSet);
            calculatedWidth = (int)Math.Round(calculatedSize * multiplierWidth); // = Width
            calculatedHeight = (int)Math.Round(calculatedSize * multiplierHeight); // = Height
            pnlVideowall.Size = new Size(calculatedWidth, calculatedHeight);
            pnlVideowall.Left = calculatedLeft;
            pnlVideowall.Top = calculatedTop;
        }

        //Check if XY plus WH stays within 1 after zooming in
        private bool CanZoomIn()
        {
            // One rectangle that would leave the canvas blocks the zoom for all of them. For
            // example, X 0.5 and W 0.45 scale to 0.525 + 0.4725 = 0.9975, which still passes.
            foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
            {
                double x = monitorRectangle.XInPercent * monitorRectangles.ZoomOffSet;
                double y = monitorRectangle.YInPercent * monitorRectangles.ZoomOffSet;
                double w = monitorRectangle.WidthInPercent * monitorRectangles.ZoomOffSet;
                double h = monitorRectangle.HeightInPercent * monitorRectangles.ZoomOffSet;
                if (!((x + w <= 1.0) && (y + h <= 1.0)))
                    return false;
            }
            return true;
        }

        private bool CanZoomOut()
        {
            // there is no correct way to check this - instead check if the width is greater than a value - - this will be a super small width!
            foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
            {
                // Each rectangle's width times ZoomOffSet must stay above 0.02 of the canvas.
                if (!(monitorRectangle.WidthInPercent * monitorRectangles.ZoomOffSet > 0.02))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Edges may not touch the canvas border, because both comparisons are strict. With X 0.01
        /// and a step of -0.02, x becomes -0.01 and the move is refused.
        /// </summary>
        private bool CanMoveHorizontally(double moveValue)
        {
            foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
            {
                double x = monitorRectangle.XInPercent + moveValue;
                double x2 = x + monitorRectangle.WidthInPercent;
                if (!(x > 0.0 && x2 < 1.0))
                    return false;
            }
            return true;
        }

        private bool CanMoveVertically(double moveValue)
        {
            foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
            {
                double y = monitorRectangle.YInPercent + moveValue;
                double y2 = y + monitorRectangle.HeightInPercent;
                if (!(y > 0.0 && y2 < 1.0))
                    return false;
            }
            return true;
        }

        // LEFT
        private bool CanMoveLeft()
        {
            // Left is the negative of the move step, which is 0.02 of the canvas by default.
            return CanMoveHorizontally(monitorRectangles.MoveOffSet * -1);
        }

        // RIGHT
        private bool CanMoveRight()
        {
            return CanMoveHorizontally(monitorRectangles.MoveOffSet);
        }

        // UP
        private bool CanMoveUp()
        {
            return CanMoveVertically(monitorRectangles.MoveOffSet * -1);
        }

        // DOWN
        private bool CanMoveDown()
        {
            return CanMoveVertically(monitorRectangles.MoveOffSet);
        }

        /// <summary>
        /// Shrinks the wall's Width and Height by ZoomOffSet and grows each rectangle's fractions
        /// by the same factor, so the monitors take up more of the canvas.
        /// </summary>
        public void ZoomIn()
        {
            if (CanZoomIn())
            {
                _videoWall.Width /= monitorRectangles.ZoomOffSet;
                _videoWall.Height /= monitorRectangles.ZoomOffSet;

                foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
                {
                    monitorRectangle.HeightInPercent *= monitorRectangles.ZoomOffSet;
                    monitorRectangle.WidthInPercent *= monitorRectangles.ZoomOffSet;
                    monitorRectangle.XInPercent *= monitorRectangles.ZoomOffSet;
                    monitorRectangle.YInPercent *= monitorRectangles.ZoomOffSet;
                    monitorRectangle.ApplyLocalPercentRectangleToLabel();
                }
            }
        }

        /// <summary>
        /// The inverse of ZoomIn: the wall grows by ZoomOffSet and each fraction is divided by it.
        /// </summary>
        public void ZoomOut()
        {
            if (CanZoomOut())
            {
                _videoWall.Width *= monitorRectangles.ZoomOffSet;
                _videoWall.Height *= monitorRectangles.ZoomOffSet;

                foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
                {
                    monitorRectangle.HeightInPercent /= monitorRectangles.ZoomOffSet;
                    monitorRectangle.WidthInPercent /= monitorRectangles.ZoomOffSet;
                    monitorRectangle.XInPercent /= monitorRectangles.ZoomOffSet;
                    monitorRectangle.YInPercent /= monitorRectangles.ZoomOffSet;
                    monitorRectangle.ApplyLocalPercentRectangleToLabel();
                }
            }
        }

        // Left
        public void MoveLeft()
        {
            // Every rectangle moves by the same step, so their relative layout is kept.
            if (CanMoveLeft())
            {
                foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
                {
                    monitorRectangle.XInPercent -= monitorRectangles.MoveOffSet;
                    monitorRectangle.ApplyLocalPercentRectangleToLabel();
                }
            }
        }

        // Right
        public void MoveRight()
        {
            if (CanMoveRight())
            {
                foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
                {
                    monitorRectangle.XInPercent += monitorRectangles.MoveOffSet;
                    monitorRectangle.ApplyLocalPercentRectangleToLabel();
                }
            }
        }

        // Up
        public void MoveUp()
        {
            if (CanMoveUp())
            {
                foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
                {
                    monitorRectangle.YInPercent -= monitorRectangles.MoveOffSet;
                    monitorRectangle.ApplyLocalPercentRectangleToLabel();
                }
            }
        }

        // Down
        public void MoveDown()
        {
            if (CanMoveDown())
            {
                foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
                {
                    monitorRectangle.YInPercent += monitorRectangles.MoveOffSet;
                    monitorRectangle.ApplyLocalPercentRectangleToLabel();
                }
            }
        }

        public void MoveUpLeft()
        {
            // A diagonal move needs both axis checks to pass; if either fails, the layout does not
            // move at all.
            if (CanMoveUp() && CanMoveLeft())
            {
                foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
                {
                    monitorRectangle.YInPercent -= monitorRectangles.MoveOffSet;
                    monitorRectangle.XInPercent -= monitorRectangles.MoveOffSet;
                    monitorRectangle.ApplyLocalPercentRectangleToLabel();
                }
            }
        }

        public void MoveUpRight()
        {
            if (CanMoveUp() && CanMoveRight())
            {
                foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
                {
                    monitorRectangle.XInPercent += monitorRectangles.MoveOffSet;
                    monitorRectangle.YInPercent -= monitorRectangles.MoveOffSet;
                    monitorRectangle.ApplyLocalPercentRectangleToLabel();
                }
            }
        }

        public void MoveDownLeft()
        {
            if (CanMoveLeft() && CanMoveDown())
            {
                foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
                {
                    monitorRectangle.YInPercent += monitorRectangles.MoveOffSet;
                    monitorRectangle.XInPercent -= monitorRectangles.MoveOffSet;
                    monitorRectangle.ApplyLocalPercentRectangleToLabel();
                }
            }
        }

        public void MoveDownRight()
        {
            if (CanMoveDown() && CanMoveRight())
            {
                foreach (MonitorRectangle monitorRectangle in monitorRectangles.Values)
                {
                    monitorRectangle.YInPercent += monitorRectangles.MoveOffSet;
                    monitorRectangle.XInPercent += monitorRectangles.MoveOffSet;
                    monitorRectangle.ApplyLocalPercentRectangleToLabel();
                }
            }
        }
    }

    /// <summary>
    /// Hashtable-backed map from monitor Id to its rectangle, together with the canvas size and the
    /// step sizes that the rectangles and the layout control use.
    /// </summary>
    internal class MonitorRectangles : System.Collections.DictionaryBase
    {
        /// <summary>
        /// The defaults below are fractions of the canvas, except _zoomOffSet, which is a
        /// multiplication factor of 1.05 per step.
        /// </summary>
        private double _inchesOffSet = 0.01;
        private double _boarderOffSet = 0.01;
        private double _snapOffSet = 0.01;
        private double _rectangleOffSet = 0.005;
        private double _moveOffSet = 0.02;
        private double _zoomOffSet = 1.05;

        /// <summary>
        /// Each monitor gets its rectangle when the collection is constructed. A duplicate monitor
        /// Id makes Dictionary.Add throw.
        /// </summary>
        public MonitorRectangles(VideoOS.Management.VmoClient.VideoWall videoWall, bool editMode, System.Collections.IList controls, int canvasMaxX, int canvasMaxY)
        {
            VideoWall = videoWall;
            Controls = controls;
            EditMode = editMode;
            CanvasWidth = canvasMaxX;
            CanvasHeight = canvasMaxY;
            // Counts the monitors with no position, so each one is placed one border step further
            // along the diagonal.
            int boarderInInchesIncreaseableAmount = 0;
            // Fixed here at construction; later resizes change CanvasWidth and CanvasHeight but
            // not this value.
            CanvasMinValue = Math.Min(CanvasWidth, CanvasHeight);
            foreach (VideoOS.Management.VmoClient.Monitor videoMonitor in videoWall.Monitors)
            {
                MonitorRectangle monitorRectangle = null;
                // Monitors whose X in inches is zero or less are treated as unplaced and are
                // staggered from the top-left corner.
                if (DesignUtils.GetLocationX(Messure.inches, videoMonitor) <= 0)
                {
                    boarderInInchesIncreaseableAmount++;

                    int whiteBoarderInPixels = CalculatedBorderInPixels * boarderInInchesIncreaseableAmount;

                    // On a 400 by 300 canvas the border is round(300 × 0.01) = 3 px. The second
                    // unplaced monitor is at 6 px, which gives x = 0.015 and y = 0.02.
                    double xInPercentage = (double)whiteBoarderInPixels / CanvasWidth;
                    double yInPercentage = (double)whiteBoarderInPixels / CanvasHeight;
                    monitorRectangle = new MonitorRectangle(videoMonitor, this, xInPercentage, yInPercentage);
                }
                else
                {
                    // Placed monitors keep their stored position as fractions of the wall.
                    double xInPercentage = DesignUtils.GetLocationX(Messure.percent, videoMonitor);
                    double yInPercentage = DesignUtils.GetLocationY(Messure.percent, videoMonitor);
                    monitorRectangle = new MonitorRectangle(videoMonitor, this, xInPercentage, yInPercentage);
                }
                monitorRectangle.RectangleSelected += monitorRectangle_RectangleSelected;
                Dictionary.Add(videoMonitor.Id, monitorRectangle);
            }
        }

        public event EventHandler RectangleSelected;

        private void monitorRectangle_RectangleSelected(object sender, EventArgs e)
        {
            // With no subscriber, this call throws.
            RectangleSelected.Invoke(sender, e);
        }

        public VideoOS.Management.VmoClient.VideoWall VideoWall { get; set; }

        public bool EditMode { get; set; }

        /// <summary>
        /// The shorter canvas side, used as the base for all offset-to-pixel conversions.
        /// </summary>
        public int CanvasMinValue { get; set; }

        public int CanvasWidth { get; set; }

        public int CanvasHeight { get; set; }

        public System.Collections.IList Controls { get; set; }

        /// <summary>
        /// The Hashtable returns null for an Id it does not hold, so this indexer returns null
        /// rather than throwing.
        /// </summary>
        public MonitorRectangle this[Guid IDMonitor]
        {
            get
            {
                return (MonitorRectangle)Dictionary[IDMonitor];
            }
        }

        public System.Collections.ICollection Keys { get { return Dictionary.Keys; } }

        public System.Collections.ICollection Values { get { return Dictionary.Values; } }

        private bool Contains(Guid IDMonitor)
        {
            return Dictionary.Contains(IDMonitor);
        }

        /// <summary>
        /// Unlike the constructor, this passes the monitor's Location directly and does not attach
        /// the selection handler. A duplicate Id throws.
        /// </summary>
        public void Add(VideoOS.Management.VmoClient.Monitor videoMonitor)
        {
            MonitorRectangle monitorRectangle = new MonitorRectangle(videoMonitor, this, videoMonitor.Location.X, videoMonitor.Location.Y);
            Dictionary.Add(videoMonitor.Id, monitorRectangle);
        }

        /// <summary>
        /// Removing an Id that is not present does nothing.
        /// </summary>
        public void Remove(Guid IDMonitor)
        {
            if (!Contains(IDMonitor))
                return;
            Dictionary.Remove(IDMonitor);
        }

        public double InchesOffSet { get => _inchesOffSet; set => _inchesOffSet = value; }
        public double BoarderOffSet { get => _boarderOffSet; set => _boarderOffSet = value; }
        public double SnapOffSet { get => _snapOffSet; set => _snapOffSet = value; }
        public double RectangleOffSet { get => _rectangleOffSet; set => _rectangleOffSet = value; }
        public double MoveOffSet { get => _moveOffSet; set => _moveOffSet = value; }
        public double ZoomOffSet { get => _zoomOffSet; set => _zoomOffSet = value; }

        /// <summary>
        /// Scales a fraction by the shorter canvas side, so 0.005 on a 300 px side gives round(1.5)
        /// = 2 px, because Math.Round rounds halves to the nearest even number.
        /// </summary>
        private int CalculateOffSetToPixels(double offsetValue)
        {
            return (int)Math.Round(CanvasMinValue * offsetValue);
        }

        public int CalculatedBorderInPixels => CalculateOffSetToPixels(BoarderOffSet);

        public int CalculatedSnapInPixels => CalculateOffSetToPixels(SnapOffSet);

        public int CalculatedRectangleInPixels => CalculateOffSetToPixels(RectangleOffSet);
    }
}
