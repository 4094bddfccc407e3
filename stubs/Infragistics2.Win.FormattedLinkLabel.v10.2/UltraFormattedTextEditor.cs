// Stand-in for Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor: a multiline Windows
// Forms text box whose value is its plain text; each change of the text is raised as ValueChanged.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.FormattedLinkLabel
{
    public class UltraFormattedTextEditor : TextBox
    {
        public event EventHandler ValueChanged;

        public UltraFormattedTextEditor()
        {
            Multiline = true;
        }

        public object Value
        {
            get { return Text; }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, e);
        }
    }
}
