namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Status codes used in DataDTOs.StatusDTO.Status field for license operations
    /// </summary>
    public static class StatusCodes
    {
        /// <summary>
        /// Operation completed successfully.
        /// </summary>
        public const string Success = "Success";

        /// <summary>
        /// Access denied - insufficient permissions.
        /// </summary>
        public const string AccessDenied = "AccessDenied";

        /// <summary>
        /// Internal server error occurred.
        /// </summary>
        public const string InternalServerError = "InternalServerError";

        /// <summary>
        /// Request format is invalid.
        /// </summary>
        public const string RequestFormatInvalid = "RequestFormatInvalid";

        /// <summary>
        /// License not allowed for the requested operation.
        /// </summary>
        public const string LicenseNotAllowed = "LicenseNotAllowed";
    }
}
