/*
 * An instance implementation of IUtilsWrapper in which every member forwards unchanged to the
 * Utils overload with the same parameters. Callers can take message boxes through the interface
 * instead of calling the static class directly. Defaults for icons and default buttons, the
 * joining of exception text and the null checks all live in Utils. A change of behaviour therefore
 * belongs there, and this class only has to keep its signatures in step with the interface. Unlike
 * Utils, none of these members gives owner a default, so callers pass null to show an unowned box.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// IUtilsWrapper over the static message boxes of Utils, for code that is handed its message
    /// boxes (128's HandledVmoAccess, 080's camera detection helper).
    /// </summary>
    public class UtilsWrapper : IUtilsWrapper
    {
        public DialogResult ShowMessage(string caption, Exception ex, MessageBoxButtons buttons, MessageBoxIcon icon, IWin32Window owner)
        {
            // Utils makes the first button the default here and throws ArgumentNullException when
            // ex is null.
            return Utils.ShowMessage(caption, ex, buttons, icon, owner);
        }

        public DialogResult ShowMessage(string caption, Exception ex, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner)
        {
            // Same exception-to-text rule as above, with a default button chosen by the caller.
            return Utils.ShowMessage(caption, ex, buttons, defaultButton, icon, owner);
        }

        public DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxIcon icon, IWin32Window owner)
        {
            return Utils.ShowMessage(caption, message, buttons, icon, owner);
        }

        public DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner)
        {
            // Every other message-box path of this class ends in this Utils overload, which calls
            // MessageBox.Show.
            return Utils.ShowMessage(caption, message, buttons, defaultButton, icon, owner);
        }

        public DialogResult ShowMessageOKButton(string caption, string message, IWin32Window owner)
        {
            // Utils supplies the Information icon and a single OK button.
            return Utils.ShowMessageOKButton(caption, message, owner);
        }

        public DialogResult ShowMessageOKButton(string caption, string message, MessageBoxIcon icon, IWin32Window owner)
        {
            return Utils.ShowMessageOKButton(caption, message, icon, owner);
        }

        public DialogResult ShowMessageOKCancelButton(string caption, string message, IWin32Window owner)
        {
            // Utils supplies the Information icon with OK and Cancel buttons.
            return Utils.ShowMessageOKCancelButton(caption, message, owner);
        }

        public DialogResult ShowMessageOKCancelButton(string caption, string message, MessageBoxIcon icon, IWin32Window owner)
        {
            return Utils.ShowMessageOKCancelButton(caption, message, icon, owner);
        }

        public DialogResult ShowMessageAsError(string caption, System.Exception ex, System.Windows.Forms.IWin32Window owner)
        {
            return Utils.ShowMessageAsError(caption, ex, owner);
        }

        public DialogResult ShowMessageAsError(string caption, string message, System.Exception ex, System.Windows.Forms.IWin32Window owner)
        {
            // Utils wraps message and ex in a MessageOnlyException, so the box shows the message
            // and then the exception's message as a second paragraph.
            return Utils.ShowMessageAsError(caption, message, ex, owner);
        }

        public DialogResult ShowMessageAsError(string caption, string message, System.Windows.Forms.IWin32Window owner)
        {
            return Utils.ShowMessageAsError(caption, message, owner);
        }

        public DialogResult ShowMessageAsWarning(string caption, System.Exception ex, System.Windows.Forms.IWin32Window owner)
        {
            // The exception's Message alone becomes the text of the warning box.
            return Utils.ShowMessageAsWarning(caption, ex, owner);
        }

        public DialogResult ShowMessageAsWarning(string caption, string message, System.Exception ex, System.Windows.Forms.IWin32Window owner)
        {
            return Utils.ShowMessageAsWarning(caption, message, ex, owner);
        }

        public DialogResult ShowMessageAsWarning(string caption, string message, System.Windows.Forms.IWin32Window owner)
        {
            return Utils.ShowMessageAsWarning(caption, message, owner);
        }

        public DialogResult ShowMessageAsQuestion(string caption, string message, System.Windows.Forms.IWin32Window owner)
        {
            // Utils shows the question icon with only an OK button.
            return Utils.ShowMessageAsQuestion(caption, message, owner);
        }

        public DialogResult ShowMessageAsInformation(string caption, string message, System.Windows.Forms.IWin32Window owner)
        {
            return Utils.ShowMessageAsInformation(caption, message, owner);
        }

        public DialogResult ShowMessageYesNoButtons(string caption, string message, System.Windows.Forms.IWin32Window owner)
        {
            // Utils fills in the question icon and keeps Yes as the default button.
            return Utils.ShowMessageYesNoButtons(caption, message, owner);
        }

        public DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxIcon icon, System.Windows.Forms.IWin32Window owner)
        {
            return Utils.ShowMessageYesNoButtons(caption, message, icon, owner);
        }

        public DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxDefaultButton defaultButton, System.Windows.Forms.IWin32Window owner)
        {
            // Utils adds the question icon to the caller's default button.
            return Utils.ShowMessageYesNoButtons(caption, message, defaultButton, owner);
        }

        public DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, System.Windows.Forms.IWin32Window owner)
        {
            return Utils.ShowMessageYesNoButtons(caption, message, icon, defaultButton, owner);
        }

        public DialogResult ShowMessageYesNoCancelButtons(string caption, string message, System.Windows.Forms.IWin32Window owner)
        {
            // Utils uses the question icon; closing the box from its title bar returns Cancel.
            return Utils.ShowMessageYesNoCancelButtons(caption, message, owner);
        }

        public DialogResult ShowMessageYesNoCancelButtons(string caption, string message, MessageBoxIcon icon, System.Windows.Forms.IWin32Window owner)
        {
            return Utils.ShowMessageYesNoCancelButtons(caption, message, icon, owner);
        }

        public int ShowMessage(string caption, string message, string[] buttons, ExceptionDialogDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner)
        {
            // Returns the index of the clicked button, or -1 when the dialog closes without one; a
            // null buttons array throws in Utils.
            return Utils.ShowMessage(caption, message, buttons, defaultButton, icon, owner);
        }
    }
}
