using System;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Driver settings (hardware, device, PTZ) as Configuration API items and back.
    /// </summary>
    internal static class SettingsUtil
    {
        /// <summary>
        /// The key of a driver setting's property: its capability name, as each driver settings item holds the settings of one hwid.
        /// This form is this build's own (the Configuration API writes and reads it; nothing outside the suite does).
        /// </summary>
        internal static string PropertyKey(string capabilityName)
        {
            return capabilityName;
        }

        /// <summary>
        /// An error not tied to one property, with its text and the id of that text.
        /// </summary>
        internal static ErrorResult ConstructErrorResult(string errorText, string errorTextId)
        {
            return new ErrorResult { ErrorProperty = string.Empty, ErrorText = errorText, ErrorTextId = errorTextId };
        }

        /// <summary>
        /// A driver setting that failed its update, on the property of its capability.
        /// </summary>
        internal static ErrorResult ConvertException(UpdateDriverSettingsException exception)
        {
            return new ErrorResult { ErrorProperty = PropertyKey(exception.CapabilityName), ErrorText = exception.Message };
        }
    }
}
