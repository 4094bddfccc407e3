namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// PTZ control of the camera of one video stream (see IPtzAsync).
    /// </summary>
    public interface IStreamPtzAsync : IPtzAsync
    {
    }
}
