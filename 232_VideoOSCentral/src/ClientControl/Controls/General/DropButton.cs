using System.Windows.Forms;

namespace VideoOS.Central.ClientControl.Controls.General
{
    /// <summary>
    /// The small button beside a drop-down control's text that opens and closes its list; the
    /// control sets its text to show the state.
    /// </summary>
    public class DropButton : Button
    {
        public DropButton()
        {
            FlatStyle = FlatStyle.System;
        }
    }
}
