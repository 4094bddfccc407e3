namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Provides members for passing result of QueryAll live media operation asynchronously.
    /// </summary>
    public interface IRestrictedMediaLiveQueryAllCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// Result of restricted media query all operation
        /// </summary>
        IRestrictedMediaLive[] Results { get; }
    }
}
