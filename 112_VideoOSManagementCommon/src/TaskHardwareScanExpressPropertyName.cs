namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskHardwareScanExpressConfiguration"/>.
    /// </summary>
    public static class TaskHardwareScanExpressPropertyName
    {
        /// <summary>
        /// The constant name differs from its string value, so search by the value when tracing
        /// usage.
        /// </summary>
        public const string CameraCredentialXml = "credentialsListXml";
        public const string UseSecurePort = "useSecurePort";
    }
}
