/*
 * Turns a button into push-to-talk: while it is pressed, audio goes through an outgoing audio
 * relay to the speakers named by SpeakerIds. Update runs on every press and release, on SpeakerIds
 * changes, on load and when the relay is enabled or disabled. It turns SpeakerIds into Guids,
 * resolves and initializes the relay when first needed, passes the speaker list to the relay,
 * starts or stops transmission and sets the button's visibility. Meter levels and error messages
 * from the relay are copied to attached properties on both the button and the behavior. On unload
 * the relay is disposed and the behavior detaches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Microsoft.Xaml.Behaviors;
using VideoOS.Platform;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;

namespace VideoOS.RemoteClient.AccessControl.UI
{
    public class SpeakButtonBehavior : Behavior<Button>
    {
        #region Attached properties

        /// <summary>
        /// The change callback passes the old value so Update can tell whether SpeakerIds changed,
        /// compared by reference.
        /// </summary>
        public static readonly DependencyProperty SpeakerIdsProperty =
            DependencyProperty.Register("SpeakerIds", typeof(object), typeof(SpeakButtonBehavior),
                new FrameworkPropertyMetadata(null, SpeakerIdsChanged));

        /// <summary>
        /// Attached so the button's template can bind to it; bindings to it are two-way by default.
        /// </summary>
        public static readonly DependencyProperty AudioLevelProperty =
            DependencyProperty.RegisterAttached("AudioLevel", typeof(int), typeof(SpeakButtonBehavior),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ErrorMessageProperty =
            DependencyProperty.RegisterAttached("ErrorMessage", typeof(string), typeof(SpeakButtonBehavior),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Private mirror of the button's IsPressed, bound in OnAttached; its change callback is
        /// what sends presses and releases into Update.
        /// </summary>
        private static readonly DependencyProperty IsPressedPrivateProperty =
            DependencyProperty.Register("IsPressedPrivate", typeof(bool), typeof(SpeakButtonBehavior),
                new FrameworkPropertyMetadata(false, IsPressedPrivateChanged));
        #endregion

        /// <summary>
        /// The speakers which can be heard by speaking with this button.
        /// </summary>
        /// <remarks>
        /// This can be a <see cref="Guid"/>, a <see cref="FQID"/> or a collection of
        /// <see cref="Guid"/>s.
        /// </remarks>
        public object SpeakerIds
        {
            get { return GetValue(SpeakerIdsProperty); }
            set { SetValue(SpeakerIdsProperty, value); }
        }

        public static int GetAudioLevel(DependencyObject d)
        {
            return (int)d.GetValue(AudioLevelProperty);
        }

        public static void SetAudioLevel(DependencyObject d, int value)
        {
            d.SetValue(AudioLevelProperty, value);
        }

        public static string GetErrorMessage(DependencyObject d)
        {
            return (string)d.GetValue(ErrorMessageProperty);
        }

        public static void SetErrorMessage(DependencyObject d, string value)
        {
            d.SetValue(ErrorMessageProperty, value);
        }

        /// <summary>
        /// The audio level for speaker meter
        /// </summary>
        public int AudioLevel
        {
            get { return (int)GetValue(AudioLevelProperty); }
            set { SetValue(AudioLevelProperty, value); }
        }

        private IOutgoingAudioRelay _audioRelay;
        /// <summary>
        /// Null until a relay has been tried, then the relay's OutgoingAudioSupported, or false if
        /// none could be resolved; once false, Update always takes the teardown branch and hides
        /// the button.
        /// </summary>
        private bool? _isAudioSupported;
        /// <summary>
        /// True between StartTransmission and StopTransmission, so a stop is sent only after a
        /// start.
        /// </summary>
        private bool _isTransmitting;

        protected override void OnAttached()
        {
            base.OnAttached();

            Update(SpeakerIds);
            BindingOperations.SetBinding(this, IsPressedPrivateProperty,
                new Binding { Source = AssociatedObject, Path = new PropertyPath(ButtonBase.IsPressedProperty) });
            AssociatedObject.Loaded += Loaded;
            AssociatedObject.Unloaded += Unloaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            Update(SpeakerIds);
            AssociatedObject.Loaded -= Loaded;
            AssociatedObject.Unloaded -= Unloaded;
        }

        private void Update(object previousSpeakerIds)
        {
            if (AssociatedObject != null && AssociatedObject.IsLoaded && _isAudioSupported != false)
            {
                // Reference comparison: a new list holding the same Guids still counts as a change
                // and is passed to the relay again.
                var anythingChanged = previousSpeakerIds != SpeakerIds;
                // A collection is used as is, an FQID becomes its ObjectId and a Guid a
                // one-element array; any other value leaves this null and takes the branch that
                // stops transmission.
                IEnumerable speakerIds = SpeakerIds as IEnumerable;
                if (speakerIds == null && SpeakerIds is FQID)
                    speakerIds = new[] { ((FQID)SpeakerIds).ObjectId };
                if (speakerIds == null && SpeakerIds is Guid)
                    speakerIds = new[] { (Guid)SpeakerIds };
                if (speakerIds != null)
                {
                    if (_audioRelay == null)
                    {
                        // On success the relay is subscribed and initialized, and anythingChanged
                        // is forced so it receives the speaker list; on failure audio is marked
                        // unsupported and no later attempt is made.
                        if (NotRecommendedIoCUtils.TryResolveDependency(out _audioRelay))
                        {
                            // Relay enable changes reuse the Loaded handler, so they rerun Update.
                            _audioRelay.IsEnabledChanged += Loaded;
                            _audioRelay.AudioMeterLevelChanged += _audioRelay_AudioMeterLevelChanged;
                            _audioRelay.ErrorMessageChanged += _audioRelay_ErrorMessageChanged;
                            _audioRelay.Init();
                            _isAudioSupported = _audioRelay.OutgoingAudioSupported;
                            anythingChanged = true;
                        }
                        else
                            _isAudioSupported = false;
                    }

                    if (_audioRelay != null)
                    {
                        if (anythingChanged)
                            _audioRelay.ActiveSpeakerIds = speakerIds.OfType<Guid>().ToList().AsReadOnly();
                        // Transmission follows the press only while the relay is enabled;
                        // releasing the button, or the relay turning disabled, stops it through
                        // the else branch.
                        if (AssociatedObject.IsPressed && _audioRelay.IsEnabled)
                        {
                            _audioRelay.StartTransmission();
                            _isTransmitting = true;
                        }
                        else if (_isTransmitting)
                        {
                            _audioRelay.StopTransmission();
                            _isTransmitting = false;
                        }
                    }
                }
                else if (_audioRelay != null)
                {
                    if (_isTransmitting)
                    {
                        _audioRelay.StopTransmission();
                        _isTransmitting = false;
                    }
                    // With no usable speaker ids the relay is kept but given no targets, and the
                    // visibility check below hides the button.
                    _audioRelay.ActiveSpeakerIds = null;
                }
                AssociatedObject.SetCurrentValue(UIElement.VisibilityProperty, _audioRelay != null && _audioRelay.IsEnabled && _audioRelay.ActiveSpeakerIds != null && _audioRelay.ActiveSpeakerIds.Count > 0 ? Visibility.Visible : Visibility.Hidden);
            }
            else
            {
                // Reached when the button is unloaded, the behavior is detached, or audio is
                // unsupported.
                if (_audioRelay != null)
                {
                    if (_isTransmitting)
                    {
                        _audioRelay.StopTransmission();
                        _isTransmitting = false;
                    }
                    _audioRelay.Dispose();
                    _audioRelay = null;
                }

                if (AssociatedObject != null)
                    AssociatedObject.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Hidden);
            }
        }

        private void _audioRelay_ErrorMessageChanged(object sender, AudioErrorEventArgs e)
        {
            if (AssociatedObject != null)
                AssociatedObject.SetCurrentValue(SpeakButtonBehavior.ErrorMessageProperty, e.ErrorMessage);
            // Written to both the button, for bindings to the attached property, and the behavior
            // itself.
            SetCurrentValue(SpeakButtonBehavior.ErrorMessageProperty, e.ErrorMessage);
        }

        private void _audioRelay_AudioMeterLevelChanged(object sender, AudioMeterEventArgs e)
        {
            if (AssociatedObject != null)
                AssociatedObject.SetCurrentValue(SpeakButtonBehavior.AudioLevelProperty, e.AudioMeterLevel);
            SetCurrentValue(SpeakButtonBehavior.AudioLevelProperty, e.AudioMeterLevel);
        }

        private void Loaded(object sender, EventArgs e)
        {
            Update(SpeakerIds);
        }

        /// <summary>
        /// Update releases the relay once the button is no longer loaded; Detach then removes the
        /// handlers through OnDetaching.
        /// </summary>
        private void Unloaded(object sender, RoutedEventArgs e)
        {
            Update(SpeakerIds);
            Detach();
        }

        private static void SpeakerIdsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpeakButtonBehavior).Update(e.OldValue);
        }

        private static void IsPressedPrivateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpeakButtonBehavior).Update((d as SpeakButtonBehavior).SpeakerIds);
        }
    }
}
