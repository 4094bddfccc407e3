using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.WPF.Controls.TimeLine
{
    /// <summary>
    /// A time line for the playback bar: a ruler of <see cref="TimeSpan"/> centred on the time shown,
    /// with the recordings of <see cref="Item"/> drawn under it. A click asks for the time clicked,
    /// and the mouse wheel widens or narrows the span.
    /// </summary>
    public class TimeLineUserControl : UserControl
    {
        private TimeSpan _timeSpan = TimeSpan.FromHours(1);
        private List<SequenceData> _sequences = new List<SequenceData>();

        /// <summary>
        /// Raised when the user clicks a time; the time is in UTC.
        /// </summary>
        public event EventHandler<TimeEventArgs> MouseSetTimeEvent;

        /// <summary>
        /// Raised when the user changed <see cref="TimeSpan"/> with the mouse wheel.
        /// </summary>
        public event EventHandler TimeSpanInMinutesChanged;

        public TimeLineUserControl()
        {
            DoubleBuffered = true;
            BackColor = Color.Black;
            ForeColor = Color.White;
        }

        /// <summary>
        /// The camera whose recordings are shown, or null.
        /// </summary>
        public Item Item { get; set; }

        /// <summary>
        /// The local time at the centre of the ruler, DateTime.MinValue until one is shown.
        /// </summary>
        public DateTime CurrentTime { get; private set; } = DateTime.MinValue;

        /// <summary>
        /// The time the ruler spans.
        /// </summary>
        public TimeSpan TimeSpan
        {
            get { return _timeSpan; }
            set
            {
                if (value <= TimeSpan.Zero)
                    throw new ArgumentOutOfRangeException(nameof(value));
                _timeSpan = value;
                Invalidate();
            }
        }

        public void Init()
        {
        }

        public void Close()
        {
            _sequences = new List<SequenceData>();
        }

        /// <summary>
        /// Centres the ruler on the given local time.
        /// </summary>
        public void SetShowTime(DateTime localTime)
        {
            CurrentTime = localTime;
            Invalidate();
        }

        /// <summary>
        /// Reads the recordings of <see cref="Item"/> in the span shown again.
        /// </summary>
        public void RefreshAll()
        {
            var sequences = new List<SequenceData>();
            if (Item != null && CurrentTime != DateTime.MinValue)
            {
                try
                {
                    var half = TimeSpan.FromTicks(_timeSpan.Ticks / 2);
                    foreach (object data in new SequenceDataSource(Item).GetData(CurrentTime.ToUniversalTime(), half, 1000, half, 1000))
                    {
                        var sequence = data as SequenceData;
                        if (sequence?.EventSequence != null)
                            sequences.Add(sequence);
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(true, "TimeLineUserControl.RefreshAll", ex.Message);
                }
            }
            _sequences = sequences;
            Invalidate();
        }

        private DateTime StartTime => CurrentTime - TimeSpan.FromTicks(_timeSpan.Ticks / 2);

        private float ToX(DateTime localTime)
        {
            return (float)((localTime - StartTime).Ticks * (double)Width / _timeSpan.Ticks);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (CurrentTime == DateTime.MinValue || Width <= 0)
                return;
            Graphics g = e.Graphics;
            using (var recordingBrush = new SolidBrush(Color.FromArgb(200, 60, 60)))
            {
                foreach (SequenceData sequence in _sequences)
                {
                    float x1 = Math.Max(0, ToX(sequence.EventSequence.StartDateTime.ToLocalTime()));
                    float x2 = Math.Min(Width, ToX(sequence.EventSequence.EndDateTime.ToLocalTime()));
                    if (x2 > x1)
                        g.FillRectangle(recordingBrush, x1, Height - 8, x2 - x1, 6);
                }
            }
            // Ten ticks over the span, each labelled with its time.
            TimeSpan step = TimeSpan.FromTicks(_timeSpan.Ticks / 10);
            string format = _timeSpan > TimeSpan.FromDays(2) ? "d" : "T";
            using (var pen = new Pen(ForeColor))
            using (var brush = new SolidBrush(ForeColor))
            {
                for (int i = 0; i <= 10; i++)
                {
                    DateTime t = StartTime + TimeSpan.FromTicks(step.Ticks * i);
                    float x = ToX(t);
                    g.DrawLine(pen, x, 0, x, 6);
                    if (i % 2 == 1)
                        g.DrawString(t.ToString(format, CultureInfo.CurrentCulture), Font, brush, x, 8);
                }
                g.DrawLine(Pens.Yellow, Width / 2f, 0, Width / 2f, Height);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (CurrentTime == DateTime.MinValue || Width <= 0)
                return;
            DateTime clicked = StartTime + TimeSpan.FromTicks((long)(_timeSpan.Ticks * (double)e.X / Width));
            MouseSetTimeEvent?.Invoke(this, new TimeEventArgs { Time = clicked.ToUniversalTime() });
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Each notch halves or doubles the span, between one minute and four weeks.
            double factor = e.Delta > 0 ? 0.5 : 2.0;
            long ticks = (long)(_timeSpan.Ticks * factor);
            ticks = Math.Max(TimeSpan.FromMinutes(1).Ticks, Math.Min(TimeSpan.FromDays(28).Ticks, ticks));
            if (ticks != _timeSpan.Ticks)
            {
                TimeSpan = TimeSpan.FromTicks(ticks);
                TimeSpanInMinutesChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
