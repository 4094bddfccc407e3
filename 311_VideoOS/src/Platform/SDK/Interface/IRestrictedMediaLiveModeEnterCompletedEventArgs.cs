namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Provides members for passing result of ModeEnter operation for restricted live media asynchronously.
    /// </summary>
    public interface IRestrictedMediaLiveModeEnterCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// Result of live restricted media mode enter operation.
        /// </summary>
        IRestrictedMediaLiveResult Result { get; }
    }
}
