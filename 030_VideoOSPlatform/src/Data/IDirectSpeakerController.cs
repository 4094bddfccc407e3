using System;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Provides functionality for control of Speaker.
    /// </summary>
    public interface IDirectSpeakerController
    {
        /// <summary>
        /// Enable/disable the close callback retry feature to make connection more stable in "unstable connection environment".
        /// </summary>
        bool DoRetryConnect { set; get; }

        /// <summary>
        /// The login settings used for authentication. Must be set to valid login settings before a call is made to Connect. 
        /// </summary>
        LoginSettings LoginSettings { set; }

        /// <summary>
        /// True if connected, must be connected to write
        /// false if not connected
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// if we are busy then the speaker channel might have to wait before
        /// transmitting data to client
        /// </summary>
        bool Busy { get; }

        /// <summary>
        /// Gets or sets Mute status given by management server for device
        /// </summary>
        bool Mute { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether outgoing audio transmit is enabled for device
        /// </summary>
        bool OutgoingAudioTransmitEnableState { get; set; }

        /// <summary>
        /// When OutgoingAudioErrorText is changed, this property will hold the new value.
        /// </summary>
        string OutgoingAudioErrorText { get; set; }

        /// <summary>
        /// Closes connection to server.
        /// </summary>
        void Close(int timeoutMSec = 100);

        /// <summary>
        /// Releases all resources used by this DirectSpeakerController instance
        /// </summary>
        void Dispose();

        /// <summary>
        /// Connects to server.
        /// Should only be called once.
        /// </summary>
        /// <param name="speakerFQID">fqid id for device</param>
        /// <param name="timeoutMSec">timeout</param>
        bool Connect(FQID speakerFQID, int timeoutMSec = 10000);

        /// <summary>
        /// Start sending data
        /// </summary>
        void TransmitStart();

        /// <summary>
        /// Stop sending data
        /// </summary>
        void TransmitStop();

        /// <summary>
        /// Sends raw audio in the format set by InitOutgoingWaveFormat, so that call should come
        /// first. The connection should be connected, per Connected, and transmission started with
        /// TransmitStart. When Busy is true the data may wait before it is passed on.
        /// </summary>
        void SendData(byte[] audioData);

        /// <summary>
        /// Init the transmit wave format
        /// </summary>
        void InitOutgoingWaveFormat(int channelsCount, int bitsPerSample, int samplesPerSecond);

        /// <summary>
        /// Alternative to SendData for audio that already carries its own wrapping, so
        /// InitOutgoingWaveFormat is not used to describe it. As with SendData, connect and call
        /// TransmitStart first.
        /// </summary>
        void SendWrappedData(byte[] audioData);

        /// <summary>
        /// Occurs when mute status changes on server
        /// </summary>
        event EventHandler MuteStatusChangedEvent;

        /// <summary>
        /// Occurs when outgoing audio transmit enabled status changes on server
        /// </summary>
        event EventHandler OutgoingAudioTransmitEnableStateChangedEvent;

        /// <summary>
        /// Event invoked when OutgoingAudioErrorText is changed.
        /// </summary>
        event EventHandler OutgoingAudioErrorTextEvent;
    }

    /// <summary>
    /// Provides extended functionality for control of Speaker.
    /// </summary>
    public interface IDirectSpeakerControllerExt : IDirectSpeakerController
    {
        /// <summary>
        /// When OutgoingAudioErrorCode is changed, this property will hold the new value.
        /// </summary>
        int OutgoingAudioErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the DeviceId, i.e. speaker ID.
        /// </summary>
        FQID DeviceId { set; get; }
    }
}
