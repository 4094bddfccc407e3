namespace VideoOS.Management.Client
{
    /// <summary>
    /// Interface that must be implemented by objects meant to be created.
    /// </summary>
    public interface ICreatable
    {
        /// <summary>
        /// Create a new object
        /// </summary>
        void Create();
    }
}
