namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// A performance level's limit on image size or codec (LevelLimitations.VideoTypeLimit).
    /// </summary>
    public enum VideoType
    {
        None,
        HD1080,
        HD720,
        WSVGA,
        WVGA,
        CIF,
        MJPEG,
        MPEG4,
        H263,
        H265
    }
}
