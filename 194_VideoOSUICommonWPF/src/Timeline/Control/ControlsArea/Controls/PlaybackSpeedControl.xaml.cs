/*
 * Lets the user pick a playback speed in one of two ways: one fixed normal speed through a toggle
 * button, or an entry from an ordered list through a slider whose value is an index into that
 * list. SetPlaybackSpeeds must run first, because it loads the normal speed and the list, sizes
 * the slider to the list and picks the starting speed. The toggle, the slider, its scroll buttons
 * and outside callers all change the speed through the PlaybackSpeed setter. That setter keeps the
 * toggle and slider in step and raises SelectedSpeedChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Timeline.Control.Data;

namespace VideoOS.UI.Common.WPF.Timeline.Control.ControlsArea.Controls
{
    public partial class PlaybackSpeedControl
    {

        /// <summary>
        /// Speed shown on the toggle button; only SetPlaybackSpeeds assigns it.
        /// </summary>
        private PlaybackSpeed _normalPlaybackSpeed;
        /// <summary>
        /// Selected speed: the normal speed, a list entry, or any other value assigned from
        /// outside.
        /// </summary>
        private PlaybackSpeed _playbackSpeed;

        /// <summary>
        /// Slider positions are indexes into this list, so slider value 2 selects the third entry.
        /// </summary>
        private List<PlaybackSpeed> _customPlaybackSpeeds = new List<PlaybackSpeed>();
        public List<PlaybackSpeed> CustomPlaybackSpeeds
        {
            get { return _customPlaybackSpeeds; }
        }
        public PlaybackSpeed NormalPlaybackSpeed
        {
            get { return _normalPlaybackSpeed; }
        }
        public PlaybackSpeed PlaybackSpeed
        {
            get
            {
                return _playbackSpeed;
            }
            set
            {

                // Only a real change touches the controls and raises the event, so the slider
                // handler assigning the same speed again does not raise it a second time.
                if (_playbackSpeed != value)
                {
                    _playbackSpeed = value;
                    // Leaving the normal speed unchecks the toggle. The slider follows only while
                    // the toggle is off and the speed is in the list, so a speed outside the list
                    // leaves the slider where it was.
                    if (_normalPlaybackSpeedToggleButton.IsChecked.GetValueOrDefault() && (_playbackSpeed != _normalPlaybackSpeed))
                    {
                        _normalPlaybackSpeedToggleButton.IsChecked = false;
                    }
                    if (!_normalPlaybackSpeedToggleButton.IsChecked.GetValueOrDefault() && _customPlaybackSpeeds.Contains(_playbackSpeed))
                    {
                        _customPlaybackSpeedSlider.Value = _customPlaybackSpeeds.IndexOf(_playbackSpeed);
                    }
                    if (SelectedSpeedChanged != null)
                        SelectedSpeedChanged(this, new EventArgs());
                }

            }
        }

        public event EventHandler SelectedSpeedChanged;

        public PlaybackSpeedControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assigning PlaybackSpeed before the label is refreshed lets the setter move the slider
        /// first. The toggle is checked only when the starting speed equals the normal speed.
        /// </summary>
        public void SetPlaybackSpeeds(PlaybackSpeed normalPlaybackSpeed, List<PlaybackSpeed> customPlaybackSpeeds, PlaybackSpeed playbackSpeed)
        {
            _normalPlaybackSpeed = normalPlaybackSpeed;
            _normalPlaybackSpeedToggleButton.Content = _normalPlaybackSpeed.Text;
            _customPlaybackSpeeds = customPlaybackSpeeds;
            _customPlaybackSpeedSlider.Minimum = 0;
            _customPlaybackSpeedSlider.Maximum = _customPlaybackSpeeds.Count - 1;

            PlaybackSpeed = playbackSpeed;
            UpdateCustomPlaybackSpeedTextBlock();

            // The slider moves only when the speed is in the list, so a speed from outside the
            // list is kept and the slider stays at a valid index.
            if (_customPlaybackSpeeds.Contains(_playbackSpeed))
                _customPlaybackSpeedSlider.Value = _customPlaybackSpeeds.IndexOf(_playbackSpeed);

            if (_playbackSpeed == _normalPlaybackSpeed)
            {
                _normalPlaybackSpeedToggleButton.IsChecked = true;
            }
        }

        #region Local event handlers
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The label is refreshed first so it already matches when SelectedSpeedChanged listeners
        /// run. The double slider value is truncated to an index into the list.
        /// </summary>
        private void _customPlaybackSpeedSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateCustomPlaybackSpeedTextBlock();
            _normalPlaybackSpeedToggleButton.IsChecked = false;

            PlaybackSpeed = _customPlaybackSpeeds[(int)_customPlaybackSpeedSlider.Value];
        }

        /// <summary>
        /// IsChecked has already flipped when Click runs, so checked means switch to the normal
        /// speed and unchecked means go back to the list entry under the slider.
        /// </summary>
        private void _normalPlaybackSpeedToggleButton_Click(object sender, RoutedEventArgs e)
        {
            if (_normalPlaybackSpeedToggleButton.IsChecked.GetValueOrDefault())
            {
                PlaybackSpeed = _normalPlaybackSpeed;
            }
            else
            {
                PlaybackSpeed = _customPlaybackSpeeds[(int)_customPlaybackSpeedSlider.Value];
            }
        }
        #endregion

        #region Implemenatation details
        /// <summary>
        /// Each scroll button steps the slider by one index, and the resulting ValueChanged selects
        /// the speed.
        /// </summary>
        private void _customPlaybackSpeedSlider_ScrollButtonClickedEvent(object sender, ContinuousSlider.ScrollButtonClickedEventArgs args)
        {
            if (args.Direction == ContinuousSlider.ButtonDirection.Left)
            {
                _customPlaybackSpeedSlider.Value--;
            }
            else if (args.Direction == ContinuousSlider.ButtonDirection.Right)
            {
                _customPlaybackSpeedSlider.Value++;
            }
        }

        /// <summary>
        /// The label comes from the list entry under the slider, not from the selected speed, so it
        /// still shows a list entry while the normal speed is chosen.
        /// </summary>
        private void UpdateCustomPlaybackSpeedTextBlock()
        {
            _customPlaybackSpeedTextBlock.Text = _customPlaybackSpeeds[(int)_customPlaybackSpeedSlider.Value].Text;
        }
        #endregion
    }
}
