using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// A bar of thin ticks for a value between MinValue and MaxValue (a PTZ camera's pan, tilt or zoom in
    /// 080's preset dialog). A click or a drag sets the value from the mouse position and raises, when it
    /// changed, ValueChanged; SetValueInternal shows a value without raising it. The ticks from the start (Incremental)
    /// or from the middle (Centered) to the value are drawn in TickBarSelectionColor while ShowSelection
    /// is set; with DiagonalDrawType Positive the ticks grow towards the end. NumberOfTickMarks marks are
    /// drawn below the ticks, and OverlayText over them.
    /// </summary>
    public class ClickBar : Panel
    {
        public enum DrawingType { Incremental, Centered }

        public enum DiagonalDrawingType { Positive }

        public delegate void ValueChangedEventHandler(object sender, ClickBarEventArgs e);

        private double _value;

        public ClickBar()
        {
            DoubleBuffered = true;
        }

        public event ValueChangedEventHandler ValueChanged;

        public DrawingType DrawType { get; set; }

        public DiagonalDrawingType DiagonalDrawType { get; set; }

        public double MinValue { get; set; }

        public double MaxValue { get; set; } = 1;

        public int NumberOfTickMarks { get; set; }

        public Orientation Orientation { get; set; }

        public string OverlayText { get; set; } = string.Empty;

        public int SelectionHeight { get; set; } = 20;

        public bool ShowSelection { get; set; }

        public Color TickBarColor { get; set; } = Color.Black;

        public Color TickBarSelectionColor { get; set; } = Color.Orange;

        public int TickBarSpacing { get; set; } = 3;

        public int TickMarkHeight { get; set; }

        public double Value
        {
            get { return _value; }
            set
            {
                double previous = _value;
                SetValueInternal(value);
                if (_value != previous)
                    ValueChanged?.Invoke(this, new ClickBarEventArgs());
            }
        }

        public void SetValueInternal(double value)
        {
            _value = Math.Max(MinValue, Math.Min(MaxValue, value));
            Invalidate();
        }

        private int Length => Orientation == Orientation.Horizontal ? ClientSize.Width : ClientSize.Height;

        private double Fraction(double value) => MaxValue > MinValue ? (value - MinValue) / (MaxValue - MinValue) : 0;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            SetFromMouse(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
                SetFromMouse(e);
        }

        private void SetFromMouse(MouseEventArgs e)
        {
            if (!Enabled || Length <= 0)
                return;
            // A vertical bar has its start at the bottom.
            double position = Orientation == Orientation.Horizontal ? e.X : Length - e.Y;
            Value = MinValue + (MaxValue - MinValue) * Math.Max(0, Math.Min(1, position / Length));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int length = Length;
            int spacing = Math.Max(TickBarSpacing, 2);
            double from = DrawType == DrawingType.Centered ? 0.5 : 0;
            double to = Fraction(_value);
            using (var tickPen = new Pen(Enabled ? TickBarColor : SystemColors.GrayText))
            using (var selectionPen = new Pen(TickBarSelectionColor))
            {
                for (int at = 0; at < length; at += spacing)
                {
                    double fraction = (double)at / length;
                    bool selected = ShowSelection && fraction >= Math.Min(from, to) && fraction <= Math.Max(from, to);
                    int height = DiagonalDrawType == DiagonalDrawingType.Positive ? Math.Max(2, (int)(SelectionHeight * (fraction + spacing / (double)length))) : SelectionHeight;
                    Pen pen = selected ? selectionPen : tickPen;
                    if (Orientation == Orientation.Horizontal)
                        e.Graphics.DrawLine(pen, at, SelectionHeight, at, SelectionHeight - height);
                    else
                        e.Graphics.DrawLine(pen, 0, length - at, height, length - at);
                }
                for (int mark = 0; mark < NumberOfTickMarks; mark++)
                {
                    int at = NumberOfTickMarks > 1 ? mark * (length - 1) / (NumberOfTickMarks - 1) : 0;
                    if (Orientation == Orientation.Horizontal)
                        e.Graphics.DrawLine(tickPen, at, SelectionHeight + 2, at, SelectionHeight + 2 + TickMarkHeight);
                    else
                        e.Graphics.DrawLine(tickPen, SelectionHeight + 2, length - 1 - at, SelectionHeight + 2 + TickMarkHeight, length - 1 - at);
                }
            }
            if (!string.IsNullOrEmpty(OverlayText))
                TextRenderer.DrawText(e.Graphics, OverlayText, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    public class ClickBarEventArgs : EventArgs
    {
    }
}
