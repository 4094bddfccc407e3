namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TimeProfileConfiguration"/>.
    /// </summary>
    public static class TimeProfilePropertyName
    {
        /// <summary>
        /// The "DefinitionXml" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string DefinitionXml = "DefinitionXml";
    }
}
