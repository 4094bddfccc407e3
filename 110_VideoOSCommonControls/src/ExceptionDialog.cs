using System;
using System.Text;
using System.Windows.Forms;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// Shows an exception to the user under a caption, with its inner exceptions down to
    /// MessageLevelDefault levels, and the buttons asked for.
    /// </summary>
    public class ExceptionDialog
    {
        private readonly Exception _exception;
        private readonly ExceptionDialogButtons _buttons;

        public ExceptionDialog(Exception exception, ExceptionDialogButtons buttons)
        {
            _exception = exception ?? throw new ArgumentNullException(nameof(exception));
            _buttons = buttons;
        }

        public string Caption { get; set; }

        /// <summary>
        /// How many inner exceptions the message shows below the exception's own message.
        /// </summary>
        public int MessageLevelDefault { get; set; }

        public DialogResult Show(IWin32Window owner)
        {
            StringBuilder text = new StringBuilder(_exception.Message);
            Exception inner = _exception.InnerException;
            for (int level = 0; level < MessageLevelDefault && inner != null; level++, inner = inner.InnerException)
            {
                text.AppendLine().AppendLine().Append(inner.Message);
            }
            return MessageBox.Show(owner, text.ToString(), Caption, ToMessageBoxButtons(_buttons), MessageBoxIcon.Error);
        }

        private static MessageBoxButtons ToMessageBoxButtons(ExceptionDialogButtons buttons)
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
    }
}
