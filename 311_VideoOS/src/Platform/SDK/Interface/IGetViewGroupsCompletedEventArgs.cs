namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Event args class for GetViewGroupsCompleted event. Contains data returned by the asynchronous call
    /// and allows accessing the data synchronously.
    /// </summary>
    public interface IGetViewGroupsCompletedEventArgs
    {
        /// <summary>
        /// The data returned by the asynchronous call.
        /// </summary>
        IViewGroupInfo[] Result { get; }
    }
}
