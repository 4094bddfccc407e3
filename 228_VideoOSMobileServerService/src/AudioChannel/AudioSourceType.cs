namespace VideoOS.Mobile.Server.Service.AudioChannel
{
    /// <summary>
    /// The device an outgoing audio channel takes its sound from: a microphone, or a speaker (what is
    /// played on it). Values are this server's own.
    /// </summary>
    internal enum AudioSourceType
    {
        Microphone,
        Speaker
    }
}
