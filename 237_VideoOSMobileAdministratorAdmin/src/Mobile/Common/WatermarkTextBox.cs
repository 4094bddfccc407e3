/*
 * A WinForms TextBox that shows hint text while it is empty. Each time WatermarkText is set, it
 * sends the Win32 EM_SETCUEBANNER message to its native edit control.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Common
{
    internal class WatermarkTextBox : TextBox
    {
        #region import methods

        private const uint ECM_FIRST = 0x1500;
        private const uint EM_SETCUEBANNER = ECM_FIRST + 1;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, uint wParam, [MarshalAs(UnmanagedType.LPWStr)] string lParam);

        #endregion

        private string watermarkText = null;
        public string WatermarkText
        {
            get { return watermarkText; }
            set
            {
                watermarkText = value;
                SetWatermark(watermarkText);
            }
        }

        private void SetWatermark(string watermarkText)
        {
            // Reading Handle creates the native control if needed; a wParam of 0 makes the cue
            // text disappear once the box has focus.
            SendMessage(this.Handle, EM_SETCUEBANNER, 0, watermarkText);
        }
    }
}
