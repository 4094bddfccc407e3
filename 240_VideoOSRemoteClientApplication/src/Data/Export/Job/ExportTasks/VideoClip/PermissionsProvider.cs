/*
 * Decides whether a device's media may be exported in a chosen format, based on the camera,
 * microphone and speaker access rights and on whether the interval holds data. It records a
 * SecurityDenied error in the export results whenever the answer for a format is no.
 */
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MergedVideo;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    internal class PermissionsProvider
    {
        /// <summary>
        /// The devices are the ones passed at construction; later changes to the caller's own
        /// device fields do not reach this instance.
        /// </summary>
        private readonly ExportResultCollection _exportResults;
        private readonly ExportDeviceInformation _deviceInformation;
        private readonly Camera _camera;
        private readonly Microphone _microphone;
        private readonly Speaker _speaker;

        public PermissionsProvider(
            ExportResultCollection exportResults,
            ExportDeviceInformation deviceInformation,
            Camera camera,
            Microphone microphone,
            Speaker speaker)
        {
            _exportResults = exportResults;
            _deviceInformation = deviceInformation;
            _camera = camera;
            _microphone = microphone;
            _speaker = speaker;
        }

        public bool CanExport(VideoClipFormatData.Format format)
        {
            bool result = false;
            // Any format other than the three listed leaves result false.
            switch (format)
            {
                case VideoClipFormatData.Format.AudioOnly:
                    result = CanExportAudio;
                    break;
                case VideoClipFormatData.Format.VideoAudio:
                case VideoClipFormatData.Format.VideoOnly:
                    result = CanExportVideo;
                    break;
            }

            // A false result records SecurityDenied even when the cause is that the camera has no
            // data in the range.
            if (!result)
            {
                _exportResults.Add(_deviceInformation, Strings.SecurityDenied, MessageLevel.Error);
            }

            return result;
        }

        public bool CanExport(MergedMediaFormat format)
        {
            bool result = false;
            // Only the video formats of a merged export are handled; any other value is refused.
            switch (format)
            {
                case MergedMediaFormat.VideoAudio:
                case MergedMediaFormat.VideoOnly:
                    result = CanExportVideo;
                    break;
            }

            if (!result)
            {
                _exportResults.Add(_deviceInformation, Strings.SecurityDenied, MessageLevel.Error);
            }

            return result;
        }

        /// <summary>
        /// Audio is allowed if either the microphone or the speaker passes its own check.
        /// </summary>
        public bool CanExportAudio => CanExportMicrophone(_microphone) || CanExportSpeaker(_speaker);

        public bool CanExportMicrophone(Microphone microphone)
        {
            return microphone != null && microphone.MicrophoneAccess.ExportDatabase;
        }


        public bool CanExportSpeaker(Speaker speaker)
        {
            // A speaker also needs two-way audio support, which is read from the static
            // Application.ControllerManager rather than from a controller passed in.
            return speaker != null && speaker.SpeakerAccess.ExportDatabase && Application.ControllerManager.AudioController.TwoWayAudioSupported;
        }

        /// <summary>
        /// Video needs both recordings in the range and the camera's ExportAvi right.
        /// </summary>
        public bool CanExportVideo => _deviceInformation.ContainsData && _camera.CameraAccess.ExportAvi;
    }
}
