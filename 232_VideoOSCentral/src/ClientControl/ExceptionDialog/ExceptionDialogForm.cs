/*
 * Shows an exception's message in a standard message box, with the requested buttons, icon,
 * caption and default button. It can also beep once a second for as long as the box is open.
 */
using System;
using System.Media;
using System.Windows.Forms;

namespace VideoOS.Central.ClientControl.ExceptionDialog
{
    /// <summary>
    /// Shows an exception's message as a message box with the given buttons and symbol; with
    /// ContinuesBeep it beeps every second until it is closed.
    /// </summary>
    public class ExceptionDialog
    {
        private readonly Exception _exception;
        private readonly ExceptionDialogButtons _buttons;
        private readonly ExceptionDialogSymbol _symbol;

        public ExceptionDialog(Exception exception, ExceptionDialogButtons buttons, ExceptionDialogSymbol symbol)
        {
            _exception = exception;
            _buttons = buttons;
            _symbol = symbol;
        }

        public string Caption { get; set; }

        public bool ContinuesBeep { get; set; }

        public ExceptionDialogDefaultButton DefaultButton { get; set; }

        public DialogResult Show(IWin32Window owner)
        {
            // A Windows Forms timer raises Tick on the UI thread. MessageBox.Show runs a modal
            // message loop, so the ticks still fire while the box is open, and disposing the timer
            // ends the beeping when the box closes.
            using (var beep = new Timer { Interval = 1000 })
            {
                if (ContinuesBeep)
                {
                    beep.Tick += (s, e) => SystemSounds.Beep.Play();
                    beep.Start();
                }
                // Multiplying by 0x100 maps the default button onto MessageBoxDefaultButton. For
                // example, a DefaultButton with value 1 becomes 0x100, which is Button2.
                return MessageBox.Show(owner, _exception.Message, Caption, ToButtons(_buttons), ToIcon(_symbol),
                    (MessageBoxDefaultButton)((int)DefaultButton * 0x100));
            }
        }

        /// <summary>
        /// Any value not listed here, including OK, gives a single OK button.
        /// </summary>
        private static MessageBoxButtons ToButtons(ExceptionDialogButtons buttons)
        {
            switch (buttons)
            {
                case ExceptionDialogButtons.OKCancel: return MessageBoxButtons.OKCancel;
                case ExceptionDialogButtons.YesNoCancel: return MessageBoxButtons.YesNoCancel;
                case ExceptionDialogButtons.YesNo: return MessageBoxButtons.YesNo;
                case ExceptionDialogButtons.AbortRetryIgnore: return MessageBoxButtons.AbortRetryIgnore;
                case ExceptionDialogButtons.RetryCancel: return MessageBoxButtons.RetryCancel;
                default: return MessageBoxButtons.OK;
            }
        }

        /// <summary>
        /// Each pair of names shares one icon; any other symbol shows no icon.
        /// </summary>
        private static MessageBoxIcon ToIcon(ExceptionDialogSymbol symbol)
        {
            switch (symbol)
            {
                case ExceptionDialogSymbol.Warning:
                case ExceptionDialogSymbol.Exclamation: return MessageBoxIcon.Warning;
                case ExceptionDialogSymbol.Information:
                case ExceptionDialogSymbol.Asterisk: return MessageBoxIcon.Information;
                case ExceptionDialogSymbol.Stop:
                case ExceptionDialogSymbol.Hand: return MessageBoxIcon.Error;
                case ExceptionDialogSymbol.Question: return MessageBoxIcon.Question;
                default: return MessageBoxIcon.None;
            }
        }
    }
}
