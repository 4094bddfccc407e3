// Stand-in for Infragistics.Win.UltraWinEditors.UltraNumericEditor: a Windows Forms numeric up-down
// box whose Value is the whole number it shows, kept between MinValue and MaxValue. Typed text
// that is no whole number in that range raises ValidationError when the box is left; the focus
// stays unless the handler clears RetainFocus.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraNumericEditor : UltraNumericEditorBase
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

    public class UltraNumericEditorBase : NumericUpDown
    {
        public delegate void ValidationErrorEventHandler(object sender, ValidationErrorEventArgs e);

        private decimal _lastValidValue;

        public event ValidationErrorEventHandler ValidationError;

        protected override void OnValueChanged(EventArgs e)
        {
            _lastValidValue = base.Value;
            base.OnValueChanged(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            int typed;
            if (ValidationError != null && (!int.TryParse(Text, out typed) || typed < Minimum || typed > Maximum))
            {
                ValidationErrorEventArgs args = new ValidationErrorEventArgs((int)_lastValidValue);
                ValidationError(this, args);
                e.Cancel = args.RetainFocus;
            }
            base.OnValidating(e);
        }
    }

    public class ValidationErrorEventArgs : EventArgs
    {
        public ValidationErrorEventArgs(object lastValidValue)
        {
            LastValidValue = lastValidValue;
        }

        public object LastValidValue { get; }

        public bool RetainFocus { get; set; } = true;
    }
}
