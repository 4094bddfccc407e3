/*
 * Holds the client-side state of outgoing audio (active microphone, mute, meter level, transmit
 * lock, transmit enable state, error text and capture support) and announces changes through
 * events that user interface code subscribes to. The outgoing audio plugin writes these properties
 * as its connections and recorder change, and it also listens to the enable-state event itself.
 * Most setters raise their event only when the value actually changes. The error text raises on
 * every assignment, and the support flag raises nothing. The transmission start and stop methods
 * and the meter passthrough keep no state and only raise events.
 */
using System;

namespace VideoOS.Central.ClientControl.Audio
{
    /// <summary>
    /// Audio Controller handling speaker control
    /// </summary>
    public class AudioController
    {
		// **** Events
        public event EventHandler ActiveMicrophoneChangedEvent;
        /// <summary>
        /// Each Fire method checks for subscribers first because invoking an event with no handlers
        /// attached throws a NullReferenceException. Handlers run synchronously on the caller's
        /// thread, in invocation-list order.
        /// </summary>
        protected virtual void FireActiveMicrophoneChangedEvent()
        {
            if (ActiveMicrophoneChangedEvent != null)
            {
                ActiveMicrophoneChangedEvent(this, new EventArgs());
            }
        }
		public event EventHandler MuteStatusChangedEvent;
        protected virtual void FireMuteStatusChangedEvent()
        {
            if (MuteStatusChangedEvent != null)
            {
                MuteStatusChangedEvent(this, new EventArgs());
            }
        }
        /// <summary>
        /// Carries one meter reading to OutgoingAudioMeterEvent handlers. A single instance is
        /// passed to every handler in the invocation list, so a value changed through the setter is
        /// what later handlers see.
        /// </summary>
        public class OutgoingAudioMeterEventArgs : EventArgs
        {
            protected int _outgoingAudioMeter = 0;

            public OutgoingAudioMeterEventArgs(int OutgoingAudioMeter)
                : base()
            {
                _outgoingAudioMeter = OutgoingAudioMeter;
            }
            public virtual int OutgoingAudioMeter
            {
                get { return _outgoingAudioMeter; }
                set { _outgoingAudioMeter = value; }
            }
        }
        public delegate void OutgoingAudioMeterEventHandler(object sender, OutgoingAudioMeterEventArgs e);
        private delegate void HandleOutgoingAudioMeterEventDelegate(int OutgoingAudioMeter);
        public event OutgoingAudioMeterEventHandler OutgoingAudioMeterEvent;
        protected virtual void FireOutgoingAudioMeterEvent(int outgoingAudioMeter)
        {
            if (OutgoingAudioMeterEvent != null)
            {
                OutgoingAudioMeterEvent(this, new OutgoingAudioMeterEventArgs(outgoingAudioMeter));
            }
        }
        public event EventHandler OutgoingAudioTransmissionStartEvent;
        protected virtual void FireOutgoingAudioTransmissionStartEvent()
        {
            if (OutgoingAudioTransmissionStartEvent != null)
            {
                OutgoingAudioTransmissionStartEvent(this, new EventArgs());
            }
        }
        public event EventHandler OutgoingAudioTransmissionStopEvent;
        protected virtual void FireOutgoingAudioTransmissionStopEvent()
        {
            if (OutgoingAudioTransmissionStopEvent != null)
            {
                OutgoingAudioTransmissionStopEvent(this, new EventArgs());
            }
        }
        public class ActiveOutgoingSpeakersChangedEventArgs : EventArgs
        {
            protected Guid _activeOutgoingSpeaker = Guid.Empty;

            public ActiveOutgoingSpeakersChangedEventArgs(Guid ActiveOutgoingSpeaker)
                : base()
            {
                _activeOutgoingSpeaker = ActiveOutgoingSpeaker;
            }
            public virtual Guid ActiveOutgoingSpeaker
            {
                get { return _activeOutgoingSpeaker; }
                set { _activeOutgoingSpeaker = value; }
            }
        }
        /// <summary>
        /// Carries the new lock value, which the OutgoingAudioTransmitLock setter passes in right
        /// after storing it.
        /// </summary>
        public class OutgoingAudioTransmitLockEventArgs : EventArgs
        {
            protected bool _locked = false;

            public OutgoingAudioTransmitLockEventArgs(bool locked)
                : base()
            {
                _locked = locked;
            }

            public virtual bool Locked
            {
                get { return _locked; }
                set { _locked = value; }
            }
        }
        public delegate void OutgoingAudioTransmitLockEventHandler(object sender, OutgoingAudioTransmitLockEventArgs e);
        public event OutgoingAudioTransmitLockEventHandler OutgoingAudioTransmitLockEvent;
        protected virtual void FireOutgoingAudioTransmitLockEvent(bool locked)
        {
            if (OutgoingAudioTransmitLockEvent != null)
            {
                OutgoingAudioTransmitLockEvent(this, new OutgoingAudioTransmitLockEventArgs(locked));
            }
        }
        public event EventHandler OutgoingAudioTransmitEnableStateChangedEvent;
        protected virtual void FireOutgoingAudioTransmitEnableStateChangedEvent()
        {
            if (OutgoingAudioTransmitEnableStateChangedEvent != null)
            {
                OutgoingAudioTransmitEnableStateChangedEvent(this, new EventArgs());
            }
        }
        /// <summary>
        /// Raised with empty args, so handlers read the message back from OutgoingAudioErrorText.
        /// </summary>
        public event EventHandler OutgoingAudioErrorTextEvent;
        protected virtual void FireOutgoingAudioErrorTextEvent()
        {
            if (OutgoingAudioErrorTextEvent != null)
            {
                OutgoingAudioErrorTextEvent(this, new EventArgs());
            }
        }



		// **** Local variables
        private VideoOS.Shared.ServerAPI.Microphone _activeMicrophone = null;
        private bool _mute = false;
        /// <summary>
        /// Holds the last value assigned through the OutgoingAudioMeter property. Readings passed
        /// to _audioRecorder_OutgoingAudioMeter bypass it and leave it unchanged.
        /// </summary>
        private int _outgoingAudioMeter = 0;
        private Guid _activeOutgoingSpeaker = Guid.Empty;

        private bool _outgoingAudioTransmitLock = false; // Transmitting in speaking mode or closed mode
        private bool _outgoingAudioTransmitEnableState = false; // Whether the PC microphone can currently transmit to the server
        private string _outgoingAudioErrorText; // Used to notify any user interface control that is displaying error messages.
        private bool _outgoingAudioSupported = false; // If true, the client PC could instantiate an audio capture device object.


		// **** Get/set methods
        public VideoOS.Shared.ServerAPI.Microphone ActiveMicrophone
        {
            get { return _activeMicrophone; }
            // Reassigning the microphone already held raises no ActiveMicrophoneChangedEvent. The
            // comparison uses the Microphone type's equality operator if it defines one, and
            // reference identity otherwise.
            set
            {
                if (_activeMicrophone != value)
                {
                    _activeMicrophone = value;

                    FireActiveMicrophoneChangedEvent();
                }
            }
        }
        public bool Mute
        {
            get { return _mute; }
            set
            {
                if (_mute != value)
                {
                    _mute = value;

                    FireMuteStatusChangedEvent();
                }
            }
        }
        /// <summary>
        /// Has no change event, so listeners must read it. The plugin's Init sets it true once the
        /// recorder initializes.
        /// </summary>
        public bool OutgoingAudioSupported
        {
            get { return _outgoingAudioSupported; }
            set
            {
                if (_outgoingAudioSupported != value)
                {
                    _outgoingAudioSupported = value;
                }
            }
        }
        public int OutgoingAudioMeter
        {
            get { return _outgoingAudioMeter; }
            // Stores and raises only on change: assigning 40 twice raises OutgoingAudioMeterEvent
            // once, with 40.
            set
            {
                if (_outgoingAudioMeter != value)
                {
                    _outgoingAudioMeter = value;
                    FireOutgoingAudioMeterEvent(_outgoingAudioMeter);
                }
            }
        }
        public bool OutgoingAudioTransmitLock
        {
            get { return _outgoingAudioTransmitLock; }
            set
            {
                if (_outgoingAudioTransmitLock != value)
                {
                    _outgoingAudioTransmitLock = value;
                    FireOutgoingAudioTransmitLockEvent(_outgoingAudioTransmitLock);
                }
            }
        }
        public bool OutgoingAudioTransmitEnableState
        {
            get { return _outgoingAudioTransmitEnableState; }
            // Handlers get empty args and read the property back. The plugin both sets this
            // property and listens to it, so a set here can re-enter plugin code before the setter
            // returns.
            set
            {
                if (_outgoingAudioTransmitEnableState != value)
                {
                    _outgoingAudioTransmitEnableState = value;
                    FireOutgoingAudioTransmitEnableStateChangedEvent();
                }
            }
        }
        public string OutgoingAudioErrorText
        {
            get { return _outgoingAudioErrorText; }
            // Has no equality check, so assigning the same text, or "" to clear it, still raises
            // OutgoingAudioErrorTextEvent. Listeners therefore hear every clear and every repeated
            // error.
            set
            {
                _outgoingAudioErrorText = value;
                FireOutgoingAudioErrorTextEvent();
            }
        }


		// **** Public methods
        public void _audioRecorder_OutgoingAudioMeter(int outgoingAudioMeter)
        {
            HandleOutgoingAudioMeterEvent(outgoingAudioMeter);
        }
        private void HandleOutgoingAudioMeterEvent(int outgoingAudioMeter)
        {
            FireOutgoingAudioMeterEvent(outgoingAudioMeter);
        }
        /// <summary>
        /// Only raises the event; nothing here records whether a transmission is running.
        /// </summary>
        public void OutgoingAudioTransmissionStart()
        {
            FireOutgoingAudioTransmissionStartEvent();
        }
        public void OutgoingAudioTransmissionStop()
        {
            FireOutgoingAudioTransmissionStopEvent();
        }
    }
}
