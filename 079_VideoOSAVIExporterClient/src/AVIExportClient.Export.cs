// The export calls of the AVI export client whose native entry points are not in this wrapper: the
// encoder behind them (Windows' AVI codecs and the media toolkit's export engine) cannot be had, so
// this is a plain stand-in that offers no codec, opens no stream and starts no export, and says so
// through the client's own error values.
using System;
using System.Drawing;

namespace VideoOS.AVIExporterClient
{
    public partial class AVIExportClient
    {
        private const string NoEncoderDescription = "The AVI encoder is not available on this machine";

        private ErrorCode _exportError = ErrorCode.NO_ERROR_OCCURRED;

        public bool RemovableMasksLifted { get; set; }

        /// <summary>
        /// The codecs that can encode frames of the given size: none without the encoder.
        /// </summary>
        public AVICodec[] GetPossibleVideoCodecs(uint width, uint height)
        {
            return new AVICodec[0];
        }

        public bool SetMediaType(string mediaType)
        {
            _exportError = ErrorCode.ERROR_INITIALIZING_EXPORT;
            return false;
        }

        public bool OpenVideoStream(uint frameRate, uint width, uint height, CameraConfiguration configuration)
        {
            _exportError = ErrorCode.ERROR_OPENING_IMAGE_STREAM;
            return false;
        }

        public bool OpenVideoStreams(uint frameRate, uint width, uint height, VideoExportConfiguration[] configurations)
        {
            _exportError = ErrorCode.ERROR_OPENING_IMAGE_STREAM;
            return false;
        }

        public bool OpenAudioStream(int channels, int sampleRate, int sampleDepth, AudioDeviceConfiguration[] devices, double[] volumes)
        {
            _exportError = ErrorCode.ERROR_OPENING_AUDIO_STREAM;
            return false;
        }

        public void CloseVideoStream()
        {
        }

        public void UpdateVideoConnectionParameters(CameraConfiguration configuration)
        {
        }

        public void UpdateVideoConnectionParameters(CameraConfiguration[] configurations)
        {
        }

        public void UpdateAudioConnectionParameters(AudioDeviceConfiguration[] devices)
        {
        }

        public void SetAutoSplitExportFile(bool autoSplit)
        {
        }

        public void SetMaxAVIFileSize(int maxSize)
        {
        }

        public bool SetOverlayImage(Bitmap overlay, VerticalOverlayPosition vertical, HorizontalOverlayPosition horizontal, double scaleFactor, bool ignoreAspect)
        {
            return false;
        }

        public bool StartExport(AVICodec codec, DateTime start, DateTime end, string fileName)
        {
            _exportError = ErrorCode.ERROR_STARTING_AVI_ENCODER;
            return false;
        }

        /// <summary>
        /// Starts estimating the size of an export of the interval with the codec: without the encoder none starts.
        /// </summary>
        public bool StartEstimation(AVICodec codec, DateTime start, DateTime end)
        {
            _exportError = ErrorCode.ERROR_STARTING_AVI_ENCODER;
            return false;
        }

        /// <summary>
        /// The size in bytes that the finished estimation gave: nothing is estimated without the encoder.
        /// </summary>
        public ulong GetEstimatedSize()
        {
            return 0;
        }

        /// <summary>
        /// Thrown when the codecs cannot be listed at all.
        /// </summary>
        public class FatalCodecEnumerationException : Exception
        {
            public FatalCodecEnumerationException(string message) : base(message)
            {
            }
        }

        // The export's time zone, privacy masks, panoramic lens position and slides: kept for an encoder that
        // this stand-in does not have, so no export starts with them.
        public void SetTimeZone(string timeZoneId)
        {
        }

        public void SetExportPrivacyMask(string privacyMaskXml)
        {
        }

        public void SetAbsolutePosition(string panoramicLensPosition)
        {
        }

        public void AppendPreImage(Bitmap image, TimeSpan duration)
        {
        }

        public void AppendPostImage(Bitmap image, TimeSpan duration)
        {
        }

        /// <summary>
        /// Without the encoder no export gets as far as a detailed reason: the error code and its description tell.
        /// </summary>
        public DetailedError GetLastDetailedError()
        {
            return DetailedError.None;
        }

        public string GetLastErrorDescription()
        {
            return _exportError == ErrorCode.NO_ERROR_OCCURRED ? string.Empty : NoEncoderDescription;
        }
    }
}
