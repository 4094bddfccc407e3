namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Interface to spawned connections/handles to indicate the connection state.
    /// </summary>
    public interface IConnectionStatus
    {
        /// <summary>
        /// Gets the connection state.
        /// </summary>
        bool Connected { get; }
    }
}
