namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="PluginEventConfiguration"/>.
    /// </summary>
    public static class PluginEventPropertyName
    {
        /// <summary>
        /// The "Definition" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Definition = "Definition";
    }
}
