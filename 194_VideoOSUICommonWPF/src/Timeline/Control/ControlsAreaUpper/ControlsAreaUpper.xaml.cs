/*
 * Code-behind for the strip of playback and selection controls above a timeline. Navigation button
 * clicks are passed on to subscribers as PlaybackNavigationOccurred. The play buttons, the play
 * slider and the speed picker write PlaybackState and PlaybackSpeed on the appearance controller,
 * and the time-selection toggle writes SelectionState on the time-and-span controller. Changes
 * made by the controllers come back through two handlers that update the child controls; on load,
 * passing null applies every property at once. Init swaps in the shared controllers and subscribes
 * to them, and Close unsubscribes from those same instances, so Close must run before the
 * controllers are replaced again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using VideoOS.UI.Common.WPF.Timeline.Control.UIControls.SelectTimePopup;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.UI.Common.WPF.Timeline.Cache;
using PlaybackState = VideoOS.UI.Common.WPF.Timeline.PlaybackState;

namespace VideoOS.UI.Common.WPF.Timeline.Control.ControlsAreaUpper
{
    public partial class ControlsAreaUpper : UserControl
    {
        #region Properties

        /// <summary>
        /// Fixed at 40 and static, so layout code can read the strip height without an instance.
        /// </summary>
        public static double ControlsAreaUpperHeight  { get { return 40; } }

        #endregion

        #region Events

        /// <summary>
        /// Raised once per click of any of the six navigation buttons, with the button's navigation
        /// type.
        /// </summary>
        public event EventHandler<PlaybackNavigationEventArgs> PlaybackNavigationOccurred;

        #endregion


        #region Private fields

        /// <summary>
        /// Default instance keeps the field non-null before Init runs; nothing subscribes to it, so
        /// its changes never reach this control.
        /// </summary>
        private TimeAndSpanController _timeAndSpanController = new TimeAndSpanController();

        /// <summary>
        /// Default instance with the same role as the one above, replaced by Init.
        /// </summary>
        private AppearanceAndBehaviourController _appearanceAndBehaviourController = new AppearanceAndBehaviourController();

        #endregion

        #region Constructors

        public ControlsAreaUpper()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        public void Init(TimeAndSpanController timeAndSpanController,
            AppearanceAndBehaviourController appearanceAndBehaviourController,
            ITimelineSequenceCache timelineCache)
        {
            _timeAndSpanController = timeAndSpanController;
            _appearanceAndBehaviourController = appearanceAndBehaviourController;
            // Handlers are attached only to the instances passed in, which are the ones Close
            // later detaches from.
            _timeAndSpanController.SelectionStateChangedEvent += _timeAndSpanController_SelectionModeChangedEvent;
            _appearanceAndBehaviourController.PropertyChanged += _appearanceAndBehaviourController_PropertyChanged;
        }

        public void Close()
        {
            // Detaches from whichever controllers Init stored last, so earlier controllers stay
            // subscribed if Init ran twice without Close.
            _timeAndSpanController.SelectionStateChangedEvent -= _timeAndSpanController_SelectionModeChangedEvent;
            _appearanceAndBehaviourController.PropertyChanged -= _appearanceAndBehaviourController_PropertyChanged;
        }

        #endregion

        #region Event handling

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Initial sync on load treats any state other than Disabled as on, while the change
            // handler below treats only Enabled as on.
            _timeSelectionControl.TimeSelectionModeEnabled = (_timeAndSpanController.SelectionState != SelectionState.Disabled);
            _playbackSpeedControl.SetPlaybackSpeeds(_appearanceAndBehaviourController.NormalPlaybackSpeed, _appearanceAndBehaviourController.PlaybackSpeeds, _appearanceAndBehaviourController.PlaybackSpeed);

            // A null name makes every branch of the apply method run, so all visibility, enabled
            // and speed settings are pushed at once.
            ApplyAppearanceAndBehaviourControllerProperty(null);
        }

        private void _timeAndSpanController_SelectionModeChangedEvent(object sender, EventArgs e)
        {
            _timeSelectionControl.IsEnabled = false;
            // The control mirrors the controller here; the guards in the toggle handler then
            // return, because control and controller already agree, instead of writing the state
            // back.
            _timeSelectionControl.TimeSelectionModeEnabled = (_timeAndSpanController.SelectionState == SelectionState.Enabled);
            _timeSelectionControl.IsEnabled = true;
        }

        private void _appearanceAndBehaviourController_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ApplyAppearanceAndBehaviourControllerProperty(e.PropertyName);
        }

        private void _primaryNavigationControl_NavigateNextButtonClicked(object sender, EventArgs e)
        {
            SignalPlaybackNavigationOccurred(PlaybackNavigationEventArgs.PlaybackNavigationType.Next);
        }

        private void _primaryNavigationControl_NavigatePreviousButtonClicked(object sender, EventArgs e)
        {
            SignalPlaybackNavigationOccurred(PlaybackNavigationEventArgs.PlaybackNavigationType.Previous);
        }

        private void _secondaryNavigationControl_NavigateFirstButtonClicked(object sender, EventArgs e)
        {
            SignalPlaybackNavigationOccurred(PlaybackNavigationEventArgs.PlaybackNavigationType.First);
        }

        private void _secondaryNavigationControl_NavigateLastButtonClicked(object sender, EventArgs e)
        {
            SignalPlaybackNavigationOccurred(PlaybackNavigationEventArgs.PlaybackNavigationType.Last);
        }

        private void _secondaryNavigationControl_NavigateNextSequenceButtonClicked(object sender, EventArgs e)
        {
            SignalPlaybackNavigationOccurred(PlaybackNavigationEventArgs.PlaybackNavigationType.NextSequence);
        }

        private void _secondaryNavigationControl_NavigatePreviousSequenceButtonClicked(object sender, EventArgs e)
        {
            SignalPlaybackNavigationOccurred(PlaybackNavigationEventArgs.PlaybackNavigationType.PreviousSequence);
        }

        private void SignalPlaybackNavigationOccurred(PlaybackNavigationEventArgs.PlaybackNavigationType playbackNavigationType)
        {
            // With no subscribers the null-conditional call does nothing, and no args object is
            // created.
            PlaybackNavigationOccurred?.Invoke(
                this,
                new PlaybackNavigationEventArgs(playbackNavigationType));
        }

        private void _primaryNavigationControl_PlaybackBackwardButtonClicked(object sender, EventArgs e)
        {
            // Toggle: pressing Backward while playing backward stops playback; pressing it from
            // Forward or Stopped switches straight to Backward.
            if (_appearanceAndBehaviourController.PlaybackState == PlaybackState.Backward)
            {
                _appearanceAndBehaviourController.PlaybackState = PlaybackState.Stopped;
            }
            else
            {
                _appearanceAndBehaviourController.PlaybackState = PlaybackState.Backward;
            }
        }

        private void _primaryNavigationControl_PlaybackForwardButtonClicked(object sender, EventArgs e)
        {
            // Same toggle as the backward button, mirrored for Forward.
            if (_appearanceAndBehaviourController.PlaybackState == PlaybackState.Forward)
            {
                _appearanceAndBehaviourController.PlaybackState = PlaybackState.Stopped;
            }
            else
            {
                _appearanceAndBehaviourController.PlaybackState = PlaybackState.Forward;
            }
        }

        private void _primaryNavigationControl_PlaybackSliderValueChanged(object sender, EventArgs e)
        {
            // The slider's sign gives direction and its magnitude scales the maximum speed, e.g.
            // slider -0.5 with max speed 16 gives speed 8 and Backward.
            if (_primaryNavigationControl.PlaybackSliderValue != 0)
            {
                double speed = Math.Abs(_primaryNavigationControl.PlaybackSliderValue * _appearanceAndBehaviourController.PlaybackSliderMaxSpeed);
                // Speed is written before state, so listeners of the state change already see the
                // slider speed; the label is left empty.
                _appearanceAndBehaviourController.PlaybackSpeed = new Data.PlaybackSpeed(speed, string.Empty);
                if (_primaryNavigationControl.PlaybackSliderValue < 0)
                {
                    _appearanceAndBehaviourController.PlaybackState = PlaybackState.Backward;
                }
                else
                {
                    _appearanceAndBehaviourController.PlaybackState = PlaybackState.Forward;
                }
            }
            else
            {
                // Back at zero, playback falls back to the speed picker's speed and stops. The
                // nonzero slider check in the apply method is what lets the picker keep that speed
                // while the slider is in use.
                _appearanceAndBehaviourController.PlaybackSpeed = _playbackSpeedControl.PlaybackSpeed;
                _appearanceAndBehaviourController.PlaybackState = PlaybackState.Stopped;
            }
        }

        private void _playbackSpeedControl_SelectedSpeedChanged(object sender, EventArgs e)
        {
            // Feeds back through PropertyChanged into the apply method, which writes the same
            // speed to the picker again when the slider is at zero.
            _appearanceAndBehaviourController.PlaybackSpeed = _playbackSpeedControl.PlaybackSpeed;
        }

        private void _timeSelectionControl_TimeSelectionModeEnabledChanged(object sender, EventArgs e)
        {
            // These two guards return when the control already matches the controller, which stops
            // a state write that would raise SelectionStateChangedEvent again.
            if (_timeSelectionControl.TimeSelectionModeEnabled == false && _timeAndSpanController.SelectionState == SelectionState.Disabled)
            {
                return;
            }

            if (_timeSelectionControl.TimeSelectionModeEnabled == true && _timeAndSpanController.SelectionState != SelectionState.Disabled)
            {
                return;
            }

            if (_timeSelectionControl.TimeSelectionModeEnabled == true)
            {
                // Enabling seeds the selection from the controller's default from, center and to
                // times before switching state, so handlers of the state change see these times.
                DateTime from = _timeAndSpanController.DefaultSelectionFromTime;
                DateTime center = _timeAndSpanController.DefaultSelectionCenterTime;
                DateTime to = _timeAndSpanController.DefaultSelectionToTime;

                _timeAndSpanController.SetSelectionTimes(from, center, to, false, false, false);

                _timeAndSpanController.SelectionState = SelectionState.Enabled;
            }
            else
            {
                _timeAndSpanController.SelectionState = SelectionState.Disabled;
            }
        }

        private void _timeSelectionControl_SetTimeSelectionTimesButtonClicked(object sender, EventArgs e)
        {
            // The popup helper gets both controllers and this control and handles the whole
            // selection-time dialog.
            TimelineSelectTimePopupHelper.OpenAndHandleSelectSelectionTimes(_timeAndSpanController, _appearanceAndBehaviourController, this);
        }

        private void ApplyAppearanceAndBehaviourControllerProperty(string propertyName)
        {
            // Each block runs when the name is null or empty (apply all), or when it equals that
            // enum member's ToString().
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowTimeSelectionControl.ToString())
            {
                _timeSelectionControl.Visibility = (_appearanceAndBehaviourController.ShowTimeSelectionControl == true) ? Visibility.Visible : Visibility.Collapsed;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowPlaybackSpeedControl.ToString())
            {
                _playbackSpeedControl.Visibility = (_appearanceAndBehaviourController.ShowPlaybackSpeedControl == true) ? Visibility.Visible : Visibility.Collapsed;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowPrimaryNavigationControl.ToString())
            {
                _primaryNavigationControl.Visibility = (_appearanceAndBehaviourController.ShowPrimaryNavigationControl == true) ? Visibility.Visible : Visibility.Collapsed;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowSecondaryNavigationControl.ToString())
            {
                // Both halves of the secondary navigation share one flag, so they always show or
                // hide together.
                _secondaryNavigationBackwardControl.Visibility = (_appearanceAndBehaviourController.ShowSecondaryNavigationControl == true) ? Visibility.Visible : Visibility.Collapsed;
                _secondaryNavigationForwardControl.Visibility = (_appearanceAndBehaviourController.ShowSecondaryNavigationControl == true) ? Visibility.Visible : Visibility.Collapsed;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.UserSelectionControlEnabled.ToString())
            {
                // Sets the time selection control's UserControlEnabled; its visibility is set by
                // ShowTimeSelectionControl in the block above.
                _timeSelectionControl.UserControlEnabled = _appearanceAndBehaviourController.UserSelectionControlEnabled;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowPlaybackPlayPauseControls.ToString())
            {
                _primaryNavigationControl.Model.ShowPlaybackPlayPauseControls = _appearanceAndBehaviourController.ShowPlaybackPlayPauseControls;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.UserPlaybackNavigationControlEnabled.ToString())
            {
                // One flag sets NavigationControlsEnabled on all three navigation controls.
                _primaryNavigationControl.Model.NavigationControlsEnabled = _appearanceAndBehaviourController.UserPlaybackNavigationControlEnabled;
                _secondaryNavigationBackwardControl.Model.NavigationControlsEnabled = _appearanceAndBehaviourController.UserPlaybackNavigationControlEnabled;
                _secondaryNavigationForwardControl.Model.NavigationControlsEnabled = _appearanceAndBehaviourController.UserPlaybackNavigationControlEnabled;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.PlaybackState.ToString())
            {
                // Each button shows its pause state only while playing in its own direction;
                // Stopped clears both.
                _primaryNavigationControl.Model.PlaybackBackwardPauseState = (_appearanceAndBehaviourController.PlaybackState == PlaybackState.Backward);
                _primaryNavigationControl.Model.PlaybackForwardPauseState = (_appearanceAndBehaviourController.PlaybackState == PlaybackState.Forward);
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.PlaybackSpeed.ToString())
            {
                // Only reset the playback speed controls current speed if playback speed selection is through
                // the playback speed control and not through the primary navigation control, e.g. not by using
                // the primary navigation controls play slider.
                if (_primaryNavigationControl.PlaybackSliderValue == 0)
                {
                    // Updates the speed picker while the slider is at zero, so picker speeds are
                    // shown and slider speeds are not.
                    _playbackSpeedControl.PlaybackSpeed = _appearanceAndBehaviourController.PlaybackSpeed;
                }
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.PlaybackPrimaryNavigationSpeed.ToString())
            {
                // Pushes the controller's primary navigation speed into the slider position.
                _primaryNavigationControl.SetPlaybackSliderValue(_appearanceAndBehaviourController.PlaybackPrimaryNavigationSpeed);
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.PlaybackSpeeds.ToString())
            {
                // Picks the new list entry nearest the picker's current speed; the list must hold
                // at least one entry or index 0 throws. E.g. speeds 0.5, 1, 2, 4 and current 3
                // give deltas 2.5, 2, 1, 1; strict less-than keeps the first tie, so 2 is chosen.
                Data.PlaybackSpeed closestPlaybackSpeed = _appearanceAndBehaviourController.PlaybackSpeeds[0];
                foreach (Data.PlaybackSpeed playbackSpeed in _appearanceAndBehaviourController.PlaybackSpeeds)
                {
                    double speedFoundDelta = Math.Abs(playbackSpeed.Speed - _playbackSpeedControl.PlaybackSpeed.Speed);
                    double speedClosestDelta = Math.Abs(closestPlaybackSpeed.Speed - _playbackSpeedControl.PlaybackSpeed.Speed);
                    if (speedFoundDelta < speedClosestDelta)
                    {
                        closestPlaybackSpeed = playbackSpeed;
                    }
                }
                // Rebuilds the picker with the new list and the nearest speed as the selection, so
                // the current choice is never one that left the list.
                _playbackSpeedControl.SetPlaybackSpeeds(_appearanceAndBehaviourController.NormalPlaybackSpeed, _appearanceAndBehaviourController.PlaybackSpeeds, closestPlaybackSpeed);
            }
        }

        #endregion
    }
}
