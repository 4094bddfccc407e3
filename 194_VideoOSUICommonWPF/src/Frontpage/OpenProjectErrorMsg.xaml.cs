using System.Collections.Generic;
using System.Windows;
using VideoOS.Common.Login;
using VideoOS.UI.Common.WPF.Frontpage.resources;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// Interaction logic for OpenProjectErrorMsg.xaml
    /// </summary>
    public partial class OpenProjectErrorMsg : Window
    {
        private IList<DatabaseErrors> _errors;

        /// <summary>
        /// Initializes a new instance of the OpenProjectErrorMsg class.
        /// </summary>
        public OpenProjectErrorMsg()
        {
            // This constructor leaves the grid without items.
            InitializeComponent();
            // Set the FlowDirection for the front page separately, because the theme (which has
            // the FlowDirection configuration) is not always loaded before the login user control.
            FlowDirection = RtlUtility.SelectedFlowDirection;
        }

        /// <summary>
        /// Initializes a new instance of the OpenProjectErrorMsg class.
        /// </summary>
        /// <param name="errors">A list of detected errors</param>
        public OpenProjectErrorMsg(IList<DatabaseErrors> errors)
        {
            InitializeComponent();
            // Set the FlowDirection for the front page separately, because the theme (which has
            // the FlowDirection configuration) is not always loaded before the login user control.
            FlowDirection = RtlUtility.SelectedFlowDirection;

            // The list is shown by reference, not copied.
            _errors = errors;
            _datagridErrors.ItemsSource = errors;
        }

        private void _showDetailsExpander_Expanded(object sender, RoutedEventArgs e)
        {
            // The header names the action the next click will perform.
            _detailsGrid.Visibility = Visibility.Visible;
            _showDetailsExpander.Header = Strings.OpenProjectErrorHideDetails;
        }

        private void _showDetailsExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            _detailsGrid.Visibility = Visibility.Collapsed;
            _showDetailsExpander.Header = Strings.OpenProjectErrorShowDetails;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing the window ends the ShowDialog call in ShowProjectErrorDialog.
            Close();
        }
    }
}
