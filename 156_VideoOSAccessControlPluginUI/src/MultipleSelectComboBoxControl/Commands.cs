/*
 * Declares a shared routed command owned by MultipleSelectComboBoxItem, for refreshing its
 * select-all check box. The private constructor blocks instances.
 */
using System.Windows.Input;

namespace VideoOS.AccessControl.Plugin.UI.MultipleSelectComboBoxControl
{
    public sealed class Commands
    {
        private Commands() { }

        public static RoutedUICommand UpdateAllCheckBoxCommand = new RoutedUICommand("UpdateAllCheckBoxCommand", "UpdateAllCheckBoxCommand", typeof(MultipleSelectComboBoxItem));
    }
}
