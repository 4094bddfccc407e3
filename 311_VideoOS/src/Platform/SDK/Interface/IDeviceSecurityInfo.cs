namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// The rights of the user on a device, common to the camera, microphone and speaker security infos.
    /// </summary>
    public interface IDeviceSecurityInfo
    {
        bool BookmarkAdd { get; set; }
        bool BookmarkDelete { get; set; }
        bool BookmarkEdit { get; set; }
        bool BookmarkView { get; set; }
        bool Browse { get; set; }
        bool ExportDatabase { get; set; }
        bool GetSequences { get; set; }
        bool Live { get; set; }
        bool RetentionCreate { get; set; }
        bool RetentionRemove { get; set; }
        bool RetentionView { get; set; }
        bool RetrieveEdgeRecordings { get; set; }
        bool StartRecording { get; set; }
    }
}
