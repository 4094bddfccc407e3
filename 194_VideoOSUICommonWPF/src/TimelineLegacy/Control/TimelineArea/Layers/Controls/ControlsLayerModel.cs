/*
 * Holds the bindable state for the timeline's controls layer: time and date text, two pause-state
 * flags, whether play/pause buttons show, whether navigation is enabled, and three Visibility
 * values for the playback and display-mode button groups. Every setter compares the incoming value
 * with its backing field and, only when they differ, stores it and then raises PropertyChanged
 * with the property's name. Repeated assignments of the same value are therefore silent, and
 * bindings refresh once per real change. The properties share no state beyond their own fields and
 * the single event, so callers may set them in any order.
 */
using System.ComponentModel;
using System.Windows;

namespace VideoOS.UI.Common.WPF.TimelineLegacy.Control.TimelineArea.Layers.Controls
{
    /// <summary>Data-binding properties for the display on the Controls layer (time box, normal and narrow display mode buttons)</summary>
    public class ControlsLayerModel : INotifyPropertyChanged
    {
        private string _timeText;
        private string _dateText;
        private bool _playbackForwardPauseState;
        private bool _playbackBackwardPauseState;
        /// <summary>
        /// Of the bool fields, only this one starts as true, so play/pause buttons show until a
        /// caller sets it to false.
        /// </summary>
        private bool _showPlaybackPlayPauseControls = true;
        private bool _navigationControlsEnabled;
        /// <summary>
        /// These Visibility fields start at the enum default, Visible (value 0), so all three
        /// button groups begin visible until assigned.
        /// </summary>
        private Visibility _playbackControlsVisibility;
        private Visibility _normalDisplayModeVisibility;
        private Visibility _narrowDisplayModeVisibility;

        #region Public properties

        /// <summary>Text of currently marked time</summary>
        public string TimeText
        {
            get { return _timeText; }
            set 
            {
                // String != compares by value, so assigning "12:00" when "12:00" is stored raises
                // nothing, while going from null to "" counts as a change and notifies.
                if (_timeText != value)
                {
                    _timeText = value;
                    // The literal must match the property name exactly, or bindings to TimeText
                    // will not refresh; the same holds for every string-named notification below.
                    FirePropChanged("TimeText");
                }
            }
        }

        /// <summary>Text of currently marked date</summary>
        public string DateText
        {
            get { return _dateText; }
            set 
            {
                if (_dateText != value)
                {
                    _dateText = value;
                    FirePropChanged("DateText");
                }
            }
        }


        /// <summary>true when forward playback was just paused</summary>
        public bool PlaybackForwardPauseState
        {
            get { return _playbackForwardPauseState; }
            set 
            {
                if (_playbackForwardPauseState != value)
                {
                    _playbackForwardPauseState = value;
                    FirePropChanged("PlaybackForwardPauseState");
                }
            }
        }

        /// <summary>true when backward playback was just paused</summary>
        public bool PlaybackBackwardPauseState
        {
            get { return _playbackBackwardPauseState; }
            set 
            {
                if (_playbackBackwardPauseState != value)
                {
                    _playbackBackwardPauseState = value;
                    FirePropChanged("PlaybackBackwardPauseState");
                }
            }
        }

        /// <summary>
        /// Controls if the play/pause buttons are shown along the playback navigation buttons
        /// </summary>
        public bool ShowPlaybackPlayPauseControls
        {
            get { return _showPlaybackPlayPauseControls; }
            set
            {
                if (_showPlaybackPlayPauseControls != value)
                {
                    _showPlaybackPlayPauseControls = value;
                    // nameof ties the notified name to the property, so a rename keeps the
                    // notification in step.
                    FirePropChanged(nameof(ShowPlaybackPlayPauseControls));
                }
            }
        }

        /// <summary>true when navigation controls are enabled</summary>
        public bool NavigationControlsEnabled
        {
            get { return _navigationControlsEnabled; }
            set
            {
                if (_navigationControlsEnabled != value)
                {
                    _navigationControlsEnabled = value;
                    FirePropChanged("NavigationControlsEnabled");
                }
            }
        }

        /// <summary>Visibility of the playback controls</summary>
        public Visibility PlaybackControlsVisibility
        {
            get { return _playbackControlsVisibility; }
            set
            {
                if (_playbackControlsVisibility != value)
                {
                    // The field is written before notifying, so a handler that reads
                    // PlaybackControlsVisibility during the event sees the new value.
                    _playbackControlsVisibility = value;
                    FirePropChanged("PlaybackControlsVisibility");
                }
            }
        }

        /// <summary>Visibility of the control buttons for normal display mode</summary>
        public Visibility NormalDisplayModeVisibility
        {
            get { return _normalDisplayModeVisibility; }
            set
            {
                if (_normalDisplayModeVisibility != value)
                {
                    _normalDisplayModeVisibility = value;
                    FirePropChanged("NormalDisplayModeVisibility");
                }
            }
        }

        /// <summary>Visibility of the control buttons for narrow display mode</summary>
        public Visibility NarrowDisplayModeVisibility
        {
            get { return _narrowDisplayModeVisibility; }
            set
            {
                if (_narrowDisplayModeVisibility != value)
                {
                    _narrowDisplayModeVisibility = value;
                    FirePropChanged("NarrowDisplayModeVisibility");
                }
            }
        }

        #endregion


        #region INotifyPropertyChanged Members

        /// <summary>Event bindings should use when property changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called by every setter after its field is updated; handlers receive this model as sender
        /// and the property name in the event args.
        /// </summary>
        private void FirePropChanged(string propName)
        {
            // With no subscribers the event is null, so the new value is only stored and nothing
            // is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
        }

        #endregion
    }
}
