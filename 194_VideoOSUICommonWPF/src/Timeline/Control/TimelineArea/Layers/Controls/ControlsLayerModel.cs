/*
 * Holds bindable state for the controls layer. Each property stores a value and raises
 * PropertyChanged only when the new value differs, so repeated writes from the layer's Update
 * methods cause no extra binding refreshes. The event name comes from CallerMemberName, so it
 * always matches the property being set. No property is derived from another; each holds exactly
 * what was last assigned.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Controls
{
    public class ControlsLayerModel : INotifyPropertyChanged
    {
        #region private fields

        /// <summary>
        /// Null until the time is first formatted; the layer stores an empty string in place of a
        /// null formatter result.
        /// </summary>
        private string _dateTimeText;

        /// <summary>
        /// True while playback runs in that direction; the layer sets these from PlaybackState.
        /// </summary>
        private bool _playbackForwardPauseState;
        private bool _playbackBackwardPauseState;

        private bool _navigationControlsEnabled;

        /// <summary>
        /// Both start as Visibility.Visible, the enum's zero value, until first assigned.
        /// </summary>
        private Visibility _playbackControlsVisibility;
        private Visibility _playheadTextAreaVisibility;

        /// <summary>
        /// Thickness is a struct compared by value here, so writing an equal margin again raises no
        /// event.
        /// </summary>
        private Thickness _playheadLineMargin;

        #endregion private fields

        #region public properties

        public string DateTimeText
        {
            get
            {
                return _dateTimeText;
            }
            set
            {
                // String inequality compares values, so a change from null to an empty string
                // still counts and raises the event.
                if (_dateTimeText != value)
                {
                    _dateTimeText = value;
                    FirePropChanged();
                }
            }
        }

        public bool PlaybackForwardPauseState
        {
            get
            {
                return _playbackForwardPauseState;
            }
            set
            {
                if (_playbackForwardPauseState != value)
                {
                    _playbackForwardPauseState = value;
                    FirePropChanged();
                }
            }
        }

        public bool PlaybackBackwardPauseState
        {
            get
            {
                return _playbackBackwardPauseState;
            }
            set
            {
                if (_playbackBackwardPauseState != value)
                {
                    _playbackBackwardPauseState = value;
                    FirePropChanged();
                }
            }
        }

        public bool NavigationControlsEnabled
        {
            get
            {
                return _navigationControlsEnabled;
            }
            set
            {
                if (_navigationControlsEnabled != value)
                {
                    _navigationControlsEnabled = value;
                    FirePropChanged();
                }
            }
        }

        /// <summary>
        /// Copied from the controller only while ShowTimelineAreaPlaybackControl is true.
        /// </summary>
        public bool ShowPlaybackPlayPauseControls
        {
            get
            {
                return _showPlaybackPlayPauseControls;
            }
            set
            {
                if (_showPlaybackPlayPauseControls != value)
                {
                    _showPlaybackPlayPauseControls = value;
                    FirePropChanged();
                }
            }
        }

        /// <summary>
        /// Collapsed when the playback control is turned off, which removes it from layout rather
        /// than only hiding it.
        /// </summary>
        public Visibility PlaybackControlsVisibility
        {
            get
            {
                return _playbackControlsVisibility;
            }
            set
            {
                if (_playbackControlsVisibility != value)
                {
                    _playbackControlsVisibility = value;
                    FirePropChanged();
                }
            }
        }

        public Visibility PlayheadTextAreaVisibility
        {
            get
            {
                return _playheadTextAreaVisibility;
            }
            set
            {
                if (_playheadTextAreaVisibility != value)
                {
                    _playheadTextAreaVisibility = value;
                    FirePropChanged();
                }
            }
        }

        public Thickness PlayheadLineMargin
        {
            get
            {
                return _playheadLineMargin;
            }
            set
            {
                if (_playheadLineMargin != value)
                {
                    _playheadLineMargin = value;
                    FirePropChanged();
                }
            }
        }

        /// <summary>
        /// Starts at 0 until it is set to 24 or 20.
        /// </summary>
        private int _playheadTextAreaHeight;

        /// <summary>
        /// Height of the white playhead text area element, based on AppearanceAndBehaviourController.TimelineAreaDisplayMode
        /// </summary>
        public int PlayheadTextAreaHeight
        {
            get
            {
                return _playheadTextAreaHeight;
            }
            set
            {
                if (_playheadTextAreaHeight != value)
                {
                    _playheadTextAreaHeight = value;
                    FirePropChanged();
                }
            }
        }

        #endregion public properties

        #region public events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion public events

        #region private methods

        private void FirePropChanged([CallerMemberName] string propName = null)
        {
            // With no subscribers, the null-conditional call skips the invoke and the new value is
            // simply stored.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        #endregion private methods
        /// <summary>
        /// Starts as true, unlike the other flags, so the play/pause controls count as shown before
        /// the controller's setting is first copied.
        /// </summary>
        private bool _showPlaybackPlayPauseControls = true;
    }
}
