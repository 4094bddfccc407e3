/*
 * A dialog that asks for a whole number of seconds through one NumericUpDown placed in a
 * DialogPickerBase. SelectedSeconds clamps into the range set at that moment, so callers set
 * MinSeconds and MaxSeconds before the value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Asks for a time relative to the event in seconds (negative before, positive after) within
    /// the picker's MinSeconds..MaxSeconds.
    /// </summary>
    public class DialogRelativeTime : DialogPickerBase
    {
        private readonly NumericUpDown seconds = new NumericUpDown { Width = 120 };

        public DialogRelativeTime()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            panel.Controls.AddRange(new Control[] { new Label { Text = "Seconds (negative: before, positive: after):", AutoSize = true }, seconds });
            SetContent(panel, new Size(320, 100));
        }

        public int MinSeconds
        {
            get { return (int)seconds.Minimum; }
            set { seconds.Minimum = value; }
        }

        public int MaxSeconds
        {
            get { return (int)seconds.Maximum; }
            set { seconds.Maximum = value; }
        }

        public int SelectedSeconds
        {
            get { return (int)seconds.Value; }
            // A NumericUpDown throws on an out-of-range Value, so the value is clamped first; with
            // -30..60, 100 becomes 60 and -90 becomes -30.
            set { seconds.Value = Math.Max(seconds.Minimum, Math.Min(seconds.Maximum, value)); }
        }
    }
}
