namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="ViewItemConfiguration"/>.
    /// </summary>
    public static class ViewItemPropertyName
    {
        /// <summary>
        /// The "DefinitionXml" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string DefinitionXml = "DefinitionXml";
        
        /// <summary>
        /// The "ViewId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string ViewId = "ViewId";
    }
}
