using System;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.TitleBar
{
    /// <summary>
    /// This class clears the clipboard content when double clicking on the title bar
    /// </summary>
    public class TitleBarLabel : Label
    {
        /// <summary>
        /// This is the Win32 message id for a left-button double click.
        /// </summary>
        int WM_LBUTTONDBLCLK = 0x203;
        string _clipboardText;

        /// <summary>
        /// Fires before regular OnDoubleClick handling, put text into clipboard in case resize
        /// operation is confined in invalid range.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDoubleClick(EventArgs e)
        {
            // The text saved in WndProc is restored once and then consumed. If nothing was saved,
            // the clipboard is cleared. Clipboard content that is not text is lost either way.
            if (!String.IsNullOrEmpty(_clipboardText))
            {
                Clipboard.SetText(_clipboardText);
                _clipboardText = String.Empty;
            }
            else
            {
                Clipboard.Clear();
            }

            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Simple method to locally handle Window Procedure right
        /// before the double click should be passed along to the WndProc
        /// of the parent form.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDBLCLK)
            {
                // Left mouse button was depressed twice within a predefined
                // time span.  Back up the clipboard text to be able to restore
                // it later if yet to be executed OnDoubleClick event does get
                // rejected because required window height is outside specified
                // ranges.
                try
                {
                    // Reading the clipboard can throw, for example while another process holds it.
                    // That case is treated as no text.
                    _clipboardText = Clipboard.GetText();
                }
                catch (Exception)
                {
                    _clipboardText = string.Empty;
                }
            }
            base.WndProc(ref m);
        }
    }
}
