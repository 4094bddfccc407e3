namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Provides members for passing result of Update operation for restricted live media asynchronously.
    /// </summary>
    public interface IRestrictedMediaLiveUpdateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// Result of restricted media update operation
        /// </summary>
        IRestrictedMediaLiveResult Result { get; }
    }
}
