using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// A button that opens its drop-down menu (its ContextMenuStrip) below itself; with
    /// AlwaysDropDown a click anywhere on it opens the menu instead of clicking the button.
    /// </summary>
    internal class SplitButton : Button
    {
        public bool AlwaysDropDown { get; set; }

        protected override void OnClick(EventArgs e)
        {
            if (AlwaysDropDown && ContextMenuStrip != null)
                ContextMenuStrip.Show(this, new Point(0, Height));
            else
                base.OnClick(e);
        }
    }
}
