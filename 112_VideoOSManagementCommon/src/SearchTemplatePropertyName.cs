namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="SearchTemplateConfiguration"/>.
    /// </summary>
    public static class SearchTemplatePropertyName
    {
        /// <summary>
        /// The "SearchQuery" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string SearchQuery = "SearchQuery";
        
        /// <summary>
        /// The "Availability" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string Availability = "Availability";
        
        /// <summary>
        /// The "Count" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string Count = "Count";
        
        /// <summary>
        /// The "StartIndex" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string StartIndex = "StartIndex";
        
        /// <summary>
        /// The "KeywordFilter" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string KeywordFilter = "KeywordFilter";
        
        /// <summary>
        /// The "PrivateOnly" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string PrivateOnly = "PrivateOnly";
        
        /// <summary>
        /// The "IncludesScopeItems" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string IncludesScopeItems = "IncludesScopeItems";
    }
}
