/*
 * Lets the user type a view item's number and press Enter to select that item in the selected
 * view. IsStartKey accepts the first digit and StartAction stores it in _enteredNumber. KeyPressed
 * appends up to two more digits until Enter runs ExecuteAction, which looks the item up and
 * invokes SelectViewItemAction on it.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Plugin.AdvancedKeyboardControl.Properties;

namespace VideoOS.RemoteClient.Plugin.AdvancedKeyboardControl.MultiKeyActions
{
    /// <summary>
    /// A multi-key action that selects the view item whose number (1 for the first) is typed,
    /// followed by Enter, in the selected view.
    /// </summary>
    internal class ChangeSelectedViewItemAction : MultiKeyActionBase
    {
        private string _enteredNumber = "";

        public ChangeSelectedViewItemAction([NotNull] IControllerManager controllerManager) : base(controllerManager)
        {
        }

        public override bool IsStartKey(char keyChar)
        {
            return (keyChar >= '1') && (keyChar <= '9');
        }

        public override bool StartAction(char keyChar)
        {
            _enteredNumber = Convert.ToString(keyChar, CultureInfo.InvariantCulture);
            return true;
        }

        public override bool KeyPressed(char keyChar)
        {
            // Ctrl or Alt held, alone or together with Shift, ends the sequence without selecting
            // anything; Shift alone is let through.
            if (Control.ModifierKeys != Keys.None && Control.ModifierKeys != Keys.Shift)
            {
                return true;
            }
            if (keyChar == '\r') // ENTER
            {
                ExecuteAction();
                return true;
            }
            // At most three digits are kept, so the number stays between 1 and 999; after "123", a
            // further digit ends the sequence instead of growing it. Returning false keeps the
            // action waiting for more keys.
            if ((keyChar >= '0') && (keyChar <= '9') && _enteredNumber.Length < 3)
            {
                _enteredNumber += Convert.ToString(keyChar, CultureInfo.InvariantCulture);
                return false;
            }
            return true;
        }

        private void ExecuteAction()
        {
            var viewSelection = ControllerManager.ApplicationController.GlobalViewSelection;
            int number = int.Parse(_enteredNumber, CultureInfo.InvariantCulture);
            // The first digit is 1 to 9, so number is at least 1, and number - 1 is a valid index
            // once number does not exceed Count. Typing 5 in a view with four items does nothing.
            if (viewSelection.SelectedView == null || viewSelection.SelectedView.ViewItems == null || number > viewSelection.SelectedView.ViewItems.Count)
            {
                return;
            }
            ActionsManager.Invoke(typeof(SelectViewItemAction), viewSelection.SelectedView.ViewItems[number - 1]);
        }
    }
}
