namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// What a merged media export holds: video and audio, or video only (NotSelected: no merged format chosen, which the
    /// merged exporter checks before its microphone, speaker and permission lookups).
    /// </summary>
    public enum MergedMediaFormat
    {
        VideoAudio,
        VideoOnly,
        NotSelected
    }
}
