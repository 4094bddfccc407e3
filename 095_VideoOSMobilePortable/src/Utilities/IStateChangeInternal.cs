namespace VideoOS.Mobile.Portable.Utilities {
    /// <summary>
    /// <para>Utilizes <see cref="IStateChange{T}"/> and make it internal.</para>
    /// </summary>
    /// <typeparam name="T">Type of State.</typeparam>
    public interface IStateChangeInternal<T> {
        /// <summary>
        /// Changes the state. It is the internal counterpart of the public IStateChange.
        /// </summary>
        void ChangeState(T state);
        T State { get; }
    }
}
