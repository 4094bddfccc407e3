namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// The kind of device a bookmark search asks for. The login servers name the kinds by device
    /// (camera, microphone, speaker, as the server's MediaDeviceType does); the bookmark service names
    /// the same kinds by media (video, audio in, audio out).
    /// </summary>
    public enum IMediaDeviceType
    {
        Camera = 0,
        Microphone = 1,
        Speaker = 2,
        Video = Camera,
        Audio_In = Microphone,
        Audio_Out = Speaker
    }
}
