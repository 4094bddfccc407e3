namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    /// <summary>
    /// Where the bytes of a SoundResult were loaded from.
    /// </summary>
    public enum SoundSource
    {
        SoundCache,
        Disk,
        Server
    }
}
