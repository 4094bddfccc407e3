namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Event args class for GetViewGroupDataCompleted event. Contains data returned by the asynchronous call
    /// and allows accessing the data synchronously.
    /// </summary>
    public interface IGetViewGroupDataCompletedEventArgs
    {
        /// <summary>
        /// The data returned by the asynchronous call.
        /// </summary>
        IViewGroup Result { get; }
    }
}
