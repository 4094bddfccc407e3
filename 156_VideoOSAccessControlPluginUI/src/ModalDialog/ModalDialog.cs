using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VideoOS.AccessControl.Plugin.UI.ModalDialog
{
    /// <summary>
    /// Carries a caller-supplied message while keeping the original exception as InnerException.
    /// The ShowMessageAsError and ShowMessageAsWarning overloads that take both a message and an
    /// exception build one of these.
    /// </summary>
    internal class MessageOnlyException : Exception
    {
        public MessageOnlyException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// EventArgs that contains information about the text to be copied to the clipboard.
    /// An EventHandler can specify whether or not the ModalDialog's default handling of the incident should be used, or
    /// if it was handled manually.
    /// </summary>
    public sealed class CopyToClipboardEventArgs : EventArgs
    {
        private string _clipboardText;
        private bool _eventHandled;

        /// <summary>
        /// The text that will be copied to the clipboard.
        /// </summary>
        public string ClipboardText
        {
            get { return _clipboardText; }
        }

        /// <summary>
        /// Can be set by the EventHandler to tell the rest of the application that it is already handled, and that it shouldn't be copied to the clipboard by the Modal Dialog base class.
        /// </summary>
        public bool EventHandled
        {
            get { return _eventHandled; }
            set { _eventHandled = value; }
        }

        /// <summary>
        /// Initializes the parameters to give to EventHandler's the ModalDialog class when it wants to copy something to the clipboard.
        /// </summary>
        public CopyToClipboardEventArgs()
        {
            // Starts as an empty string rather than null, so ClipboardText can be read without a
            // null check after this constructor.
            _clipboardText = String.Empty;
            // Starts unhandled. Only an event handler setting EventHandled changes that.
            _eventHandled = false;
        }

        /// <summary>
        /// Initializes the parameters to give to EventHandler's the ModalDialog class when it wants to copy something to the clipboard.
        /// </summary>
        /// <param name="clipboardText"></param>
        public CopyToClipboardEventArgs(string clipboardText)
        {
            // Stored as given, so a null argument makes ClipboardText null.
            _clipboardText = clipboardText;
            _eventHandled = false;
        }
    }

    /// <summary>
    /// Class to redraw the border of the menu so it has a sunken look.
    /// Used to provide a Status bar like strip in the bottom of the modal dialog.
    /// </summary>
    internal class ToolStripRenderer : ToolStripSystemRenderer
    {
        /// <summary>
        /// Raises the System.Windows.Forms.ToolStripRenderer.RenderToolStripBackground
        /// event.
        /// </summary>
        /// <param name="e">A ToolStripRenderEventArgs that contains the event data.</param>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            // Fills the whole strip with the standard control colour instead of the background the
            // system renderer would paint.
            e.Graphics.Clear(SystemColors.Control);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.ToolStripRenderer.RenderToolStripBorder
        /// event.
        /// </summary>
        /// <param name="e">A ToolStripRenderEventArgs that contains the event data.</param>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            // Do nothing
        }
    }

    /// <summary>
    /// Stupid class that only serves one purpose. To provide a container for a HWND 
    /// which can be accessed from managed code only trough the IWin32Window interface.
    /// </summary>
    [Guid("E3652DDB-FA99-44b7-8A28-41F77719CEBF")]
    internal sealed class ExceptionMessageBoxParent : IWin32Window
    {
        /// <summary>
        /// Only holds the handle. Nothing here creates, owns or destroys the window it refers to.
        /// </summary>
        private IntPtr _hwnd;

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
        
        /// <summary>
        /// Initializes the wrapper. Hwnd's really aren't accessible from managed
        /// code, only trough the IWin32Window interface which was probably a mistake 
        /// in the .NET framework library. 
        /// </summary>
        /// <param name="hwnd">
        /// The HWND to store.
        /// </param>
        internal ExceptionMessageBoxParent(IntPtr hwnd)
        {
            _hwnd = hwnd;
        }
    }
    /// <summary>
    /// Adapters from the standard MessageBox enums and argument sets onto ModalDialog. The shorter
    /// overloads fill in Button1 as the default, an empty link with position and length 0, and
    /// sounds on.
    /// </summary>
    public static class Utils
    {
        public static DialogResult ShowMessage(string caption, Exception ex, MessageBoxButtons buttons, MessageBoxIcon icon, IWin32Window owner)
        {
            return ShowMessage(caption, ex, buttons, MessageBoxDefaultButton.Button1, icon, owner, true);
        }

        public static DialogResult ShowMessage(string caption, Exception ex, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner)
        {
            return ShowMessage(caption, ex, buttons, defaultButton, icon, owner, true);
        }

        public static DialogResult ShowMessage(string caption, Exception ex, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner, bool makeSounds)
        {
            return ShowMessage(caption, ex, String.Empty, 0, 0, buttons, defaultButton, icon, owner, makeSounds);
        }

        public static DialogResult ShowMessage(string caption, Exception ex, string link, int linkPosition, int linkLength, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner, bool makeSounds)
        {
            // Any icon value outside the cases below keeps Information. The same mapping is
            // repeated in the custom-button overload, so keep the two in step.
            ModalDialogSymbol symbol = ModalDialogSymbol.Information;
            switch (icon)
            {
                case MessageBoxIcon.Question:
                    symbol = ModalDialogSymbol.Question;
                    break;
                case MessageBoxIcon.Warning: // Same as MessageBoxIcon.Exclamation
                    symbol = ModalDialogSymbol.Warning;
                    break;
                case MessageBoxIcon.Information: // Same as MessageBoxIcon.Asterisk
                    symbol = ModalDialogSymbol.Information;
                    break;
                case MessageBoxIcon.None:
                    symbol = ModalDialogSymbol.None;
                    break;
                case MessageBoxIcon.Error:  // Same as MessageBoxIcon.Hand and MessageBoxIcon.Stop
                    symbol = ModalDialogSymbol.Stop;
                    break;
            }

            // MessageBoxButtons.OK has no case below and is covered by this initial value, as is
            // any value outside the listed members.
            ModalDialogButtons buts = ModalDialogButtons.OK;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    buts = ModalDialogButtons.OKCancel;
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    buts = ModalDialogButtons.AbortRetryIgnore;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    buts = ModalDialogButtons.YesNoCancel;
                    break;
                case MessageBoxButtons.YesNo:
                    buts = ModalDialogButtons.YesNo;
                    break;
                case MessageBoxButtons.RetryCancel:
                    buts = ModalDialogButtons.RetryCancel;
                    break;
            }   
            ModalDialog dlg = new ModalDialog(ex, buts, symbol);          
            dlg.Caption = caption;
            dlg.Beep = makeSounds;
            dlg.MessageLevelDefault = 1; // We want the status information to be displayed by default.
            dlg.Link = link;
            dlg.LinkPosition = linkPosition;
            dlg.LinkLength = linkLength;

            // The requested default button is applied only for YesNo. Every other button set keeps
            // whatever ModalDialog picks itself. Button3 falls back to Button1 here because YesNo
            // has just two buttons.
            if (buttons == MessageBoxButtons.YesNo)
            {
                switch (defaultButton)
                {
                    case MessageBoxDefaultButton.Button2:
                        dlg.DefaultButton = ModalDialogDefaultButton.Button2;
                        break;
                    default:
                        dlg.DefaultButton = ModalDialogDefaultButton.Button1;
                        break;
                }
            }
            return dlg.Show(owner);
        }

        public static DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxIcon icon, IWin32Window owner)
        {
            return ShowMessage(caption, message, buttons, icon, owner, true);
        }

        public static DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxIcon icon, IWin32Window owner, bool makeSounds)
        {
            return ShowMessage(caption, message, buttons, MessageBoxDefaultButton.Button1, icon, owner, makeSounds);
        }

        public static DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner)
        {
            return ShowMessage(caption, message, buttons, defaultButton, icon, owner, true);
        }

        public static DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner, bool makeSounds)
        {
            // Plain-text messages are wrapped in an Exception so every overload ends in the single
            // exception-based implementation, which is also where the beep, message level and link
            // are set.
            return ShowMessage(caption, new Exception(message), buttons, defaultButton, icon, owner, makeSounds);
        }

        public static DialogResult ShowMessageOKButton(string caption, string message, IWin32Window owner = null)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, MessageBoxIcon.Information, owner);
        }

        public static DialogResult ShowMessageOKButton(string caption, string message, MessageBoxIcon icon, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, icon, owner);
        }

        public static DialogResult ShowMessageOKCancelButton(string caption, string message, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OKCancel, MessageBoxIcon.Information, owner);
        }

        public static DialogResult ShowMessageOKCancelButton(string caption, string message, MessageBoxIcon icon, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OKCancel, icon, owner);
        }

        public static DialogResult ShowMessageAsError(string caption, Exception ex, IWin32Window owner)
        {
            return ShowMessage(caption, ex, MessageBoxButtons.OK, MessageBoxIcon.Error, owner);
        }

        public static DialogResult ShowMessageAsError(string caption, string message, Exception ex, IWin32Window owner)
        {
            return ShowMessage(caption, new MessageOnlyException(message, ex), MessageBoxButtons.OK, MessageBoxIcon.Error, owner);
        }

        public static DialogResult ShowMessageAsError(string caption, string message, IWin32Window owner = null)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, MessageBoxIcon.Error, owner);
        }

        public static DialogResult ShowMessageAsWarning(string caption, Exception ex, IWin32Window owner)
        {
            return ShowMessage(caption, ex, MessageBoxButtons.OK, MessageBoxIcon.Warning, owner);
        }

        public static DialogResult ShowMessageAsWarning(string caption, string message, Exception ex, IWin32Window owner)
        {
            return ShowMessage(caption, new MessageOnlyException(message, ex), MessageBoxButtons.OK, MessageBoxIcon.Warning, owner);
        }

        public static DialogResult ShowMessageAsWarning(string caption, string message, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, MessageBoxIcon.Warning, owner);
        }

        public static DialogResult ShowMessageAsQuestion(string caption, string message, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, MessageBoxIcon.Question, owner);
        }

        public static DialogResult ShowMessageAsInformation(string caption, string message, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.OK, MessageBoxIcon.Information, owner);
        }

        public static DialogResult ShowMessageYesNoButtons(string caption, string message, IWin32Window owner = null)
        {
            return ShowMessage(caption, message, MessageBoxButtons.YesNo, MessageBoxIcon.Question, owner);
        }

        public static DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxIcon icon, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.YesNo, icon, owner);
        }
        /// <summary>
        /// This is the only helper that passes a link through. linkPosition and linkLen reach
        /// ModalDialog unchanged.
        /// </summary>
        public static DialogResult ShowMessageYesNoButtons(string caption, string message, string link, int linkPosition, int linkLen, MessageBoxIcon icon, IWin32Window owner)
        {
            return ShowMessage(caption, new Exception(message), link, linkPosition, linkLen, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, icon, owner, true);
        }

        public static DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxDefaultButton defaultButton, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.YesNo, defaultButton, MessageBoxIcon.Question, owner);
        }

        public static DialogResult ShowMessageYesNoButtons(string caption, string message, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.YesNo, defaultButton, icon, owner);
        }

        public static DialogResult ShowMessageYesNoCancelButtons(string caption, string message, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, owner);
        }

        public static DialogResult ShowMessageYesNoCancelButtons(string caption, string message, MessageBoxIcon icon, IWin32Window owner)
        {
            return ShowMessage(caption, message, MessageBoxButtons.YesNoCancel, icon, owner);
        }

        /// <summary>
        /// Shows a message dialog with custom set of buttons.
        /// </summary>
        /// <param name="caption">Caption of the dialog.</param>
        /// <param name="message">Message to show.</param>
        /// <param name="buttons">
        /// List of buttons to use. The names needn't have traling '&amp;' characters.
        /// Minimum number is 1. Maximum number is 5.
        /// </param>
        /// <param name="defaultButton">Which button should be the default.</param>
        /// <param name="icon">Which icon to show.</param>
        /// <param name="owner">
        /// Owner window. Use the main window of your application 
        /// if you don't have this passed on from somewhere.
        /// </param>
        /// <returns>Number of button that was pressed. -1 indicates that user aborted the dialog.</returns>
        public static int ShowMessage(string caption, string message, string[] buttons, ModalDialogDefaultButton defaultButton, MessageBoxIcon icon, IWin32Window owner)
        {
            // Both checks run before any dialog is built, so a bad array never shows a dialog.
            // Individual entries are not checked, so null or empty strings go straight to
            // SetButtonText.
            if (buttons == null)
                throw new ArgumentNullException("buttons");
            if (buttons.Length < 1 || buttons.Length > 5)
                throw new ArgumentException("Must contain between 1 and 5 strings.", "buttons");

            ModalDialogSymbol symbol = ModalDialogSymbol.Information;
            switch (icon)
            {
                case MessageBoxIcon.Question:
                    symbol = ModalDialogSymbol.Question;
                    break;
                case MessageBoxIcon.Warning: // Same as MessageBoxIcon.Exclamation
                    symbol = ModalDialogSymbol.Warning;
                    break;
                case MessageBoxIcon.Information: // Same as MessageBoxIcon.Asterisk
                    symbol = ModalDialogSymbol.Information;
                    break;
                case MessageBoxIcon.None:
                    symbol = ModalDialogSymbol.None;
                    break;
                case MessageBoxIcon.Error:  // Same as MessageBoxIcon.Hand and MessageBoxIcon.Stop
                    symbol = ModalDialogSymbol.Stop;
                    break;
            }
            // This path passes message and caption directly and never sets Beep,
            // MessageLevelDefault or a link, unlike the exception-based overload.
            ModalDialog dlg = new ModalDialog(message, caption, ModalDialogButtons.Custom, symbol);
            // Each length picks the SetButtonText overload with that many arguments, and the range
            // check above guarantees one case matches. Array order becomes button order.
            switch (buttons.Length)
            {
                case 1:
                    dlg.SetButtonText(buttons[0]);
                    break;
                case 2:
                    dlg.SetButtonText(buttons[0], buttons[1]);
                    break;
                case 3:
                    dlg.SetButtonText(buttons[0], buttons[1], buttons[2]);
                    break;
                case 4:
                    dlg.SetButtonText(buttons[0], buttons[1], buttons[2], buttons[3]);
                    break;
                case 5:
                    dlg.SetButtonText(buttons[0], buttons[1], buttons[2], buttons[3], buttons[4]);
                    break;
            }
            dlg.DefaultButton = defaultButton;
            dlg.Show(owner);

            // Translates the dialog result to a zero-based index into buttons. For example, with {
            // "Save", "Discard", "Cancel" }, pressing Discard returns 1. Any result other than
            // Button1 to Button5 falls through to -1.
            switch (dlg.CustomDialogResult)
            {
                case ModalDialogResult.Button1:
                    return 0;
                case ModalDialogResult.Button2:
                    return 1;
                case ModalDialogResult.Button3:
                    return 2;
                case ModalDialogResult.Button4:
                    return 3;
                case ModalDialogResult.Button5:
                    return 4;
            }

            // Reaching this point means the dialog was "aborted" meaning closed without pressing any of the buttons.
            return -1;
        }
    }
}
