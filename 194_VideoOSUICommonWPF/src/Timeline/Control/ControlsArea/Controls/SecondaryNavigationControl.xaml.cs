/*
 * Re-raises clicks on four navigation buttons as events that carry no data, and exposes a model as
 * DataContext whose only property is NavigationControlsEnabled. The two subclasses reuse the same
 * markup and hide one half of the buttons. Their constructors run after the base constructor, so
 * the named buttons already exist when they are collapsed. The hidden buttons still exist and keep
 * their click handlers, but a collapsed button cannot be clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace VideoOS.UI.Common.WPF.Timeline.Control.ControlsArea.Controls
{
    /// <summary>
    /// The buttons to the first and last recording and to the previous and next sequence.
    /// </summary>
    public partial class SecondaryNavigationControl : UserControl
    {
        public event EventHandler NavigateFirstButtonClicked;
        public event EventHandler NavigatePreviousSequenceButtonClicked;
        public event EventHandler NavigateNextSequenceButtonClicked;
        public event EventHandler NavigateLastButtonClicked;

        public SecondaryNavigationControl()
        {
            InitializeComponent();
            DataContext = Model;
        }

        /// <summary>
        /// Created once per control and assigned as DataContext, so setting
        /// NavigationControlsEnabled here reaches the buttons through bindings.
        /// </summary>
        public SecondaryNavigationControlModel Model { get; } = new SecondaryNavigationControlModel();

        private void _navigateFirstButton_Click(object sender, RoutedEventArgs e)
        {
            NavigateFirstButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        private void _navigatePreviousSequenceButton_Click(object sender, RoutedEventArgs e)
        {
            NavigatePreviousSequenceButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        private void _navigateNextSequenceButton_Click(object sender, RoutedEventArgs e)
        {
            NavigateNextSequenceButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        private void _navigateLastButton_Click(object sender, RoutedEventArgs e)
        {
            NavigateLastButtonClicked?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The backward half of the secondary navigation: first recording and previous sequence.
    /// </summary>
    public class SecondaryNavigationBackwardControl : SecondaryNavigationControl
    {
        public SecondaryNavigationBackwardControl()
        {
            // Collapsed rather than Hidden, so the removed buttons take no layout space and the
            // remaining two close up.
            _navigateNextSequenceButton.Visibility = Visibility.Collapsed;
            _navigateLastButton.Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// The forward half of the secondary navigation: next sequence and last recording.
    /// </summary>
    public class SecondaryNavigationForwardControl : SecondaryNavigationControl
    {
        public SecondaryNavigationForwardControl()
        {
            // Mirrors the backward control: the base constructor has already run
            // InitializeComponent, so these fields are set.
            _navigateFirstButton.Visibility = Visibility.Collapsed;
            _navigatePreviousSequenceButton.Visibility = Visibility.Collapsed;
        }
    }

    public class SecondaryNavigationControlModel : INotifyPropertyChanged
    {
        private bool _navigationControlsEnabled;

        public bool NavigationControlsEnabled
        {
            set
            {
                // Skips notifying when the value is unchanged, so repeated sets cost nothing.
                if (_navigationControlsEnabled != value)
                {
                    _navigationControlsEnabled = value;
                    FirePropChanged("NavigationControlsEnabled");
                }
            }

            get
            {
                return _navigationControlsEnabled;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
