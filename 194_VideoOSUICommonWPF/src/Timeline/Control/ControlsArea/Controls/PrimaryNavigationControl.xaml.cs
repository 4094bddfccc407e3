/*
 * Wraps the playback buttons and slider, re-raising each button click as an event that carries no
 * data, and reporting slider moves to the host. Because PlaybackSliderValueChanged carries
 * EventArgs.Empty, handlers read PlaybackSliderValue to learn the new value.
 * SetPlaybackSliderValue lets the host move the slider without that event firing, so its own
 * updates do not echo back as user input. The control's DataContext is its
 * PrimaryNavigationControlModel, so bindings in the markup resolve against the model's properties
 * and react to its PropertyChanged notifications.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace VideoOS.UI.Common.WPF.Timeline.Control.ControlsArea.Controls
{
    /// <summary>
    /// The playback buttons (previous, backward, forward, next) and the playback slider, whose value runs from -1 (fastest
    /// backward) to 1 (fastest forward).
    /// </summary>
    public partial class PrimaryNavigationControl : UserControl
    {
        /// <summary>
        /// True only while SetPlaybackSliderValue is assigning the slider, so the ValueChanged
        /// handler can tell host moves from user moves.
        /// </summary>
        private bool _settingPlaybackSliderValue;

        public event EventHandler NavigatePreviousButtonClicked;
        public event EventHandler NavigateNextButtonClicked;
        public event EventHandler PlaybackBackwardButtonClicked;
        public event EventHandler PlaybackForwardButtonClicked;
        public event EventHandler PlaybackSliderValueChanged;

        public PrimaryNavigationControl()
        {
            InitializeComponent();
            // Model is already built by its property initializer before the constructor body runs,
            // so the DataContext is never null here.
            DataContext = Model;
        }

        /// <summary>
        /// Getter-only, so the same model instance serves as DataContext for the control's
        /// lifetime; hosts change the UI by setting its properties rather than replacing it.
        /// </summary>
        public PrimaryNavigationControlModel Model { get; } = new PrimaryNavigationControlModel();

        public double PlaybackSliderValue
        {
            get { return _playbackSlider.Value; }
        }

        /// <summary>
        /// Moves the slider without raising PlaybackSliderValueChanged.
        /// </summary>
        public void SetPlaybackSliderValue(double value)
        {
            // Suppression works because the slider raises ValueChanged while the assignment is
            // still running; if the new value equals the current one, no event fires and the flag
            // is simply reset.
            _settingPlaybackSliderValue = true;
            _playbackSlider.Value = value;
            _settingPlaybackSliderValue = false;
        }

        private void _navigatePreviousButton_Click(object sender, RoutedEventArgs e)
        {
            NavigatePreviousButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        private void _navigateNextButton_Click(object sender, RoutedEventArgs e)
        {
            NavigateNextButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        private void _playbackBackwardButton_Click(object sender, RoutedEventArgs e)
        {
            PlaybackBackwardButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        private void _playbackForwardButton_Click(object sender, RoutedEventArgs e)
        {
            PlaybackForwardButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        private void _playbackSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // For example, the host calling SetPlaybackSliderValue(0.5) finds the flag true and
            // stays silent, while a user drag to 0.5 finds it false and raises the event.
            if (!_settingPlaybackSliderValue)
            {
                PlaybackSliderValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class PrimaryNavigationControlModel : INotifyPropertyChanged
    {
        private bool _playbackForwardPauseState;
        private bool _playbackBackwardPauseState;
        private bool _navigationControlsEnabled;

        public bool PlaybackForwardPauseState
        {
            set
            {
                // Setting the same value again raises no PropertyChanged, so bindings are not
                // refreshed needlessly.
                if (_playbackForwardPauseState != value)
                {
                    _playbackForwardPauseState = value;
                    FirePropChanged("PlaybackForwardPauseState");
                }
            }

            get
            {
                return _playbackForwardPauseState;
            }
        }

        public bool PlaybackBackwardPauseState
        {
            set
            {
                if (_playbackBackwardPauseState != value)
                {
                    _playbackBackwardPauseState = value;
                    FirePropChanged("PlaybackBackwardPauseState");
                }
            }

            get
            {
                return _playbackBackwardPauseState;
            }
        }

        public bool NavigationControlsEnabled
        {
            set
            {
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

        /// <summary>
        /// The only flag that starts true, so the play/pause controls show by default while the
        /// other flags start false.
        /// </summary>
        private bool _showPlaybackPlayPauseControls = true;

        public bool ShowPlaybackPlayPauseControls
        {
            set
            {
                if (_showPlaybackPlayPauseControls != value)
                {
                    _showPlaybackPlayPauseControls = value;
                    FirePropChanged("ShowPlaybackPlayPauseControls");
                }
            }

            get
            {
                return _showPlaybackPlayPauseControls;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropChanged(string propName)
        {
            // With no subscribers, the notification is skipped; the name passed must match the
            // property name exactly for bindings to pick it up.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
