/*
 * Connects the timeline's row of child controls (span picker, time selection, speed picker, two
 * navigation bars and a setup button) to two shared controllers. Init swaps in the shared
 * controllers and subscribes to their events, so it must run before the control loads. The Loaded
 * handler then pushes spans, selection mode and speeds into the children and applies every
 * appearance setting at once. After that, controller changes come in through
 * ApplyAppearanceAndBehaviourControllerProperty and the span and selection handlers. User actions
 * go out as controller assignments or as PlaybackNavigationOccurred and SetupClicked events.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using VideoOS.UI.Common.WPF.Timeline.Cache;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using VideoOS.UI.Common.WPF.Timeline.Control.ControlsArea.Controls;
using VideoOS.UI.Common.WPF.Timeline.Control.Data;
using VideoOS.UI.Common.WPF.Timeline.Control.UIControls.SelectTimePopup;
using VideoOS.UI.Common.WPF.Timeline.Events;

namespace VideoOS.UI.Common.WPF.Timeline.Control.ControlsArea
{
    public partial class ControlsArea : UserControl
    {
        public event EventHandler<PlaybackNavigationEventArgs> PlaybackNavigationOccurred;
        public event EventHandler<EventArgs> SetupClicked;

        /// <summary>
        /// These default instances keep the fields non-null before Init; only the controllers
        /// passed to Init get event subscriptions.
        /// </summary>
        private TimeAndSpanController _timeAndSpanController = new TimeAndSpanController();
        private AppearanceAndBehaviourController _appearanceAndBehaviourController = new AppearanceAndBehaviourController();

        public ControlsArea()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call adds the handlers again and never removes those on earlier controllers, so
        /// call it once, before the control loads.
        /// </summary>
        public void Init(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, ITimelineSequenceCache timelineCache)
        {
            _timeAndSpanController = timeAndSpanController;
            _appearanceAndBehaviourController = appearanceAndBehaviourController;

            _timeAndSpanController.TargetTimelineSpanChanged += _timeAndSpanController_TargetTimelineSpanChanged;
            _timeAndSpanController.SelectionStateChangedEvent += _timeAndSpanController_SelectionModeChangedEvent;

            _appearanceAndBehaviourController.PropertyChanged += _appearanceAndBehaviourController_PropertyChanged;
        }

        #region Local event handlers
        /// <summary>
        /// The span control gets the span list and the entry matching the controller's span.
        /// Selection counts as on for any state other than Disabled. The speed control gets its
        /// list before the null property name makes ApplyAppearanceAndBehaviourControllerProperty
        /// apply every setting.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _spanControl.SetTimelineSpans(_appearanceAndBehaviourController.TimelineSpans, LookupTimelineSpan(_timeAndSpanController.TimelineSpan));
            _timeSelectionControl.TimeSelectionModeEnabled = (_timeAndSpanController.SelectionState != SelectionState.Disabled);
            _playbackSpeedControl.SetPlaybackSpeeds(_appearanceAndBehaviourController.NormalPlaybackSpeed, _appearanceAndBehaviourController.PlaybackSpeeds,
                _appearanceAndBehaviourController.PlaybackSpeed);

            ApplyAppearanceAndBehaviourControllerProperty(null);
        }

        /// <summary>
        /// A target span that is not listed falls back to the first listed span through
        /// LookupTimelineSpan.
        /// </summary>
        private void _timeAndSpanController_TargetTimelineSpanChanged(object sender, TimeSpanEventArgs e)
        {
            _spanControl.SelectedSpan = LookupTimelineSpan(e.TimeSpan);
        }

        /// <summary>
        /// Here the mode is on only for SelectionState.Enabled. The control is disabled while the
        /// flag is written and enabled again afterwards, whatever its state was before.
        /// </summary>
        private void _timeAndSpanController_SelectionModeChangedEvent(object sender, EventArgs e)
        {
            _timeSelectionControl.IsEnabled = false;
            _timeSelectionControl.TimeSelectionModeEnabled = _timeAndSpanController.SelectionState == SelectionState.Enabled;
            _timeSelectionControl.IsEnabled = true;
        }

        private void _appearanceAndBehaviourController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ApplyAppearanceAndBehaviourControllerProperty(e.PropertyName);
        }

        /// <summary>
        /// SetSpan is skipped when the controller already targets this span, so a span pushed in by
        /// the controller and echoed back by the span control stops here.
        /// </summary>
        private void _spanControl_SelectedSpanChanged(object sender, EventArgs e)
        {
            if (_timeAndSpanController.TargetTimelineSpan != _spanControl.SelectedSpan.TimeSpan)
            {
                _timeAndSpanController.SetSpan(_spanControl.SelectedSpan.TimeSpan, true);
            }
        }

        private void _setupControl_SetupButtonClicked(object sender, EventArgs e)
        {
            if (SetupClicked != null) SetupClicked(this, new EventArgs());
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

        /// <summary>
        /// Every navigation button handler above maps to one navigation type and raises it through
        /// here; with no subscribers the click is dropped.
        /// </summary>
        private void SignalPlaybackNavigationOccurred(PlaybackNavigationEventArgs.PlaybackNavigationType playbackNavigationType)
        {
            if (PlaybackNavigationOccurred != null)
                PlaybackNavigationOccurred(this, new PlaybackNavigationEventArgs(playbackNavigationType));
        }

        /// <summary>
        /// The button toggles: pressing it while already playing backward stops playback, otherwise
        /// backward play starts. The forward handler below mirrors this.
        /// </summary>
        private void _primaryNavigationControl_PlaybackBackwardButtonClicked(object sender, EventArgs e)
        {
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
            if (_appearanceAndBehaviourController.PlaybackState == PlaybackState.Forward)
            {
                _appearanceAndBehaviourController.PlaybackState = PlaybackState.Stopped;
            }
            else
            {
                _appearanceAndBehaviourController.PlaybackState = PlaybackState.Forward;
            }
        }

        /// <summary>
        /// The sign of the slider value gives the direction and its size, scaled by
        /// PlaybackSliderMaxSpeed, gives the speed. For example, a value of -0.5 with a maximum of
        /// 8 sets an unnamed speed of 4 and backward play. At zero, the speed is taken back from
        /// the speed picker and playback stops.
        /// </summary>
        private void _primaryNavigationControl_PlaybackSliderValueChanged(object sender, EventArgs e)
        {
            if (_primaryNavigationControl.PlaybackSliderValue != 0)
            {
                var newSpeed = Math.Abs(_primaryNavigationControl.PlaybackSliderValue * _appearanceAndBehaviourController.PlaybackSliderMaxSpeed);
                _appearanceAndBehaviourController.PlaybackSpeed = new PlaybackSpeed(newSpeed, string.Empty);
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
                _appearanceAndBehaviourController.PlaybackSpeed = _playbackSpeedControl.PlaybackSpeed;
                _appearanceAndBehaviourController.PlaybackState = PlaybackState.Stopped;
            }
        }

        private void _playbackSpeedControl_SelectedSpeedChanged(object sender, EventArgs e)
        {
            _appearanceAndBehaviourController.PlaybackSpeed = _playbackSpeedControl.PlaybackSpeed;
        }

        /// <summary>
        /// This acts only when the control's flag disagrees with the controller, where any state
        /// but Disabled counts as on, so a mode pushed in by the controller does not loop back.
        /// Turning it on first fills the selection with the controller's default from, center and
        /// to times, then sets Enabled.
        /// </summary>
        private void _timeSelectionControl_TimeSelectionModeEnabledChanged(object sender, EventArgs e)
        {
            if (_timeSelectionControl.TimeSelectionModeEnabled != (_timeAndSpanController.SelectionState != SelectionState.Disabled))
            {
                if (_timeSelectionControl.TimeSelectionModeEnabled)
                {
                    var selectionFromTime = _timeAndSpanController.DefaultSelectionFromTime;
                    var selectionCenterTime = _timeAndSpanController.DefaultSelectionCenterTime;
                    var selectionToTime = _timeAndSpanController.DefaultSelectionToTime;
                    _timeAndSpanController.SetSelectionTimes(selectionFromTime, selectionCenterTime, selectionToTime, false, false, false);

                    _timeAndSpanController.SelectionState = SelectionState.Enabled;
                }
                else
                {
                    _timeAndSpanController.SelectionState = SelectionState.Disabled;
                }
            }
        }

        /// <summary>
        /// The helper opens the time-picking popup and receives both controllers plus this control.
        /// </summary>
        private void _timeSelectionControl_SetTimeSelectionTimesButtonClicked(object sender, EventArgs e)
        {
            TimelineSelectTimePopupHelper.OpenAndHandleSelectSelectionTimes(_timeAndSpanController, _appearanceAndBehaviourController, this);
        }
        #endregion

        /// <summary>
        /// A null or empty propertyName applies every setting. A name applies only the block whose
        /// PropertyNames entry has the same ToString text, so names with no block change nothing.
        /// </summary>
        private void ApplyAppearanceAndBehaviourControllerProperty(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowTimeSelectionControl.ToString())
            {
                _timeSelectionControl.Visibility = _appearanceAndBehaviourController.ShowTimeSelectionControl ? Visibility.Visible : Visibility.Collapsed;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowPlaybackSpeedControl.ToString())
            {
                _playbackSpeedControl.Visibility = _appearanceAndBehaviourController.ShowPlaybackSpeedControl ? Visibility.Visible : Visibility.Collapsed;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowPrimaryNavigationControl.ToString())
            {
                _primaryNavigationControl.Visibility = _appearanceAndBehaviourController.ShowPrimaryNavigationControl ? Visibility.Visible : Visibility.Collapsed;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowSecondaryNavigationControl.ToString())
            {
                _secondaryNavigationControl.Visibility = _appearanceAndBehaviourController.ShowSecondaryNavigationControl ? Visibility.Visible : Visibility.Collapsed;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowSpanControl.ToString())
            {
                _spanControl.Visibility = _appearanceAndBehaviourController.ShowSpanControl ? Visibility.Visible : Visibility.Collapsed;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowSetupControl.ToString())
            {
                _setupControl.Visibility = _appearanceAndBehaviourController.ShowSetupControl ? Visibility.Visible : Visibility.Collapsed;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.UserSelectionControlEnabled.ToString())
            {
                _timeSelectionControl.UserControlEnabled = _appearanceAndBehaviourController.UserSelectionControlEnabled;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowPlaybackPlayPauseControls.ToString())
            {
                _primaryNavigationControl.Model.ShowPlaybackPlayPauseControls = _appearanceAndBehaviourController.ShowPlaybackPlayPauseControls;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.UserPlaybackNavigationControlEnabled.ToString())
            {
                _primaryNavigationControl.Model.NavigationControlsEnabled = _appearanceAndBehaviourController.UserPlaybackNavigationControlEnabled;
                _secondaryNavigationControl.Model.NavigationControlsEnabled = _appearanceAndBehaviourController.UserPlaybackNavigationControlEnabled;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.PlaybackState.ToString())
            {
                // Each pause flag is true only while playing in that direction, so Stopped clears
                // both.
                _primaryNavigationControl.Model.PlaybackBackwardPauseState = (_appearanceAndBehaviourController.PlaybackState == PlaybackState.Backward) ? true : false;
                _primaryNavigationControl.Model.PlaybackForwardPauseState = (_appearanceAndBehaviourController.PlaybackState == PlaybackState.Forward) ? true : false;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.PlaybackSpeed.ToString())
            {
                // While the navigation slider is off zero, the controller's speed comes from that
                // slider and carries no text, so it is not pushed into the picker. The picker
                // keeps its list choice for when the slider returns to zero.
                if (_primaryNavigationControl.PlaybackSliderValue == 0)
                {
                    _playbackSpeedControl.PlaybackSpeed = _appearanceAndBehaviourController.PlaybackSpeed;
                }
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.PlaybackPrimaryNavigationSpeed.ToString())
            {
                _primaryNavigationControl.SetPlaybackSliderValue(_appearanceAndBehaviourController.PlaybackPrimaryNavigationSpeed);
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.PlaybackSpeeds.ToString())
            {
                // A new speed list keeps the picker near its current choice by taking the entry
                // whose Speed is closest to the selected one. A tie keeps the earlier entry
                // because the test is strict: for speeds 1, 2, 4 and a current 3, the diffs are 2,
                // 1, 1, so 2 is chosen. The list needs at least one entry.
                var newPlaybackSpeed = _appearanceAndBehaviourController.PlaybackSpeeds[0];
                foreach (var playbackSpeed in _appearanceAndBehaviourController.PlaybackSpeeds)
                {
                    var newDiff = Math.Abs(playbackSpeed.Speed - _playbackSpeedControl.PlaybackSpeed.Speed);
                    var oldDiff = Math.Abs(newPlaybackSpeed.Speed - _playbackSpeedControl.PlaybackSpeed.Speed);
                    if (newDiff < oldDiff)
                    {
                        newPlaybackSpeed = playbackSpeed;
                    }
                }

                // The normal speed is matched the same way, so it always ends up as one of the new
                // list's entries.
                var newNormalPlaybackSpeed = _appearanceAndBehaviourController.PlaybackSpeeds[0];
                foreach (var normalPlaybackSpeed in _appearanceAndBehaviourController.PlaybackSpeeds)
                {
                    var newDiff = Math.Abs(normalPlaybackSpeed.Speed - _playbackSpeedControl.NormalPlaybackSpeed.Speed);
                    var oldDiff = Math.Abs(newNormalPlaybackSpeed.Speed - _playbackSpeedControl.NormalPlaybackSpeed.Speed);
                    if (newDiff < oldDiff)
                    {
                        newNormalPlaybackSpeed = normalPlaybackSpeed;
                    }
                }

                // SetPlaybackSpeeds then selects the matched speed and checks the toggle if it
                // equals the matched normal speed.
                _playbackSpeedControl.SetPlaybackSpeeds(newNormalPlaybackSpeed, _appearanceAndBehaviourController.PlaybackSpeeds, newPlaybackSpeed);
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.TimelineSpans.ToString())
            {
                // A new span list keeps the selection on the span closest in ticks to the current
                // one. With spans of 1 h, 8 h and 24 h and 6 h selected, the diffs are 5 h, 2 h
                // and 18 h, so 8 h is selected.
                TimelineSpan newSpan = _appearanceAndBehaviourController.TimelineSpans[0];
                foreach (var timelineSpan in _appearanceAndBehaviourController.TimelineSpans)
                {
                    var newDiff = Math.Abs(timelineSpan.TimeSpan.Ticks - _spanControl.SelectedSpan.TimeSpan.Ticks);
                    var oldDiff = Math.Abs(newSpan.TimeSpan.Ticks - _spanControl.SelectedSpan.TimeSpan.Ticks);
                    if (newDiff < oldDiff)
                    {
                        newSpan = timelineSpan;
                    }
                }
                _spanControl.SetTimelineSpans(_appearanceAndBehaviourController.TimelineSpans, newSpan);
            }
        }

        /// <summary>
        /// Looks for an exact TimeSpan match among the listed spans. Any span not in the list maps
        /// to the first entry, so the list must not be empty.
        /// </summary>
        private TimelineSpan LookupTimelineSpan(TimeSpan timeSpan)
        {
            foreach (var tmpTimelineSpan in _appearanceAndBehaviourController.TimelineSpans)
            {
                if (tmpTimelineSpan.TimeSpan == timeSpan) return tmpTimelineSpan;
            }
            return _appearanceAndBehaviourController.TimelineSpans[0];
        }
    }
}
