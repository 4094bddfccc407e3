using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Timeline.Control.ControlsArea.Controls
{
    /// <summary>
    /// The toggle of the time selection mode and the button that opens the selection times pop-up.
    /// </summary>
    public partial class TimeSelectionControl : UserControl
    {
        public event EventHandler TimeSelectionModeEnabledChanged;
        public event EventHandler SetTimeSelectionTimesButtonClicked;

        public TimeSelectionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A change, by the user or by code, raises TimeSelectionModeEnabledChanged.
        /// </summary>
        public bool TimeSelectionModeEnabled
        {
            get { return _timeSelectionModeToggleButton.IsChecked.GetValueOrDefault(); }
            set
            {
                if (TimeSelectionModeEnabled != value)
                {
                    _timeSelectionModeToggleButton.IsChecked = value;
                    TimeSelectionModeEnabledChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Whether the user may switch the mode and set the times.
        /// </summary>
        public bool UserControlEnabled
        {
            get { return _timeSelectionModeToggleButton.IsEnabled; }
            set
            {
                _timeSelectionModeToggleButton.IsEnabled = value;
                _setTimeSelectionTimesButton.IsEnabled = value;
            }
        }

        private void _timeSelectionModeToggleButton_Click(object sender, RoutedEventArgs e)
        {
            TimeSelectionModeEnabledChanged?.Invoke(this, EventArgs.Empty);
        }

        private void _setTimeSelectionTimesButton_Click(object sender, RoutedEventArgs e)
        {
            SetTimeSelectionTimesButtonClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
