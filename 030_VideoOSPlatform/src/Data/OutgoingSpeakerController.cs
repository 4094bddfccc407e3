using System;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Platform.Data.Speaker;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Class encapsulates handling outgoing audio (speaker / microphone).
    /// Outgoing audio is read from the local microphone of the PC.
    /// For situations when this is not desirable use DirectSpeakerController.
    /// </summary>
    public class OutgoingSpeakerController : DirectSpeakerController
    {
        private bool _outgoingAudioTransmitLock;
        private int _outgoingAudioMeter;
        private bool _outgoingAudioSupported;
        private IAudioRecorder _audioRecorder;

        /// <summary>
        /// Indicates whether or not Outgoing Audio is supported. 
        /// If Outgoing Audio is not supported all calls to it are ignored. (stay Off)
        /// Set to true when the audio recorder is initialized successfully.
        /// </summary>
        public bool OutgoingAudioSupported
        {
            get
            {
                return _outgoingAudioSupported;
            }
            set
            {
                // Only the field changes; no event is raised for this property.
                if (_outgoingAudioSupported != value)
                {
                    _outgoingAudioSupported = value;
                    // currently no event or other handling is required when this happens.
                }
            }
        }

        /// <summary>
        /// Gets or sets the UI Dispatcher which the Outgoing event fire on.
        /// </summary>
        public System.Windows.Threading.Dispatcher UIDispatcher { get; set; }

        /// <summary>
        /// Obsolete: Indicates the UI Control which events fire on.
        /// Only usage is for backward compatibility when only using WIndows Forms.
        /// </summary>
        [Obsolete("This property is no longer supported please use UIDispatcher instead.")]
        public Control UIHandle;

        /// <summary>
        /// If set to true it will disable the outgoing audio recording / speacking.
        /// Default is False, outgoing audio is enabled.
        /// </summary>
        public bool OutgoingAudioTransmitLock
        {
            get
            {
                return _outgoingAudioTransmitLock;
            }
            set
            {
                if (_outgoingAudioTransmitLock != value)
                {
                    _outgoingAudioTransmitLock = value;
                    // Fires only when the value actually changes. Setting the same value again is
                    // silent.
                    FireOutgoingAudioTransmitLockEvent(_outgoingAudioTransmitLock);
                }
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OutgoingSpeakerController()
        {
        }

        /// <summary>
        /// Initialize the controller.
        /// Events sent by the controller will be sent on the UIDispatcher or UIHandle when one of them is set.
        /// Call this before connect and speak.
        /// </summary>
        /// <param name="audiorecorder">The audio recorder.</param>
        public void Init(IAudioRecorder audiorecorder)
        {
            // Swapping the recorder while busy would pull the audio source out from under an
            // active connection or transmission.
            if (Busy)
            {
                throw new InvalidOperationException("The controller is busy. Disconnect and/or try again later");
            }

            // The previous recorder is freed before the new one replaces it, so calling Init twice
            // does not leave two recorders open.
            if (_audioRecorder != null)
            {
                _audioRecorder.Free();
            }
            _audioRecorder = audiorecorder;

            // If Initialize fails, no data handler is subscribed, so nothing is captured or sent.
            // OutgoingAudioSupported keeps whatever value it had before.
            if (_audioRecorder.Initialize())
            {
                _audioRecorder.AudioDataReadyEvent += AudioRecorder_AudioDataReadyEvent;
                OutgoingAudioSupported = true;
            }
        }

        /// <summary>
        /// Free resources, this will close all connections, this should be called when done with the controller.
        /// After this object is useless and a new one should be created next time. 
        /// </summary>
        public override void Close(int timeoutMSec = 100)
        {
            // Capture stops before the base close tears down connections, so the microphone does
            // not keep producing buffers with nowhere to send them.
            StopCapturing();
            base.Close(timeoutMSec);
            if (_audioRecorder != null)
            {
                _audioRecorder.AudioDataReadyEvent -= AudioRecorder_AudioDataReadyEvent;
                _audioRecorder.Free();
                _audioRecorder = null;
            }
        }

        /// <summary>
        /// Not supported by this controller, audio data is taken from the audio recorder.
        /// </summary>
        /// <param name="audioData">The audio data.</param>
        /// <exception cref="System.NotSupportedException"></exception>
        public override void SendData(byte[] audioData)
        {
            throw new NotSupportedException("Data is sent using audio recorder. To send data directly, use DirectSpeakerController");
        }

        /// <summary>
        /// Runs on the recorder's thread. Each buffer is queued to the WPF dispatcher if set, else
        /// to the Windows Forms control, else handled inline on the recorder's thread. If queuing
        /// throws, that buffer is dropped and nothing is reported.
        /// </summary>
        private void AudioRecorder_AudioDataReadyEvent(object sender, IAudioRecorder.AudioDataEventArgs e)
        {
            try
            {
                if (UIDispatcher != null)
                {
                    UIDispatcher.BeginInvoke(new HandleAudioDataReadyEventDelegate(HandleAudioDataReady), e.AudioData);
                }
                else if (UIHandle != null)
                {
                    UIHandle.BeginInvoke(new HandleAudioDataReadyEventDelegate(HandleAudioDataReady), e.AudioData);
                }
                else
                {
                    HandleAudioDataReady(e.AudioData);
                }
            }
            catch (Exception)
            {
                // Try no more ;-( No valid Handle to invoke to.
            }
        }

        #region OutgoingAudioTransmitLockEvent Handling

        /// <summary>
        /// The delegate that needs to be implemented to receive OutgoingAudioTransmitLockEvents. 
        /// </summary>
        new public delegate void OutgoingAudioTransmitLockEventHandler(object sender, DirectSpeakerController.OutgoingAudioTransmitLockEventArgs e);

        /// <summary>
        /// Add your event handler as a subscriber to this event. It is fired when the value of OutgoingAudioTransmitLock changes. 
        /// </summary>
        new public event OutgoingAudioTransmitLockEventHandler OutgoingAudioTransmitLockEvent;

        /// <summary>
        /// Fires the <see cref="OutgoingAudioTransmitLockEvent"/>> event.
        /// </summary>
        /// <param name="locked"><c>true</c> if locked; otherwise, <c>false</c>.</param>
        protected virtual void FireOutgoingAudioTransmitLockEvent(bool locked)
        {
            if (OutgoingAudioTransmitLockEvent != null)
            {
                // Fires synchronously on the thread that set the property. It is not marshalled
                // through UIDispatcher or UIHandle.
                OutgoingAudioTransmitLockEvent(this, new OutgoingAudioTransmitLockEventArgs(locked));
            }
        }
        #endregion

        #region OutgoingAudioMeterEvent Handling

        /// <summary>
        /// Event argument containing information about the value of the outgoing audio meter from 0 to 127.
        /// The event is fired every time an outgoing audio meter value is reported.
        /// </summary>
        public class OutgoingAudioMeterEventArgs : EventArgs
        {
            /// <summary>
            /// For constructing.
            /// </summary>
            /// <param name="outgoingAudioMeter"></param>
            public OutgoingAudioMeterEventArgs(int outgoingAudioMeter)
            {
                // Stored as given, with no clamping to the documented 0-127 range.
                _outgoingAudioMeter = outgoingAudioMeter;
            }

            /// <summary>
            /// To get/set the value.
            /// </summary>
            public virtual int OutgoingAudioMeter
            {
                get
                {
                    return _outgoingAudioMeter;
                }
                set
                {
                    _outgoingAudioMeter = value;
                }
            }

            /// <summary>
            /// The backing field for OutgoingAudioMeter
            /// </summary>
            protected int _outgoingAudioMeter;
        }

        /// <summary>
        /// The delegate that needs to be implemented to receive OutgoingAudioMeterEvents. 
        /// </summary>
        public delegate void OutgoingAudioMeterEventHandler(object sender, OutgoingAudioMeterEventArgs e);

        /// <summary>
        /// Add your event handler as a subscriber to this event. It is fired when an outgoing audio meter value is reported. 
        /// </summary>
        public event OutgoingAudioMeterEventHandler OutgoingAudioMeterEvent;

        /// <summary>
        /// Gets or sets a value indicating the level of the outgoing audio signal on the range 0-127 where 0 means
        /// very soft and 127 means very loud.
        /// </summary>
        public int OutgoingAudioMeter
        {
            get
            {
                return _outgoingAudioMeter;
            }
            set
            {
                // Unlike the per-buffer path, this setter fires only when the level changes.
                if (_outgoingAudioMeter != value)
                {
                    _outgoingAudioMeter = value;
                    FireOutgoingAudioMeterEvent(_outgoingAudioMeter);
                }
            }
        }

        private void HandleAudioDataReady(byte[] audioData)
        {
            // A null buffer is neither sent nor metered.
            if (audioData != null)
            {
                SendDataToImageServers(audioData, true);
                // The meter is computed after the buffer has been sent. The event fires for every
                // buffer, even when the level repeats, and this path does not update the
                // OutgoingAudioMeter property.
                int outGoingAudioMeter = _audioRecorder.CalcMeterValue(audioData, audioData.Length);
                FireOutgoingAudioMeterEvent(outGoingAudioMeter);
            }
        }

        /// <summary>
        /// Fires the <see cref="OutgoingAudioMeterEvent"/> event.
        /// </summary>
        /// <param name="outgoingAudioMeter">The outgoing audio meter.</param>
        protected virtual void FireOutgoingAudioMeterEvent(int outgoingAudioMeter)
        {
            if (OutgoingAudioMeterEvent != null)
            {
                OutgoingAudioMeterEvent(this, new OutgoingAudioMeterEventArgs(outgoingAudioMeter));
            }
        }
        #endregion

        /// <summary>
        /// BeginInvoke on both the dispatcher and the control needs a concrete delegate type. A
        /// method group alone will not do.
        /// </summary>
        private delegate void HandleAudioDataReadyEventDelegate(byte[] audioData);

        /// <summary>
        /// Handle the ISClient ClientStateEvents
        /// This must be sealed (or non-virtual) and handled here as the user should not be allowed to 
        /// monitor those events. They will be taken from here instead.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="VideoOS.Platform.Data.Speaker.ImageServerClient.ClientStateEventArgs"/> instance containing the event data.</param>
        internal sealed override void ISClient_ClientStateEvent(object sender, ImageServerClient.ClientStateEventArgs e)
        {
            try
            {
                if (UIDispatcher != null)
                {
                    // The state is passed as separate values because the handler delegate takes
                    // four arguments, not the event args object.
                    UIDispatcher.BeginInvoke(new HandleClientStateEventDelegate(HandleClientState),
                        e.ClientState, e.ErrorMessage, e.FailedDevices, e.ErrorCode);
                }
                else if (UIHandle != null)
                {
                    UIHandle.BeginInvoke(new HandleClientStateEventDelegate(HandleClientState),
                        e.ClientState, e.ErrorMessage, e.FailedDevices, e.ErrorCode);
                }
                else
                {
                    // With no dispatcher or control set, the state is handled inline on the
                    // client's event thread.
                    HandleClientState(e.ClientState, e.ErrorMessage, e.FailedDevices, e.ErrorCode);
                }
            }
            catch (Exception)
            {
                // Try no more ;-( No valid Handle to invoke to.
            }
        }

        /// <summary>
        /// Sets the outgoing speaker handling transmitting data to the IS servers but not recording (capturing) audio data.
        /// </summary>
        protected sealed override void SetOutgoingSpeaker()
        {
            base.SetOutgoingSpeaker();
            // A device setting overrides a local lock. Clearing it goes through the property, so
            // subscribers get the change event.
            if (OutgoingAudioTransmitLock)
            {
                // OutgoingAudioTransmitLock is is trumped by the Device setting
                OutgoingAudioTransmitLock = false;
            }
        }


        /// <summary>
        /// Connect clients to all containing ISClients,
        /// </summary>
        /// <param name="timeoutMsec"></param>
        /// <returns></returns>
        protected sealed override bool ConnectClients(int timeoutMsec = 10000)
        {
            // The client is built with the recorder's channel count, bit depth and sample rate, so
            // servers interpret the raw buffers correctly. Init must have run first, or
            // _audioRecorder is null here.
            var client = new ImageServerClient(_audioRecorder.OutgoingWaveFormatChannels,
                _audioRecorder.OutgoingWaveFormatBitsPerSample,
                _audioRecorder.OutgoingAudioWaveFormatSamplesPerSecond);
            return ConnectClient(client, timeoutMsec);
        }

        /// <summary>
        /// Disconnect from all clients of ISClients.
        /// Audio recording is stopped in this method if it is necessary.
        /// </summary>
        protected override bool DisconnectClients(int timeoutMsec = 10000)
        {
            // Capture is stopped only when clients exist. With no clients, the recorder is left as
            // it is.
            if (HasAnyISClients)
            {
                StopCapturing();
            }

            return base.DisconnectClients(timeoutMsec);
        }

        /// <summary>
        /// Transmits audio to the ISClients, This submethod also handles starting the microphone of the local PC.
        /// </summary>
        protected sealed override bool StartTransmission(out bool starting)
        {
            // The base transmission starts first. Capture starts only when clients exist. A
            // capture failure makes the result false but leaves the base transmission started.
            bool success = base.StartTransmission(out starting);

            if (HasAnyISClients)
            {
                if (!StartCapturing())
                {
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Capturing is the same as start recording.
        /// Start the capture of outgoing audio.
        /// </summary>
        /// <returns></returns>
        protected bool StartCapturing()
        {
            bool success = true;
            try
            {
                // Skips StartRecording when the recorder is already recording, so a repeated start
                // does not restart the microphone.
                if (_audioRecorder != null && !_audioRecorder.IsRecording())
                {
                    _audioRecorder.StartRecording();
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(false, "OutgoingAudioPlugin", "Start Capturing error: " + e.Message);
                ShowErrorUsingLocalPCMicrophoneMessage("During recording start");
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Override stopping audio so that the microphone is closed when outgoing audio stops being transmitted.
        /// Internal call that stops the microphone before stopping the transmission.
        /// </summary>
        /// <param name="stopping"></param>
        /// <returns></returns>
        protected sealed override bool StopTransmission(out bool stopping)
        {
            // Stop first so to handle the microphone before it sends out lost event if an error on the network side happens. 
            bool success = StopCapturing();
            // Uses &= rather than &&, so the base stop always runs even when stopping the recorder
            // failed.
            success &= base.StopTransmission(out stopping);
            return success;
        }

        /// <summary>
        /// Stop the capture of outgoing audio.
        /// 
        /// </summary>
        /// <returns></returns>
        protected bool StopCapturing()
        {
            // Stop the recorder before the base so that microphone gets closed right away.
            bool success = true;
            try
            {
                if (_audioRecorder != null)
                {
                    _audioRecorder.StopRecording();
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(false, "OutgoingAudioPlugin", "Stop Capturing error: " + e.Message);
                ShowErrorUsingLocalPCMicrophoneMessage("During recording stop");
                success = false;
            }
            finally
            {
                // Runs in finally, so meter subscribers see silence even when StopRecording threw
                // or no recorder is set. It fires on the calling thread, not through the
                // dispatcher.
                FireOutgoingAudioMeterEvent(0);
            }
            return success;
        }
    }
}
