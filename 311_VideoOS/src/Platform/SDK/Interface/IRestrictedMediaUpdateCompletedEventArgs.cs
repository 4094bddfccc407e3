namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Provides members for passing result of Update operation for restricted media asynchronously.
    /// </summary>
    public interface IRestrictedMediaUpdateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// Result of restricted media update operation
        /// </summary>
        IRestrictedMediaResult Result { get; }
    }
}
