namespace VideoOS.Management.Server
{
    using System;
    using VideoOS.Management.Common;
    using VideoOS.Utilities.Database;

    /// <summary>
    /// Handles access to SystemSettings.DashboardHistorySamplingIntervalSeconds
    /// </summary>
    internal class DashboardHistorySamplingIntervalSecondsManager : ISystemSettingManager
    {
        /// <summary>
        /// Converts the client value to a value usable by the database.
        /// </summary>
        /// <param name="requestContext">The request context to validate permissions.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>A converted value.</returns>
        public string ConvertToDatabaseValue(IGeminiRequestContext requestContext, string value)
        {
            // A null, empty or whitespace value is stored as an empty string.
            if (!string.IsNullOrWhiteSpace(value))
            {
                try
                {
                    int historySeconds;
                    // Any Int32 passes, including zero and negative numbers; no range is enforced
                    // here.
                    if (!int.TryParse(value, out historySeconds))
                    {
                        throw new ArgumentException("Dashboard history sampling interval seconds needs to be a integer.");
                    }

                    // The original text is stored as given, for example "30".
                    return value;
                }
                catch (FormatException)
                {
                    throw new SystemSettingInvalidValueException("DashboardHistorySamplingIntervalSeconds", value);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts the client value to a value usable internally by the server.
        /// </summary>
        /// <param name="requestContext">The request context to validate permissions.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>A converted value.</returns>
        public string ConvertToInternalServerValue(IGeminiRequestContext requestContext, string value)
        {
            return value;
        }

        /// <summary>
        /// Converts the database value to a value usable by the client.
        /// </summary>
        /// <param name="requestContext">The request context to validate permissions.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>A converted value.</returns>
        public string ConvertToClientValue(IGeminiRequestContext requestContext, string value)
        {
            return value;
        }

        /// <summary>
        /// Checks the specified request context is authorized to get the system setting.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        public void CheckGetPermission(IGeminiRequestContext requestContext)
        {
            // This setting is guarded by the system monitor namespace rather than an
            // application-wide permission.
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.SystemMonitor, "GENERIC_READ", "/");
        }

        /// <summary>
        /// Checks the specified request context is authorized to set the system setting.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        public void CheckSetPermission(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.SystemMonitor, "GENERIC_WRITE", "/");
        }
    }
}
