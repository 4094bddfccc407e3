/*
 * Declares a message-dialog contract for Windows Forms callers, plus two int-backed enums for
 * dialog symbols and results. Every interface member takes a caption and an owner window.
 * Depending on the overload, the content is message text, an Exception, or both. Overloads differ
 * in which buttons, icon and default button they fix or leave to the caller, and all but the last
 * return the WinForms DialogResult.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// Values run from None = 0 in declaration order, so Warning is 1, Information 2 and Stop 3.
    /// </summary>
    public enum ExceptionDialogSymbol : int
    {
        None,
        Warning,
        Information,
        Stop,
        /// <summary>
        /// Error is an alias that shares Stop's value of 3, so the two cannot be told apart at
        /// runtime, and converting 3 to a string may yield either name.
        /// </summary>
        Error = Stop,
        /// <summary>
        /// Counting resumes after the alias, so Exclamation is 4, Asterisk 5, Question 6 and Hand
        /// 7.
        /// </summary>
        Exclamation,
        Asterisk,
        Question,
        Hand
    }

    /// <summary>
    /// None is 0 and Button1 through Button5 are 1 to 5, so each button's number equals its value.
    /// </summary>
    public enum ExceptionDialogResult : int
    {
        None,
        Button1,
        Button2,
        Button3,
        Button4,
        Button5,
    }

    public interface IUtilsWrapper
    {
        DialogResult ShowMessage(string caption, Exception ex, MessageBoxButtons buttons, MessageBoxIcon icon, IWin32Window owner);
        DialogResult ShowMessage(string caption, Exception ex, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner);
        DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxIcon icon, IWin32Window owner);
        DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner);

        DialogResult ShowMessageOKButton(string caption, string message, IWin32Window owner);
        DialogResult ShowMessageOKButton(string caption, string message, MessageBoxIcon icon, IWin32Window owner);

        DialogResult ShowMessageOKCancelButton(string caption, string message, IWin32Window owner);
        DialogResult ShowMessageOKCancelButton(string caption, string message, MessageBoxIcon icon, IWin32Window owner);

        DialogResult ShowMessageAsError(string caption, System.Exception ex, System.Windows.Forms.IWin32Window owner);
        DialogResult ShowMessageAsError(string caption, string message, System.Exception ex, System.Windows.Forms.IWin32Window owner);
        DialogResult ShowMessageAsError(string caption, string message, System.Windows.Forms.IWin32Window owner);

        DialogResult ShowMessageAsWarning(string caption, System.Exception ex, System.Windows.Forms.IWin32Window owner);
        DialogResult ShowMessageAsWarning(string caption, string message, System.Exception ex, System.Windows.Forms.IWin32Window owner);
        DialogResult ShowMessageAsWarning(string caption, string message, System.Windows.Forms.IWin32Window owner);

        DialogResult ShowMessageAsQuestion(string caption, string message, System.Windows.Forms.IWin32Window owner);
        DialogResult ShowMessageAsInformation(string caption, string message, System.Windows.Forms.IWin32Window owner);

        DialogResult ShowMessageYesNoButtons(string caption, string message, System.Windows.Forms.IWin32Window owner);
        DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxIcon icon, System.Windows.Forms.IWin32Window owner);
        DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxDefaultButton defaultButton, System.Windows.Forms.IWin32Window owner);
        DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, System.Windows.Forms.IWin32Window owner);
        DialogResult ShowMessageYesNoCancelButtons(string caption, string message, System.Windows.Forms.IWin32Window owner);
        DialogResult ShowMessageYesNoCancelButtons(string caption, string message, MessageBoxIcon icon, System.Windows.Forms.IWin32Window owner);

        /// <summary>
        /// Unlike the other overloads, the buttons are given as label strings and the result is a
        /// plain int rather than a DialogResult.
        /// </summary>
        int ShowMessage(string caption, string message,  string[] buttons, ExceptionDialogDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner);
    }
}
