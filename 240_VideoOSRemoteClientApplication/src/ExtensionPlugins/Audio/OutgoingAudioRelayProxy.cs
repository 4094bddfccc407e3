/*
 * Forwards every member of the outgoing audio relay interfaces to an inner relay, which the static
 * Factory creates when the proxy is constructed. Most members dereference that relay
 * unconditionally, so Factory must be set and must return a relay before a proxy is built. The
 * ActiveSpeakersChanged and ConnectionStateChanged accessors also handle a relay that lacks
 * IOutgoingAudioRelayStateEvents: they skip the subscription.
 */
using System;
using System.Collections.ObjectModel;
using VideoOS.RemoteClient.Application.Library;
using VideoOS.UI.Common.Controllers;
using VideoOS.RemoteClient.Application.Controllers.AudioController;

namespace VideoOS.RemoteClient.Application.ExtensionPlugins.Audio
{
    public sealed class OutgoingAudioRelayProxy : IOutgoingAudioRelay, IOutgoingAudioRelayStateEvents
    {
        /// <summary>
        /// Read once, in the constructor, so changing Factory later does not affect proxies that
        /// already exist.
        /// </summary>
        public static Func<IOutgoingAudioRelay?>? Factory {get;set;}
        private readonly IOutgoingAudioRelay? _relay;
    public OutgoingAudioRelayProxy()
        {
            // If Factory is null or returns null, _relay stays null.
            _relay = Factory?.Invoke();
        }

        public void Dispose()
        {
            // The proxy disposes the relay it obtained from Factory, so it owns that relay's
            // lifetime.
            _relay!.Dispose();
        }

        public ReadOnlyCollection<Guid>? ActiveSpeakerIds
        {
            get
            {
                return _relay!.ActiveSpeakerIds;
            }
            set
            {
                _relay!.ActiveSpeakerIds = value;
            }
        }

        /// <summary>
        /// Handlers are attached directly to the inner relay when it raises these events, so the sender seen by
        /// subscribers is whatever the relay passes.
        /// </summary>
        public event EventHandler? ActiveSpeakersChanged
        {
            add
            {
                // If the relay lacks the state-events interface, subscribing does nothing and the
                // handler is never called.
                if (_relay is IOutgoingAudioRelayStateEvents stateEvents)
                    stateEvents.ActiveSpeakersChanged += value;
            }
            remove
            {
                if (_relay is IOutgoingAudioRelayStateEvents stateEvents)
                    stateEvents.ActiveSpeakersChanged -= value;
            }
        }

        public event EventHandler<AudioMeterEventArgs>? AudioMeterLevelChanged
        {
            add
            {
                // Handlers go straight onto the inner relay's event, as with every forwarded event
                // in this class.
                _relay!.AudioMeterLevelChanged += value;
            }
            remove
            {
                _relay!.AudioMeterLevelChanged -= value;
            }
        }

        /// <summary>
        /// Init, StartTransmission and StopTransmission are plain pass-throughs; any required call
        /// order is whatever the inner relay expects.
        /// </summary>
        public void Init()
        {
            _relay!.Init();
        }

        public event EventHandler<AudioErrorEventArgs>? ErrorMessageChanged
        {
            add
            {
                _relay!.ErrorMessageChanged += value;
            }
            remove
            {
                _relay!.ErrorMessageChanged -= value;
            }
        }

        public bool OutgoingAudioSupported
        {
            get
            {
                return _relay!.OutgoingAudioSupported;
            }
            set
            {
                _relay!.OutgoingAudioSupported = value;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _relay!.IsEnabled;
            }
            set
            {
                _relay!.IsEnabled = value;
            }
        }

        public event EventHandler? IsEnabledChanged
        {
            add
            {
                _relay!.IsEnabledChanged += value;
            }
            remove
            {
                _relay!.IsEnabledChanged -= value;
            }
        }

        public event EventHandler<OutgoingAudioConnectionStateEventArgs>? ConnectionStateChanged
        {
            add
            {
                // Has the same guard as ActiveSpeakersChanged: without state events on the relay,
                // the subscription is skipped.
                if (_relay is IOutgoingAudioRelayStateEvents stateEvents)
                    stateEvents.ConnectionStateChanged += value;
            }
            remove
            {
                if (_relay is IOutgoingAudioRelayStateEvents stateEvents)
                    stateEvents.ConnectionStateChanged -= value;
            }
        }

        public void StartTransmission()
        {
            _relay!.StartTransmission();
        }

        public void StopTransmission()
        {
            _relay!.StopTransmission();
        }
    }
}
