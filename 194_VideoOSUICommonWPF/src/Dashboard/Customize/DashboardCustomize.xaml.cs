/*
 * Window for customizing the dashboard; its view model is supplied as the DataContext. When the
 * window's help command runs, the handler forwards the fixed help tag to the view model's
 * RequestHelp.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Forms.Integration;
using System.Windows.Input;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize
{
    /// <summary>
    /// Interaction logic for DashboardCustomizeMain.xaml
    /// </summary>
    public partial class DashboardCustomize : Window
    {
        public string HelpTag
        {
            get { return "SystemDashboard_Customize"; }
        }

        public DashboardCustomize()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so InitializeComponent runs before the
        /// DataContext is set.
        /// </summary>
        public DashboardCustomize(IDashboardCustomizeMainViewModel dashboardCustomizeMainViewModel) : this()
        {
            DataContext = dashboardCustomizeMainViewModel;
        }

#pragma warning disable 1591 // supress missing comments
        /// <summary>
        /// Does nothing when the DataContext is missing or is not an
        /// IDashboardCustomizeMainViewModel.
        /// </summary>
        private void CommandBinding_Executed_1(object sender, ExecutedRoutedEventArgs e)
        {
            var vm = DataContext as IDashboardCustomizeMainViewModel;
            if (vm != null)
            {
                if (!string.IsNullOrEmpty(HelpTag))
                    vm.RequestHelp.Do(HelpTag);
            }
        }
    }
}
