namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="ReportOldConfiguration"/>.
    /// </summary>
    public static class ReportOldPropertyName
    {
        /// <summary>
        /// The "Url" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Url = "Url";
        
        /// <summary>
        /// The "ParentId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string ParentId = "ParentId";
    }
}
