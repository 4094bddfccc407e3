namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Blocking defaults to false, so by default the call returns once the frame is queued and its
    /// parameters may still be in use. GetDeviceState holds a delegate, not a result.
    /// </summary>
    public interface IPushStreamSub<T> where T : PushStreamData, new()
    {
        /// <summary>
        /// Send frame to server, if the call is blocking then all 
        /// parameters can be reused when function exits and if the 
        /// call is not blocking then the method will exit when the 
        /// frame is put in the queue to be sent.
        /// </summary>
        /// <param name="frame">Frame</param>
        void SendFrame(T frame, bool blocking = false);

        /// <summary>
        /// DeviceState handling
        /// </summary>
        ParceDeviceState GetDeviceState { get; set; }
    }
}
