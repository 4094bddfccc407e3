/*
 * Static helpers that show modal message boxes. Almost every overload narrows into one
 * MessageBox.Show call that takes an owner, message, caption, buttons, icon and default button.
 * The shorter overloads only fill in defaults, such as the first button as default or the
 * Information, Question, Error or Warning icon, and pass the call down. Exception overloads first
 * turn the exception into text. The string-array overload instead builds its own dialog with one
 * button per text and returns an index rather than a DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// The message boxes of the clients: a caption, a message or an exception, the buttons and the
    /// icon asked for. An exception shows its message; one built from a message and an exception
    /// (MessageOnlyException) shows the message with the exception's message below it.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Makes the first button the default and forwards to the exception overload that does the
        /// work.
        /// </summary>
        public static DialogResult ShowMessage(string caption, Exception ex, MessageBoxButtons buttons, MessageBoxIcon icon, IWin32Window owner)
        {
            return ShowMessage(caption, ex, buttons, MessageBoxDefaultButton.Button1, icon, owner);
        }

        public static DialogResult ShowMessage(string caption, Exception ex, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner)
        {
            // A null exception throws here, before any box is shown.
            if (ex == null)
                throw new ArgumentNullException(nameof(ex));
            // Only a MessageOnlyException that has an inner exception gets two parts, separated by
            // one blank line: message "Save failed" with inner message "Access denied" shows "Save
            // failed", an empty line, then "Access denied". For any other exception only its own
            // Message is shown, even if it has an inner exception.
            string message = ex is MessageOnlyException && ex.InnerException != null
                ? ex.Message + Environment.NewLine + Environment.NewLine + ex.InnerException.Message
                : ex.Message;
            return ShowMessage(caption, message, buttons, defaultButton, icon, owner);
        }

        public static DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxIcon icon, IWin32Window owner)
        {
            return ShowMessage(caption, message, buttons, MessageBoxDefaultButton.Button1, icon, owner);
        }

        public static DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner)
        {
            // MessageBox.Show takes the text before the caption and the icon before the default
            // button, the reverse of this method's parameter order, so keep the arguments in this
            // order when editing.
            return MessageBox.Show(owner, message, caption, buttons, icon, defaultButton);
        }

        /// <summary>
        /// Shows the message with a button for each of the texts; returns the index of the button
        /// that was clicked, or -1 when the box was closed without one.
        /// </summary>
        public static int ShowMessage(string caption, string message, string[] buttons, ExceptionDialogDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner)
        {
            // An empty array is allowed: the dialog then shows only the message, can be closed
            // only from the title bar, and returns -1.
            if (buttons == null)
                throw new ArgumentNullException(nameof(buttons));
            // The form grows and shrinks to fit its content. The using block disposes it after
            // ShowDialog returns, because a form shown modally is not disposed when it closes.
            using (Form form = new Form { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink })
            {
                FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10) };
                // MaximumSize with width 400 and height 0 wraps long messages at 400 pixels and
                // lets the label grow downward without limit.
                panel.Controls.Add(new Label { Text = message, AutoSize = true, MaximumSize = new Size(400, 0) });
                FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true };
                for (int i = 0; i < buttons.Length; i++)
                {
                    // Every button carries DialogResult.OK so that any click closes the dialog;
                    // which button was clicked travels in Tag as its index.
                    Button button = new Button { Text = buttons[i], AutoSize = true, DialogResult = DialogResult.OK, Tag = i };
                    // The click copies the button's index onto the form's Tag, which the return
                    // statement reads back: for the buttons {"Retry","Skip","Abort"}, a click on
                    // Skip stores 1.
                    button.Click += (sender, e) => form.Tag = ((Button)sender).Tag;
                    row.Controls.Add(button);
                    // The default-button value is compared with the button index by its numeric
                    // value; if no index matches, the form gets no AcceptButton.
                    if (i == (int)defaultButton)
                        form.AcceptButton = button;
                }
                panel.Controls.Add(row);
                form.Controls.Add(panel);
                // Any other way of closing gives -1; for example, the title-bar close returns
                // Cancel, and the Tag is not an int when no button was clicked.
                return form.ShowDialog(owner) == DialogResult.OK && form.Tag is int ? (int)form.Tag : -1;
            }
        }

        /// <summary>
        /// Uses the Information icon.
        /// </summary>
        public static DialogResult ShowMessageOKButton(string caption, string message, IWin32Window owner = null)
        {
            return ShowMessageOKButton(caption, message, MessageBoxIcon.Information, owner);
        }

        public static DialogResult ShowMessageOKButton(string caption, string message, MessageBoxIcon icon, IWin32Window owner = null)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, icon, owner);
        }

        public static DialogResult ShowMessageOKCancelButton(string caption, string message, IWin32Window owner = null)
        {
            return ShowMessageOKCancelButton(caption, message, MessageBoxIcon.Information, owner);
        }

        public static DialogResult ShowMessageOKCancelButton(string caption, string message, MessageBoxIcon icon, IWin32Window owner = null)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OKCancel, icon, owner);
        }

        public static DialogResult ShowWarningOkCancelButton(string caption, string message, IWin32Window owner = null)
        {
            return ShowMessageOKCancelButton(caption, message, MessageBoxIcon.Warning, owner);
        }

        /// <summary>
        /// The exception's own Message becomes the whole text of an error box with an OK button.
        /// </summary>
        public static DialogResult ShowMessageAsError(string caption, Exception ex, IWin32Window owner = null)
        {
            return ShowMessage(caption, ex, MessageBoxButtons.OK, MessageBoxIcon.Error, owner);
        }

        public static DialogResult ShowMessageAsError(string caption, string message, Exception ex, IWin32Window owner = null)
        {
            // Wrapping message and ex in a MessageOnlyException makes the exception overload show
            // them as two paragraphs.
            return ShowMessage(caption, new MessageOnlyException(message, ex), MessageBoxButtons.OK, MessageBoxIcon.Error, owner);
        }

        public static DialogResult ShowMessageAsError(string caption, string message, IWin32Window owner = null)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, MessageBoxIcon.Error, owner);
        }

        public static DialogResult ShowMessageAsWarning(string caption, Exception ex, IWin32Window owner = null)
        {
            return ShowMessage(caption, ex, MessageBoxButtons.OK, MessageBoxIcon.Warning, owner);
        }

        public static DialogResult ShowMessageAsWarning(string caption, string message, Exception ex, IWin32Window owner = null)
        {
            // Same pairing as the error variant, with the warning icon.
            return ShowMessage(caption, new MessageOnlyException(message, ex), MessageBoxButtons.OK, MessageBoxIcon.Warning, owner);
        }

        public static DialogResult ShowMessageAsWarning(string caption, string message, IWin32Window owner = null)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, MessageBoxIcon.Warning, owner);
        }

        /// <summary>
        /// Offers a single OK button, so the returned value carries no answer; yes/no answers come
        /// from ShowMessageYesNoButtons.
        /// </summary>
        public static DialogResult ShowMessageAsQuestion(string caption, string message, IWin32Window owner = null)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, MessageBoxIcon.Question, owner);
        }

        public static DialogResult ShowMessageAsInformation(string caption, string message, IWin32Window owner = null)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, MessageBoxIcon.Information, owner);
        }

        /// <summary>
        /// Defaults to the question icon, with the first button (Yes) as the default.
        /// </summary>
        public static DialogResult ShowMessageYesNoButtons(string caption, string message, IWin32Window owner = null)
        {
            return ShowMessageYesNoButtons(caption, message, MessageBoxIcon.Question, owner);
        }

        public static DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxIcon icon, IWin32Window owner = null)
        {
            return ShowMessage(caption, message, MessageBoxButtons.YesNo, icon, owner);
        }

        public static DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxDefaultButton defaultButton, IWin32Window owner = null)
        {
            // Fills in the question icon and passes the chosen default button through, so the
            // caller can make No the default.
            return ShowMessageYesNoButtons(caption, message, MessageBoxIcon.Question, defaultButton, owner);
        }

        public static DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, IWin32Window owner = null)
        {
            return ShowMessage(caption, message, MessageBoxButtons.YesNo, defaultButton, icon, owner);
        }

        /// <summary>
        /// Asks a yes/no question whose message holds a link (<paramref name="link"/>, at
        /// <paramref name="linkPosition"/>, <paramref name="linkLength"/> long); the message box shows
        /// it as text.
        /// </summary>
        public static DialogResult ShowMessageYesNoButtons(string caption, string message, string link, int linkPosition, int linkLength, MessageBoxIcon icon, IWin32Window owner)
        {
            return ShowMessageYesNoButtons(caption, message, icon, owner);
        }

        public static DialogResult ShowMessageYesNoCancelButtons(string caption, string message, IWin32Window owner = null)
        {
            return ShowMessageYesNoCancelButtons(caption, message, MessageBoxIcon.Question, owner);
        }

        public static DialogResult ShowMessageYesNoCancelButtons(string caption, string message, MessageBoxIcon icon, IWin32Window owner = null)
        {
            // With Yes, No and Cancel offered, the title-bar close returns Cancel.
            return ShowMessage(caption, message, MessageBoxButtons.YesNoCancel, icon, owner);
        }
    }
}
