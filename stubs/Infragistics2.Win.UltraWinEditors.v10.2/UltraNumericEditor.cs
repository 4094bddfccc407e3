// Stand-in for Infragistics.Win.UltraWinEditors.UltraNumericEditor: a Windows Forms numeric up-down
// box whose Value is the whole number it shows, kept between MinValue and MaxValue.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraNumericEditor : NumericUpDown
    {
        public new object Value
        {
            get { return (int)base.Value; }
            set { base.Value = Math.Min(Maximum, Math.Max(Minimum, Convert.ToDecimal(value))); }
        }

        public object MaxValue
        {
            get { return (int)Maximum; }
            set { Maximum = Convert.ToDecimal(value); }
        }

        public object MinValue
        {
            get { return (int)Minimum; }
            set { Minimum = Convert.ToDecimal(value); }
        }

        public string MaskInput { get; set; }

        public char PromptChar { get; set; }

        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }

        public Appearance Appearance { get; set; }
    }
}
