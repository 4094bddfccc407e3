/*
 * A ComboBox that, after each selection change, posts a re-read of its SelectedItem binding to the
 * dispatcher, so the control ends up showing the value the bound source holds.
 */
using System.Windows.Controls;

namespace VideoOS.LPR.Plugin.Client.Dialogs
{
	public class ComboBox : System.Windows.Controls.ComboBox
	{
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);

            Dispatcher.BeginInvoke(new System.Action(
                    () =>
                    {
                        System.Windows.Data.BindingExpression expression = GetBindingExpression(SelectedItemProperty);
                        if (expression != null)
                        {
                            expression.UpdateTarget();
                        }
                    }));
		}
	}
}
