namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Provides members for passing result of QueryAll operation asynchronously.
    /// </summary>
    public interface IRestrictedMediaQueryAllCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// Result of restricted media query all operation
        /// </summary>
        IRestrictedMedia[] Results { get; }
    }
}
