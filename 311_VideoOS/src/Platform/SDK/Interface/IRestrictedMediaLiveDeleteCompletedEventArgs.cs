namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Provides members for passing result of Delete operation for restricted live media asynchronously.
    /// </summary>
    public interface IRestrictedMediaLiveDeleteCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// Result of live restricted media delete operation.
        /// </summary>
        IRestrictedMediaLiveResult Result { get; }
    }
}
