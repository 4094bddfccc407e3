using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Administration.AddIn.ClientProfileAddIn.Plugin
{
    /// <summary>
    /// Plugin implementation for IClientProfileValidatePlugin.
    /// This plugin will be used when someone change the value of the controlled by the setting grid.
    /// This plugin will be invoked by the grid, with the new value.
    /// </summary>
    public class ValidationPluginInactiveTimeout: IClientProfileValidatePlugin
    {
        /// <summary>
        /// Return the error text matched with the ErrorCode returned by the method TryValidation .
        /// </summary>
        public string GetErrorText(int errorCode)
        {
            if (errorCode == 1)
            {
                return Properties.ClientProfileResources.ErrorInactiveTimeoutInvalid;
            }
            return string.Empty;
        }

        /// <summary>
        /// 1)Validate whether the settingValue is an integer check is within range of valid inactive timeout.
        /// 2)The method will invoke by the Grid, while the value has been changed.
        /// 3)if the return value is true, the errorCode will always setting to 0.
        /// </summary>
        /// <param name="settingValue">it's the setting value of the setting, that should be check</param>
        /// <param name="errorCode">return an errorCode. This return value is only look at when the return result is false. If return value is true, the value of errorCode will not be used and will always be coerced to 0</param>
        /// <returns>return the result that the string is a valid wanted string</returns>
        public bool TryValidation(string settingValue, out int errorCode)
        {
            // The valid range is 0 to 10080, both ends included.
            int inactiveTimeout = -1;
            if (!int.TryParse(settingValue, out inactiveTimeout))
            {
                // TryParse sets the value to 0 on failure. Without this reset, non-numeric text,
                // null or an overflowing number would become 0 and pass the range check.
                inactiveTimeout = -1;
            }

            // Inclusive bounds: "0" and "10080" pass, while "-1" and "10081" give error code 1.
            if (inactiveTimeout < 0 ||
                inactiveTimeout > 10080)
            {
                errorCode = 1;
                return false;
            }

            errorCode = 0;
            return true;
        }
    }
}
