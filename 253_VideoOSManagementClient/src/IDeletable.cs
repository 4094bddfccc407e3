namespace VideoOS.Management.Client
{
    /// <summary>
    /// Interface used by objects that can be deleted
    /// </summary>
    public interface IDeletable
    {
        /// <summary>
        /// Gets a value indicating whether this instance is deleted. In this case the connection to the server has been lost and the client must re-connect.
        /// </summary>
        /// <value>true if this instance is deleted; false otherwise.</value>
        bool IsDeleted { get; }

        /// <summary>
        /// Deletes this instance of an object.
        /// </summary>
        void Delete();
    }
}
