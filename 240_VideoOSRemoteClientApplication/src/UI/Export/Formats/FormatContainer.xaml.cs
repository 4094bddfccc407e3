using System;

using System.Windows.Controls;

using System.Windows;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>
    /// The current design is that each format owns a test block and a user control.
    /// The user control can contain options that will be used while exporting the format.
    /// </summary>
    internal partial class FormatContainer : UserControl
    {
        private IExportFormatter _exportFormatter;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormatContainer" /> class.
        /// </summary>
        public FormatContainer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when expanded.
        /// </summary>
        public event EventHandler<EventArgs> OnExpanded;

        /// <summary>
        /// Sets the user control.
        /// </summary>
        /// <param name="exportFormatter">The export formatter.</param>
        public void SetUserControl(IExportFormatter exportFormatter)
        {
            _exportFormatter = exportFormatter;

            _includeCheckBox.Content = exportFormatter.Title;
            _includeCheckBox.IsChecked = exportFormatter.IncludeFormat;

            _formatDescription.Text = exportFormatter.Description;
        }

        /// <summary>
        /// Collapses this instance.
        /// </summary>
        public void Collapse()
        {
            // Collapsed the panel
            _expander.IsChecked = false;
        }

        #region Button events
        /// <summary>
        /// The formatter's control is attached only while expanded and removed on collapse, so it
        /// has a single parent at a time; formats with no user control never expand and never raise
        /// OnExpanded.
        /// </summary>
        private void _expander_Expanded(object sender, RoutedEventArgs e)
        {
            if (_exportFormatter.UserControl != null)
            {
                _content.Children.Add(_exportFormatter.UserControl);
                _details.Visibility = Visibility.Visible;

                if (OnExpanded != null)
                {
                    OnExpanded(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Must stay symmetric with _expander_Expanded; leaving the control attached would make the
        /// next expand add it a second time.
        /// </summary>
        private void _expander_Collapsed(object sender, RoutedEventArgs e)
        {
            if (_exportFormatter.UserControl != null)
            {
                _content.Children.Remove(_exportFormatter.UserControl);
                _details.Visibility = Visibility.Collapsed;
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Including a format also expands it so its options show; unchecking does not collapse
            // it.
            if (_includeCheckBox.IsChecked.Value)
            {
                _expander.IsChecked = true;
            }

            // Also runs when SetUserControl sets IsChecked to true, writing the same value back to
            // the formatter.
            _exportFormatter.IncludeFormat = true;
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            _exportFormatter.IncludeFormat = false;
        }
        #endregion

        /// <summary>
        /// Clicks on the border around the expander toggle it as well, giving a larger hit area.
        /// </summary>
        private void Control_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _expander.IsChecked = !_expander.IsChecked;
        }
    }
}
