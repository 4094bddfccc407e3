namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Provides members for passing result of ModeExit operation for restricted live media asynchronously.
    /// </summary>
    public interface IRestrictedMediaLiveModeExitCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// Result of live restricted media mode exit operation.
        /// </summary>
        IRestrictedMediaResult Result { get; }
    }
}
