/*
 * Shows the timeline's playhead line, the current date/time text, and the playback and navigation
 * buttons, all driven through a ControlsLayerModel that is set as DataContext. Init subscribes to
 * time, selection, appearance and theme changes, and Close removes the same subscriptions. Each
 * event leads into UpdateTime, UpdateControls, UpdatePlaybackControlState or UpdateTheme, which
 * write model properties that the XAML bindings pick up. User input goes the other way: playback
 * buttons set the controller's PlaybackState, while navigation clicks and right-clicks are raised
 * as events for the owner to handle.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using VideoOS.Platform.Util;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using VideoOS.UI.Common.WPF.Timeline.Control.UIControls.SelectTimePopup;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.Utilities.DateTimeHelper;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Controls
{
    public partial class ControlsLayer : LayerBase
    {
        #region private fields

        /// <summary>
        /// Created once in the constructor and used as DataContext, so every Update method writes
        /// here instead of touching elements directly.
        /// </summary>
        private ControlsLayerModel Model { get; set; }

        #endregion private fields

        #region public events

        /// <summary>
        /// Raised with empty EventArgs when the date/time text or the marker is right-clicked; the
        /// layer itself takes no further action.
        /// </summary>
        public event EventHandler<EventArgs> CenterTimeMarkerRightClicked;

        /// <summary>
        /// Raised by the previous and next buttons; the layer only reports the direction and leaves
        /// the navigation to subscribers.
        /// </summary>
        public event EventHandler<PlaybackNavigationEventArgs> PlaybackNavigationOccurred;

        #endregion public events

        #region public methods

        public ControlsLayer()
        {
            InitializeComponent();

            // Setup Model
            Model = new ControlsLayerModel();

            // Bindings resolve against the model from construction, before Init supplies the
            // controllers.
            DataContext = Model;
        }

        public override void Init(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, Cache.ITimelineSequenceCache timelineCache)
        {
            // The subscriptions below read TimeAndSpanController and
            // AppearanceAndBehaviourController, so base Init runs before them.
            base.Init(timeAndSpanController, appearanceAndBehaviourController, timelineCache);

            // Setup event handling
            TimeAndSpanController.BrowseTimeChanged += TimeAndSpanController_BrowseTimeChangedEvent;
            TimeAndSpanController.SelectionStateChangedEvent += TimeAndSpanController_SelectionStateChangedEvent;
            TimeAndSpanController.SelectionActiveMarkerChangedEvent += TimeAndSpanController_SelectionActiveMarkerChangedEvent;

            AppearanceAndBehaviourController.PropertyChanged += appearanceAndBehaviourController_PropertyChanged;

            // ThemeManager is a shared instance, so this subscription keeps the layer referenced
            // until Close removes it. UpdateTheme then applies the current theme at once instead
            // of waiting for the first change.
            VideoOS.Platform.UI.ThemeManager.Instance.SelectedThemeChanged += ThemeManager_SelectedThemeChanged;
            UpdateTheme();
        }

        public override void Close()
        {
            base.Close();

            // Remove event handling
            TimeAndSpanController.BrowseTimeChanged -= TimeAndSpanController_BrowseTimeChangedEvent;
            // Each handler removed here mirrors one added in Init.
            TimeAndSpanController.SelectionStateChangedEvent -= TimeAndSpanController_SelectionStateChangedEvent;
            TimeAndSpanController.SelectionActiveMarkerChangedEvent -= TimeAndSpanController_SelectionActiveMarkerChangedEvent;

            AppearanceAndBehaviourController.PropertyChanged -= appearanceAndBehaviourController_PropertyChanged;

            VideoOS.Platform.UI.ThemeManager.Instance.SelectedThemeChanged -= ThemeManager_SelectedThemeChanged;
        }

        #endregion public methods

        #region private methods

        private void appearanceAndBehaviourController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Routes appearance changes by property name. A time zone change only reformats the
            // text. Layout-related properties also change the text format and the playhead layout.
            // Playback-related properties only refresh the buttons. Any other property is ignored.
            if (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.TimeZone.ToString())
            {
                UpdateTime();
            }
            else if (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.TimelineAreaDisplayMode.ToString()
                || e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowControlsAreaUpper.ToString()
                || e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowControlsAreaLower.ToString()
                || e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineTopLine.ToString()
                || e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineBottomLine.ToString()
                || e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineCustomDataLine.ToString()
                || e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineTopLine.ToString()
                || e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineBottomLine.ToString()
                || e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineCustomDataLine.ToString()
                || e.PropertyName == AppearanceAndBehaviourController.PropertyNames.UpperTimelineLabel.ToString()
                || e.PropertyName == AppearanceAndBehaviourController.PropertyNames.LowerTimelineLabel.ToString())
            {
                UpdateControls();
                UpdateTime();
            }
            else if (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowTimelineAreaPlaybackControl.ToString()
                || e.PropertyName == AppearanceAndBehaviourController.PropertyNames.PlaybackState.ToString()
                || e.PropertyName == AppearanceAndBehaviourController.PropertyNames.UserPlaybackNavigationControlEnabled.ToString())
            {
                UpdatePlaybackControlState();
            }
        }

        private void ThemeManager_SelectedThemeChanged(object sender, System.EventArgs e)
        {
            UpdateTheme();
        }

        private void LayerBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the model once the layer has loaded, because the subscriptions made in Init
            // only react to later changes.
            UpdateTime();
            UpdateControls();
            UpdatePlaybackControlState();
        }

        #region event handling

        private void _dateOrTimeTextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it routing further; the popup opens on button-up
            // below.
            e.Handled = true;
        }

        private void _dateOrTimeTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Passes both controllers and this layer to the popup helper, which runs the
            // time-selection interaction.
            TimelineSelectTimePopupHelper.OpenAndHandleSelectTimelineTime(TimeAndSpanController, AppearanceAndBehaviourController, this);
            e.Handled = true;
        }

        private void _dateOrTimeTextBlock_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            CenterTimeMarkerRightClicked?.Invoke(this, new EventArgs());
            e.Handled = true;
        }

        private void _marker_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            CenterTimeMarkerRightClicked?.Invoke(this, new EventArgs());
            e.Handled = true;
        }

        private void _navigatePreviousButton_Click(object sender, RoutedEventArgs e)
        {
            PlaybackNavigationOccurred?.Invoke(this, new PlaybackNavigationEventArgs(PlaybackNavigationEventArgs.PlaybackNavigationType.Previous));
        }

        private void _navigateNextButton_Click(object sender, RoutedEventArgs e)
        {
            PlaybackNavigationOccurred?.Invoke(this, new PlaybackNavigationEventArgs(PlaybackNavigationEventArgs.PlaybackNavigationType.Next));
        }

        private void _playbackBackwardButton_Click(object sender, RoutedEventArgs e)
        {
            // Clicking the button for the direction already playing stops playback. Otherwise
            // playback switches to backward, whether it was stopped or playing forward. If the
            // controller raises PropertyChanged for PlaybackState, the property handler above
            // refreshes the button states through UpdatePlaybackControlState.
            if (AppearanceAndBehaviourController.PlaybackState == PlaybackState.Backward)
            {
                // Toggle play/pause
                AppearanceAndBehaviourController.PlaybackState = PlaybackState.Stopped;
                return;
            }

            AppearanceAndBehaviourController.PlaybackState = PlaybackState.Backward;
        }        

        private void _playbackForwardButton_Click(object sender, RoutedEventArgs e)
        {
            // Same toggle as the backward button: Forward goes to Stopped, and Stopped or Backward
            // goes to Forward.
            if (AppearanceAndBehaviourController.PlaybackState == PlaybackState.Forward)
            {
                // Toggle play/pause
                AppearanceAndBehaviourController.PlaybackState = PlaybackState.Stopped;
                return;
            }
                AppearanceAndBehaviourController.PlaybackState = PlaybackState.Forward;
        }

        private void TimeAndSpanController_BrowseTimeChangedEvent(object sender, DateTimeEventArgs e)
        {
            UpdateTime();
        }

        private void TimeAndSpanController_SelectionStateChangedEvent(object sender, EventArgs e)
        {
            // A change in selection state or active marker decides whether the playhead text is
            // shown, so both handlers re-run UpdateControls.
            UpdateControls();
        }

        private void TimeAndSpanController_SelectionActiveMarkerChangedEvent(object sender, SelectionActiveMarkerChangeEventArgs e)
        {
            UpdateControls();
        }

        private void UpdateTime()
        {
            // Narrow mode formats TimelineTime with the "T" pattern and other modes use "G", both
            // in the controller's time zone. A null result is stored as an empty string.
            if (AppearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow)
            {
                Model.DateTimeText = DateTimeFormatter.ConvertAndFormat("T", AppearanceAndBehaviourController.TimeZone, TimeAndSpanController.TimelineTime, true, false) ?? "";
            }
            else
            {
                Model.DateTimeText = DateTimeFormatter.ConvertAndFormat("G", AppearanceAndBehaviourController.TimeZone, TimeAndSpanController.TimelineTime, true, false) ?? "";
            }
        }

        private void UpdateControls()
        {
            // The playhead text shows only when selection is disabled or no selection marker is
            // active. While a marker is active it is Hidden, which keeps its layout space, unlike
            // Collapsed. The line's bottom margin is the tracks margin in both cases.
            if (TimeAndSpanController.SelectionState == SelectionState.Disabled || TimeAndSpanController.SelectionActiveMarker == SelectionMarker.None)
            {
                //Active area at center
                Model.PlayheadTextAreaVisibility = Visibility.Visible;
                Model.PlayheadLineMargin = new Thickness(0, 0, 0, AppearanceAndBehaviourController.TimelineAreaTracksMargin);
            }
            else
            {
                Model.PlayheadTextAreaVisibility = Visibility.Hidden;
                Model.PlayheadLineMargin = new Thickness(0, 0, 0, AppearanceAndBehaviourController.TimelineAreaTracksMargin);
            }

            // Text area height is 24 in every mode except Narrow, where it is 20.
            if (AppearanceAndBehaviourController.TimelineAreaDisplayMode != TimelineAreaDisplayMode.Narrow)
            {
                Model.PlayheadTextAreaHeight = 24;
            }
            else
            {
                Model.PlayheadTextAreaHeight = 20;
            }
        }

        private void UpdatePlaybackControlState()
        {
            // When hidden, the controls collapse and the other model values keep their last values
            // until the control is shown again. The pause-state flags are true for the direction
            // currently playing: Forward gives forward true and backward false, and Stopped gives
            // both false.
            if (AppearanceAndBehaviourController.ShowTimelineAreaPlaybackControl)
            {
                Model.PlaybackControlsVisibility = Visibility.Visible;
                Model.NavigationControlsEnabled = AppearanceAndBehaviourController.UserPlaybackNavigationControlEnabled;
                Model.ShowPlaybackPlayPauseControls = AppearanceAndBehaviourController.ShowPlaybackPlayPauseControls;
                Model.PlaybackBackwardPauseState = AppearanceAndBehaviourController.PlaybackState == PlaybackState.Backward;
                Model.PlaybackForwardPauseState = AppearanceAndBehaviourController.PlaybackState == PlaybackState.Forward;
            }
            else
            {
                Model.PlaybackControlsVisibility = Visibility.Collapsed;
            }
        }

        private void UpdateTheme()
        {
            // Each element gets the opposite of the selected theme: a Dark selection applies
            // Light, and any other selection applies Dark, so the playhead uses the inverse
            // palette.
            VideoOS.Platform.UI.ThemeManager.Instance.ApplyThemeOnElement(_playheadLine, VideoOS.Platform.UI.ThemeManager.Instance.SelectedTheme == Platform.Client.ThemeType.Dark ? Platform.Client.ThemeType.Light : Platform.Client.ThemeType.Dark);
            VideoOS.Platform.UI.ThemeManager.Instance.ApplyThemeOnElement(_playheadTextArea, VideoOS.Platform.UI.ThemeManager.Instance.SelectedTheme == Platform.Client.ThemeType.Dark ? Platform.Client.ThemeType.Light : Platform.Client.ThemeType.Dark);
        }

		#endregion event handling

		#endregion private methods
	}
}
