namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="MetadataSearch"/>.
    /// </summary>
    public static class MetadataSearchPropertyName
    {
        /// <summary>
        /// The "Visibility" property.
        /// </summary>
        /// <remarks>A <see cref="System.int"/>.</remarks>
        public const string Visibility ="Visibility";
        
        /// <summary>
        /// The "CategoryId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string CategoryId ="CategoryId";
        
        /// <summary>
        /// The "FilterId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string FilterId ="FilterId";
        
        /// <summary>
        /// The "ObjectDefinitionId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string ObjectDefinitionId ="ObjectDefinitionId";
        
        /// <summary>
        /// The "PropertyId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string PropertyId ="PropertyId";
        
        /// <summary>
        /// The "SearchPath" property.
        /// </summary>
        /// <remarks>A <see cref="System.string"/>.</remarks>
        public const string SearchPath ="SearchPath";
        
        /// <summary>
        /// The "ObjectRoot" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string ObjectRoot ="ObjectRoot";

        /// <summary>
        /// The "Prefix" property.
        /// </summary>
        /// <remarks>A <see cref="System.string"/>.</remarks>
        public const string Prefix = "Prefix";
        
        /// <summary>
        /// The "Uri" property.
        /// </summary>
        /// <remarks>A <see cref="System.string"/>.</remarks>
        public const string Uri = "Uri";
        
        /// <summary>
        /// The "Name" property.
        /// </summary>
        /// <remarks>A <see cref="System.string"/>.</remarks>
        public const string Name = "Name";
    }
}
