namespace VideoOS.Management.Server
{
    using System;
    using VideoOS.Management.Common;
    using VideoOS.Utilities.Database;

    /// <summary>
    /// Handles access to SystemSettings.DashboardHistoryEnabled
    /// </summary>
    internal class DashboardHistoryEnabledManager : ISystemSettingManager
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
                    bool dashboardHistoryEvnabled;
                    // bool.TryParse accepts "true" or "false" in any case; anything else is
                    // rejected.
                    if (!bool.TryParse(value, out dashboardHistoryEvnabled))
                    {
                        throw new ArgumentException("Dashboard history enabled needs to be a boolean.");
                    }

                    // The original text is stored as given, not normalised.
                    return value;
                }
                catch (FormatException)
                {
                    throw new SystemSettingInvalidValueException("DashboardHistoryEnabled", value);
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
            // Reading and writing are both guarded by permissions on the root of the system
            // monitor namespace.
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
