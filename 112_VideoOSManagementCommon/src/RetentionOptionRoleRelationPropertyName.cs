namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="RetentionOptionRoleRelationConfiguration"/>.
    /// </summary>
    public static class RetentionOptionRoleRelationPropertyName
    {
        /// <summary>
        /// The "IdRole" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string IdRole = "IdRole";
        
        /// <summary>
        /// The "IdRetentionOption" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string IdRetentionOption = "IdRetentionOption";
        
        /// <summary>
        /// The "RetentionName" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string RetentionName = "RetentionName";
    }
}
