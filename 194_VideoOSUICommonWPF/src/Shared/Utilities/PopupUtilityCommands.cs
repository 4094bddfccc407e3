using System.Windows.Controls.Primitives;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.Shared.Utilities
{
    /// <summary>
    /// Commands of the pop-up (drop-down) lists.
    /// </summary>
    public static class PopupUtilityCommands
    {
        /// <summary>
        /// Clears the selection of the list (a Selector) given as the command parameter, so a
        /// check box that changes every row leaves no row highlighted.
        /// </summary>
        public static readonly ICommand NoSelectionCommand = new DelegateCommand(parameter =>
        {
            Selector selector = parameter as Selector;
            if (selector != null)
            {
                selector.SelectedIndex = -1;
            }
        });
    }
}
