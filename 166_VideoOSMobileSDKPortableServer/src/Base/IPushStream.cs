namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// T must be a PushStreamData with a parameterless constructor, so implementations can create
    /// frames with new T().
    /// </summary>
    public interface IPushStream<T> where T : PushStreamData, new()
    {
        /// <summary>
        /// Send frame to server, if the call is blocking then all 
        /// parameters can be reused when function exits and if the 
        /// call is not blocking then the method will exit when the 
        /// frame is put in the queue to be sent.
        /// </summary>
        /// <param name="frame">The frame to be added to the queue</param>
        void EnqueueFrame(T frame);
    }
}
