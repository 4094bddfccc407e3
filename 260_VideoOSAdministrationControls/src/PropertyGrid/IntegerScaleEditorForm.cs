/*
 * Shows an integer on a track bar in a borderless form and reports changes to subscribers. Moving
 * the bar calls ProcessValueChanged, which raises OnIntegerScaleChanged with the bar's value and
 * refreshes the label, whose paint handler writes that value as its text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Administration.Controls.PropertyGrid
{
    /// <summary>
    /// Summary description for IntegerScaleEditorForm.
    /// </summary>
    public partial class IntegerScaleEditorForm : Form
    {
        internal class IntegerScaleChangedEventArgs : EventArgs
        {
            private int _IntegerScale;

            internal IntegerScaleChangedEventArgs(int IntegerScale)
            {
                _IntegerScale = IntegerScale;
            }
            internal int IntegerScale
            {
                get { return _IntegerScale; }
            }
        }
        internal delegate void OnIntegerScaleChangedEventHandler(object sender, IntegerScaleChangedEventArgs e);
        internal event OnIntegerScaleChangedEventHandler OnIntegerScaleChanged;

        /// <summary>
        /// No subscriber can exist yet, so setting the value raises no change event; the designer
        /// sets the bar's Maximum to 100, and TrackBar throws for values outside its range.
        /// </summary>
        internal IntegerScaleEditorForm(int scaleValue)
        {
            InitializeComponent();
            trackBar1.Value = scaleValue;
        }

        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            ProcessValueChanged();
        }

        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            ProcessValueChanged();
        }

        private void lblPreviewDest_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Without a subscriber nothing happens, not even the label refresh.
        /// </summary>
        private void ProcessValueChanged()
        {
            if (OnIntegerScaleChanged != null)
            {
                var args = new IntegerScaleChangedEventArgs(trackBar1.Value);
                OnIntegerScaleChanged(this, args);
                lblValue.Refresh();
            }
        }

        /// <summary>
        /// Only the number is used; for example, 42 makes the label read "42".
        /// </summary>
        internal void PaintAlphaPreview(int IntegerScale, Graphics graphics, Rectangle rectToPaint, int innerRectDelta)
        {
            lblValue.Text = IntegerScale.ToString();
        }

        private void lblValue_Paint(object sender, PaintEventArgs e)
        {
            PaintAlphaPreview(trackBar1.Value, e.Graphics, e.ClipRectangle, 10);
        }
    }
}
