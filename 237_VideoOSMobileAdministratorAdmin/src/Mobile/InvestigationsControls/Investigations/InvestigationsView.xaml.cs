/*
 * Code-behind for a WPF control that loads its XAML layout and calls the ForceRefresh extension
 * each time the control becomes enabled or disabled.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.Mobile.UI.ViewModel.Extensions;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.Investigations
{
    /// <summary>
    /// Interaction logic for InvestigationsView.xaml
    /// </summary>
    public partial class InvestigationsView : UserControl
    {
        public InvestigationsView()
        {
            InitializeComponent();

            IsEnabledChanged += (sender, args) => this.ForceRefresh();
        }
    }
}
