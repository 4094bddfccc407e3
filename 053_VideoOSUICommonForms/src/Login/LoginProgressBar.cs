using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms.Login
{
    /// <summary>
    /// Progress bar of the login dialogs. The done part (Progress, 0-100) is filled with a gradient
    /// from GradientColor1 to GradientColor2; while Speed is not 0 the whole bar is filled and the
    /// gradient moves Speed pixels every Interval milliseconds. Text is drawn in the middle.
    /// </summary>
    public class LoginProgressBar : Control
    {
        /// <summary>
        /// The direction in which the gradient runs and moves.
        /// </summary>
        public enum SCROLLGRADIENTALIGN
        {
            HORIZONTAL
        }

        private readonly Timer _timer = new Timer();
        private int _progress;
        private int _speed;
        private int _offset;

        public LoginProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            _timer.Tick += OnTimerTick;
        }

        public Color GradientColor1 { get; set; }

        public Color GradientColor2 { get; set; }

        public SCROLLGRADIENTALIGN ScrollWay { get; set; }

        /// <summary>
        /// Milliseconds between two moves of the gradient.
        /// </summary>
        public int Interval
        {
            get { return _timer.Interval; }
            set { _timer.Interval = value; }
        }

        /// <summary>
        /// Percentage done; values outside 0-100 are clamped.
        /// </summary>
        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = Math.Max(0, Math.Min(100, value));
                Invalidate();
            }
        }

        /// <summary>
        /// Pixels the gradient moves on each tick; 0 stops it.
        /// </summary>
        public int Speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                _timer.Enabled = value != 0;
                if (value == 0)
                    _offset = 0;
                Invalidate();
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            _offset = (_offset + _speed) % Math.Max(1, 2 * Width);
            Invalidate();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            int width = _speed != 0 ? Width : Width * _progress / 100;
            if (width > 0 && Height > 0)
            {
                // The brush spans half the bar and repeats mirrored, so moving it by _offset makes
                // the colours flow along the bar.
                var span = new Rectangle(_offset, 0, Math.Max(1, Width / 2), Height);
                using (var brush = new LinearGradientBrush(span, GradientColor1, GradientColor2, LinearGradientMode.Horizontal))
                {
                    brush.WrapMode = WrapMode.TileFlipX;
                    e.Graphics.FillRectangle(brush, 0, 0, width, Height);
                }
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
