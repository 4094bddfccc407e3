/*
 * Code-behind that builds the XAML view and sets the supplied view model as its data context for
 * bindings.
 */
using System.Windows.Controls;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
	/// <summary>
	/// Interaction logic for AlarmsAndEventsView.xaml
	/// </summary>
	internal partial class AlarmsAndEventsView : UserControl
	{
		public AlarmsAndEventsView(AlarmsAndEventsViewModel viewModel)
		{
			InitializeComponent();
			DataContext = viewModel;
		}
	}
}
