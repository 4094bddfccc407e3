// Stand-in for Infragistics.Win.Misc.UltraLabel: a Windows Forms label whose Appearance gives its
// text colour.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraLabel : Label
    {
        private Appearance _appearance;

        public Appearance Appearance
        {
            get { return _appearance ?? (_appearance = new Appearance()); }
            set
            {
                _appearance = value;
                if (value != null && !value.ForeColor.IsEmpty)
                    ForeColor = value.ForeColor;
            }
        }

        /// <summary>
        /// The label's own back colour (the designer sets it to Transparent).
        /// </summary>
        public System.Drawing.Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }
    }
}
