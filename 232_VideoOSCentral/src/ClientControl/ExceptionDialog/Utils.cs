namespace VideoOS.Central.ClientControl.ExceptionDialog
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Helper class to simplify usage of the ExceptionDialog
    /// </summary>
    public static class Utils
    {
        #region Main methods
        /// <summary>
        /// Show a message with specified caption, message, buttons, icon and own form
        /// </summary>
        public static DialogResult ShowMessage(string caption, Exception ex, MessageBoxButtons buttons, MessageBoxIcon icon, IWin32Window owner)
        {
            // With this overload the dialog does not keep beeping.
            return ShowMessage(caption, ex, buttons, MessageBoxDefaultButton.Button1, icon, owner, false);
        }

        /// <summary>
        /// Show a message with specified caption, message, buttons, icon, defaultbutton, continuesbeep and owner form
        /// </summary>
        public static DialogResult ShowMessage(string caption, Exception ex, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner, bool continuesBeep)
        {
            // Every named MessageBoxIcon value has a case below, so this Information start value
            // is kept only for a number cast to the enum that has no name.
            ExceptionDialogSymbol symbol = ExceptionDialogSymbol.Information;
            switch (icon)
            {
                case MessageBoxIcon.Question:
                    symbol = ExceptionDialogSymbol.Question;
                    break;
                // MessageBoxIcon.Warning has the same value as Exclamation, so
                // ShowMessageAsWarning lands here.
                case MessageBoxIcon.Exclamation: // warning
                    symbol = ExceptionDialogSymbol.Warning;
                    break;

                // MessageBoxIcon.Asterisk has the same value as Information and also maps here.
                case MessageBoxIcon.Information: // info
                    symbol = ExceptionDialogSymbol.Information;
                    break;

                case MessageBoxIcon.None:
                    symbol = ExceptionDialogSymbol.None;
                    break;

                // MessageBoxIcon.Error and MessageBoxIcon.Hand have the same value as Stop, so
                // ShowMessageAsError lands in this case and gets the Stop symbol.
                case MessageBoxIcon.Stop: // error
                    symbol = ExceptionDialogSymbol.Stop;
                    break;
            }

            // MessageBoxButtons.OK has no case and keeps this start value, as does any value with
            // no case below.
            ExceptionDialogButtons exd_buttons = ExceptionDialogButtons.OK;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    exd_buttons = ExceptionDialogButtons.OKCancel;
                    break;

                case MessageBoxButtons.AbortRetryIgnore:
                    exd_buttons = ExceptionDialogButtons.AbortRetryIgnore;
                    break;

                case MessageBoxButtons.YesNoCancel:
                    exd_buttons = ExceptionDialogButtons.YesNoCancel;
                    break;

                case MessageBoxButtons.YesNo:
                    exd_buttons = ExceptionDialogButtons.YesNo;
                    break;

                case MessageBoxButtons.RetryCancel:
                    exd_buttons = ExceptionDialogButtons.RetryCancel;
                    break;
            }

            // The exception is handed to the dialog as it is, so a caller's exception keeps its
            // own type and message.
            ExceptionDialog exd = new ExceptionDialog(ex, exd_buttons, symbol);
            exd.Caption = caption;
            exd.ContinuesBeep = continuesBeep;

            // The dialog's default button is set only for Yes/No: No when Button2 is asked for,
            // otherwise Yes. For every other button set the dialog keeps its own default.
            if (buttons == MessageBoxButtons.YesNo)
                exd.DefaultButton = defaultButton == MessageBoxDefaultButton.Button2
                    ? ExceptionDialogDefaultButton.Button2
                    : ExceptionDialogDefaultButton.Button1;

            return exd.Show(owner);
        }

        /// <summary>
        /// Show a message with specified caption, message, buttons, icon and owner form
        /// </summary>
        public static DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxIcon icon, IWin32Window owner)
        {
            // With this overload the dialog does not keep beeping.
            return ShowMessage(caption, message, buttons, MessageBoxDefaultButton.Button1, icon, owner, false);
        }

        /// <summary>
        /// Show a message with specified caption, message, buttons, icon, defaultbutton, continuesbeep and owner form
        /// </summary>
        public static DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner, bool continuesBeep)
        {
            // A plain text message is wrapped in an Exception so that text and exception calls
            // share one dialog path. Its Message property carries the text.
            Exception ex = new Exception(message);
            return ShowMessage(caption, ex, buttons, defaultButton, icon, owner, continuesBeep);
        }
        #endregion

        #region Utility methods
        /// <summary>
        /// Show a message with ok and cancel buttons and an information icon
        /// </summary>
        public static DialogResult ShowMessageOKCancelButton(string caption, string message, IWin32Window owner)
        {
            // OKCancel keeps the dialog's own default button, because only YesNo sets one.
            return ShowMessage(caption, message, MessageBoxButtons.OKCancel, MessageBoxIcon.Information, owner);
        }

        /// <summary>
        /// Show an exception with OK button and error icon
        /// </summary>
        public static DialogResult ShowMessageAsError(string caption, Exception ex, IWin32Window owner)
        {
            return ShowMessage(caption, ex, MessageBoxButtons.OK, MessageBoxIcon.Error, owner);
        }

        /// <summary>
        /// Show a message with OK button and error icon
        /// </summary>
        public static DialogResult ShowMessageAsError(string caption, string message, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, MessageBoxIcon.Error, owner);
        }

        /// <summary>
        /// Show a message with OK button and warning icon
        /// </summary>
        public static DialogResult ShowMessageAsWarning(string caption, string message, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, MessageBoxIcon.Warning, owner);
        }

        /// <summary>
        /// Show an information message with an OK button
        /// </summary>
        public static DialogResult ShowMessageAsInformation(string caption, string message, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, MessageBoxIcon.Information, owner);
        }

        /// <summary>
        /// Show a question as a message with Yes or No buttons with question icon
        /// </summary>
        public static DialogResult ShowMessageYesNoButtons(string caption, string message, IWin32Window owner)
        {
            // With YesNo the dialog's default button is Yes.
            return ShowMessage(caption, message, MessageBoxButtons.YesNo, MessageBoxIcon.Question, owner);
        }
        #endregion
    }
}
