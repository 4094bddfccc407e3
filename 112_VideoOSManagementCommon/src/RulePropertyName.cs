namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="RuleConfiguration"/>.
    /// </summary>
    public static class RulePropertyName
    {
        /// <summary>
        /// The "Enabled" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string Enabled = "Enabled";
        
        /// <summary>
        /// The "RuleXml" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string RuleXml = "RuleXml";
    }
}
