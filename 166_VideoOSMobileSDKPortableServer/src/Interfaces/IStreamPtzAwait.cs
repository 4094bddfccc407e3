namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// PTZ control of the camera of one video stream (see IPtzAwait).
    /// </summary>
    public interface IStreamPtzAwait : IPtzAwait
    {
    }
}
