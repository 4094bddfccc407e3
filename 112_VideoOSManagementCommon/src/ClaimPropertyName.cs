namespace VideoOS.Management.Common
{
    /// <summary>
    /// This class defines constants for property names for Claims, that are in play 
    /// when performing external login with an IDP - so unlike other property names classes, this one 
    /// should NOT be used in ManagementServerTask calls
    /// </summary>
    public static class ClaimPropertyName
    {
        /// <summary>
        /// Refers to instance id of the external login provider
        /// </summary>
        public const string Provider = "ClaimProvider";

        /// <summary>
        /// Refers to the type of Claim, see ClaimTypes class for types
        /// </summary>
        public const string Name = "ClaimName";

        /// <summary>
        /// Refers to the value of the Claim
        /// </summary>
        public const string Value = "ClaimValue";
    }
}
