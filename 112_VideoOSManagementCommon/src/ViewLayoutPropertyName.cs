namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="ViewLayoutConfiguration"/>.
    /// </summary>
    public static class ViewLayoutPropertyName
    {
        /// <summary>
        /// The "DefinitionXml" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string DefinitionXml = ViewItemPropertyName.DefinitionXml;
    }
}
