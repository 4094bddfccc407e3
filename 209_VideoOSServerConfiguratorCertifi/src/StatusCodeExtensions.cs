namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// Extensions for the <related cref="StatusCode"/> class.
    /// </summary>
    public static class StatusCodeExtensions
    {
        /// <summary>
        /// Use this to determine success or a given failure in a cleaner fashion than comparing status codes in the classes using these.
        /// </summary>
        public static bool IsSuccess(this StatusCode statusCode)
        {
            // Success is the only code that counts as success. Every other value, including
            // undefined enum values, counts as failure.
            return statusCode == StatusCode.Success;
        }

        /// <summary>
        /// Use this to tell a warning from an error among the codes that are not success.
        /// </summary>
        public static bool IsWarning(this StatusCode statusCode)
        {
            return statusCode == StatusCode.Warning;
        }
    }
}
