namespace VideoOS.IM.Plugin.WPFControls.CommonCode
{
    /// <summary>
    /// Values start at 10, so default(EPlaybackTimeSelectProcess), which is 0, is not a defined
    /// member.
    /// </summary>
    public enum EPlaybackTimeSelectProcess
    {
        /// <summary>
        /// No time select process active
        /// </summary>
        None = 10,

        /// <summary>
        /// New evidence camera video process started. Waiting first
        /// </summary>
        NewEvidenceCameraVideoProcessStarted = 20,

        /// <summary>
        /// Camera start time picking process
        /// </summary>
        CameraStartTimePickingProcess = 30,

        /// <summary>
        /// Camera end time picking process
        /// </summary>
        CameraEndTimePickingProcess = 40,
    }
}
