/*
 * Streams uploaded audio to a speaker through a direct speaker controller. AddData cuts incoming
 * media bytes into 512-byte chunks under a lock on the queue and carries any short tail over to
 * the next call. SendData is handed to a CycleTaskMember started in the constructor; it dequeues
 * one chunk per call and sends it only while the controller is connected. Start connects to the
 * speaker and begins transmission, and Stop signals the send task and stops transmission; Close
 * and Dispose both run through Stop. Errors reported by the controller are stored in
 * OutgoingAudioError and passed on through OnAudioError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.AudioUpload
{
    class AudioUploadChannel : IAudioUploadChannel
    {
        private bool _disposed;
        private readonly IDirectSpeakerControllerExt _directSpeakerController;
        /// <summary>
        /// Holds full chunks waiting to be sent, and also serves as the lock object that AddData
        /// and SendData share.
        /// </summary>
        readonly Queue<byte[]> _queue = new Queue<byte[]>(20);

        /// <summary>
        /// Only the sampling rate is fixed here; the channel count and bits per sample come from
        /// the stream parameters.
        /// </summary>
        private const int DefaultSamplingRate = 8000;
        internal const int TransmitDataLimitInBytes = 512;

        private Item _speaker;

        public SpeakerError OutgoingAudioError { get; private set; }

        public EventHandler OnAudioError { get; set; }
        public int? ChannelTransmitDataLimit { get; }

        private CycleTaskMember _sendDataTask;
        /// <summary>
        /// Holds the tail of earlier input that was shorter than 512 bytes, until more data
        /// arrives.
        /// </summary>
        private byte[] _remainingBytes;

        public AudioUploadChannel(IDirectSpeakerControllerExt dsController, AudioParams streamParams, Item speaker)
        {
            _directSpeakerController = dsController;
            _directSpeakerController.OutgoingAudioErrorTextEvent += AudioController_OutgoingAudioErrorTextEvent;
            _directSpeakerController.OutgoingAudioTransmitEnableStateChangedEvent += AudioController_OutgoingAudioTransmitEnableStateChangedEvent;
            _directSpeakerController.InitOutgoingWaveFormat((int)streamParams.AudioChannelsNumber, (int)streamParams.AudioBitsPerSample, DefaultSamplingRate);

            _speaker = speaker;
            // The send task runs as soon as the channel exists, but SendData sends nothing until
            // Start has connected the controller.
            _sendDataTask = new CycleTaskMember(SendData, null, null, 25);
            _sendDataTask.StartTask();
        }

        private void SendData()
        {
            // Returning early leaves queued chunks in place, so data added before the connection
            // waits instead of being lost.
            if (_directSpeakerController == null || !_directSpeakerController.Connected)
                return;

            lock (_queue)
            {
                // Only one chunk leaves per call, so throughput depends on how often the task
                // invokes SendData.
                if (_queue.Count > 0)
                    _directSpeakerController.SendWrappedData(_queue.Dequeue());
            }
        }

        private IEnumerable<byte[]> SplitDataInSmallChunks(byte[] data)
        {
            if (_remainingBytes != null)
            {
                // Putting the held-back tail first keeps the bytes in order across calls.
                data = _remainingBytes.Concat(data).ToArray();
                _remainingBytes = null;
            }

            List<byte[]> lst = data.Partition(TransmitDataLimitInBytes).ToList();
            byte[] lastElement = lst[lst.Count - 1];

            // Example: 1200 bytes with no tail give chunks of 512, 512 and 176. The 176 bytes go
            // to _remainingBytes and only the two full chunks are returned. Input that is an exact
            // multiple of 512 leaves no tail.
            if (lastElement.Length != TransmitDataLimitInBytes)
            {
                _remainingBytes = lastElement;
                lst = new List<byte[]>(lst.Take(lst.Count - 1));
            }

            return lst;
        }

        #region IAudioUploader

        public void AddData(MediaData data)
        {
            lock (_queue)
            {
                // The split happens inside the lock because SplitDataInSmallChunks reads and
                // writes _remainingBytes as well as filling the queue.
                SplitDataInSmallChunks(data.Bytes).Foreach(i => _queue.Enqueue(i));
            }
        }
        #endregion

        #region Event handlings

        void AudioController_OutgoingAudioErrorTextEvent(object sender, EventArgs e)
        {
            var dc = (IDirectSpeakerControllerExt)sender;
            // Whitespace-only error text is ignored, so no error is stored and no handlers run.
            if (!string.IsNullOrWhiteSpace(dc.OutgoingAudioErrorText))
            {
                // Each new error replaces the previous one, and its Id is the controller's device
                // object id.
                OutgoingAudioError = new SpeakerError { Id = dc.DeviceId.ObjectId };
                OutgoingAudioError.ErrorCode = dc.OutgoingAudioErrorCode;
                Log.Instance.LogError("AudioUploadChannel.AudioController_OutgoingAudioErrorTextEvent, OutgoingAudioError : {OutgoingAuditErrorText} {OutgoingErrorCode}", dc.OutgoingAudioErrorText, OutgoingAudioError.ErrorCode);
                OnAudioError?.Invoke(this, e);
            }
        }

        private void AudioController_OutgoingAudioTransmitEnableStateChangedEvent(object sender, EventArgs e)
        {
            var DirectSpeakerController = (DirectSpeakerController)sender;
        }
        #endregion

        public void Close()
        {
            // Exceptions from stopping or closing the controller are logged and not rethrown.
            try
            {
                Stop();
                _directSpeakerController?.Close(0);
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "Close");
            }
        }

        #region IDisposable

        ~AudioUploadChannel()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag ensures that repeated Dispose calls close the controller only once.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Properly dispose here
                    Close();
                }
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Start()
        {
            // SendData checks Connected, so nothing queued is sent until this connect succeeds.
            _directSpeakerController.Connect(_speaker.FQID, 1000);
            _directSpeakerController.TransmitStart();
        }

        public void Stop()
        {
            _sendDataTask?.SignalTaskToStop();
            // Clearing the reference makes a second Stop skip the signal. Start does not create a
            // new send task, so after Stop no queued data is sent.
            _sendDataTask = null;
            _directSpeakerController.TransmitStop();
        }
        #endregion
    }
}
