/*
 * Plays live audio from a microphone through a toggle button: while the button is loaded and
 * checked, an audio player connected to MicrophoneId plays live, and unchecking stops it. Checked,
 * Unchecked, Loaded, MicrophoneId changes and the player's connection completion all rerun Update.
 * Update brings the player in line with the button's state. The player is created through the IoC
 * container the first time it is needed, and it is stopped, disconnected and disposed once the
 * button is no longer loaded. The button is hidden unless a player exists and reports playback
 * support.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Xaml.Behaviors;
using VideoOS.Platform;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.AccessControl.UI
{
    public class ListenToAudioBehavior : Behavior<ToggleButton>
    {
        #region Properties
        public static readonly DependencyProperty MicrophoneIdProperty =
            DependencyProperty.Register("MicrophoneId", typeof(object), typeof(ListenToAudioBehavior),
            new FrameworkPropertyMetadata(null, PropertyChanged));

        /// <summary>
        /// The microphone to listen to.
        /// </summary>
        /// <remarks>
        /// This is a <see cref="FQID"/>.
        /// </remarks>
        public object MicrophoneId
        {
            get { return GetValue(MicrophoneIdProperty); }
            set { SetValue(MicrophoneIdProperty, value); }
        }
        #endregion

        private IAudioPlayer _audioPlayer;
        /// <summary>
        /// Tracks whether StartLive has been called without a matching StopLive, so each is sent
        /// once per live session.
        /// </summary>
        private bool _isLive;
        /// <summary>
        /// Set while Update runs; nested calls return at once, such as the Unchecked event raised
        /// when Update itself clears IsChecked.
        /// </summary>
        private bool _reentrant;

        protected override void OnAttached()
        {
            base.OnAttached();

            Update(MicrophoneId);
            AssociatedObject.Checked += Update;
            AssociatedObject.Unchecked += Update;
            AssociatedObject.Loaded += Update;
            AssociatedObject.Unloaded += Unloaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Checked -= Update;
            AssociatedObject.Unchecked -= Update;
            AssociatedObject.Loaded -= Update;
            AssociatedObject.Unloaded -= Unloaded;
        }

        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = d as ListenToAudioBehavior;
            // Passing the old value lets Update detect a microphone switch; for any other property
            // the current value is passed, meaning no switch.
            self.Update(e.Property == MicrophoneIdProperty ? e.OldValue : self.MicrophoneId);
        }

        private void Update(object sender, RoutedEventArgs e)
        {
            Update(MicrophoneId);
        }

        private void Update(object sender, EventArgs e)
        {
            // Raised by the player after a connection attempt; Update is queued on the behavior's
            // dispatcher instead of running inside the player's callback.
            Dispatcher.BeginInvoke(() => Update(MicrophoneId));
        }

        /// <summary>
        /// Update runs before detaching so the player is released; Detach then removes these
        /// handlers through OnDetaching.
        /// </summary>
        private void Unloaded(object sender, RoutedEventArgs e)
        {
            Update(MicrophoneId);
            Detach();
        }

        private void Update(object previousMicrophoneId)
        {
            if (_reentrant)
                return;
            _reentrant = true;
            if (AssociatedObject != null && AssociatedObject.IsLoaded)
            {
                // Compared by reference, so an FQID in a new instance counts as a switch: the
                // button is unchecked and any existing player disconnected before reconnecting.
                if (previousMicrophoneId != MicrophoneId)
                    AssociatedObject.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
                if (MicrophoneId != null)
                {
                    if (_audioPlayer == null)
                    {
                        var controller = NotRecommendedIoCUtils.ResolveDependency<IAudioPlayerController>(true);
                        _audioPlayer = controller.Create(AudioPlayerPriority.InMemoryMode);
                        _audioPlayer.ConnectionAttemptCompleted += Update;
                    }
                    else if (previousMicrophoneId != MicrophoneId)
                        _audioPlayer.Disconnect();
                    // Connecting finishes later; until IsConnected is true StartLive is skipped,
                    // and ConnectionAttemptCompleted reruns Update to start it if the button is
                    // still checked.
                    if (!_audioPlayer.IsConnected)
                        _audioPlayer.Connect(((FQID)MicrophoneId).ObjectId);

                    if (AssociatedObject.IsChecked == true)
                    {
                        if (_audioPlayer.IsConnected && !_isLive)
                        {
                            _audioPlayer.StartLive();
                            _isLive = true;
                        }
                    }
                    else if (_isLive) { _audioPlayer.StopLive(); _isLive = false; }
                }
                else if (_audioPlayer != null)
                {
                    if (_isLive) { _audioPlayer.StopLive(); _isLive = false; }
                    if (_audioPlayer.IsConnected)
                        _audioPlayer.Disconnect();
                }
                // Hidden rather than Collapsed keeps the button's layout space while audio is
                // unavailable.
                AssociatedObject.SetCurrentValue(UIElement.VisibilityProperty, _audioPlayer != null && _audioPlayer.AudioPlaybackSupported ? Visibility.Visible : Visibility.Hidden);
            }
            else
            {
                // Reached when the button is not loaded or not attached: the player is
                // unsubscribed and disposed, so the next loaded Update creates a new one.
                if (_audioPlayer != null)
                {
                    if (_isLive) { _audioPlayer.StopLive(); _isLive = false; }
                    if (_audioPlayer.IsConnected)
                        _audioPlayer.Disconnect();
                    _audioPlayer.ConnectionAttemptCompleted -= Update;
                    _audioPlayer.Dispose();
                    _audioPlayer = null;
                }

                if (AssociatedObject != null)
                    AssociatedObject.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Hidden);
            }
            _reentrant = false;
        }
    }
}
