namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Provides members for passing result of Delete operation for restricted media asynchronously.
    /// </summary>
    public interface IRestrictedMediaDeleteCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// Result of restricted media delete operation.
        /// </summary>
        IRestrictedMediaResult Result { get; }
    }
}
