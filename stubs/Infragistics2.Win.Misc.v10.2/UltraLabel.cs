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
                if (value != null && !value.BackColor.IsEmpty)
                    BackColor = value.BackColor;
                if (value != null && value.TextHAlign != HAlign.Default)
                    TextAlign = value.TextHAlign == HAlign.Left ? System.Drawing.ContentAlignment.MiddleLeft
                        : value.TextHAlign == HAlign.Center ? System.Drawing.ContentAlignment.MiddleCenter : System.Drawing.ContentAlignment.MiddleRight;
            }
        }

        /// <summary>
        /// The label's own back colour (the designer sets it to Transparent).
        /// </summary>
        /// <summary>
        /// A solid outer border draws the label's frame.
        /// </summary>
        /// <summary>The inner border (the stand-in draws only the outer one).</summary>
        public UIElementBorderStyle BorderStyleInner { get; set; }

        public UIElementBorderStyle BorderStyleOuter
        {
            get { return BorderStyle == BorderStyle.FixedSingle ? UIElementBorderStyle.Solid : UIElementBorderStyle.None; }
            set { BorderStyle = value == UIElementBorderStyle.Solid ? BorderStyle.FixedSingle : BorderStyle.None; }
        }

        /// <summary>
        /// Without wrapping, the label's text stays on one line.
        /// </summary>
        public bool WrapText
        {
            get { return !AutoEllipsis; }
            set { AutoEllipsis = !value; }
        }

        public System.Drawing.Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }
    }
}
