using System;
using System.Windows.Forms;
using VideoOS.Common.UIThemes;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Message box for an exception or a plain message: a symbol, the text, a row of buttons and a
    /// link to the technical details of the exception.
    /// </summary>
    public class DialogException
    {
        private readonly Exception _exception;
        private readonly DialogExceptionButtons _buttons;
        private readonly DialogExceptionSymbol _symbol;

        /// <summary>
        /// Used by Show when it is given no handler of its own.
        /// </summary>
        public static IPreConfigureDialogHandler PreConfigureHandler { get; set; }

        /// <summary>
        /// The text starts as the exception's message.
        /// </summary>
        public DialogException(Exception exception, DialogExceptionButtons buttons, DialogExceptionSymbol symbol)
        {
            _exception = exception;
            _buttons = buttons;
            _symbol = symbol;
            Text = exception != null ? exception.Message : string.Empty;
        }

        /// <summary>
        /// Title of the dialog.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// The message shown.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 1 shows the message only; a higher level opens the technical details at once.
        /// </summary>
        public int MessageLevelDefault { get; set; }

        public DialogExceptionDefaultButton DefaultButton { get; set; }

        /// <summary>
        /// Shows the dialog modally and returns the result of the button that closed it.
        /// </summary>
        public DialogResult Show(IWin32Window owner, IPreConfigureDialogHandler preConfigureHandler)
        {
            IPreConfigureDialogHandler handler = preConfigureHandler ?? PreConfigureHandler;
            using (var form = new DialogExceptionForm(_exception, Caption, Text, _buttons, _symbol, DefaultButton, MessageLevelDefault, handler))
            {
                if (handler != null)
                {
                    handler.PreConfigureDialog(form);
                }
                return form.ShowDialog(owner);
            }
        }
    }
}
