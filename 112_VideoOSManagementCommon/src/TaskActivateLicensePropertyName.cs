namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskActivateLicenseConfiguration"/>.
    /// </summary>
    public static class TaskActivateLicensePropertyName
    {
        /// <summary>
        /// Task parameter names are lower camel case, unlike configuration property names, and must
        /// match exactly.
        /// </summary>
        public const string Target = "target";
        public const string UserName = "userName";
        public const string Password = "password";
    }
}
