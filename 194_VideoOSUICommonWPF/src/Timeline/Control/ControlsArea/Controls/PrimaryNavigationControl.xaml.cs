using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace VideoOS.UI.Common.WPF.Timeline.Control.ControlsArea.Controls
{
    /// <summary>
    /// Bindable state for the primary buttons: a pause flag for each playback direction, an enabled
    /// flag and a visibility flag. Each setter raises PropertyChanged only when the value actually
    /// changes.
    /// </summary>
    public class PrimaryNavigationControlModel : INotifyPropertyChanged
    {
        private bool _playbackForwardPauseState;
        private bool _playbackBackwardPauseState;
        private bool _navigationControlsEnabled;

        public bool PlaybackForwardPauseState
        {
            set
            {
                if (_playbackForwardPauseState != value)
                {
                    _playbackForwardPauseState = value;
                    // The name string must match the property name exactly, or bound views will
                    // not refresh.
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
        /// Starts true so play/pause shows until told otherwise; the other flags start false.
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
            // With no subscribers the event is null, so nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
