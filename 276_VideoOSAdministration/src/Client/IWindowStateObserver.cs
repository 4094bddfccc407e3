namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Provides minimized information to one ore more components that subscribe for window state changes.
    /// </summary>
    public interface IWindowStateObserver
    {
        /// <summary>
        /// Called when window state determines the client is minimized.
        /// </summary>
        /// <param name="isMinimized">True if minimized to some point.</param>
        void StateChanged (bool isMinimized);
    }
}
