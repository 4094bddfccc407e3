// Stand-in for Infragistics.Win.UltraWinEditors.UltraNumericEditor: a Windows Forms numeric up-down
// box whose Value is the whole number it shows, kept between MinValue and MaxValue. Typed text
// that is no whole number in that range raises ValidationError when the box is left; the focus
// stays unless the handler clears RetainFocus. With NumericType Double the Value is a double shown
// with the decimals of FormatString; a Nullable editor left empty has no Value (null).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraNumericEditor : UltraNumericEditorBase
    {
        private NumericType _numericType;
        private string _formatString;

        public new object Value
        {
            get
            {
                if (Nullable && Text.Length == 0)
                    return null;
                return _numericType == NumericType.Double ? (object)(double)base.Value : _numericType == NumericType.Decimal ? (object)base.Value : (int)base.Value;
            }
            set
            {
                if (value == null && Nullable)
                {
                    Text = string.Empty;
                    return;
                }
                base.Value = Math.Min(Maximum, Math.Max(Minimum, Convert.ToDecimal(value)));
            }
        }

        public bool Nullable { get; set; }

        public NumericType NumericType
        {
            get { return _numericType; }
            set { _numericType = value; ApplyDecimals(); }
        }

        /// <summary>The decimals shown are those after the point of the format ("0.##": two).</summary>
        public string FormatString
        {
            get { return _formatString; }
            set { _formatString = value; ApplyDecimals(); }
        }

        public Infragistics.Win.UltraWinMaskedEdit.MaskMode MaskDisplayMode { get; set; }

        public void SelectAll()
        {
            Select(0, Text.Length);
        }

        private void ApplyDecimals()
        {
            int point = _formatString?.IndexOf('.') ?? -1;
            DecimalPlaces = _numericType == NumericType.Integer || point < 0 ? 0 : _formatString.Length - point - 1;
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

namespace Infragistics.Win.UltraWinEditors
{
    public enum NumericType
    {
        Integer,
        Double,
        Decimal
    }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
    /// <summary>Whether the literals and prompt characters of a mask are part of the text.</summary>
    public enum MaskMode
    {
        Raw,
        IncludeLiterals,
        IncludePromptChars,
        IncludeBoth
    }
}
