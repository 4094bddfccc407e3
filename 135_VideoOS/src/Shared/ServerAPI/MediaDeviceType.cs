namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// The kind of media device that a bookmark search covers; the command services convert it to
    /// the server service's own MediaDeviceType.
    /// </summary>
    public enum MediaDeviceType
    {
        Camera = 0,
        Microphone = 1,
        Speaker = 2
    }
}
