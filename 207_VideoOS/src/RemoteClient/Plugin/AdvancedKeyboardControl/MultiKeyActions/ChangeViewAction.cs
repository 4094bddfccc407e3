/*
 * Lets the user press *, type a view shortcut of digits and press Enter to show that view in the
 * selected window. StartAction clears _enteredShortcut, and KeyPressed collects digits into it.
 * Enter runs ExecuteAction, which searches the configured views that have shortcuts and selects
 * the first whose shortcut equals the typed text, in the views workroom of the globally selected
 * window.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Plugin.AdvancedKeyboardControl.Properties;

namespace VideoOS.RemoteClient.Plugin.AdvancedKeyboardControl.MultiKeyActions
{
    /// <summary>
    /// A multi-key action that selects the view whose shortcut is typed after the asterisk (*) key
    /// and Enter.
    /// </summary>
    internal class ChangeViewAction : MultiKeyActionBase
    {
        private string _enteredShortcut = "";

        public ChangeViewAction([NotNull] IControllerManager controllerManager) : base(controllerManager)
        {
        }

        public override bool IsStartKey(char keyChar)
        {
            return keyChar == '*';
        }

        public override bool StartAction(char keyChar)
        {
            _enteredShortcut = "";
            return false;
        }

        public override bool KeyPressed(char keyChar)
        {
            if (Control.ModifierKeys != Keys.None && Control.ModifierKeys != Keys.Shift)
            {
                return true;
            }
            if (keyChar == '\r') // ENTER
            {
                ExecuteAction();
                return true;
            }
            // This check comes after the Enter check, so Enter still executes at any length. The
            // shortcut grows while its length is 10 or less, so at most 11 digits are held, and
            // the next digit ends the sequence.
            if (_enteredShortcut.Length > 10)
            {
                return true;
            }
            if ((keyChar >= '0') && (keyChar <= '9'))
            {
                _enteredShortcut += Convert.ToString(keyChar, CultureInfo.InvariantCulture);
                return false;
            }
            return true;
        }

        private void ExecuteAction()
        {
            // Enter right after * with no digits does nothing, and so does any Enter while no
            // configuration is loaded.
            if (_enteredShortcut == string.Empty || ControllerManager.ApplicationController.Configuration == null)
            {
                return;
            }
            IWorkroom workroom = ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WorkroomController.SelectedWorkroom;
            // Only the views workroom can show the view; while any other workroom is selected, the
            // shortcut is ignored.
            if (!(workroom is ViewsTabWorkroom))
            {
                return;
            }
            foreach (var view in ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViewsWithShortcutsSorted())
            {
                // The match is an exact string comparison, so "01" does not select a view whose
                // shortcut is "1".
                if (_enteredShortcut.Equals(view.Shortcut))
                {
                    workroom.ViewSelector.SetSelectedView(view, false, SelectionSetterLevel.Window);
                    return;
                }
            }
        }
    }
}
