namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// What a merged media export holds: video and audio, or video only.
    /// </summary>
    public enum MergedMediaFormat
    {
        VideoAudio,
        VideoOnly
    }
}
