namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="VmoConfiguration"/>.
    /// </summary>
    public static class VmoPropertyName
    {
        /// <summary>
        /// The "Id" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string Id = "Id";
        
        /// <summary>
        /// The "Name" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Name = "Name";
        
        /// <summary>
        /// The "Description" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Description = "Description";
        
        /// <summary>
        /// The "CreatedDate" property.
        /// </summary>
        /// <remarks>A <see cref="System.DateTime"/>.</remarks>
        public const string CreatedDate = "CreatedDate";
        
        /// <summary>
        /// The "LastModified" property.
        /// </summary>
        /// <remarks>A <see cref="System.DateTime"/>.</remarks>
        public const string LastModified = "LastModified";

        /// <summary>
        /// The "Password" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Password = "Password";
        
        /// <summary>
        /// The "SynchronizationTime" property.
        /// </summary>
        /// <remarks>A <see cref="System.DateTime"/>.</remarks>
        public const string SynchronizationTime = "SynchronizationTime";
        
        /// <summary>
        /// The "SessionDataId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string SessionDataId = "SessionDataId";
    }
}
