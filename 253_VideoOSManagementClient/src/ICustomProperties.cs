namespace VideoOS.Management.Client
{
    /// <summary>
    /// Provides support to custom properties.
    /// </summary>
    public interface ICustomProperties
    {
        /// <summary>
        /// Gets the custom properties.
        /// </summary>
        /// <value>The custom properties.</value>
        CustomPropertyCollection CustomProperties { get; }
    }
}
