using System;
using VideoOS.Integration;
using VideoOS.Vms.Utilities.SystemSettings;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    internal static class SystemSetting
    {
        /// <summary>
        /// Get a system setting by its name converted to a client value if an converter for the setting exists.
        /// </summary>
        /// <param name="requestContext">The request context performing the operation.</param>
        /// <param name="name">The setting's name.</param>
        /// <returns>The value for the setting.</returns>
        /// <exception cref="ArgumentNullException">
        ///		requestContext is null.
        /// </exception>
        /// <exception cref="SystemSettingNotSupportedException">
        /// 		The setting specified is not supported.
        /// </exception>
        public static string GetSystemSetting(IGeminiRequestContext requestContext, string name)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            // Unknown names are rejected before the permission check, so the caller learns a name
            // is unsupported even without rights to it.
            if (SystemSettingsManager.HasSetting(name) == false)
                throw new SystemSettingNotSupportedException(name);

            SystemSettingsManager.CheckGetPermissions(name, requestContext);

            string value = null;
            using (IManagementServerComponent component = requestContext.CreateManagementServerComponent())
            {
                value = component.GetSystemSetting(name);
            }

            // The stored value goes through the setting's client converter; that converter decides
            // what comes back when the stored value is null.
            return SystemSettingsManager.ConvertToClientValue(requestContext, name, value);
        }

        /// <summary>
        /// Sets a system setting by its name, converting it a database value if an converter exists.
        /// </summary>
        /// <param name="requestContext">The request context performing the operation.</param>
        /// <param name="name">The setting's name.</param>
        /// <param name="value">The setting's value.</param>
        /// <exception cref="ArgumentNullException">
        ///		requestContext is null.
        /// </exception>
        /// <exception cref="SystemSettingNotSupportedException">
        ///		The setting specified is not supported.
        /// </exception>
        public static void SetSystemSetting(IGeminiRequestContext requestContext, string name, string value)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (SystemSettingsManager.HasSetting(name) == false)
                throw new SystemSettingNotSupportedException(name);

            // A name also has to parse as a SettingList member. The parsed value is used later to
            // pick which audit entry, if any, to write.
            if (Enum.TryParse(name, out SettingList settingList) == false)
                throw new SystemSettingNotSupportedException(name);

            SystemSettingsManager.CheckSetPermissions(name, requestContext);

            // These checks run after the permission check, and value is forced to be non-null
            // before it is converted.
            Validation.CheckStringNotNullOrWhiteSpace(name, "Name");
            Validation.EnsureStringNotNull(ref value, "Value");

            var valueToStore = SystemSettingsManager.ConvertToDatabaseValue(requestContext, name, value);

            using (IManagementServerComponent component = requestContext.CreateManagementServerComponent())
            {
                // Notification and auditing happen only when the component reports that it stored
                // the setting.
                if (component.SetSystemSetting(name, valueToStore))
                {
                    Integration.TryNotifyServerAsync();

                    switch (settingList)
                    {
                        case SettingList.ActivationCredentials:
                            using (var logManager = new VmoLogManager(requestContext))
                            {
                                logManager.LogEntryAuditLogger.AuditAutomaticActivationCredentialsChanged(requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                            }
                            break;
                        case SettingList.EnableAutomaticActivation:
                            using (var logManager = new VmoLogManager(requestContext))
                            {
                                // Any value other than "true" (case-insensitive) is audited as
                                // disabling automatic activation.
                                if (string.Equals(value, "true", StringComparison.OrdinalIgnoreCase))
                                {
                                    logManager.LogEntryAuditLogger.AuditAutomaticActivationEnabled(requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                                }
                                else
                                {
                                    logManager.LogEntryAuditLogger.AuditAutomaticActivationDisabled(requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                                }
                            }
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The exception that is thrown when an requested system setting is not supported.
    /// </summary>
    [Serializable]
    public class SystemSettingNotSupportedException : VideoOS.Management.Common.VmoServiceException
    {
        /// <summary>
        /// The error code associated with the exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 65005; }
        }

        private static string FormatMessage(string name)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.VmoResources.VMO65005, name);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemSettingNotSupportedException"/> class.
        /// </summary>
        /// <param name="name">The name of the requested setting.</param>
        public SystemSettingNotSupportedException(string name)
            : base(FormatMessage(name))
        {
            // Parameter index 0 holds the setting name for the VMO65005 message.
            MessageParameters.Add(0, new VideoOS.Management.Common.MessageParameter(0, "Name", name));
        }

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
        protected SystemSettingNotSupportedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member

        public SystemSettingNotSupportedException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when an invalid system setting value is specified.
    /// </summary>
    [Serializable]
    public class SystemSettingInvalidValueException : VideoOS.Management.Common.VmoServiceException
    {
        /// <summary>
        /// The error code associated with the exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 65006; }
        }

        private static string FormatMessage(string name, string value)
        {
            // Values longer than 50 characters are cut to 50 with "..." added, so the message
            // stays short; a null value throws here.
            if (value.Length > 50)
            {
                value = value.Substring(0, 50) + "...";
            }
            // The value is the first format argument and the name the second, which matches the
            // parameter indexes added below.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.VmoResources.VMO65006, value, name);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemSettingInvalidValueException"/> class.
        /// </summary>
        /// <param name="name">The name of the setting that has an invalid value.</param>
        /// <param name="value">The value that is invalid.</param>
        public SystemSettingInvalidValueException(string name, string value)
            : base(FormatMessage(name, value))
        {
            MessageParameters.Add(0, new VideoOS.Management.Common.MessageParameter(0, "Value", value));
            MessageParameters.Add(1, new VideoOS.Management.Common.MessageParameter(1, "Name", name));
        }

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
        protected SystemSettingInvalidValueException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member

        public SystemSettingInvalidValueException(string message) : base(message)
        {
        }

        public SystemSettingInvalidValueException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }
}
