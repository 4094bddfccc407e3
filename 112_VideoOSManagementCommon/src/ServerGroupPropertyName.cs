namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="ServerGroupConfiguration"/>.
    /// </summary>
    public static class ServerGroupPropertyName
    {
        /// <summary>
        /// The "ParentServerGroupId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string ParentServerGroupId = "ParentServerGroupId";
    }
}
