/*
 * Holds the dialog and change callbacks a host passes in. The threshold view models use them
 * through IDialogActions to open dialogs, show errors and report changes without knowing the host
 * window. Each property returns the delegate given to the constructor, unchecked and unwrapped, so
 * a null callback stays null.
 */
using System;
using System.Windows;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// The host's dialog callbacks, as the threshold view models call them.
    /// </summary>
    public class DialogActions : IDialogActions
    {
        /// <summary>
        /// Only the save dialog callback returns a value, a bool for the caller to read; the others
        /// return nothing.
        /// </summary>
        public DialogActions(Action<Window> showCenteredDialogAction, Action<string> showErrorDialog, Action showRuleDialog,
            Action configurationChanged, Func<bool> showSaveDialogAction, Action showWarningDialogAction)
        {
            ShowCenteredDialogAction = showCenteredDialogAction;
            ShowErrorDialog = showErrorDialog;
            ShowRuleDialog = showRuleDialog;
            ConfigurationChanged = configurationChanged;
            ShowSaveDialogAction = showSaveDialogAction;
            ShowWarningDialogAction = showWarningDialogAction;
        }

        public Action<Window> ShowCenteredDialogAction { get; }
        public Action<string> ShowErrorDialog { get; }
        public Action ShowRuleDialog { get; }
        public Action ShowWarningDialogAction { get; }
        public Action ConfigurationChanged { get; }
        public Func<bool> ShowSaveDialogAction { get; }
    }
}
