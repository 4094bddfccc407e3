namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Provides members for passing result of Create operation for restricted media asynchronously.
    /// </summary>
    public interface IRestrictedMediaCreateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// Result of restricted media create operation
        /// </summary>
        IRestrictedMediaResult Result { get; }
    }
}
