/*
 * Re-reads the bound SelectedItem after each selection change. The refresh is queued on the
 * dispatcher, so it runs after the change finishes and the control shows the source's value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace VideoOS.LPR.Plugin.Client.Dialogs.ViewModels
{
    public class ComboBox : System.Windows.Controls.ComboBox
    {
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            Dispatcher.BeginInvoke((Action)(() => GetBindingExpression(SelectedItemProperty)?.UpdateTarget()));
        }
    }
}
