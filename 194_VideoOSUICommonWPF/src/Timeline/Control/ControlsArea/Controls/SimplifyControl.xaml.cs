using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Timeline.Control.ControlsArea.Controls
{
    /// <summary>
    /// Interaction logic for SimplifyControl.xaml
    /// </summary>
    public partial class SimplifyControl : UserControl
    {
        #region Public events

        public event EventHandler SimpleModeToggleButtonClicked;

        #endregion Public events

        #region Public constructor

        public SimplifyControl()
        {
            InitializeComponent();

            // Bindings inside the control resolve against its own properties. The DataContext is set
            // on the root content only, so bindings a consumer sets on this element keep the
            // inherited DataContext.
            var root = Content as FrameworkElement;
            if (root != null)
                root.DataContext = this;
        }

        #endregion Public constructor

        #region Public properties

        /// <summary>
        /// Simple mode defaults to on.
        /// </summary>
        public static readonly DependencyProperty UseSimpleModeProperty =
        DependencyProperty.Register("UseSimpleMode", typeof(bool), typeof(SimplifyControl), new PropertyMetadata(true));

        public bool UseSimpleMode
        {
            get { return (bool)GetValue(UseSimpleModeProperty); }
            set { SetValue(UseSimpleModeProperty, value); }
        }

        #endregion Public properties

        #region Private methods

        /// <summary>
        /// Clicking never changes UseSimpleMode itself; listeners decide whether to flip it.
        /// </summary>
        private void _simpleModeToggle_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers, a click does nothing.
            if (SimpleModeToggleButtonClicked != null)
                SimpleModeToggleButtonClicked(this, new EventArgs());
        }

        #endregion Private methods
    }
}
