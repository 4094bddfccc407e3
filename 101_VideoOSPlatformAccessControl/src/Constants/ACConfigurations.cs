namespace VideoOS.Platform.AccessControl.Constants
{
    /// <summary>
    /// Constants for access control configuration
    /// </summary>
    public static class ACConfigurations
    {
        /// <summary>
        /// Place holder text that is used in configuration text boxens that should be replaced with the associated credential information
        /// </summary>
        public const string AcCredentialPlaceHolderPrefix = "##AC_CREDENTIAL##";
    }
}
