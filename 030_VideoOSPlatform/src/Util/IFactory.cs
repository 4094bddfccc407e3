namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Creates instances of T on demand, so a caller can make a fresh one (a timer, a web socket
    /// client) each time it needs one.
    /// </summary>
    public interface IFactory<T>
    {
        /// <summary>
        /// Each call may build a new instance.
        /// </summary>
        T Create();
    }
}
