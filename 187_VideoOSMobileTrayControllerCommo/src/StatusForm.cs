using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Utilities;

using Point = System.Drawing.Point;
using Color = System.Drawing.Color;

namespace VideoOS.Mobile.TrayController.Common
{
    public partial class StatusForm : Form
    {
        private readonly Pen _backgroundPen = new Pen(new SolidBrush(Color.Black));
        private readonly Pen _gridlinePen = new Pen(new SolidBrush(Color.DarkGreen));
        private readonly TrayUtil.UpdateServerStatusDelegate _updateServerStatusD;

        private const int HorizontalGridLineCount = 10;
        private const int NormalUpdateInterval = 1000;
        private const int DelayedUpdateInterval = 10000;

        private int BmpHeight { get; set; }
        private int BmpWidth { get; set; }

        private Bitmap _graphBitmap;
        private int _gridStep;
        private Point _currentPt;
        private int _gridOffset;
        private HslColor _currentHslColor;
        private double _hslHueStep;

        private StatusForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Precondition: pbCPUHistory must be at least HorizontalGridLineCount pixels high,
        /// otherwise _gridStep is 0 and the modulo below throws. Example: a 200x100 client area
        /// gives BmpWidth 201, BmpHeight 100, _gridStep 10 and _gridOffset 200 % 10 = 0.
        /// </summary>
        private void InitializeGrid()
        {
            // Have an extra line since we're going to shift the graph we draw by 1 pixel during each update.
            BmpWidth = pbCPUHistory.ClientSize.Width + 1;
            BmpHeight = pbCPUHistory.ClientSize.Height;
            _gridStep = BmpHeight / HorizontalGridLineCount;                // height between horizontal gridlines
            _graphBitmap = new Bitmap(BmpWidth, BmpHeight);
            // The first segment starts at the 0% level (bottom row) in the second-to-last column,
            // which is where the previous end point lands after a shift.
            _currentPt = new Point(BmpWidth - 2, BmpHeight - 1);
            _gridOffset = (BmpWidth - 1) % _gridStep;                       // pixels since last vertical gridline

            var g = Graphics.FromImage(_graphBitmap);
            // Only columns 0..BmpWidth-2 are filled; the rightmost column is painted by every
            // update before it scrolls into view.
            g.FillRectangle(new SolidBrush(Color.Black), new Rectangle(0, 0, BmpWidth - 1, BmpHeight));
            g.Dispose();
            DrawInitialGridLines();
            pbCPUHistory.Image = _graphBitmap;
        }

        private void InitializeGradientColors()
        {
            _currentHslColor = Color.FromArgb(0, 255, 0);
            var highColor = new HslColor(Color.Red);
            // Divide by BmpHeight - 1 so the hue value will be 0 when Y has max value.
            _hslHueStep = Math.Abs(highColor.Hue - _currentHslColor.Hue) / (BmpHeight - 1);
        }

        /// <summary>
        /// Order matters: the grid sets BmpHeight, which the gradient step needs, and creates the
        /// bitmap that the first tick draws into. The delegate must be set before that tick, or the
        /// tick returns without showing anything.
        /// </summary>
        public StatusForm(TrayUtil.UpdateServerStatusDelegate updateFunc)
            : this()
        {
            InitializeGrid();
            InitializeGradientColors();

            _updateServerStatusD = updateFunc;
            // Run the first update manually.
            timerUpdateInfo_Tick(this, new EventArgs());
            // Setup some timer(s)
            timerUpdateInfo.Start();
        }

        public void Init(IResourceProvider resourceProvider)
        {
            if (resourceProvider != null)
                Icon = resourceProvider.MainIcon;
        }
        
        /// <summary>
        /// Draws HorizontalGridLineCount + 1 horizontal lines, _gridStep apart, going up from the
        /// bottom row. Vertical lines are drawn at every multiple of _gridStep from x = 0.
        /// </summary>
        private void DrawInitialGridLines()
        {
            var g = Graphics.FromImage(_graphBitmap);
            // Horizontal gridlines
            var verticalYPos = BmpHeight - 1;
            for (var i = HorizontalGridLineCount; i >= 0; i--)
            {
                g.DrawLine(_gridlinePen, new Point(0, verticalYPos), new Point(BmpWidth - 1, verticalYPos));
                verticalYPos -= _gridStep;
            }
            // Vertical gridlines
            var numberOfHorizontalLines = (BmpWidth / _gridStep);
            for (var i = 0; i <= numberOfHorizontalLines; i++)
            {
                var xPos = i * _gridStep;
                g.DrawLine(_gridlinePen, new Point(xPos, 0), new Point(xPos, BmpHeight - 1));
            }
            g.Dispose();
        }

        /// <summary>
        /// nextValue is a percentage. Each call paints the rightmost column, draws one segment
        /// ending there, then scrolls the whole image one pixel left.
        /// </summary>
        private void DrawCPUUsageHistoryGraph(long nextValue)
        {
            var g = Graphics.FromImage(_graphBitmap);

            // Plan: draw background on rightmost vertical line by setting all pixels to Black, 
            // redraw background gridlines on rightmost vertical line with DarkGreen
            // Calc next x, next y, draw line on top of all
            // Shift bitmap 1 pixel to the left
            // Each frame we do: clear current vline area (black) -> draw new vline area (green) -> draw line -> shift image 1px left.

            if (_gridOffset < _gridStep)
            {
                // A normal column is black with gridline dots at the horizontal line rows. With
                // _gridStep 10, nine such columns are followed by one solid green column.
                g.DrawLine(_backgroundPen, new Point(BmpWidth - 1, 0), new Point(BmpWidth - 1, BmpHeight - 1));
                // Redraw horizontal gridline pixels
                var verticalYPos = BmpHeight - 1;
                for (var i = HorizontalGridLineCount; i >= 0; i--)
                {
                    if (verticalYPos >= 0)
                        _graphBitmap.SetPixel(BmpWidth - 1, verticalYPos, _gridlinePen.Color);
                    verticalYPos -= _gridStep;
                }
                _gridOffset += 1;
            }
            else
            {
                // This column is the vertical gridline. Resetting to 1 counts it as the first
                // column of the next interval.
                g.DrawLine(_gridlinePen, new Point(BmpWidth - 1, 0), new Point(BmpWidth - 1, BmpHeight - 1));
                _gridOffset = 1;
            }

            // Calc new data values
            var nextY = (BmpHeight * (1 - nextValue / 100.0)) - 1;
            // nextY maps 0% to BmpHeight - 1 (bottom) and 50% to BmpHeight / 2 - 1. With height
            // 100 that is 99 and 49.
            var nextHslColor = new HslColor(_currentHslColor.Hue, _currentHslColor.Saturation, _currentHslColor.Luminosity);
            // Adjust hue value.
            nextHslColor.Hue = nextY * _hslHueStep;
            // Draw line
            var lineStartPt = _currentPt;
            // Adding 0.5 before the cast rounds a non-negative nextY to the nearest pixel instead
            // of truncating it.
            var lineEndPt = new Point(BmpWidth - 1, (int)(nextY + 0.5));
            // TileFlipXY mirrors the gradient past its end points, so the parts of the 1.5 px pen
            // that fall outside the segment span get no hard color seam.
            var lineColor = new Pen(new LinearGradientBrush(lineStartPt, lineEndPt, _currentHslColor, nextHslColor) { WrapMode = WrapMode.TileFlipXY }, 1.5f);
            // The next segment starts in this color, which keeps the line's gradient continuous.
            _currentHslColor = nextHslColor;

            g.DrawLine(lineColor, lineStartPt, lineEndPt);
            g.Dispose();

            // Shift image 1px to the left
            var shiftedBmp = new Bitmap(BmpWidth, BmpHeight);
            g = Graphics.FromImage(shiftedBmp);
            // Drawing at x = -1 drops the leftmost column. The new bitmap's rightmost column stays
            // unpainted until the next call fills it.
            g.TranslateTransform(-1, 0);
            g.DrawImage(_graphBitmap, new Point(0, 0));
            g.Dispose();

            // Calculate where the next line will start and store it
            lineEndPt.X--;
            // The end point moves with the shift, so the next segment starts from the column that
            // now holds it.
            _currentPt = lineEndPt;

            _graphBitmap = shiftedBmp;
            // Reassigned because _graphBitmap is now a different Bitmap instance.
            pbCPUHistory.Image = _graphBitmap;
        }

        private void DisplayServerStatus(ServerStatus status)
        {
            tbUpSince.Text = status.UpSince.ToLocalTime().ToString("HH:mm:ss, dd-MMM-yyyy");
            tbUsersCount.Text = status.UsersCount.ToString();
            tbCPUUsagePercentage.Text = status.CpuUsagePercentage.ToString();
            // A negative count leaves the previous text as it is. With zero users, zero
            // accelerated streams is shown as unknown rather than as no.
            if (status.HwAcceleratedCount > 0)
                tbHardwareAcceleratedStreams.Text = String.Format("{0} ({1})", Strings.HWACCELERATED_YES, status.HwAcceleratedType);
            else if (status.HwAcceleratedCount == 0)
            {
                if (status.UsersCount > 0)
                    tbHardwareAcceleratedStreams.Text = Strings.HWACCELERATED_NO;
                else
                    tbHardwareAcceleratedStreams.Text = Strings.HWACCELERATED_UNKNOWN;
            }

            DrawCPUUsageHistoryGraph(status.CpuUsagePercentage);
        }

        /// <summary>
        /// On success, an interval raised after an error is set back to 1 s. On any exception the
        /// graph does not advance and the fields keep their last values. Stop/Start makes the new
        /// interval count from now.
        /// </summary>
        private void timerUpdateInfo_Tick(object sender, EventArgs e)
        {
            if (_updateServerStatusD == null)
                return;

            try
            {
                var status = _updateServerStatusD();

                DisplayServerStatus(status);

                if (timerUpdateInfo.Interval != NormalUpdateInterval)
                {
                    // Return to normal update interval.
                    timerUpdateInfo.Stop();
                    timerUpdateInfo.Interval = NormalUpdateInterval;
                    timerUpdateInfo.Start();
                }
            }
            catch (Exception ex)
            {
                Portable.Log.Log.Exception(ex);    

                // On error: keep showing last known values and try again in 10 sec.
                timerUpdateInfo.Stop();
                timerUpdateInfo.Interval = DelayedUpdateInterval;
                timerUpdateInfo.Start();
            }
        }

        private void ok_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
