namespace VideoOS.Mobile.Portable.Utilities
{
    /// <summary>
    /// <para>Generic interface for a StateObject</para>
    /// </summary>
    /// <typeparam name="T">Type of a state.</typeparam>
    public interface IStateChange<T> {
        /// <summary>
        /// Raised when the state changes. GetState returns the current state in the same args type.
        /// </summary>
        event StateEventHandler<T> OnStateChange;
        StateEventArgs<T> GetState();
    }
}
