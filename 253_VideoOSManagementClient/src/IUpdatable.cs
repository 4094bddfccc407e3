namespace VideoOS.Management.Client
{
    /// <summary>
    /// Interface implemented by objects that can be updated
    /// </summary>
    public interface IUpdatable
    {
        /// <summary>
        /// Gets a value indicating whether this instance is dirty. This means that some property found its way to the clients copy of the data contract
        /// </summary>
        /// <value>true if this instance is dirty; false otherwise.</value>
        bool IsDirty { get; }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        void Update();
    }
}
