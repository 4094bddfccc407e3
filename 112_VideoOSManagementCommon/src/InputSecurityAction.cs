#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Permission names for inputs, the generic three only.
    /// </summary>
    public static class InputSecurityAction
    {
        /// <summary>
        /// Read access to the input.
        /// </summary>
        public const string Read = @"GENERIC_READ";
        /// <summary>
        /// Change properties.
        /// </summary>
        public const string Edit = @"GENERIC_WRITE";
        /// <summary>
        /// Ability to see and use the role security page.
        /// </summary>
        public const string AdministrateSecurity = @"ADMIN_SECURITY";
    }
}
#pragma warning restore
