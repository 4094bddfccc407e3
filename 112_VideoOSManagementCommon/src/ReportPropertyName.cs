namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="ReportConfiguration"/>.
    /// </summary>
    public static class ReportPropertyName
    {
        /// <summary>
        /// The "Url" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Url = "Url";
        
        /// <summary>
        /// The "ServerGroupId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string ServerGroupId = "ServerGroupId";
    }
}
