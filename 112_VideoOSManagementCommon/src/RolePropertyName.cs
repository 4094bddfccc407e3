namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="RoleConfiguration"/>.
    /// </summary>
    public static class RolePropertyName
    {
        /// <summary>
        /// The "RoleType" property.
        /// </summary>
        /// <remarks>A <see cref="VideoOS.Management.Common.RoleType"/>.</remarks>
        public const string RoleType = "RoleType";
        
        /// <summary>
        /// The "DualAuthorizationRequired" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string DualAuthorizationRequired = "DualAuthorizationRequired";
        
        /// <summary>
        /// The "ShowPtzReservedNameAsAnonymous" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string ShowPtzReservedNameAsAnonymous = "ShowPtzReservedNameAsAnonymous";
        
        /// <summary>
        /// The "AllowMobileClientLogOn" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string AllowMobileClientLogOn = "AllowMobileClientLogOn";
        
        /// <summary>
        /// The "AllowSmartClientLogOn" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string AllowSmartClientLogOn = "AllowSmartClientLogOn";
        
        /// <summary>
        /// The "AllowWebClientLogOn" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string AllowWebClientLogOn = "AllowWebClientLogOn";
    }
}
