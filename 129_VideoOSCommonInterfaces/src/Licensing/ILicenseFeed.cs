namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// ILicenseFeed
    /// </summary>
    public interface ILicenseFeed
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
