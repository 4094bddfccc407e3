using System;
using System.Drawing;
using System.Windows.Forms;

namespace SELRANO.Calbevia.UI.CustomControl
{
    /// <summary>
    /// A button drawn as text (often a symbol font such as Webdings): each state (default, hover,
    /// pressed, disabled) has its own text and colour, and the text is drawn over a shadow.
    /// </summary>
    public class TextButton : Label
    {
        private string defaultText = "";
        private string hoverText = "";
        private string downText = "";
        private string disabledText = "";
        private Color hoverColor = SystemColors.ControlText;
        private Color downColor = SystemColors.ControlText;
        private Color disabledColor = SystemColors.GrayText;
        private Color shadowColor = Color.Transparent;
        private bool mouseOver;
        private bool mouseDown;

        public TextButton()
        {
            AutoSize = false;
            TextAlign = ContentAlignment.MiddleCenter;
            Cursor = Cursors.Hand;
        }

        public string DefaultText { get { return defaultText; } set { defaultText = value; Invalidate(); } }
        public string HoverText { get { return hoverText; } set { hoverText = value; Invalidate(); } }
        public string DownText { get { return downText; } set { downText = value; Invalidate(); } }
        public string DisabledText { get { return disabledText; } set { disabledText = value; Invalidate(); } }
        public Color HoverColor { get { return hoverColor; } set { hoverColor = value; Invalidate(); } }
        public Color DownColor { get { return downColor; } set { downColor = value; Invalidate(); } }
        public Color DisabledColor { get { return disabledColor; } set { disabledColor = value; Invalidate(); } }
        public Color ShadowColor { get { return shadowColor; } set { shadowColor = value; Invalidate(); } }

        /// <summary>
        /// The text of the current state; a state without its own text shows the default text.
        /// </summary>
        private string StateText
        {
            get
            {
                string text = !Enabled ? disabledText : mouseDown ? downText : mouseOver ? hoverText : defaultText;
                return string.IsNullOrEmpty(text) ? defaultText : text;
            }
        }

        private Color StateColor
        {
            get { return !Enabled ? disabledColor : mouseDown ? downColor : mouseOver ? hoverColor : ForeColor; }
        }

        protected override void OnMouseEnter(EventArgs e) { mouseOver = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { mouseOver = false; mouseDown = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { mouseDown = true; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { mouseDown = false; Invalidate(); base.OnMouseUp(e); }
        protected override void OnEnabledChanged(EventArgs e) { Invalidate(); base.OnEnabledChanged(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;
            Rectangle bounds = ClientRectangle;
            if (shadowColor.A != 0)
            {
                Rectangle shadow = bounds;
                shadow.Offset(1, 1);
                TextRenderer.DrawText(e.Graphics, StateText, Font, shadow, shadowColor, flags);
            }
            TextRenderer.DrawText(e.Graphics, StateText, Font, bounds, StateColor, flags);
        }
    }
}
