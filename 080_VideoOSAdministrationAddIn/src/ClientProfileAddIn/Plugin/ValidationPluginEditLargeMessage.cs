using System;
using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn.ClientProfileAddIn.Plugin
{
    /// <summary>
    /// Plugin implementation for IClientProfileValidatePlugin.
    /// This plugin will be used when someone change the value of the controlled by the setting grid.
    /// This plugin will be invoked by the grid, with the new value.
    /// </summary>
    public class ValidationPluginEditLargeMessage: IClientProfileValidatePlugin
    {
        /// <summary>
        /// Return the error text matched with the ErrorCode returned by the method TryValidation .
        /// </summary>
        public string GetErrorText(int errorCode)
        {
            // Only code 1 has a message. Any other code gives an empty string.
            if (errorCode == 1)
            {
                return Properties.ClientProfileResources.ErrorVersionMessageToLarge;
            }
            return string.Empty;
        }

        
        /// <summary>
        /// 1)Validate whether the settingValue is a valid string, with a length no longer than 1000 character.
        /// 2)The method will invoke by the Grid, while the value has been changed.
        /// 3)if the return value is true, the errorCode will always setting to 0.
        /// </summary>
        /// <param name="settingValue">it's the setting value of the setting, that should be check</param>
        /// <param name="errorCode">return an errorCode. This return value is only look at when the return result is false. If return value is true, the value of errorCode will not be used and will always be coerced to 0</param>
        /// <returns>return the result that the string is a valid wanted string</returns>
        public bool TryValidation(string settingValue,out int errorCode)
        {
            // Same limit as MaximumNumberOfCharacters in ButtonPluginEditLargeMessage. Keep them
            // equal.
            int maxChars = 1000;

            // Null is reported by exception, not by error code. An empty string passes.
            if (settingValue == null)
            {
                throw new ArgumentNullException("settingValue");
            }
            // Length counts UTF-16 code units, so a character outside the Basic Multilingual Plane
            // counts as 2. Exactly 1000 passes and 1001 fails.
            if (settingValue.Length > maxChars)
            {
                errorCode = 1;
                return false;
            }

            errorCode = 0;
            return true;
        }
    }
}
