namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Capabilities of a microphone from the server capabilities request.
    /// </summary>
    public interface IMicrophoneCapabilities : IStreamingDeviceCapabilities
    {
    }
}
