namespace VideoOS.Management.Server
{
    using System;
    using VideoOS.Management.Common;
    using VideoOS.Vms.Utilities.SystemSettings;
    using SystemSettings = VideoOS.Vms.Utilities.SystemSettings;

    /// <summary>
    /// Handles access to SystemSettings.EnableAutomaticActivation
    /// </summary>
    internal class EnableAutomaticActivationManager : ISystemSettingManager
    {
        /// <summary>
        /// Converts the client value to a value usable by the database.
        /// </summary>
        /// <param name="requestContext">The request context to validate permissions.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>A converted value.</returns>
        public string ConvertToDatabaseValue(IGeminiRequestContext requestContext, string value)
        {
            // Unlike the other setting managers, null and empty are errors here and do not clear
            // the setting.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value.Length == 0)
            {
                throw new ArgumentException("Value cannot be an empty string.", "value");
            }

            bool enableAutomaticActivation;
            // bool.TryParse accepts "true" or "false" in any case.
            if (!bool.TryParse(value, out enableAutomaticActivation))
            {
                throw new FormatException("The value is not a boolean!");
            }

            // Only enabling is checked. "false" is always accepted.
            if (enableAutomaticActivation)
            {
                using (IManagementServerComponent managementServerComponent = requestContext.CreateManagementServerComponent())
                {
                    // At least ensure that credentials to be used for automatic activation has been registered.
                    // It might be incorrect, since this is information reported from the Customer Dashboard,
                    // which might have been manually modified.
                    if (managementServerComponent.GetSystemSetting(SystemSettings.SettingList.ActivationCredentials) == null)
                    {
                        throw new AutomaticActivationUserCredentialsMissingException();
                    }
                }
            }

            // The original text is stored as given.
            return value;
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
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
        }

        /// <summary>
        /// Checks the specified request context is authorized to set the system setting.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        public void CheckSetPermission(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
        }
    }
}
