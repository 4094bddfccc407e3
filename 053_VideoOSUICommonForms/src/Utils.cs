using System;
using System.Windows.Forms;
using VideoOS.Common.UIThemes;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Utility methods for ShowMessage calls
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Handler used when showing messagebox dialog
        /// </summary>
        public static IPreConfigureDialogHandler PreConfigureHandler { get; set; }

        /// <summary>
        /// Shows the specified message, a specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessage(string caption, string message, Exception ex, MessageBoxButtons buttons,
                                    MessageBoxIcon icon, IWin32Window owner)
        {
            // Uses the first button as the default. The call ends in the full overload that also
            // takes a message.
            return ShowMessage(caption, message, ex, buttons, MessageBoxDefaultButton.Button1, icon, owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessage(string caption, Exception ex,
            MessageBoxButtons buttons,
            MessageBoxIcon icon,
            IWin32Window owner)
        {
            // Uses the first button as the default. The call then goes through the overload that
            // passes an empty message, so the dialog text comes from ex.
            return ShowMessage(caption,
                             ex,
                             buttons,
                             MessageBoxDefaultButton.Button1,
                             icon,
                             owner);
        }

        /// <summary>
        /// Displays a message box with the specified text, caption, buttons, icon, default button
        /// and a specific owner.
        /// </summary>
        /// <param name="caption">The caption given to the window.</param>
        /// <param name="ex">The exception Message property will be used in the window</param>
        /// <param name="buttons">The requested message box buttons.</param>
        /// <param name="defaultButton">The requested default button focus.</param>
        /// <param name="icon">The requested icon.</param>
        /// <param name="owner">A window which owns this dialog instance.</param>
        /// <returns>Returns a <see cref="DialogResult"/> which indicates what button was pressed by the user.</returns>
        public static DialogResult ShowMessage(string caption, Exception ex,
            MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton,
            MessageBoxIcon icon, IWin32Window owner)
        {
            // The empty message makes the full overload skip setting Text, so the dialog keeps the
            // text DialogException took from ex.
            return ShowMessage(caption, string.Empty, ex, buttons,
                             defaultButton, icon, owner);
        }

        /// <summary>
        /// Shows the specified message, a specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="defaultButton">Which button is default</param>
        /// <param name="icon">The icon.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessage(string caption, string message,
            Exception ex,
            MessageBoxButtons buttons,
            MessageBoxDefaultButton defaultButton,
            MessageBoxIcon icon, IWin32Window owner)
        {
            // Error and Stop share the value of Hand in MessageBoxIcon, so they show the Stop
            // symbol. Warning shares Exclamation's value and Information shares Asterisk's. Any
            // value not listed below keeps Information.
            DialogExceptionSymbol dialogExceptionSymbol = DialogExceptionSymbol.Information;
            switch (icon)
            {
                case MessageBoxIcon.Question:
                    dialogExceptionSymbol = DialogExceptionSymbol.Question;
                    break;
                case MessageBoxIcon.Exclamation:
                    dialogExceptionSymbol = DialogExceptionSymbol.Warning;
                    break;
                case MessageBoxIcon.Asterisk:
                    dialogExceptionSymbol = DialogExceptionSymbol.Information;
                    break;
                case MessageBoxIcon.None:
                    dialogExceptionSymbol = DialogExceptionSymbol.None;
                    break;
                case MessageBoxIcon.Hand:
                    dialogExceptionSymbol = DialogExceptionSymbol.Stop;
                    break;
            }

            // MessageBoxButtons.OK, and any value not listed below, stay on a single OK button.
            DialogExceptionButtons dialogExceptionButtons = DialogExceptionButtons.OK;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    dialogExceptionButtons = DialogExceptionButtons.OKCancel;
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    dialogExceptionButtons = DialogExceptionButtons.AbortRetryIgnore;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    dialogExceptionButtons = DialogExceptionButtons.YesNoCancel;
                    break;
                case MessageBoxButtons.YesNo:
                    dialogExceptionButtons = DialogExceptionButtons.YesNo;
                    break;
                case MessageBoxButtons.RetryCancel:
                    dialogExceptionButtons = DialogExceptionButtons.RetryCancel;
                    break;
            }

            // The exception is handed over as is. Every wrapper in this class ends here, so the
            // exception path and the plain-message path share one dialog.
            DialogException dialogException = new DialogException(ex, dialogExceptionButtons, dialogExceptionSymbol);

            dialogException.Caption = caption;
            // A null or empty message leaves Text as DialogException built it from ex. Only a
            // non-empty message replaces it.
            if (!string.IsNullOrEmpty(message))
                dialogException.Text = message;
            dialogException.MessageLevelDefault = 1;    // Always start in simple mode
            // Yes/No dialogs get No as their default when Button2 is asked for, otherwise Yes.
            if (buttons == MessageBoxButtons.YesNo)
                dialogException.DefaultButton = defaultButton == MessageBoxDefaultButton.Button2
                    ? DialogExceptionDefaultButton.Button2
                    : DialogExceptionDefaultButton.Button1;

            // PreConfigureHandler is a static that is read on each call. Setting it affects every
            // later dialog shown through this class, and whatever it holds at call time is passed
            // on, null included.
            return dialogException.Show(owner, PreConfigureHandler);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessage(string caption, string message,
            MessageBoxButtons buttons,
            MessageBoxIcon icon,
            IWin32Window owner)
        {
            // Uses the first button as the default.
            return ShowMessage(caption, message, buttons, MessageBoxDefaultButton.Button1, icon, owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="defaultButton">Which button is default</param>
        /// <param name="icon">The icon.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessage(string caption, string message,
            MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton,
            MessageBoxIcon icon,
            IWin32Window owner)
        {
            // Wraps the text in a plain Exception so plain messages reuse the exception path. The
            // text then reaches the dialog as ex.Message, because the next overload passes an
            // empty message.
            Exception ex = new Exception(message);
            return ShowMessage(caption,
                             ex,
                             buttons,
                             defaultButton,
                             icon,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageOKButton(string caption, string message, IWin32Window owner)
        {
            // Asterisk is shown as the Information symbol with a single OK button.
            return ShowMessage(caption, message,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Asterisk,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageOKButton(string caption, string message,
            MessageBoxIcon icon,
            IWin32Window owner)
        {
            // The caller picks the symbol. The buttons are always OK only.
            return ShowMessage(caption, message,
                             MessageBoxButtons.OK,
                             icon,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageOKCancelButton(string caption, string message, IWin32Window owner)
        {
            // Asterisk is shown as the Information symbol. The result tells OK apart from Cancel.
            return ShowMessage(caption, message,
                             MessageBoxButtons.OKCancel,
                             MessageBoxIcon.Asterisk,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageOKCancelButton(string caption, string message,
            MessageBoxIcon icon,
            IWin32Window owner)
        {
            // The caller picks the symbol. The buttons are always OK and Cancel.
            return ShowMessage(caption, message,
                             MessageBoxButtons.OKCancel,
                             icon,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageAsError(string caption, Exception ex, IWin32Window owner = null)
        {
            // Hand is shown as the Stop symbol. The text comes from ex.Message.
            return ShowMessage(caption, ex,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Hand,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageAsError(string caption, string message, IWin32Window owner = null)
        {
            // Hand is shown as the Stop symbol. The message travels as the Message of a wrapping
            // Exception.
            return ShowMessage(caption, message,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Hand,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageAsError(string caption, string message, Exception ex, IWin32Window owner = null)
        {
            // Hand is shown as the Stop symbol. A non-empty message replaces the text derived from
            // ex.
            return ShowMessage(caption, message, ex,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Hand,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageAsWarning(string caption, Exception ex, IWin32Window owner)
        {
            // Exclamation is shown as the Warning symbol. The text comes from ex.Message.
            return ShowMessage(caption, ex,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Exclamation,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageAsWarning(string caption, string message, IWin32Window owner)
        {
            // Exclamation is shown as the Warning symbol with a single OK button.
            return ShowMessage(caption, message,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Exclamation,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageAsQuestion(string caption, string message, IWin32Window owner)
        {
            // Only the symbol marks this as a question; the only button is OK. Use
            // ShowMessageYesNoButtons when the caller needs an answer.
            return ShowMessage(caption, message,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Question,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageAsInformation(string caption, string message, IWin32Window owner = null)
        {
            // Shows the same dialog as ShowMessageOKButton without an icon.
            return ShowMessage(caption, message,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Asterisk,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageYesNoButtons(string caption, string message, IWin32Window owner)
        {
            // The dialog is Yes/No, so the full overload makes Yes the default button.
            return ShowMessage(caption, message,
                             MessageBoxButtons.YesNo,
                             MessageBoxIcon.Question,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageYesNoButtons(string caption, string message,
            MessageBoxIcon icon,
            IWin32Window owner)
        {
            // The dialog is Yes/No, so the full overload makes Yes the default button whatever
            // icon is passed.
            return ShowMessage(caption, message,
                             MessageBoxButtons.YesNo,
                             icon,
                             owner);
        }
        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="defaultButton">The style of the buttons</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxDefaultButton defaultButton, IWin32Window owner)
        {
            // Takes the icon after the default button, while the next overload takes it before.
            // Overload resolution picks by argument types, so swapped arguments select the other
            // method.
            return ShowMessage(caption, message,
                             MessageBoxButtons.YesNo,
                             defaultButton,
                             MessageBoxIcon.Question,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message string.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="defaultButton">The style of the buttons</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageYesNoButtons(string caption, string message,
            MessageBoxIcon icon, MessageBoxDefaultButton defaultButton,
            IWin32Window owner)
        {
            // Takes the icon before the default button, the reverse of the previous overload.
            return ShowMessage(caption, message,
                             MessageBoxButtons.YesNo,
                             defaultButton,
                             icon,
                             owner);
        }
        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageYesNoCancelButtons(string caption, string message, IWin32Window owner)
        {
            // Shows Yes, No and Cancel with the Question symbol. Unlike Yes/No, no default button
            // is forced here.
            return ShowMessage(caption, message,
                             MessageBoxButtons.YesNoCancel,
                             MessageBoxIcon.Question,
                             owner);
        }

        /// <summary>
        /// Shows the specified caption.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="owner">The owner.</param>
        public static DialogResult ShowMessageYesNoCancelButtons(string caption, string message,
            MessageBoxIcon icon,
            IWin32Window owner)
        {
            // Shows Yes, No and Cancel with the caller's symbol.
            return ShowMessage(caption, message,
                             MessageBoxButtons.YesNoCancel,
                             icon,
                             owner);
        }

        /// <summary>
        /// Corrects the_ Form s_ Characters.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static string CorrectFormsCharacters(string text)
        {
            // Null is returned unchanged.
            if (text != null)
            {
                // Forms uses & for accelarator keys. If there is an & in the text, 
                // lets double it to make sure it is printed in the message
                text = text.Replace("&", "&&");
            }
            // For example "Save & Exit" becomes "Save && Exit", which a label shows as "Save &
            // Exit". This is not idempotent: a second call gives "Save &&&& Exit".
            return text;
        }
    }
}
