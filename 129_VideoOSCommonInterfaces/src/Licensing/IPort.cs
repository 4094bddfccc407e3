namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// IPort
    /// </summary>
    public interface IPort
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        /// <value>The count.</value>
        int Count { get; set; }
    }
}
