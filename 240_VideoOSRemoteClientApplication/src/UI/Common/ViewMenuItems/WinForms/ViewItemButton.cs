/*
 * Draws a numbered tile for one view item as a WinForms button and reports clicks with that
 * number. OnPaint picks one of three brush pairs from the hover flag and from Enabled. The hover
 * flag wins, so a disabled tile under the mouse is drawn as selected when
 * DisabledItemsAreSelectable is true. OnMouseEnter and OnMouseLeave set and clear that flag.
 * OnClick wraps Number in event args and raises Clicked only while the button is Enabled. The
 * brushes, font, pen and string format are created once and released together in Dispose.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.WinForms
{
    internal class ViewItemButton : Button
    {
        /// <summary>
        /// True between mouse enter and mouse leave, but set on enter only when the button is
        /// enabled or disabled items are selectable.
        /// </summary>
        private bool _selected;
        private Brush _disabledBackgroundBrush;
        private Brush _selectedBackgroundBrush;
        private Brush _deselectedBackgroundBrush;
        private Brush _disabledTextBrush;
        private Brush _selectedTextBrush;
        private Brush _deselectedTextBrush;
        private Font _font = new Font("Arial", 10);
        private Pen _framePen = new Pen(Color.Black, 1);
        private StringFormat _textFormat = new StringFormat();
        private bool _disposed;

        internal ViewItemButton(int number)
        {
            DisabledItemsAreSelectable = false;
            Enabled = true;
            // One-based index shown on the tile and passed in the click args.
            Number = number;
            TextAlign = ContentAlignment.MiddleCenter;
            _disabledBackgroundBrush = new SolidBrush(Color.DarkGray);
            _selectedBackgroundBrush = new SolidBrush(Color.Blue);
            // Captures BackColor as it is now, so a later change to BackColor does not change this
            // brush.
            _deselectedBackgroundBrush = new SolidBrush(BackColor);
            _disabledTextBrush = new SolidBrush(Color.Black);
            _selectedTextBrush = new SolidBrush(Color.White);
            _deselectedTextBrush = new SolidBrush(Color.Black);
            Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            _textFormat.Alignment = StringAlignment.Center;
            _textFormat.LineAlignment = StringAlignment.Center;
        }

        internal event ViewItemButtonClickedEventHandler Clicked;

        internal int Number { get; private set; }

        internal bool DisabledItemsAreSelectable { get; set; }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            Brush itemBackgroundBrush;
            Brush textBrush;

            if (_selected)
            {
                itemBackgroundBrush = _selectedBackgroundBrush;
                textBrush = _selectedTextBrush;
            }
            else if (!Enabled)
            {
                itemBackgroundBrush = _disabledBackgroundBrush;
                textBrush = _disabledTextBrush;
            }
            else
            {
                itemBackgroundBrush = _deselectedBackgroundBrush;
                textBrush = _deselectedTextBrush;
            }
            // Fill and frame use Width - 1 by Height - 1 so the right and bottom border lines fall
            // inside the control; for a 40 by 20 button the frame runs from (0,0) to (39,19).
            var graphics = pevent.Graphics;
            // paint item background
            graphics.FillRectangle(itemBackgroundBrush, 0, 0, (Width - 1), (Height - 1));
            // paint border
            graphics.DrawRectangle(_framePen, 0, 0, (Width - 1), (Height - 1));
            // paint number
            graphics.DrawString(Number.ToString(CultureInfo.CurrentCulture), _font, textBrush, pevent.ClipRectangle, _textFormat);
        }

        private void OnClicked(ViewItemButtonClickedEventArgs e)
        {
            // The delegate is copied to a local so a handler removed between the null check and
            // the call cannot cause a null invoke.
            var clicked = Clicked;
            // Disabled buttons raise no Clicked, even when DisabledItemsAreSelectable lets them be
            // drawn as selected.
            if ((clicked != null) && Enabled)
            {
                clicked(this, e);
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (Enabled || DisabledItemsAreSelectable)
            {
                _selected = true;
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _selected = false;
            base.OnMouseLeave(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // The custom Clicked event is raised before the base Click handlers run.
            OnClicked(new ViewItemButtonClickedEventArgs(Number));
            base.OnClick(e);
        }

        protected override void Dispose(bool disposing)
        {
            // _disposed makes a second Dispose call skip the release, and each resource is set to
            // null after it is disposed.
            if (!_disposed && disposing)
            {
                _disposed = true;

                _disabledBackgroundBrush?.Dispose();
                _disabledBackgroundBrush = null;

                _selectedBackgroundBrush?.Dispose();
                _selectedBackgroundBrush = null;

                _deselectedBackgroundBrush?.Dispose();
                _deselectedBackgroundBrush = null;

                _disabledTextBrush?.Dispose();
                _disabledTextBrush = null;

                _selectedTextBrush?.Dispose();
                _selectedTextBrush = null;

                _deselectedTextBrush?.Dispose();
                _deselectedTextBrush = null;

                _font?.Dispose();
                _font = null;

                _framePen?.Dispose();
                _framePen = null;

                _textFormat?.Dispose();
                _textFormat = null;
            }

            // base.Dispose runs on every call, including calls where disposing is false.
            base.Dispose(disposing);
        }
    }
}
