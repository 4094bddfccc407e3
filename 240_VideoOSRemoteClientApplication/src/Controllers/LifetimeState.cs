namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Enum values to describe the state of an instance that has lifecycle control
    /// </summary>
    public enum LifetimeState
    {
        /// <summary>
        /// Default state for new instances. 
        /// </summary>
        Constructed = 0,

        /// <summary>
        /// Intermediate state.
        /// Typically Initialize has been called and has done some initial work.
        /// </summary>
        Initialized = 10,

        /// <summary>
        /// Intermediate state.
        /// Instance has close.
        /// </summary>
        Closed = 20,

        /// <summary>
        /// Final state.
        /// Resources have been released.
        /// </summary>
        Disposed = 100
    }
}
