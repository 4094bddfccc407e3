namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// PTZ control of the camera of one video stream (see IPtzSync).
    /// </summary>
    public interface IStreamPtzSync : IPtzSync
    {
    }
}
