using System;
using System.Windows;

namespace VideoOS.UI.Common.WPF.Dashboard.Interfaces
{
    /// <summary>
    /// Dialog callbacks handed in from the host, so dashboard view models can open windows without
    /// knowing the host.
    /// </summary>
    public interface IDialogActions
    {
        Action<Window> ShowCenteredDialogAction { get; }
        Action<string> ShowErrorDialog { get; }
        Action ShowRuleDialog { get; }

        /// <summary>
        /// Shows the warning dialog action.
        /// </summary>
        Action ShowWarningDialogAction { get; }

        /// <summary>
        /// Configurations the changed.
        /// </summary>
        Action ConfigurationChanged { get; }
        /// <summary>
        /// The returned bool carries the user's answer to the save prompt.
        /// </summary>
        Func<bool> ShowSaveDialogAction { get; }
    }
}
