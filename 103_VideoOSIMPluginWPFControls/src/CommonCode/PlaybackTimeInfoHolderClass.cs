using System;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode
{
    /// <summary>
    /// DRARIVEL Playback time synchronization / selection helper class
    /// </summary>
    public class PlaybackTimeInfoHolderClass
    {
        /// <summary>
        /// Current Playback time value
        /// </summary>
        public DateTime? PlaybackCurrentTime { get; set; } = null;

        /// <summary>
        /// Full relevant Playback Information holder
        /// </summary>
        public DtoIncidentSequence PlaybackInformationHolder { get; set; } = null;

        /// <summary>
        /// Process of Playback synchronization 
        /// </summary>
        public EPlaybackTimeSelectProcess PlaybackActualProcessType { get; set; } = EPlaybackTimeSelectProcess.None;

        /// <summary>
        /// Useful information for show sequence 
        /// </summary>
        public int CameraViewOptions_MyFormActions_IntValue { get; set; } = -1;

        /// <summary>
        /// Cancel operation Playback process with clear temporary values
        /// </summary>
        public void CancelOperationProcess()
        {
            // Process
            PlaybackActualProcessType = EPlaybackTimeSelectProcess.None;

            // PlaybackInformationHolder
            if (PlaybackInformationHolder == null)
            {
                // The holder is never left null after a cancel, so later code can set its fields
                // directly.
                PlaybackInformationHolder = new DtoIncidentSequence();
            }
            // Clears only the camera and time range; other fields of the holder survive a cancel.
            PlaybackInformationHolder.Tmp_CameraGuid = Guid.Empty;
            PlaybackInformationHolder.StartTime = null;
            PlaybackInformationHolder.EndTime = null;

            // CameraViewOptions_MyFormActions_Int
            CameraViewOptions_MyFormActions_IntValue = -1;
        }
    }
}
